/*
 * Tests charge-item queries that load the payment method and category with each item, and how each
 * id filter treats Guid.Empty. StartAsync adds Paper (cash, Office, with _payer) and Invoice
 * (card, Sales, no payer), and keeps _office and _paper for the tests. _payer is a new Guid for
 * each test instance.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class ChargeItemRepositoryTests
{
    private ChargeCategory _office = null!;
    private ChargeItem _paper = null!;
    private readonly Guid _payer = Guid.NewGuid();

    private async Task<FMTestApplication> StartAsync()
    {
        var test = await FMTestApplication.StartAsync();
        var cash = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Cash" });
        var card = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Card" });
        _office = await test.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Office", Code = "OF" });
        var sales = await test.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Sales", Code = "SA" });
        _paper = await test.Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Paper", SerialNumber = "C-1", PaymentMethodId = cash.Id, ChargeCategoryId = _office.Id, PayerId = _payer });
        await test.Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Invoice", SerialNumber = "C-2", PaymentMethodId = card.Id, ChargeCategoryId = sales.Id });
        return test;
    }

    [Fact]
    public async Task Item_comes_with_its_payment_method_and_category_and_lists_by_category()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IChargeItemRepository>();

        var item = await repository.GetWithNavigationPropertiesAsync(_paper.Id);
        var list = await repository.GetListWithNavigationPropertiesAsync(chargeCategoryId: _office.Id);

        // Paper was stored with cash and Office, so both navigation names load with the item.
        Assert.Equal(("Cash", "Office"), (item.PaymentMethod?.Name, item.ChargeCategory?.Name));
        Assert.Equal("Paper", Assert.Single(list).ChargeItem.Name);
    }

    [Fact]
    public async Task Empty_navigation_ids_are_no_filter_but_an_empty_payer_id_filters()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IChargeItemRepository>();

        // Guid.Empty for the payment-method and category ids means no filter, so both items are
        // counted.
        Assert.Equal(2, await repository.GetCountAsync(paymentMethodId: Guid.Empty, chargeCategoryId: Guid.Empty));
        // For payerId, Guid.Empty is applied as a value filter instead. Paper's payer is _payer
        // and Invoice has none, so nothing matches in count or list.
        Assert.Equal(0, await repository.GetCountAsync(payerId: Guid.Empty));
        Assert.Empty(await repository.GetListAsync(payerId: Guid.Empty));
        Assert.Equal("Paper", Assert.Single(await repository.GetListAsync(payerId: _payer)).Name);
    }
}
