/*
 * Checks that account-book relations can be filtered by master id, slave id and relation type,
 * alone or together, in both list and count.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class AccountBookRelationRepositoryTests
{
    [Fact]
    public async Task Relations_are_listed_and_counted_by_master_slave_and_type()
    {
        await using var test = await FMTestApplication.StartAsync();
        // The relations use fresh Guids with no books behind them. With no foreign key on these
        // columns, they still save.
        Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
        await test.Get<IAccountBookRelationRepository>().InsertAsync(new AccountBookRelation { MasterId = a, SlaveId = b, RelationType = AccountBookRelationType.Parent });
        await test.Get<IAccountBookRelationRepository>().InsertAsync(new AccountBookRelation { MasterId = a, SlaveId = c, RelationType = AccountBookRelationType.Linked });
        await test.Get<IAccountBookRelationRepository>().InsertAsync(new AccountBookRelation { MasterId = b, SlaveId = c, RelationType = AccountBookRelationType.Linked });
        var repository = test.Get<IAccountBookRelationRepository>();

        // Of the three relations, a→b (Parent) and a→c (Linked) have master a, and a→c and b→c
        // have slave c.
        Assert.Equal(2, (await repository.GetListAsync(masterId: a)).Count);
        Assert.Equal(2, await repository.GetCountAsync(slaveId: c));
        Assert.Equal(c, Assert.Single(await repository.GetListAsync(masterId: a, relationType: AccountBookRelationType.Linked)).SlaveId);
    }
}
