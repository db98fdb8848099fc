/*
 * Describes a typed link from one account book (MasterId) to another (SlaveId), with its sort
 * default and a repository that lists and counts links by either end or by type. The links are
 * held as bare ids, so a relation carries no navigation to the books themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

/// <summary>
/// Members are numbered from 0 in order, so Parent is the default value, and a relation that never
/// sets RelationType is a Parent link.
/// </summary>
public enum AccountBookRelationType
{
    Parent,
    Linked
}

/// <summary>Relates a master account book to a slave one.</summary>
public class AccountBookRelation : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public Guid MasterId { get; set; }
    public Guid SlaveId { get; set; }
    public AccountBookRelationType RelationType { get; set; }
}

public static class AccountBookRelationConsts
{
    private const string DefaultSorting = "{0}RelationType asc";

    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "AccountBookRelation." : string.Empty);
    }
}

public interface IAccountBookRelationRepository : IRepository<AccountBookRelation, Guid>
{
    Task<List<AccountBookRelation>> GetListAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null,
        CancellationToken cancellationToken = default);
}
