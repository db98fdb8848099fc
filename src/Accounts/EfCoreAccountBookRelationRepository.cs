/*
 * Queries AccountBookRelation rows through Entity Framework Core so they can be listed in pages
 * and counted. GetListAsync and GetCountAsync both pass their arguments through ApplyFilter, so
 * for the same arguments the count equals the number of rows the list pages over. Only the list
 * then sorts by a dynamic string and applies skip/take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;
using System.Linq.Dynamic.Core;

namespace Zaltavan.FM.Accounts
{
    public class EfCoreAccountBookRelationRepository : EfCoreRepository<FMDbContext, AccountBookRelation, Guid>, IAccountBookRelationRepository
    {
        public EfCoreAccountBookRelationRepository(IDbContextProvider<FMDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }

        public async Task<List<AccountBookRelation>> GetListAsync(
            string? filterText = null,
            Guid? masterId = null,
            Guid? slaveId = null,
            AccountBookRelationType? relationType = null,
            string? sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            var query = ApplyFilter(await GetQueryableAsync(), filterText, masterId, slaveId, relationType);
            // System.Linq.Dynamic.Core parses the sorting text at run time, so it must name
            // AccountBookRelation properties. A null, empty or whitespace value falls back to the
            // default sorting from AccountBookRelationConsts. Sorting comes before PageBy so that
            // page windows stay consistent.
            query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? AccountBookRelationConsts.GetDefaultSorting(false) : sorting);
            // The default maxResultCount of int.MaxValue with skipCount 0 returns every filtered
            // row.
            query = query.PageBy(skipCount, maxResultCount);
            return await query.ToListAsync(cancellationToken);
        }

        public async Task<long> GetCountAsync(
            string? filterText = null,
            Guid? masterId = null,
            Guid? slaveId = null,
            AccountBookRelationType? relationType = null,
            CancellationToken cancellationToken = default)
        {
            var query = ApplyFilter(await GetDbSetAsync(), filterText, masterId, slaveId, relationType);
            return await query.LongCountAsync(GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// Each WhereIf adds its predicate only when its condition holds, so null arguments leave
        /// that field unfiltered. For example, masterId set and slaveId null keeps only rows where
        /// MasterId equals masterId.
        /// </summary>
        protected virtual IQueryable<AccountBookRelation> ApplyFilter(
            IQueryable<AccountBookRelation> query,
            string? filterText,
            Guid? masterId = null,
            Guid? slaveId = null,
            AccountBookRelationType? relationType = null)
        {
            return query
                .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => true)
                .WhereIf(masterId.HasValue, e => e.MasterId == masterId)
                .WhereIf(slaveId.HasValue, e => e.SlaveId == slaveId)
                .WhereIf(relationType.HasValue, e => e.RelationType == relationType);
        }
    }
}
