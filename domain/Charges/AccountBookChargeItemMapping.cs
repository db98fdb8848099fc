/*
 * Links account books to charge items through a mapping row that carries the two ids, an IsMain
 * flag and a display order. A wrapper pairs each row with the AccountBook and ChargeItem it names.
 * The navigation list filters on the mapping's own fields, on both ids and on the fields of the
 * linked charge item. The plain list and the count accept narrower sets, so GetCountAsync does not
 * apply the charge-item filters that the navigation list takes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMapping : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public Guid AccountBookId { get; set; }
    public Guid ChargeItemId { get; set; }
    /// <summary>
    /// Nothing here limits how many mappings have IsMain set. The example's Single() on the isMain
    /// list throws unless exactly one mapping in the table is marked.
    /// </summary>
    public bool IsMain { get; set; }
    public int DisplayOrder { get; set; }
}

public class AccountBookChargeItemMappingWithNavigationProperties
{
    public AccountBookChargeItemMapping AccountBookChargeItemMapping { get; set; } = null!;
    public AccountBook? AccountBook { get; set; }
    public ChargeItem? ChargeItem { get; set; }
}

public static class AccountBookChargeItemMappingConsts
{
    private const string DefaultSorting = "{0}DisplayOrder asc";

    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "AccountBookChargeItemMapping." : string.Empty);
    }
}

public interface IAccountBookChargeItemMappingRepository : IRepository<AccountBookChargeItemMapping, Guid>
{
    Task<AccountBookChargeItemMappingWithNavigationProperties> GetWithNavigationPropertiesAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The parameters from name onward mirror ChargeItem's properties, so a query can select
    /// mappings by the charge they point to. The example passes filterText "C-00", which begins
    /// both charge serial numbers.
    /// </summary>
    Task<List<AccountBookChargeItemMappingWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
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
        Guid? chargeCategoryId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes no accountBookId or chargeItemId, so mappings of one book come from the navigation
    /// list, or are counted with GetCountAsync.
    /// </summary>
    Task<List<AccountBookChargeItemMapping>> GetListAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        CancellationToken cancellationToken = default);
}
