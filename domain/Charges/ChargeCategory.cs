/*
 * Defines the income/expense type and a charge category that groups ChargeItem rows, each of which
 * points back through its ChargeCategoryId.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;

namespace Zaltavan.FM.Charges;

/// <summary>
/// Income is member 0, so it is the default type.
/// </summary>
public enum ChargeType
{
    Income,
    Expense
}

public class ChargeCategory : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string Code { get; set; } = null!;
    public string? Description { get; set; }
    public ChargeType ChargeType { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public ICollection<ChargeItem> ChargeItems { get; set; } = new List<ChargeItem>();
}
