/*
 * Queries statement items from the database through Entity Framework Core. It serves them either
 * as bare entities or joined with their statement and payment method. Every public query builds a
 * base queryable, narrows it with one of the two ApplyFilter overloads, and then sorts and pages
 * it or counts it. The joined and bare filter overloads apply the same conditions, except that
 * only the joined one can restrict by statement. The base repository supplies the DbSet and
 * DbContext, so nothing is executed until a terminal call such as ToListAsync or LongCountAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using Zaltavan.FM.EntityFrameworkCore;
using Zaltavan.FM.Payments;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zaltavan.FM.Accounts;

/// <summary>
/// Exposes statement-item queries on top of the generic ABP repository, which still provides the
/// standard insert, update, delete and get operations for StatementItem.
/// </summary>
public class EfCoreStatementItemRepository : EfCoreRepository<FMDbContext, StatementItem, Guid>, IStatementItemRepository
{
    public EfCoreStatementItemRepository(IDbContextProvider<FMDbContext> dbContextProvider)
        : base(dbContextProvider)
    {

    }

    /// <summary>
    /// Looks up one item by Id together with its statement and transaction method.
    /// FirstOrDefaultAsync returns null when no item has that Id.
    /// </summary>
    public async Task<StatementItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await (await GetQueryForNavigationPropertiesAsync())
            .Where(e => e.StatementItem.Id == id)
            .FirstOrDefaultAsync(GetCancellationToken(cancellationToken));
    }

    /// <summary>
    /// Returns one page of joined rows. Filters left null, or blank strings, add no condition. With
    /// the defaults of skipCount 0 and maxResultCount int.MaxValue, every matching row comes back.
    /// </summary>
    public async Task<List<StatementItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null, 
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string voucherNumber = null,
        string transactionNumber = null,
        string summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        var query = await GetQueryForNavigationPropertiesAsync();
        // Passing statementId here lets the joined overload restrict by statement, which the bare
        // GetListAsync cannot do.
        query = ApplyFilter(query, filterText, accountDateMin, accountDateMax, transactionDateMin, transactionDateMax, transactionMethodId, voucherCategoryId, voucherId, voucherNumber, transactionNumber, summary, debitAmountMin, debitAmountMax, creditAmountMin, creditAmountMax, balanceMin, balanceMax, transactionOperatorId, statementId);
        // Sorting is a dynamic LINQ string resolved against StatementItemWithNavigationProperties.
        // A caller's sort string must therefore name members of that shape. When it is blank, the
        // default sorting is requested with true, and GetListAsync requests it with false for the
        // bare entity.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? StatementItemConsts.GetDefaultSorting(true) : sorting);
        // PageBy skips skipCount rows and takes maxResultCount rows. Sorting must come first so
        // that pages are stable between calls. For example, skipCount 20 with maxResultCount 10
        // yields rows 21 to 30 of the ordered result.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Builds two left outer joins with join…into followed by DefaultIfEmpty. An item whose
    /// StatementId or TransactionMethodId matches nothing is still returned, with Statement or
    /// TransactionMethod set to null. Both joins match on the target's Id, so each item yields one
    /// row.
    /// </summary>
    protected virtual async Task<IQueryable<StatementItemWithNavigationProperties>> GetQueryForNavigationPropertiesAsync()
    {
        return from statementItem in (await GetDbSetAsync())
               join statement in (await GetDbContextAsync()).Statements on statementItem.StatementId equals statement.Id into statements
               from statement in statements.DefaultIfEmpty()
               join transactionMethod in (await GetDbContextAsync()).PaymentMethods on statementItem.TransactionMethodId equals transactionMethod.Id into paymentMethods
               from transactionMethod in paymentMethods.DefaultIfEmpty()
               select new StatementItemWithNavigationProperties
               {
                   StatementItem = statementItem,
                   Statement = statement,
                   TransactionMethod = transactionMethod
               };
    }

    /// <summary>
    /// Narrows the joined query. Every supplied condition is combined with AND, and WhereIf adds a
    /// Where only when its first argument is true. Date and amount bounds are inclusive. For
    /// example, debitAmountMin 100 with debitAmountMax 500 keeps debits from 100 through 500.
    /// </summary>
    protected virtual IQueryable<StatementItemWithNavigationProperties> ApplyFilter(
        IQueryable<StatementItemWithNavigationProperties> query,
        string filterText,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null, 
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string voucherNumber = null,
        string transactionNumber = null,
        string summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null)
    {
        // filterText matches when any of voucher number, transaction number or summary contains
        // it, so it widens across columns. The specific voucherNumber, transactionNumber and
        // summary filters below each narrow on their own column. Contains is translated to a
        // substring match, so case sensitivity depends on the database collation.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.StatementItem.VoucherNumber.Contains(filterText) || e.StatementItem.TransactionNumber.Contains(filterText) || e.StatementItem.Summary.Contains(filterText))
            .WhereIf(accountDateMin.HasValue, e => e.StatementItem.AccountDate >= accountDateMin.Value)
            .WhereIf(accountDateMax.HasValue, e => e.StatementItem.AccountDate <= accountDateMax.Value)
            .WhereIf(transactionDateMin.HasValue, e => e.StatementItem.TransactionDate >= transactionDateMin.Value)
            .WhereIf(transactionDateMax.HasValue, e => e.StatementItem.TransactionDate <= transactionDateMax.Value)
            .WhereIf(transactionMethodId.HasValue, e => e.StatementItem.TransactionMethodId == transactionMethodId)
            .WhereIf(voucherCategoryId.HasValue, e => e.StatementItem.VoucherCategoryId == voucherCategoryId)
            .WhereIf(voucherId.HasValue, e => e.StatementItem.VoucherId == voucherId)
            .WhereIf(!string.IsNullOrWhiteSpace(voucherNumber), e => e.StatementItem.VoucherNumber.Contains(voucherNumber))
            .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.StatementItem.TransactionNumber.Contains(transactionNumber))
            .WhereIf(!string.IsNullOrWhiteSpace(summary), e => e.StatementItem.Summary.Contains(summary))
            .WhereIf(debitAmountMin.HasValue, e => e.StatementItem.DebitAmount >= debitAmountMin.Value)
            .WhereIf(debitAmountMax.HasValue, e => e.StatementItem.DebitAmount <= debitAmountMax.Value)
            .WhereIf(creditAmountMin.HasValue, e => e.StatementItem.CreditAmount >= creditAmountMin.Value)
            .WhereIf(creditAmountMax.HasValue, e => e.StatementItem.CreditAmount <= creditAmountMax.Value)
            .WhereIf(balanceMin.HasValue, e => e.StatementItem.Balance >= balanceMin)
            .WhereIf(balanceMax.HasValue, e => e.StatementItem.Balance <= balanceMax)
            .WhereIf(transactionOperatorId.HasValue, e => e.StatementItem.TransactionOperatorId == transactionOperatorId)
            .WhereIf(statementId.HasValue && statementId != Guid.Empty, e => e.Statement != null && e.Statement.Id == statementId);
    }

    /// <summary>
    /// Returns bare StatementItem entities without joins and has no statementId parameter. The bare
    /// ApplyFilter overload is used, and no related entities are loaded.
    /// </summary>
    public async Task<List<StatementItem>> GetListAsync(
        string filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null, 
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string voucherNumber = null,
        string transactionNumber = null,
        string summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default)
    {
        // The IQueryable<StatementItem> from GetQueryableAsync selects the bare ApplyFilter
        // overload, because overloads are resolved by the query's element type.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, accountDateMin, accountDateMax, transactionDateMin, transactionDateMax, transactionMethodId, voucherCategoryId, voucherId, voucherNumber, transactionNumber, summary, debitAmountMin, debitAmountMax, creditAmountMin, creditAmountMax, balanceMin, balanceMax, transactionOperatorId);
        // With a caller-supplied string, sorting resolves against StatementItem itself, so member
        // paths valid for the joined list may not apply here.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? StatementItemConsts.GetDefaultSorting(false) : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Counts over the joined query with the same filters as GetListWithNavigationPropertiesAsync,
    /// including statementId. A caller can therefore pair this total with that method's pages.
    /// Sorting and paging are not applied, and the result is a long.
    /// </summary>
    public async Task<long> GetCountAsync(
        string filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null, 
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string voucherNumber = null,
        string transactionNumber = null,
        string summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null,
        CancellationToken cancellationToken = default)
    {
        var query = await GetQueryForNavigationPropertiesAsync();
        query = ApplyFilter(query, filterText, accountDateMin, accountDateMax, transactionDateMin, transactionDateMax, transactionMethodId, voucherCategoryId, voucherId, voucherNumber, transactionNumber, summary, debitAmountMin, debitAmountMax, creditAmountMin, creditAmountMax, balanceMin, balanceMax, transactionOperatorId, statementId);
        return await query.LongCountAsync(GetCancellationToken(cancellationToken));
    }

    /// <summary>
    /// Mirrors the joined ApplyFilter condition for condition, only on the entity's own columns and
    /// without the statement filter. A change to one overload's conditions needs the same change in
    /// the other, or bare lists and joined lists will disagree for the same inputs.
    /// </summary>
    protected virtual IQueryable<StatementItem> ApplyFilter(
        IQueryable<StatementItem> query,
        string filterText,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null, 
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string voucherNumber = null,
        string transactionNumber = null,
        string summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null)
    {
        // Null or whitespace strings and absent nullable values add no clause, so calling this
        // with only the query returns it unfiltered. Balance bounds compare against the nullable
        // values directly, but are only applied when a value is present.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.VoucherNumber.Contains(filterText) || e.TransactionNumber.Contains(filterText) || e.Summary.Contains(filterText))
            .WhereIf(accountDateMin.HasValue, e => e.AccountDate >= accountDateMin.Value)
            .WhereIf(accountDateMax.HasValue, e => e.AccountDate <= accountDateMax.Value)
            .WhereIf(transactionDateMin.HasValue, e => e.TransactionDate >= transactionDateMin.Value)
            .WhereIf(transactionDateMax.HasValue, e => e.TransactionDate <= transactionDateMax.Value)
            .WhereIf(transactionMethodId.HasValue, e => e.TransactionMethodId == transactionMethodId)
            .WhereIf(voucherCategoryId.HasValue, e => e.VoucherCategoryId == voucherCategoryId)
            .WhereIf(voucherId.HasValue, e => e.VoucherId == voucherId)
            .WhereIf(!string.IsNullOrWhiteSpace(voucherNumber), e => e.VoucherNumber.Contains(voucherNumber))
            .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.TransactionNumber.Contains(transactionNumber))
            .WhereIf(!string.IsNullOrWhiteSpace(summary), e => e.Summary.Contains(summary))
            .WhereIf(debitAmountMin.HasValue, e => e.DebitAmount >= debitAmountMin.Value)
            .WhereIf(debitAmountMax.HasValue, e => e.DebitAmount <= debitAmountMax.Value)
            .WhereIf(creditAmountMin.HasValue, e => e.CreditAmount >= creditAmountMin.Value)
            .WhereIf(creditAmountMax.HasValue, e => e.CreditAmount <= creditAmountMax.Value)
            .WhereIf(balanceMin.HasValue, e => e.Balance >= balanceMin)
            .WhereIf(balanceMax.HasValue, e => e.Balance <= balanceMax)
            .WhereIf(transactionOperatorId.HasValue, e => e.TransactionOperatorId == transactionOperatorId);
    }
}
