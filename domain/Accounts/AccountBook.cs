/*
 * Defines the account book entity, its default sort string and the repository contract that lists
 * and counts books. An AccountBook is a flat record with optional validity dates, an owner id and
 * an active flag. Links between books and links to charge items live in other entities that refer
 * to it by Id. The list and count methods take the same filters, so a page and its total can be
 * fetched with identical filter arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

public class AccountBook : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    /// <summary>
    /// Non-nullable, yet it starts as null, so a caller must assign it before the book is stored.
    /// </summary>
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? SerialNumber { get; set; }
    public DateTime? StartUsingDate { get; set; }
    public DateTime? ValidityBeginDate { get; set; }
    public DateTime? ValidityEndDate { get; set; }
    public Guid? OwnerId { get; set; }
    public bool IsActive { get; set; }
    public int DisplayOrder { get; set; }
}

public static class AccountBookConsts
{
    private const string DefaultSorting = "{0}Name asc";

    /// <summary>
    /// With withEntityName true this returns "AccountBook.Name asc", otherwise "Name asc".
    /// </summary>
    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "AccountBook." : string.Empty);
    }
}

public interface IAccountBookRepository : IRepository<AccountBook, Guid>
{
    /// <summary>
    /// maxResultCount defaults to int.MaxValue and skipCount to 0, so a call with no paging
    /// arguments asks for every match.
    /// </summary>
    Task<List<AccountBook>> GetListAsync(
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
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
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
        CancellationToken cancellationToken = default);
}
