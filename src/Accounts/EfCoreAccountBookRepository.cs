/*
 * Provides EF Core queries for account books: filtered pages in a chosen order and the matching
 * total count. Both public methods pass their criteria through the one ApplyFilter, so a page and
 * its count are narrowed by the same criteria. Each criterion is applied only when a value is
 * supplied. All applied criteria combine with AND. The list query then sorts by a dynamic LINQ
 * string and pages the result, while the count query only counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zaltavan.FM.Accounts;

/// <summary>
///     账本
/// </summary>
public class EfCoreAccountBookRepository(IDbContextProvider<FMDbContext> dbContextProvider)
    : EfCoreRepository<FMDbContext, AccountBook, Guid>(dbContextProvider), IAccountBookRepository
{
    /// <summary>
    /// Returns one page of account books matching the supplied criteria, ordered by the sorting
    /// string, with every argument optional.
    /// </summary>
    public async Task<List<AccountBook>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // Blank or whitespace sorting falls back to AccountBookConsts.GetDefaultSorting(false);
        // any other text, such as "DisplayOrder desc", is parsed by System.Linq.Dynamic.Core.
        // PageBy skips skipCount rows and then takes up to maxResultCount, so skipCount 20 with
        // maxResultCount 10 yields rows 21 to 30. The defaults of 0 and int.MaxValue return every
        // match.
        return await ApplyFilter((await GetQueryableAsync()), filterText, name, alias, displayName, serialNumber,
                startUsingDateMin, startUsingDateMax, validityBeginDateMin, validityBeginDateMax,
                validityEndDateMin, validityEndDateMax, ownerId, isActive, displayOrderMin, displayOrderMax)
            .OrderBy(string.IsNullOrWhiteSpace(sorting) ? AccountBookConsts.GetDefaultSorting(false) : sorting)
            .PageBy(skipCount, maxResultCount)
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Counts all account books that pass the same criteria as GetListAsync, with no sorting or
    /// paging.
    /// </summary>
    public async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        CancellationToken cancellationToken = default)
    {
        // Counting starts from the entity set itself.
        var query = await GetDbSetAsync();
        // LongCountAsync yields a long count of the filtered rows.
        return await ApplyFilter(query, filterText, name, alias, displayName, serialNumber,
                startUsingDateMin, startUsingDateMax, validityBeginDateMin, validityBeginDateMax,
                validityEndDateMin, validityEndDateMax, ownerId, isActive, displayOrderMin, displayOrderMax)
            .LongCountAsync(GetCancellationToken(cancellationToken));
    }

    /// <summary>
    /// Narrows the query by each supplied criterion. Null values, and blank or whitespace strings,
    /// leave that criterion out.
    /// </summary>
    protected virtual IQueryable<AccountBook> ApplyFilter(
        IQueryable<AccountBook> query,
        string? filterText,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null)
    {
        // filterText keeps a row if any of Name, Alias, DisplayName or SerialNumber contains it,
        // while each named string filter matches only its own column, also as a substring. Min and
        // Max bounds are inclusive, so displayOrderMin 3 and displayOrderMax 5 keep orders 3, 4
        // and 5, and a Min above its Max matches nothing. Date bounds compare full DateTime
        // values: a Max at midnight excludes later times that day.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText!) || e.Alias.Contains(filterText!) || e.DisplayName.Contains(filterText!) || e.SerialNumber.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName.Contains(displayName!))
            .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber.Contains(serialNumber!))
            .WhereIf(startUsingDateMin.HasValue, e => e.StartUsingDate >= startUsingDateMin!.Value)
            .WhereIf(startUsingDateMax.HasValue, e => e.StartUsingDate <= startUsingDateMax!.Value)
            .WhereIf(validityBeginDateMin.HasValue, e => e.ValidityBeginDate >= validityBeginDateMin!.Value)
            .WhereIf(validityBeginDateMax.HasValue, e => e.ValidityBeginDate <= validityBeginDateMax!.Value)
            .WhereIf(validityEndDateMin.HasValue, e => e.ValidityEndDate >= validityEndDateMin!.Value)
            .WhereIf(validityEndDateMax.HasValue, e => e.ValidityEndDate <= validityEndDateMax!.Value)
            .WhereIf(ownerId.HasValue, e => e.OwnerId == ownerId)
            .WhereIf(isActive.HasValue, e => e.IsActive == isActive)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin!.Value)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax!.Value);
    }
}
