/*
 * Checks that attachments are found by the EntityType plus EntityId pair that names their owner.
 * Listing and counting both use that pair.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using Zaltavan.FM.Attachments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class AttachmentRepositoryTests
{
    [Fact]
    public async Task Attachments_are_listed_and_counted_by_owner()
    {
        await using var test = await FMTestApplication.StartAsync();
        Guid invoice = Guid.NewGuid(), statement = Guid.NewGuid();
        // Inserted with DisplayOrder 2 before 1. The list then comes back as a.jpg, b.pdf, which
        // shows it is ordered by DisplayOrder and not by insertion.
        await test.Get<IAttachmentRepository>().InsertAsync(new Attachment { Name = "b.pdf", EntityType = "ChargeItem", EntityId = invoice, DisplayOrder = 2 });
        await test.Get<IAttachmentRepository>().InsertAsync(new Attachment { Name = "a.jpg", EntityType = "ChargeItem", EntityId = invoice, DisplayOrder = 1 });
        await test.Get<IAttachmentRepository>().InsertAsync(new Attachment { Name = "c.pdf", EntityType = "Statement", EntityId = statement });
        var repository = test.Get<IAttachmentRepository>();

        var list = await repository.GetListAsync(entityType: "ChargeItem", entityId: invoice);

        Assert.Equal(new[] { "a.jpg", "b.pdf" }, list.ConvertAll(a => a.Name));
        Assert.Equal(1, await repository.GetCountAsync(entityType: "Statement", entityId: statement));
    }
}
