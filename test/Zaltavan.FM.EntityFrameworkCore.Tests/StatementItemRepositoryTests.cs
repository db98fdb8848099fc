/*
 * Tests the statement item repository against seeded data. StartAsync starts a fresh test
 * application and inserts one payment method, two statements and three items. It keeps the March
 * statement and two of its items in fields, which are set only there, so each test awaits it first
 * and disposes the application when it ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class StatementItemRepositoryTests
{
    private Statement _march = null!;
    private StatementItem _paid = null!;
    private StatementItem _unknownMethod = null!;

    private async Task<FMTestApplication> StartAsync()
    {
        var test = await FMTestApplication.StartAsync();
        var card = await test.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Card" });
        _march = await test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "March", SerialNumber = "S-1" });
        var april = await test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "April", SerialNumber = "S-2" });
        _paid = await test.Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = _march.Id, TransactionMethodId = card.Id, Summary = "paid", AccountDate = new DateTime(2026, 3, 1) });
        // TransactionMethodId is a new Guid with no matching PaymentMethod row, so this item is
        // returned only if the repository keeps items whose method is missing.
        _unknownMethod = await test.Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = _march.Id, TransactionMethodId = Guid.NewGuid(), Summary = "wire", AccountDate = new DateTime(2026, 3, 9) });
        await test.Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = april.Id, TransactionMethodId = card.Id, Summary = "fee", AccountDate = new DateTime(2026, 4, 2) });
        return test;
    }

    [Fact]
    public async Task Item_comes_with_its_statement_and_transaction_method_and_lists_by_statement()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IStatementItemRepository>();

        var item = await repository.GetWithNavigationPropertiesAsync(_paid.Id);
        var list = await repository.GetListWithNavigationPropertiesAsync(statementId: _march.Id);

        Assert.Equal(("paid", "March", "Card"), (item.StatementItem.Summary, item.Statement?.Name, item.TransactionMethod?.Name));
        // Both March items come back, with wire (9 March) expected ahead of paid (1 March); the
        // April fee is excluded.
        Assert.Equal(new[] { "wire", "paid" }, list.Select(i => i.StatementItem.Summary));
    }

    [Fact]
    public async Task Item_whose_transaction_method_is_missing_is_still_listed_and_counted()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IStatementItemRepository>();

        var list = await repository.GetListWithNavigationPropertiesAsync(filterText: "wire");

        // The unmatched item is listed with a null TransactionMethod rather than dropped.
        Assert.Null(Assert.Single(list).TransactionMethod);
        Assert.Equal(_unknownMethod.Id, list[0].StatementItem.Id);
        Assert.Equal(1, await repository.GetCountAsync(transactionMethodId: _unknownMethod.TransactionMethodId));
    }

    [Fact]
    public async Task Empty_statement_id_is_no_filter_and_wrapper_sorting_pages()
    {
        await using var test = await StartAsync();
        var repository = test.Get<IStatementItemRepository>();

        // Sorting by Statement.Name then AccountDate gives fee (April), paid (1 March), wire (9
        // March); skipping one and taking two leaves paid and wire.
        var page = await repository.GetListWithNavigationPropertiesAsync(statementId: Guid.Empty, sorting: "Statement.Name asc, StatementItem.AccountDate asc", skipCount: 1, maxResultCount: 2);

        Assert.Equal(new[] { "paid", "wire" }, page.Select(i => i.StatementItem.Summary));
        // Guid.Empty applies no statement filter, so all three seeded items are counted.
        Assert.Equal(3, await repository.GetCountAsync(statementId: Guid.Empty));
    }
}
