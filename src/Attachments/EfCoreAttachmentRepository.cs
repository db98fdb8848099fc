/*
 * Queries Attachment rows through Entity Framework Core so they can be listed in pages and
 * counted, using free text, entity, file, display-order and MIME type criteria. GetListAsync and
 * GetCountAsync share ApplyFilter, so for the same arguments the count equals the number of rows
 * the list pages over. The list adds dynamic-string sorting and skip/take paging. The count turns
 * the filtered query into a single database count.
 */
using EasyAbp.FileManagement.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;
using System.Linq.Dynamic.Core;

namespace Zaltavan.FM.Attachments
{
    public class EfCoreAttachmentRepository : EfCoreRepository<FMDbContext, Attachment, Guid>, IAttachmentRepository
    {
        public EfCoreAttachmentRepository(IDbContextProvider<FMDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public async Task<List<Attachment>> GetListAsync(
            string? filterText = null,
            string? name = null,
            string? description = null,
            string? entityType = null,
            Guid? entityId = null,
            string? group = null,
            Guid? fileId = null,
            int? displayOrderMin = null,
            int? displayOrderMax = null,
            string? mimeType = null,
            string? sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, entityType, entityId, group, fileId, displayOrderMin, displayOrderMax, mimeType);
            // The sorting string is parsed by System.Linq.Dynamic.Core and must name Attachment
            // properties, optionally followed by desc. Blank input uses the AttachmentConsts
            // default sorting. Ordering happens before PageBy so that consecutive pages neither
            // overlap nor skip rows.
            query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? AttachmentConsts.GetDefaultSorting(false) : sorting);
            // PageBy skips skipCount rows and then takes maxResultCount. With skipCount 20 and
            // maxResultCount 10, rows 21 to 30 of the sorted result come back.
            query = query.PageBy(skipCount, maxResultCount);
            return await query.ToListAsync(cancellationToken);
        }

        public async Task<long> GetCountAsync(
            string? filterText = null,
            string? name = null,
            string? description = null,
            string? entityType = null,
            Guid? entityId = null,
            string? group = null,
            Guid? fileId = null,
            int? displayOrderMin = null,
            int? displayOrderMax = null,
            string? mimeType = null,
            CancellationToken cancellationToken = default)
        {
            var query = ApplyFilter((await GetDbSetAsync()), filterText, name, description, entityType, entityId, group, fileId, displayOrderMin, displayOrderMax, mimeType);
            // The count is a long, so a very large table cannot overflow an int result.
            return await query.LongCountAsync(GetCancellationToken(cancellationToken));
        }

        protected virtual IQueryable<Attachment> ApplyFilter(
            IQueryable<Attachment> query,
            string? filterText,
            string? name = null,
            string? description = null,
            string? entityType = null,
            Guid? entityId = null,
            string? group = null,
            Guid? fileId = null,
            int? displayOrderMin = null,
            int? displayOrderMax = null,
            string? mimeType = null)
        {
            // Every supplied criterion is ANDed with the others, and null, empty or whitespace
            // strings and null ids or bounds are skipped. For filterText, a row matches when any
            // one of Name, Description, EntityType, Group or MimeType contains it as a substring.
            // The separate name, description, entityType, group and mimeType arguments each narrow
            // only their own field, also by substring.
            return query
                .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText!) || e.Description.Contains(filterText!) || e.EntityType.Contains(filterText!) || e.Group.Contains(filterText!) || e.MimeType.Contains(filterText!))
                .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name!))
                .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description!))
                .WhereIf(!string.IsNullOrWhiteSpace(entityType), e => e.EntityType.Contains(entityType!))
                .WhereIf(entityId.HasValue, e => e.EntityId == entityId)
                .WhereIf(!string.IsNullOrWhiteSpace(group), e => e.Group.Contains(group!))
                .WhereIf(fileId.HasValue, e => e.FileId == fileId)
                .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin!.Value)
                .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax!.Value)
                .WhereIf(!string.IsNullOrWhiteSpace(mimeType), e => e.MimeType.Contains(mimeType!));
        }
    }
}
