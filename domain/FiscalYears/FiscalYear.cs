/*
 * Defines a fiscal year as a named, coded date span from StartDate to EndDate with an active flag;
 * nothing here stops two spans from overlapping.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zaltavan.FM.FiscalYears;

public class FiscalYear : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; } = null!;
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Code { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public bool IsActive { get; set; }
}
