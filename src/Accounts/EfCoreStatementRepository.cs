/*
 * Reads Statement records from the FMDbContext store through Entity Framework Core, with
 * filtering, sorting and paging. GetListAsync and GetCountAsync take the same set of optional
 * criteria and pass them unchanged to ApplyFilter. ApplyFilter builds a single IQueryable where
 * every supplied criterion narrows the result, so the two methods see the same rows. The list is
 * then sorted by a dynamic sort string and paged. The count is not paged, so it gives the total a
 * caller needs to page through the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using Microsoft.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zaltavan.FM.Accounts;

    /// <summary>
    /// Adds statement-specific querying on top of the generic ABP EF Core repository, which
    /// supplies the database set, the queryable and cancellation-token handling.
    /// </summary>
    public class EfCoreStatementRepository : EfCoreRepository<FMDbContext, Statement, Guid>, IStatementRepository
    {
        /// <summary>
        /// The provider gives the base class the current FMDbContext; this class keeps no state of
        /// its own.
        /// </summary>
        public EfCoreStatementRepository(
            IDbContextProvider<FMDbContext> dbContextProvider)
            : base(dbContextProvider)
        {

        }

        /// <summary>
        /// Every criterion is optional, and a null or whitespace value leaves that field
        /// unfiltered. With all defaults the method returns every statement in default sort order,
        /// because maxResultCount defaults to int.MaxValue and skipCount defaults to zero.
        /// </summary>
        public async Task<List<Statement>> GetListAsync(
            string filterText = null,
            string name = null,
            string alias = null,
            string displayName = null,
            DateTime? checkingDateTimeMin = null,
            DateTime? checkingDateTimeMax = null,
            DateTime? beginTimeMin = null,
            DateTime? beginTimeMax = null,
            DateTime? endTimeMin = null,
            DateTime? endTimeMax = null,
            string serialNumber = null,
            string currency = null,
            decimal? beginningBalanceMin = null,
            decimal? beginningBalanceMax = null,
            decimal? endingBalanceMin = null,
            decimal? endingBalanceMax = null,
            decimal? incomeTotalMin = null,
            decimal? incomeTotalMax = null,
            decimal? expenseTotalMin = null,
            decimal? expenseTotalMax = null,
            decimal? balanceMin = null,
            decimal? balanceMax = null,
            StatementType? statementType = null,
            StatementResult? statementResult = null,
            string resultRemark = null,
            string description = null,
            DateTime? statementDateMin = null,
            DateTime? statementDateMax = null,
            string sorting = null,
            int maxResultCount = int.MaxValue,
            int skipCount = 0,
            CancellationToken cancellationToken = default)
        {
            // Filtering is applied before sorting and paging, so a page is cut from the filtered
            // set and not from the whole table.
            var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, checkingDateTimeMin, checkingDateTimeMax, beginTimeMin, beginTimeMax, endTimeMin, endTimeMax, serialNumber, currency, beginningBalanceMin, beginningBalanceMax, endingBalanceMin, endingBalanceMax, incomeTotalMin, incomeTotalMax, expenseTotalMin, expenseTotalMax, balanceMin, balanceMax, statementType, statementResult, resultRemark, description, statementDateMin, statementDateMax);
            // A null or blank sorting string falls back to
            // StatementConsts.GetDefaultSorting(false). Any other value is parsed at run time by
            // System.Linq.Dynamic.Core, for example "Name desc", so an unknown property name fails
            // when the query is built. PageBy skips and then takes: skipCount 20 with
            // maxResultCount 10 returns rows 21 to 30 of the sorted set.
            return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? StatementConsts.GetDefaultSorting(false) : sorting).PageBy(skipCount, maxResultCount).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Takes the same criteria as GetListAsync but no sorting or paging values, so the result
        /// is the size of the whole filtered set. Callers should pass identical criteria to both
        /// methods to keep the total and the pages consistent.
        /// </summary>
        public async Task<long> GetCountAsync(
            string filterText = null,
            string name = null,
            string alias = null,
            string displayName = null,
            DateTime? checkingDateTimeMin = null,
            DateTime? checkingDateTimeMax = null,
            DateTime? beginTimeMin = null,
            DateTime? beginTimeMax = null,
            DateTime? endTimeMin = null,
            DateTime? endTimeMax = null,
            string serialNumber = null,
            string currency = null,
            decimal? beginningBalanceMin = null,
            decimal? beginningBalanceMax = null,
            decimal? endingBalanceMin = null,
            decimal? endingBalanceMax = null,
            decimal? incomeTotalMin = null,
            decimal? incomeTotalMax = null,
            decimal? expenseTotalMin = null,
            decimal? expenseTotalMax = null,
            decimal? balanceMin = null,
            decimal? balanceMax = null,
            StatementType? statementType = null,
            StatementResult? statementResult = null,
            string resultRemark = null,
            string description = null,
            DateTime? statementDateMin = null,
            DateTime? statementDateMax = null,
            CancellationToken cancellationToken = default)
        {
        // Filters the DbSet directly. No ordering is applied because it does not change a count.
        var query = ApplyFilter(await GetDbSetAsync(), filterText, name, alias, displayName, checkingDateTimeMin, checkingDateTimeMax, beginTimeMin, beginTimeMax, endTimeMin, endTimeMax, serialNumber, currency, beginningBalanceMin, beginningBalanceMax, endingBalanceMin, endingBalanceMax, incomeTotalMin, incomeTotalMax, expenseTotalMin, expenseTotalMax, balanceMin, balanceMax, statementType, statementResult, resultRemark, description, statementDateMin, statementDateMax);
            // LongCountAsync returns a long, so the total is not limited to the range of an int.
            return await query.LongCountAsync(GetCancellationToken(cancellationToken));
        }

        /// <summary>
        /// Combines every criterion with AND. Each WhereIf adds its condition only when its guard
        /// is true, so an omitted criterion adds no predicate to the SQL. This method is virtual,
        /// so a subclass can change filtering for the list and the count at once.
        /// </summary>
        protected virtual IQueryable<Statement> ApplyFilter(
            IQueryable<Statement> query,
            string filterText,
            string name = null,
            string alias = null,
            string displayName = null,
            DateTime? checkingDateTimeMin = null,
            DateTime? checkingDateTimeMax = null,
            DateTime? beginTimeMin = null,
            DateTime? beginTimeMax = null,
            DateTime? endTimeMin = null,
            DateTime? endTimeMax = null,
            string serialNumber = null,
            string currency = null,
            decimal? beginningBalanceMin = null,
            decimal? beginningBalanceMax = null,
            decimal? endingBalanceMin = null,
            decimal? endingBalanceMax = null,
            decimal? incomeTotalMin = null,
            decimal? incomeTotalMax = null,
            decimal? expenseTotalMin = null,
            decimal? expenseTotalMax = null,
            decimal? balanceMin = null,
            decimal? balanceMax = null,
            StatementType? statementType = null,
            StatementResult? statementResult = null,
            string resultRemark = null,
            string description = null,
            DateTime? statementDateMin = null,
            DateTime? statementDateMax = null)
        {
            // filterText is a free-text search: a row matches when any of its seven text columns
            // contains the text, for example "EUR" in either Currency or Description. The
            // per-field filters are then also required. Numeric and date bounds are inclusive:
            // balanceMin 100 with balanceMax 500 keeps rows whose Balance is between 100 and 500,
            // including both ends. A minimum above its maximum leaves no rows. The enum filters
            // test for equality only when a value is given.
            return query
                    .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Alias.Contains(filterText) || e.DisplayName.Contains(filterText) || e.SerialNumber.Contains(filterText) || e.Currency.Contains(filterText) || e.ResultRemark.Contains(filterText) || e.Description.Contains(filterText))
                    .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
                    .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias.Contains(alias))
                    .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName.Contains(displayName))
                    .WhereIf(checkingDateTimeMin.HasValue, e => e.CheckingDateTime >= checkingDateTimeMin.Value)
                    .WhereIf(checkingDateTimeMax.HasValue, e => e.CheckingDateTime <= checkingDateTimeMax.Value)
                    .WhereIf(beginTimeMin.HasValue, e => e.BeginTime >= beginTimeMin.Value)
                    .WhereIf(beginTimeMax.HasValue, e => e.BeginTime <= beginTimeMax.Value)
                    .WhereIf(endTimeMin.HasValue, e => e.EndTime >= endTimeMin.Value)
                    .WhereIf(endTimeMax.HasValue, e => e.EndTime <= endTimeMax.Value)
                    .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber.Contains(serialNumber))
                    .WhereIf(!string.IsNullOrWhiteSpace(currency), e => e.Currency.Contains(currency))
                    .WhereIf(beginningBalanceMin.HasValue, e => e.BeginningBalance >= beginningBalanceMin.Value)
                    .WhereIf(beginningBalanceMax.HasValue, e => e.BeginningBalance <= beginningBalanceMax.Value)
                    .WhereIf(endingBalanceMin.HasValue, e => e.EndingBalance >= endingBalanceMin.Value)
                    .WhereIf(endingBalanceMax.HasValue, e => e.EndingBalance <= endingBalanceMax.Value)
                    .WhereIf(incomeTotalMin.HasValue, e => e.IncomeTotal >= incomeTotalMin.Value)
                    .WhereIf(incomeTotalMax.HasValue, e => e.IncomeTotal <= incomeTotalMax.Value)
                    .WhereIf(expenseTotalMin.HasValue, e => e.ExpenseTotal >= expenseTotalMin.Value)
                    .WhereIf(expenseTotalMax.HasValue, e => e.ExpenseTotal <= expenseTotalMax.Value)
                    .WhereIf(balanceMin.HasValue, e => e.Balance >= balanceMin.Value)
                    .WhereIf(balanceMax.HasValue, e => e.Balance <= balanceMax.Value)
                    .WhereIf(statementType.HasValue, e => e.StatementType == statementType)
                    .WhereIf(statementResult.HasValue, e => e.StatementResult == statementResult)
                    .WhereIf(!string.IsNullOrWhiteSpace(resultRemark), e => e.ResultRemark.Contains(resultRemark))
                    .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
                    .WhereIf(statementDateMin.HasValue, e => e.StatementDate >= statementDateMin.Value)
                    .WhereIf(statementDateMax.HasValue, e => e.StatementDate <= statementDateMax.Value);
        }
    }
