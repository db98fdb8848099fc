/*
 * Inserts and reads back rows through the repositories to check what the mapped schema enforces.
 * The first test checks round-trip values: a four-place decimal fee, a bool flag, an enum code and
 * a date. The second checks the delete rules: removing a statement also removes its items, and
 * removing an account book also removes its charge-item mappings. It also checks that a category
 * still used by a charge item cannot be deleted. The third checks that leaving a required string
 * null makes the save fail with DbUpdateException. Each test starts its own application, so rows
 * never leak between tests.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Charges;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class SchemaTests
{
    [Fact]
    public async Task Payment_method_charge_category_and_fiscal_year_are_stored_and_read_back()
    {
        await using var test = await FMTestApplication.StartAsync();
        var method = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Card", AdditionalFee = 1.2345m, AdditionalFeeByPercentage = true });
        var category = await test.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Office", Code = "OF", ChargeType = ChargeType.Expense });
        var year = await test.Get<IRepository<FiscalYear, Guid>>().InsertAsync(new FiscalYear { Name = "FY2026", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31) });

        var storedMethod = await test.Get<IRepository<PaymentMethod, Guid>>().FindAsync(method.Id);
        var storedCategory = await test.Get<IRepository<ChargeCategory, Guid>>().FindAsync(category.Id);
        var storedYear = await test.Get<IRepository<FiscalYear, Guid>>().FindAsync(year.Id);

        // Reading back 1.2345 exactly shows the fee column keeps at least four decimal places.
        Assert.Equal((1.2345m, true), (storedMethod!.AdditionalFee, storedMethod.AdditionalFeeByPercentage));
        Assert.Equal(("OF", ChargeType.Expense), (storedCategory!.Code, storedCategory.ChargeType));
        Assert.Equal(new DateTime(2026, 12, 31), storedYear!.EndDate);
    }

    [Fact]
    public async Task Delete_rules_cascade_to_statement_items_and_mappings_and_restrict_a_used_charge_category()
    {
        await using var test = await FMTestApplication.StartAsync();
        var statement = await test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "March", SerialNumber = "S-1" });
        await test.Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = statement.Id });
        var method = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Cash" });
        var category = await test.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Office", Code = "OF" });
        var item = await test.Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Paper", SerialNumber = "C-1", PaymentMethodId = method.Id, ChargeCategoryId = category.Id });
        var book = await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Main" });
        await test.Get<IAccountBookChargeItemMappingRepository>().InsertAsync(new AccountBookChargeItemMapping { AccountBookId = book.Id, ChargeItemId = item.Id });

        var statements = test.Get<IStatementRepository>();
        // FindAsync loads the entity first because DeleteAsync takes the entity itself. The !
        // assumes the row was found.
        await statements.DeleteAsync((await statements.FindAsync(statement.Id))!);
        var categories = test.Get<IRepository<ChargeCategory, Guid>>();
        // Paper still points at the category, so the delete is refused. The count of 1 below
        // confirms the item was not removed with it.
        await Assert.ThrowsAsync<DbUpdateException>(async () => await categories.DeleteAsync((await categories.FindAsync(category.Id))!));
        var books = test.Get<IAccountBookRepository>();
        // Removing the book also removes its mapping, though the charge item itself stays.
        await books.DeleteAsync((await books.FindAsync(book.Id))!);

        Assert.Equal(0, await test.Get<IStatementItemRepository>().GetCountAsync());
        Assert.Equal(1, await test.Get<IChargeItemRepository>().GetCountAsync(chargeCategoryId: category.Id));
        Assert.Equal(0, await test.Get<IAccountBookChargeItemMappingRepository>().GetCountAsync());
    }

    [Fact]
    public async Task Required_columns_left_null_fail_on_save()
    {
        await using var test = await FMTestApplication.StartAsync();

        // Each insert leaves one required column null, so the save is rejected and
        // DbUpdateException is thrown.
        await Assert.ThrowsAsync<DbUpdateException>(() => test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = null! }));
        await Assert.ThrowsAsync<DbUpdateException>(() => test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "March", SerialNumber = null! }));
        await Assert.ThrowsAsync<DbUpdateException>(() => test.Get<IAttachmentRepository>().InsertAsync(new Attachment { EntityType = null! }));
    }
}
