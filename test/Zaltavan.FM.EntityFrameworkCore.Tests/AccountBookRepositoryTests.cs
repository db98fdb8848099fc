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
        await test.InScopeAsync<IAccountBookRepository>(repository =>
            repository.InsertAsync(new AccountBook { Name = "Household", Alias = "home" }));
        await test.InScopeAsync<IAccountBookRepository>(repository =>
            repository.InsertAsync(new AccountBook { Name = "Travel" }));

        var books = await test.InScopeAsync<IAccountBookRepository, System.Collections.Generic.List<AccountBook>>(
            repository => repository.GetListAsync(filterText: "home"));

        Assert.Equal("Household", Assert.Single(books).Name);
    }
}
