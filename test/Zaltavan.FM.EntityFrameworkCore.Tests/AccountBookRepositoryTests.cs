/*
 * Exercises the account-book repository's text filter, blank-input handling, default order and
 * paging on a fresh application per test.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class AccountBookRepositoryTests
{
    [Fact]
    public async Task Stored_book_is_found_by_filter()
    {
        await using var test = await FMTestApplication.StartAsync();
        await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Household", Alias = "home" });
        await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Travel" });

        // "Household" does not contain "home", so the single match shows the filter also searches
        // Alias.
        var books = await test.Get<IAccountBookRepository>().GetListAsync(filterText: "home");

        Assert.Equal("Household", Assert.Single(books).Name);
    }

    [Fact]
    public async Task Blank_text_and_sorting_take_every_book_in_default_order_and_paging_cuts_the_sorted_rows()
    {
        await using var test = await FMTestApplication.StartAsync();
        foreach (var name in new[] { "Cash", "Assets", "Bank" })
        {
            await test.Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = name });
        }
        var repository = test.Get<IAccountBookRepository>();

        // Whitespace or empty text and sorting count as no filter and no sort. The result is name
        // order Assets, Bank, Cash, not the insertion order Cash, Assets, Bank.
        var all = await repository.GetListAsync(filterText: " ", name: "", sorting: " ");
        // Sorted by name descending the rows are Cash, Bank, Assets. Skipping 1 and taking 1
        // leaves Bank.
        var page = await repository.GetListAsync(sorting: "Name desc", skipCount: 1, maxResultCount: 1);

        Assert.Equal(new[] { "Assets", "Bank", "Cash" }, all.Select(b => b.Name));
        Assert.Equal("Bank", Assert.Single(page).Name);
        Assert.Equal(3, await repository.GetCountAsync(filterText: " "));
    }
}
