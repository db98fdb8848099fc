/*
 * Tests the mapping repository's navigation-property queries against a shared fixture. StartAsync
 * builds it: two payment methods, one category, items Paper (cash, "C-1") and Invoice (card,
 * "C-2"), books Main and Petty, and three mappings. The mappings are Main–Invoice with
 * DisplayOrder 1, Petty–Paper with 2 and Main–Paper with 3. Filters can reach through to fields of
 * the charge item, such as its serial number or payment method.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class AccountBookChargeItemMappingRepositoryTests
{
    /// <summary>
    /// Set by StartAsync and read by the assertions, so StartAsync must run before they are used.
    /// xUnit makes a new instance for each test, so the fields never carry over between tests.
    /// </summary>
    private AccountBook _main = null!;
    private PaymentMethod _cash = null!;

    private async Task<FMTestApplication> StartAsync()
    {
        var test = await FMTestApplication.StartAsync();
        _cash = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Cash" });
        var card = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Card" });
        var category = await test.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Office", Code = "OF" });
        var paper = await test.Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Paper", SerialNumber = "C-1", PaymentMethodId = _cash.Id, ChargeCategoryId = category.Id });
        var invoice = await test.Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Invoice", SerialNumber = "C-2", PaymentMethodId = card.Id, ChargeCategoryId = category.Id });
        _main = await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Main" });
        var petty = await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Petty" });
        var mappings = test.Get<IAccountBookChargeItemMappingRepository>();
        await mappings.InsertAsync(new AccountBookChargeItemMapping { AccountBookId = _main.Id, ChargeItemId = invoice.Id, DisplayOrder = 1 });
        await mappings.InsertAsync(new AccountBookChargeItemMapping { AccountBookId = petty.Id, ChargeItemId = paper.Id, DisplayOrder = 2 });
        await mappings.InsertAsync(new AccountBookChargeItemMapping { AccountBookId = _main.Id, ChargeItemId = paper.Id, DisplayOrder = 3 });
        return test;
    }

    [Fact]
    public async Task Mappings_list_by_a_charge_item_field_and_count_by_account_book()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IAccountBookChargeItemMappingRepository>();

        var list = await repository.GetListWithNavigationPropertiesAsync(serialNumber: "C-1");

        // Only Paper has "C-1", giving the Petty mapping (DisplayOrder 2) and then the Main
        // mapping (3).
        Assert.Equal(new[] { "Petty", "Main" }, list.Select(m => m.AccountBook?.Name));
        Assert.All(list, m => Assert.Equal("Paper", m.ChargeItem?.Name));
        // Main holds Invoice and Paper, so the count is 2.
        Assert.Equal(2, await repository.GetCountAsync(accountBookId: _main.Id));
    }

    [Fact]
    public async Task Empty_ids_are_no_filter_a_payment_method_filters_and_wrapper_sorting_orders()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IAccountBookChargeItemMappingRepository>();

        // Guid.Empty ids act as no filter, so all three rows come back. Sorting by item name
        // descending and then book name gives Paper/Main, Paper/Petty, Invoice/Main.
        var all = await repository.GetListWithNavigationPropertiesAsync(accountBookId: Guid.Empty, chargeItemId: Guid.Empty, sorting: "ChargeItem.Name desc, AccountBook.Name asc");
        var paidInCash = await repository.GetListWithNavigationPropertiesAsync(paymentMethodId: _cash.Id);

        Assert.Equal(new[] { "Paper/Main", "Paper/Petty", "Invoice/Main" }, all.Select(m => $"{m.ChargeItem?.Name}/{m.AccountBook?.Name}"));
        // Only Paper is paid in cash, so its two mappings come back, with DisplayOrder 2 and 3.
        Assert.Equal(new[] { 2, 3 }, paidInCash.Select(m => m.AccountBookChargeItemMapping.DisplayOrder));
    }
}
