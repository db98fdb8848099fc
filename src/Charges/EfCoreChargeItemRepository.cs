/*
 * Reads charge items from the database through Entity Framework Core, either alone or paired with
 * their payment method and charge category. Each list or count call builds a query, narrows it
 * with one of two matching filter sets, then sorts and pages it or counts it. The paired query
 * comes from GetQueryForNavigationPropertiesAsync and is shared by the single-item lookup, the
 * paired list and the count, so a count matches the paired list for the same filters. The plain
 * list skips the joins and cannot filter by payment method or charge category.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges
{
    /// <summary>
    /// Repository for ChargeItem keyed by Guid; the base class supplies the DbContext, the entity
    /// set and the standard create, update and delete operations.
    /// </summary>
    public class EfCoreChargeItemRepository : EfCoreRepository<FMDbContext, ChargeItem, Guid>, IChargeItemRepository
    {
        /// <summary>
        /// The provider is handed to the base class, which resolves the DbContext for the current
        /// unit of work each time the helpers ask for it.
        /// </summary>
        public EfCoreChargeItemRepository(IDbContextProvider<FMDbContext> dbContextProvider)
            : base(dbContextProvider)
        {

        }

        /// <summary>
        /// Returns the charge item with its joined payment method and charge category, or null when
        /// no item has the id.
        /// </summary>
        public async Task<ChargeItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // The first await builds the joined query without running it; FirstOrDefaultAsync then
            // runs one query with the id condition added, so a missing id gives null rather than
            // an exception.
            return await (await GetQueryForNavigationPropertiesAsync()).FirstOrDefaultAsync(e => e.ChargeItem.Id == id, GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// Pages through charge items paired with their payment method and charge category. A null,
        /// whitespace or absent filter is ignored; all given filters must hold together. With the
        /// default skipCount 0 and maxResultCount int.MaxValue, every matching row is returned.
        /// </summary>
        public async Task<List<ChargeItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
            string filterText = null,
            string name = null,
            string alias = null,
            string serialNumber = null,
            ChargeType? chargeType = null,
            DateTime? chargeDateMin = null,
            DateTime? chargeDateMax = null,
            decimal? accruedMin = null,
            decimal? accruedMax = null,
            decimal? actualMin = null,
            decimal? actualMax = null,
            string description = null,
            string transactionNumber = null,
            DateTime? transactionTimeMin = null,
            DateTime? transactionTimeMax = null,
            bool? isAccountChecked = null,
            DateTime? accountCheckingTimeMin = null,
            DateTime? accountCheckingTimeMax = null,
            string accountCheckingNotes = null,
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
            string sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            var query = await GetQueryForNavigationPropertiesAsync();
            // The wrapper overload of ApplyFilter is used because only it can filter on the joined
            // PaymentMethod and ChargeCategory.
            query = ApplyFilter(query, filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId);
            // The sort is a text expression parsed at run time by System.Linq.Dynamic.Core against
            // the wrapper row, so caller fields must be named through its members, for example
            // "ChargeItem.Name desc". Sorting happens before paging so pages stay stable; true
            // asks ChargeItemConsts for the default that fits this wrapper row.
            query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? ChargeItemConsts.GetDefaultSorting(true) : sorting);
            // PageBy skips then takes, for example skipCount 20 and maxResultCount 10 return rows
            // 21 to 30 of the sorted result; the query runs only at ToListAsync.
            return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Builds, without running, a query pairing each charge item with its payment method and
        /// charge category. Both joins are left joins, so an item whose PaymentMethodId or
        /// ChargeCategoryId is null or matches nothing still appears, with that property null.
        /// Being virtual, it lets a subclass change the joins for every caller at once.
        /// </summary>
        protected virtual async Task<IQueryable<ChargeItemWithNavigationProperties>> GetQueryForNavigationPropertiesAsync()
        {
            // Each join into ... from ... DefaultIfEmpty() pair is the LINQ form of a left outer
            // join; a plain join would drop charge items that have no matching payment method or
            // category.
            return from chargeItem in (await GetDbSetAsync())
                   join paymentMethod in (await GetDbContextAsync()).Set<PaymentMethod>() on chargeItem.PaymentMethodId equals paymentMethod.Id into paymentMethods
                   from paymentMethod in paymentMethods.DefaultIfEmpty()
                   join chargeCategory in (await GetDbContextAsync()).Set<ChargeCategory>() on chargeItem.ChargeCategoryId equals chargeCategory.Id into chargeCategories
                   from chargeCategory in chargeCategories.DefaultIfEmpty()
                   select new ChargeItemWithNavigationProperties
                   {
                       // The wrapper carries the entity itself, so callers get tracked ChargeItem
                       // instances next to their related records.
                       ChargeItem = chargeItem,
                       PaymentMethod = paymentMethod,
                       ChargeCategory = chargeCategory
                   };
        }

        /// <summary>
        /// Narrows the joined query; it mirrors the ChargeItem overload below, adding
        /// paymentMethodId and chargeCategoryId, and the two must change together so the count and
        /// the lists agree. Each WhereIf adds its condition only when its test is true, and the
        /// added conditions are joined by AND.
        /// </summary>
        protected virtual IQueryable<ChargeItemWithNavigationProperties> ApplyFilter(
            IQueryable<ChargeItemWithNavigationProperties> query,
            string filterText,
            string name = null,
            string alias = null,
            string serialNumber = null,
            ChargeType? chargeType = null,
            DateTime? chargeDateMin = null,
            DateTime? chargeDateMax = null,
            decimal? accruedMin = null,
            decimal? accruedMax = null,
            decimal? actualMin = null,
            decimal? actualMax = null,
            string description = null,
            string transactionNumber = null,
            DateTime? transactionTimeMin = null,
            DateTime? transactionTimeMax = null,
            bool? isAccountChecked = null,
            DateTime? accountCheckingTimeMin = null,
            DateTime? accountCheckingTimeMax = null,
            string accountCheckingNotes = null,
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
            // filterText is a free search: a row passes if any one of the six text fields contains
            // it. Ranges are inclusive at both ends, so accruedMin 10 and accruedMax 20 keep 10
            // and 20, and a min above its max matches nothing. The person ids filter on equality
            // whenever not null, so Guid.Empty filters for that exact value. For payment method
            // and charge category, Guid.Empty means no filter, and a set id also drops items whose
            // join found no record.
            return query
                .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.ChargeItem.Name.Contains(filterText) || e.ChargeItem.Alias.Contains(filterText) || e.ChargeItem.SerialNumber.Contains(filterText) || e.ChargeItem.Description.Contains(filterText) || e.ChargeItem.TransactionNumber.Contains(filterText) || e.ChargeItem.AccountCheckingNotes.Contains(filterText))
                .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.ChargeItem.Name.Contains(name))
                .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.ChargeItem.Alias.Contains(alias))
                .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.ChargeItem.SerialNumber.Contains(serialNumber))
                .WhereIf(chargeType.HasValue, e => e.ChargeItem.ChargeType == chargeType)
                .WhereIf(chargeDateMin.HasValue, e => e.ChargeItem.ChargeDate >= chargeDateMin.Value)
                .WhereIf(chargeDateMax.HasValue, e => e.ChargeItem.ChargeDate <= chargeDateMax.Value)
                .WhereIf(accruedMin.HasValue, e => e.ChargeItem.Accrued >= accruedMin.Value)
                .WhereIf(accruedMax.HasValue, e => e.ChargeItem.Accrued <= accruedMax.Value)
                .WhereIf(actualMin.HasValue, e => e.ChargeItem.Actual >= actualMin.Value)
                .WhereIf(actualMax.HasValue, e => e.ChargeItem.Actual <= actualMax.Value)
                .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.ChargeItem.Description.Contains(description))
                .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.ChargeItem.TransactionNumber.Contains(transactionNumber))
                .WhereIf(transactionTimeMin.HasValue, e => e.ChargeItem.TransactionTime >= transactionTimeMin.Value)
                .WhereIf(transactionTimeMax.HasValue, e => e.ChargeItem.TransactionTime <= transactionTimeMax.Value)
                .WhereIf(isAccountChecked.HasValue, e => e.ChargeItem.IsAccountChecked == isAccountChecked)
                .WhereIf(accountCheckingTimeMin.HasValue, e => e.ChargeItem.AccountCheckingTime >= accountCheckingTimeMin.Value)
                .WhereIf(accountCheckingTimeMax.HasValue, e => e.ChargeItem.AccountCheckingTime <= accountCheckingTimeMax.Value)
                .WhereIf(!string.IsNullOrWhiteSpace(accountCheckingNotes), e => e.ChargeItem.AccountCheckingNotes.Contains(accountCheckingNotes))
                .WhereIf(payerId != null, e => e.ChargeItem.PayerId == payerId)
                .WhereIf(payeeId != null, e => e.ChargeItem.PayeeId == payeeId)
                .WhereIf(operatorId != null, e => e.ChargeItem.OperatorId == operatorId)
                .WhereIf(verifierId != null, e => e.ChargeItem.VerifierId == verifierId)
                .WhereIf(cashierId != null, e => e.ChargeItem.CashierId == cashierId)
                .WhereIf(clerkId != null, e => e.ChargeItem.ClerkId == clerkId)
                .WhereIf(accountingSupervisorId != null, e => e.ChargeItem.AccountingSupervisorId == accountingSupervisorId)
                .WhereIf(negativeId != null, e => e.ChargeItem.NegativeId == negativeId)
                .WhereIf(paymentMethodId != null && paymentMethodId != Guid.Empty, e => e.PaymentMethod != null && e.PaymentMethod.Id == paymentMethodId)
                .WhereIf(chargeCategoryId != null && chargeCategoryId != Guid.Empty, e => e.ChargeCategory != null && e.ChargeCategory.Id == chargeCategoryId);
        }

        /// <summary>
        /// Pages through bare charge items with the same filters as the paired list, except payment
        /// method and charge category, which have no parameters here because no joins are made.
        /// Defaults return every matching item in default order.
        /// </summary>
        public async Task<List<ChargeItem>> GetListAsync(
            string filterText = null,
            string name = null,
            string alias = null,
            string serialNumber = null,
            ChargeType? chargeType = null,
            DateTime? chargeDateMin = null,
            DateTime? chargeDateMax = null,
            decimal? accruedMin = null,
            decimal? accruedMax = null,
            decimal? actualMin = null,
            decimal? actualMax = null,
            string description = null,
            string transactionNumber = null,
            DateTime? transactionTimeMin = null,
            DateTime? transactionTimeMax = null,
            bool? isAccountChecked = null,
            DateTime? accountCheckingTimeMin = null,
            DateTime? accountCheckingTimeMax = null,
            string accountCheckingNotes = null,
            Guid? payerId = null,
            Guid? payeeId = null,
            Guid? operatorId = null,
            Guid? verifierId = null,
            Guid? cashierId = null,
            Guid? clerkId = null,
            Guid? accountingSupervisorId = null,
            Guid? negativeId = null,
            string sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            // GetQueryableAsync gives the plain entity set, so ApplyFilter resolves to the
            // ChargeItem overload and the condition runs against the entity columns directly.
            var query = ApplyFilter((await GetQueryableAsync()), filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId);
            // false asks for the default sort that fits a bare ChargeItem row, and a caller sort
            // here names entity properties directly, for example "Name", not "ChargeItem.Name".
            query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? ChargeItemConsts.GetDefaultSorting(false) : sorting);
            return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Counts the charge items that the paired list would return for the same filters, ignoring
        /// sorting and paging, so a caller can show a page together with the total. It takes the
        /// payment method and charge category ids as well, which the plain list does not.
        /// </summary>
        public async Task<long> GetCountAsync(
            string filterText = null,
            string name = null,
            string alias = null,
            string serialNumber = null,
            ChargeType? chargeType = null,
            DateTime? chargeDateMin = null,
            DateTime? chargeDateMax = null,
            decimal? accruedMin = null,
            decimal? accruedMax = null,
            decimal? actualMin = null,
            decimal? actualMax = null,
            string description = null,
            string transactionNumber = null,
            DateTime? transactionTimeMin = null,
            DateTime? transactionTimeMax = null,
            bool? isAccountChecked = null,
            DateTime? accountCheckingTimeMin = null,
            DateTime? accountCheckingTimeMax = null,
            string accountCheckingNotes = null,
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
            CancellationToken cancellationToken = default)
        {
            // Counting over the joined query, not the bare set, is what lets the paymentMethodId
            // and chargeCategoryId filters apply to the total as they do in the paired list.
            var query = await GetQueryForNavigationPropertiesAsync();
            query = ApplyFilter(query, filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId);
            // LongCountAsync runs as a single count in the database and returns a long, so no rows
            // are loaded.
            return await query.LongCountAsync(GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// Filters bare charge items by the same rules as the wrapper overload: whitespace or null
        /// text is ignored, ranges are inclusive, nullable ids filter whenever not null, and all
        /// conditions combine with AND. Without joins it has no payment method or category filters.
        /// </summary>
        protected virtual IQueryable<ChargeItem> ApplyFilter(
            IQueryable<ChargeItem> query,
            string filterText,
            string name = null,
            string alias = null,
            string serialNumber = null,
            ChargeType? chargeType = null,
            DateTime? chargeDateMin = null,
            DateTime? chargeDateMax = null,
            decimal? accruedMin = null,
            decimal? accruedMax = null,
            decimal? actualMin = null,
            decimal? actualMax = null,
            string description = null,
            string transactionNumber = null,
            DateTime? transactionTimeMin = null,
            DateTime? transactionTimeMax = null,
            bool? isAccountChecked = null,
            DateTime? accountCheckingTimeMin = null,
            DateTime? accountCheckingTimeMax = null,
            string accountCheckingNotes = null,
            Guid? payerId = null,
            Guid? payeeId = null,
            Guid? operatorId = null,
            Guid? verifierId = null,
            Guid? cashierId = null,
            Guid? clerkId = null,
            Guid? accountingSupervisorId = null,
            Guid? negativeId = null)
        {
            // filterText passes a row when any of the six text fields contains it, for example
            // "INV" matches a Name or a TransactionNumber holding it. chargeType and
            // isAccountChecked compare against the nullable argument, which is only reached once
            // HasValue has been checked.
            return query
                .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Alias.Contains(filterText) || e.SerialNumber.Contains(filterText) || e.Description.Contains(filterText) || e.TransactionNumber.Contains(filterText) || e.AccountCheckingNotes.Contains(filterText))
                .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
                .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias.Contains(alias))
                .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber.Contains(serialNumber))
                .WhereIf(chargeType.HasValue, e => e.ChargeType == chargeType)
                .WhereIf(chargeDateMin.HasValue, e => e.ChargeDate >= chargeDateMin.Value)
                .WhereIf(chargeDateMax.HasValue, e => e.ChargeDate <= chargeDateMax.Value)
                .WhereIf(accruedMin.HasValue, e => e.Accrued >= accruedMin.Value)
                .WhereIf(accruedMax.HasValue, e => e.Accrued <= accruedMax.Value)
                .WhereIf(actualMin.HasValue, e => e.Actual >= actualMin.Value)
                .WhereIf(actualMax.HasValue, e => e.Actual <= actualMax.Value)
                .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
                .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.TransactionNumber.Contains(transactionNumber))
                .WhereIf(transactionTimeMin.HasValue, e => e.TransactionTime >= transactionTimeMin.Value)
                .WhereIf(transactionTimeMax.HasValue, e => e.TransactionTime <= transactionTimeMax.Value)
                .WhereIf(isAccountChecked.HasValue, e => e.IsAccountChecked == isAccountChecked)
                .WhereIf(accountCheckingTimeMin.HasValue, e => e.AccountCheckingTime >= accountCheckingTimeMin.Value)
                .WhereIf(accountCheckingTimeMax.HasValue, e => e.AccountCheckingTime <= accountCheckingTimeMax.Value)
                .WhereIf(!string.IsNullOrWhiteSpace(accountCheckingNotes), e => e.AccountCheckingNotes.Contains(accountCheckingNotes))
                .WhereIf(payerId != null, e => e.PayerId == payerId)
                .WhereIf(payeeId != null, e => e.PayeeId == payeeId)
                .WhereIf(operatorId != null, e => e.OperatorId == operatorId)
                .WhereIf(verifierId != null, e => e.VerifierId == verifierId)
                .WhereIf(cashierId != null, e => e.CashierId == cashierId)
                .WhereIf(clerkId != null, e => e.ClerkId == clerkId)
                .WhereIf(accountingSupervisorId != null, e => e.AccountingSupervisorId == accountingSupervisorId)
                .WhereIf(negativeId != null, e => e.NegativeId == negativeId);
        }
    }
}
