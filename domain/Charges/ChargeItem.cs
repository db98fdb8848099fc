/*
 * Models a charge as one income or expense record: accrued and actual amounts, the transaction
 * that settled it, an account-checking state and optional ids for the people involved. Each item
 * names one PaymentMethod and one ChargeCategory by id, and the wrapper returns those two rows
 * next to the item. The repository offers a plain list, a wrapped list, a wrapped lookup by id and
 * a count. The wrapped list and the count accept paymentMethodId and chargeCategoryId, while the
 * plain list does not.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges;

public class ChargeItem : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string SerialNumber { get; set; } = null!;
    /// <summary>
    /// Set independently of the category's ChargeType. Nothing in either entity keeps the two
    /// equal, though the example gives both sides the same value.
    /// </summary>
    public ChargeType ChargeType { get; set; }
    public DateTime ChargeDate { get; set; }
    /// <summary>
    /// Accrued and Actual are separate stored amounts, and nothing here computes a difference. The
    /// example's paper charge has Accrued 120 and Actual 118.5.
    /// </summary>
    public decimal Accrued { get; set; }
    public decimal Actual { get; set; }
    public string? Description { get; set; }
    public string? TransactionNumber { get; set; }
    public DateTime? TransactionTime { get; set; }
    /// <summary>
    /// IsAccountChecked, AccountCheckingTime and AccountCheckingNotes are independent properties,
    /// and the entity does not require a time when the flag is set.
    /// </summary>
    public bool IsAccountChecked { get; set; }
    public DateTime? AccountCheckingTime { get; set; }
    public string? AccountCheckingNotes { get; set; }
    /// <summary>
    /// These person ids are all optional and have no navigation properties, so the wrapper carries
    /// none of the matching records.
    /// </summary>
    public Guid? PayerId { get; set; }
    public Guid? PayeeId { get; set; }
    public Guid? OperatorId { get; set; }
    public Guid? VerifierId { get; set; }
    public Guid? CashierId { get; set; }
    public Guid? ClerkId { get; set; }
    public Guid? AccountingSupervisorId { get; set; }
    public Guid? NegativeId { get; set; }
    /// <summary>
    /// Unlike the optional ids above, PaymentMethodId and ChargeCategoryId are non-nullable, so
    /// every item refers to both.
    /// </summary>
    public Guid PaymentMethodId { get; set; }
    public PaymentMethod? PaymentMethod { get; set; }
    public Guid ChargeCategoryId { get; set; }
    public ChargeCategory? ChargeCategory { get; set; }
}

public class ChargeItemWithNavigationProperties
{
    public ChargeItem ChargeItem { get; set; } = null!;
    public PaymentMethod? PaymentMethod { get; set; }
    public ChargeCategory? ChargeCategory { get; set; }
}

public static class ChargeItemConsts
{
    private const string DefaultSorting = "{0}Name asc";

    /// <summary>
    /// Yields "ChargeItem.Name asc" or "Name asc". The example's wrapped query passes
    /// "ChargeItem.Accrued desc", which uses the prefixed form.
    /// </summary>
    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "ChargeItem." : string.Empty);
    }
}

public interface IChargeItemRepository : IRepository<ChargeItem, Guid>
{
    Task<ChargeItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Accepts the same filters as GetCountAsync, plus sorting and paging, so a page and its total
    /// can be fetched with identical filter arguments.
    /// </summary>
    Task<List<ChargeItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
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
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Has no paymentMethodId or chargeCategoryId, so narrowing by category goes through the
    /// wrapped list or the count.
    /// </summary>
    Task<List<ChargeItem>> GetListAsync(
        string? filterText = null,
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
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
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
        CancellationToken cancellationToken = default);
}
