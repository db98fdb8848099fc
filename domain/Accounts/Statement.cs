/*
 * Models an account statement for the period from BeginTime to EndTime, with its opening and
 * closing balances, income and expense totals, a checking result and the StatementItem rows that
 * belong to it. The money fields are plain stored values, and the entity does not derive one from
 * another, so whatever writes a statement must keep them consistent. The repository has one list
 * query and one count query over the same filters. Decimal and date fields take Min/Max pairs,
 * while text and enum fields take a single value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

/// <summary>
/// Bank is member 0, so it is the type of any statement whose type is never set.
/// </summary>
public enum StatementType
{
    Bank,
    Cash
}

/// <summary>
/// Unchecked is member 0, so a newly created statement reads as Unchecked until something sets
/// Balanced or Unbalanced.
/// </summary>
public enum StatementResult
{
    Unchecked,
    Balanced,
    Unbalanced
}

public class Statement : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public DateTime? CheckingDateTime { get; set; }
    public DateTime BeginTime { get; set; }
    public DateTime EndTime { get; set; }
    /// <summary>
    /// Non-nullable yet it starts as null, like Name, so both must be assigned before the statement
    /// is stored.
    /// </summary>
    public string SerialNumber { get; set; } = null!;
    public string? Currency { get; set; }
    public decimal BeginningBalance { get; set; }
    public decimal EndingBalance { get; set; }
    public decimal IncomeTotal { get; set; }
    public decimal ExpenseTotal { get; set; }
    /// <summary>
    /// Stored as given, not computed: the example statement sets IncomeTotal 900 and ExpenseTotal
    /// 118.5 and supplies Balance 781.5 itself.
    /// </summary>
    public decimal Balance { get; set; }
    public StatementType StatementType { get; set; }
    public StatementResult StatementResult { get; set; }
    public string? ResultRemark { get; set; }
    public string? Description { get; set; }
    public DateTime StatementDate { get; set; }
    /// <summary>
    /// Starts as an empty list, so code can add items to a new statement without a null check; each
    /// item also points back through its StatementId.
    /// </summary>
    public ICollection<StatementItem> StatementItems { get; set; } = new List<StatementItem>();
}

public static class StatementConsts
{
    private const string DefaultSorting = "{0}Name asc";

    /// <summary>
    /// Returns "Statement.Name asc" when withEntityName is true and "Name asc" otherwise.
    /// </summary>
    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "Statement." : string.Empty);
    }
}

public interface IStatementRepository : IRepository<Statement, Guid>
{
    /// <summary>
    /// Paging defaults to skipCount 0 and maxResultCount int.MaxValue. sorting is a string such as
    /// "StatementDate desc", the same form that StatementConsts.GetDefaultSorting produces.
    /// </summary>
    Task<List<Statement>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        DateTime? checkingDateTimeMin = null,
        DateTime? checkingDateTimeMax = null,
        DateTime? beginTimeMin = null,
        DateTime? beginTimeMax = null,
        DateTime? endTimeMin = null,
        DateTime? endTimeMax = null,
        string? serialNumber = null,
        string? currency = null,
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
        string? resultRemark = null,
        string? description = null,
        DateTime? statementDateMin = null,
        DateTime? statementDateMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        DateTime? checkingDateTimeMin = null,
        DateTime? checkingDateTimeMax = null,
        DateTime? beginTimeMin = null,
        DateTime? beginTimeMax = null,
        DateTime? endTimeMin = null,
        DateTime? endTimeMax = null,
        string? serialNumber = null,
        string? currency = null,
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
        string? resultRemark = null,
        string? description = null,
        DateTime? statementDateMin = null,
        DateTime? statementDateMax = null,
        CancellationToken cancellationToken = default);
}
