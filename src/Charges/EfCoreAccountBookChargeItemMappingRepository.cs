/*
 * Reads account book to charge item mappings through Entity Framework Core on the ABP repository
 * base. Most reads start from a query that left-joins each mapping to its account book and charge
 * item. That query is narrowed by optional filters, sorted by a dynamic sort string and then
 * paged. The count method applies the same joined query and filter overload but passes only the
 * first six filter values. The plain list path skips the joins and filters the mapping set
 * directly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaltavan.FM.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using Zaltavan.FM.Accounts;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using System.Threading;

namespace Zaltavan.FM.Charges;

public partial class EfCoreAccountBookChargeItemMappingRepository : EfCoreRepository<FMDbContext, AccountBookChargeItemMapping, Guid>, IAccountBookChargeItemMappingRepository
{
    /// <summary>
    /// The provider is kept by the base class, so the DbContext is resolved on each call through
    /// GetDbSetAsync and GetDbContextAsync rather than held by this repository.
    /// </summary>
    public EfCoreAccountBookChargeItemMappingRepository(IDbContextProvider<FMDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Looks up one mapping by its own Id in the joined query, so the account book and charge item
    /// come back with it.
    /// </summary>
    public async Task<AccountBookChargeItemMappingWithNavigationProperties> GetWithNavigationPropertiesAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // FirstOrDefaultAsync yields null when no mapping has this id, and a missing book or item
        // gives a null property rather than no row.
        return await (await GetQueryForNavigationPropertiesAsync()).FirstOrDefaultAsync(e => e.AccountBookChargeItemMapping.Id == id, GetCancellationToken(cancellationToken));
    }

    /// <summary>
    /// Every filter argument defaults to null, meaning the filter is not applied; with all
    /// defaults, every mapping is returned in default order.
    /// </summary>
    public async Task<List<AccountBookChargeItemMappingWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
        bool? isMain = null,
        int?  displayOrderMin = null,
        int?  displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        var query = await GetQueryForNavigationPropertiesAsync();
        // Filtering comes before sorting and paging, so Skip and Take count only rows that pass
        // every filter.
        query = ApplyFilter(query, filterText, isMain, displayOrderMin, displayOrderMax, accountBookId, chargeItemId, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId);
        // System.Linq.Dynamic.Core parses the sort string into an OrderBy, and a property name it
        // cannot resolve makes the call throw. The default sorting is requested with true for this
        // joined form.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? AccountBookChargeItemMappingConsts.GetDefaultSorting(true) : sorting);
        // PageBy skips skipCount rows, then takes maxResultCount; for example, skip 20 and max 10
        // returns rows 21 to 30 of the sorted result.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Only composes a query and runs nothing; it runs when the caller filters, counts or lists it,
    /// so callers can keep adding operators first.
    /// </summary>
    protected virtual async Task<IQueryable<AccountBookChargeItemMappingWithNavigationProperties>> GetQueryForNavigationPropertiesAsync()
    {
        // Left joins, as in the sibling repositories: a mapping is listed even when its account book
        // or charge item is missing, with that property null.
        return from accountBookChargeItemMapping in (await GetDbSetAsync())
               join accountBook in (await GetDbContextAsync()).Set<AccountBook>() on accountBookChargeItemMapping.AccountBookId equals accountBook.Id into accountBooks
               from accountBook in accountBooks.DefaultIfEmpty()
               join chargeItem in (await GetDbContextAsync()).Set<ChargeItem>() on accountBookChargeItemMapping.ChargeItemId equals chargeItem.Id into chargeItems
               from chargeItem in chargeItems.DefaultIfEmpty()
               select new AccountBookChargeItemMappingWithNavigationProperties
               {
                   // The projection keeps the whole mapping entity, so filters and sorts can reach
                   // its columns through this property.
                   AccountBookChargeItemMapping = accountBookChargeItemMapping,
                   AccountBook = accountBook,
                   ChargeItem = chargeItem
               };
    }

    /// <summary>
    /// WhereIf adds each predicate only when its condition is true, so null values and null or
    /// whitespace strings skip that filter. The account book, charge item, payment method and
    /// category ids are also skipped when they equal Guid.Empty. The other person ids filter
    /// whenever they have a value.
    /// </summary>
    protected virtual IQueryable<AccountBookChargeItemMappingWithNavigationProperties> ApplyFilter(
        IQueryable<AccountBookChargeItemMappingWithNavigationProperties> query,
        string? filterText,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null)
    {
        // The free text matches when any one of six charge item text columns contains it, while
        // every other active filter is combined with AND. Min and max bounds are inclusive:
        // displayOrderMin 2 and displayOrderMax 5 keep orders 2 through 5, and a min above the max
        // keeps nothing. String Contains becomes a substring match in the generated SQL.
        return query.WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.ChargeItem.Name.Contains(filterText!) || e.ChargeItem.Alias.Contains(filterText!) || e.ChargeItem.SerialNumber.Contains(filterText!) || e.ChargeItem.Description.Contains(filterText!) || e.ChargeItem.TransactionNumber.Contains(filterText!) || e.ChargeItem.AccountCheckingNotes.Contains(filterText!))
                    .WhereIf(isMain.HasValue, e => e.AccountBookChargeItemMapping.IsMain == isMain)
                    .WhereIf(displayOrderMin.HasValue, e => e.AccountBookChargeItemMapping.DisplayOrder >= displayOrderMin!.Value)
                    .WhereIf(displayOrderMax.HasValue, e => e.AccountBookChargeItemMapping.DisplayOrder <= displayOrderMax!.Value)
                    .WhereIf(accountBookId != null && accountBookId != Guid.Empty, e => e.AccountBook != null && e.AccountBook.Id == accountBookId)
                    .WhereIf(chargeItemId != null && chargeItemId != Guid.Empty, e => e.ChargeItem != null && e.ChargeItem.Id == chargeItemId)
                    .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.ChargeItem.Name.Contains(name!))
                    .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.ChargeItem.Alias.Contains(alias!))
                    .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.ChargeItem.SerialNumber.Contains(serialNumber!))
                    .WhereIf(chargeType.HasValue, e => e.ChargeItem.ChargeType == chargeType)
                    .WhereIf(chargeDateMin.HasValue, e => e.ChargeItem.ChargeDate >= chargeDateMin!.Value)
                    .WhereIf(chargeDateMax.HasValue, e => e.ChargeItem.ChargeDate <= chargeDateMax!.Value)
                    .WhereIf(accruedMin.HasValue, e => e.ChargeItem.Accrued >= accruedMin!.Value)
                    .WhereIf(accruedMax.HasValue, e => e.ChargeItem.Accrued <= accruedMax!.Value)
                    .WhereIf(actualMin.HasValue, e => e.ChargeItem.Actual >= actualMin!.Value)
                    .WhereIf(actualMax.HasValue, e => e.ChargeItem.Actual <= actualMax!.Value)
                    .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.ChargeItem.Description.Contains(description!))
                    .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.ChargeItem.TransactionNumber.Contains(transactionNumber!))
                    .WhereIf(transactionTimeMin.HasValue, e => e.ChargeItem.TransactionTime >= transactionTimeMin!.Value)
                    .WhereIf(transactionTimeMax.HasValue, e => e.ChargeItem.TransactionTime <= transactionTimeMax!.Value)
                    .WhereIf(isAccountChecked.HasValue, e => e.ChargeItem.IsAccountChecked == isAccountChecked)
                    .WhereIf(accountCheckingTimeMin.HasValue, e => e.ChargeItem.AccountCheckingTime >= accountCheckingTimeMin!.Value)
                    .WhereIf(accountCheckingTimeMax.HasValue, e => e.ChargeItem.AccountCheckingTime <= accountCheckingTimeMax!.Value)
                    .WhereIf(!string.IsNullOrWhiteSpace(accountCheckingNotes), e => e.ChargeItem.AccountCheckingNotes.Contains(accountCheckingNotes!))
                    .WhereIf(payerId.HasValue, e => e.ChargeItem.PayerId == payerId)
                    .WhereIf(payeeId.HasValue, e => e.ChargeItem.PayeeId == payeeId)
                    .WhereIf(operatorId.HasValue, e => e.ChargeItem.OperatorId == operatorId)
                    .WhereIf(verifierId.HasValue, e => e.ChargeItem.VerifierId == verifierId)
                    .WhereIf(cashierId.HasValue, e => e.ChargeItem.CashierId == cashierId)
                    .WhereIf(clerkId.HasValue, e => e.ChargeItem.ClerkId == clerkId)
                    .WhereIf(accountingSupervisorId.HasValue, e => e.ChargeItem.AccountingSupervisorId == accountingSupervisorId)
                    .WhereIf(negativeId.HasValue, e => e.ChargeItem.NegativeId == negativeId)
                    .WhereIf(paymentMethodId != null && paymentMethodId != Guid.Empty, e => e.ChargeItem.PaymentMethod != null && e.ChargeItem.PaymentMethod.Id == paymentMethodId)
                    .WhereIf(chargeCategoryId != null && chargeCategoryId != Guid.Empty, e => e.ChargeItem.ChargeCategory != null && e.ChargeItem.ChargeCategory.Id == chargeCategoryId);
    }

    /// <summary>
    /// Queries the mapping set alone with no joins, so only the mapping's own flag and display
    /// order can be filtered. The default sorting is requested with false for this unjoined form.
    /// </summary>
    public async Task<List<AccountBookChargeItemMapping>> GetListAsync(
        string? filterText = null,
        bool? isMain = null,
        int?  displayOrderMin = null,
        int?  displayOrderMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        var query = await GetQueryableAsync();
        // This call binds to the overload that takes plain mappings, because the query here is not
        // the joined type.
        query = ApplyFilter(query, filterText, isMain, displayOrderMin, displayOrderMax);
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? AccountBookChargeItemMappingConsts.GetDefaultSorting(false) : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Counts over the joined query so that the book and item id filters can be checked against the
    /// joined rows.
    /// </summary>
    public async Task<long> GetCountAsync(
        string? filterText = null,
        bool? isMain = null,
        int?  displayOrderMin = null,
        int?  displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        CancellationToken cancellationToken = default)
    {
        var query = await GetQueryForNavigationPropertiesAsync();
        // Only the first six filters are passed; every later filter falls back to its null default
        // and adds no predicate.
        query = ApplyFilter(query, filterText, isMain, displayOrderMin, displayOrderMax, accountBookId, chargeItemId);
        // LongCountAsync returns a long, so the count does not overflow an int on very large
        // tables.
        return await query.LongCountAsync(GetCancellationToken(cancellationToken));
    }

    /// <summary>
    /// Filters bare mapping entities, with no account book or charge item columns available.
    /// </summary>
    protected virtual IQueryable<AccountBookChargeItemMapping> ApplyFilter(
        IQueryable<AccountBookChargeItemMapping> query,
        string? filterText,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null)
    {
        // The text filter's predicate is always true, so filterText never removes rows here. It
        // only adds a no-op condition when the text is non-blank.
        return query
                .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => true)
                .WhereIf(isMain.HasValue, e => e.IsMain == isMain)
                .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin!.Value)
                .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax!.Value);
    }
}
