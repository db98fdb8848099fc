/*
 * Defines one line of a statement: its dates, debit and credit amounts, a Balance, and the ids of
 * the transaction method, voucher and operator. An item belongs to one Statement through
 * StatementId. It names its payment method only by TransactionMethodId, so the method row is
 * reached through StatementItemWithNavigationProperties rather than through the entity. The
 * repository offers a plain list, a list of wrapped records, a wrapped lookup by id and a count.
 * Only the wrapped list and the count take statementId.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Accounts;

public class StatementItem : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public DateTime AccountDate { get; set; }
    public DateTime TransactionDate { get; set; }
    /// <summary>
    /// A non-nullable id with no navigation property here. Nothing in the entity checks that it
    /// names an existing PaymentMethod, and the example stores an item with a fresh random Guid.
    /// </summary>
    public Guid TransactionMethodId { get; set; }
    public Guid? VoucherCategoryId { get; set; }
    public Guid? VoucherId { get; set; }
    public string? VoucherNumber { get; set; }
    public string? TransactionNumber { get; set; }
    public string? Summary { get; set; }
    public decimal DebitAmount { get; set; }
    public decimal CreditAmount { get; set; }
    /// <summary>
    /// Stored as supplied; the entity does not work it out from DebitAmount and CreditAmount.
    /// </summary>
    public decimal Balance { get; set; }
    public Guid? TransactionOperatorId { get; set; }
    public Guid StatementId { get; set; }
    public Statement? Statement { get; set; }
}

/// <summary>
/// Bundles an item with the rows its ids point to. Statement and TransactionMethod are declared
/// nullable, and the example falls back to "(none)" when TransactionMethod is null.
/// </summary>
public class StatementItemWithNavigationProperties
{
    public StatementItem StatementItem { get; set; } = null!;
    public Statement? Statement { get; set; }
    public PaymentMethod? TransactionMethod { get; set; }
}

public static class StatementItemConsts
{
    private const string DefaultSorting = "{0}AccountDate desc";

    /// <summary>
    /// Items sort newest first by default: "StatementItem.AccountDate desc" with the entity name,
    /// "AccountDate desc" without.
    /// </summary>
    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "StatementItem." : string.Empty);
    }
}

public interface IStatementItemRepository : IRepository<StatementItem, Guid>
{
    Task<StatementItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes statementId to restrict the items to one statement. Sort strings here can name the
    /// wrapped entity, as in the example's "StatementItem.AccountDate asc".
    /// </summary>
    Task<List<StatementItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null,
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string? voucherNumber = null,
        string? transactionNumber = null,
        string? summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Has no statementId filter, so it cannot narrow the items to one statement. Its other filters
    /// match those of the wrapped list.
    /// </summary>
    Task<List<StatementItem>> GetListAsync(
        string? filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null,
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string? voucherNumber = null,
        string? transactionNumber = null,
        string? summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null,
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string? voucherNumber = null,
        string? transactionNumber = null,
        string? summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null,
        CancellationToken cancellationToken = default);
}
