/*
 * Checks statement repository filters against two seeded statements: a Bank one in EUR with
 * balance 100 dated 1 April, and a Cash one with balance 250.5 dated 1 May whose Description
 * mentions bank.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class StatementRepositoryTests
{
    private static async Task<FMTestApplication> StartWithStatementsAsync()
    {
        var test = await FMTestApplication.StartAsync();
        await test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "March bank", SerialNumber = "S-1", Currency = "EUR", Balance = 100m, StatementType = StatementType.Bank, StatementDate = new DateTime(2026, 4, 1) });
        await test.Get<IStatementRepository>().InsertAsync(new Statement { Name = "April till", SerialNumber = "S-2", Description = "bank fees", Balance = 250.5m, StatementType = StatementType.Cash, StatementDate = new DateTime(2026, 5, 1) });
        return test;
    }

    [Fact]
    public async Task Text_filter_with_a_decimal_range_and_a_type()
    {
        await using var test = await StartWithStatementsAsync();
        var repository = test.Get<IStatementRepository>();

        // EUR matches only the Currency of March bank, whose balance 100 lies within 50 to 150 and
        // whose type is Bank, so exactly one row passes.
        var list = await repository.GetListAsync(filterText: "EUR", balanceMin: 50m, balanceMax: 150m, statementType: StatementType.Bank);

        Assert.Equal("March bank", Assert.Single(list).Name);
        // The only EUR statement is Bank, so asking for Cash leaves none.
        Assert.Equal(0, await repository.GetCountAsync(filterText: "EUR", statementType: StatementType.Cash));
    }

    [Fact]
    public async Task Filter_text_matches_any_of_its_columns()
    {
        await using var test = await StartWithStatementsAsync();

        // "bank" hits the Name of March bank and the Description of April till, so both come back.
        var list = await test.Get<IStatementRepository>().GetListAsync(filterText: "bank");

        Assert.Equal(new[] { "April till", "March bank" }, list.Select(s => s.Name));
    }

    [Fact]
    public async Task Range_bounds_are_inclusive_and_a_minimum_above_the_maximum_matches_nothing()
    {
        await using var test = await StartWithStatementsAsync();
        var repository = test.Get<IStatementRepository>();

        // Each bound equals one statement's value exactly, so a count of two shows both ends are
        // inclusive.
        Assert.Equal(2, await repository.GetCountAsync(balanceMin: 100m, balanceMax: 250.5m));
        Assert.Equal(2, await repository.GetCountAsync(statementDateMin: new DateTime(2026, 4, 1), statementDateMax: new DateTime(2026, 5, 1)));
        // With the minimum 250.5 above the maximum 100, no balance can satisfy both bounds.
        Assert.Empty(await repository.GetListAsync(balanceMin: 250.5m, balanceMax: 100m));
    }
}
