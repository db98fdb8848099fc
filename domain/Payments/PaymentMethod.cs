/*
 * Defines a payment method with an optional additional fee, a flag for whether that fee is a
 * percentage, a display order and an active flag.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zaltavan.FM.Payments;

public class PaymentMethod : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public decimal AdditionalFee { get; set; }
    public bool AdditionalFeeByPercentage { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
}
