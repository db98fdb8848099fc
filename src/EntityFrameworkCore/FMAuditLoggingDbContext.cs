/*
 * Maps ABP's audit-logging tables onto a context of their own, so audit data can sit in a database
 * apart from FMDbContext. The constructor forces the shared table prefix to "FM" each time the
 * context is built, so later model building uses that prefix.
 */
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.AuditLogging;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.AuditLogging.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

/// <summary>
/// Uses the Audit Logging module's connection string name, allowing a separate database.
/// </summary>
[ConnectionStringName(AbpAuditLoggingDbProperties.ConnectionStringName)]
public class FMAuditLoggingDbContext : AbpDbContext<FMAuditLoggingDbContext>
{
    public FMAuditLoggingDbContext(DbContextOptions<FMAuditLoggingDbContext> options)
        : base(options)
    {
        // The prefix is a static, process-wide setting. Building this context resets it, so a
        // value another caller set earlier (ModuleTests sets "Abp") is overwritten with "FM" here.
        AbpCommonDbProperties.DbTablePrefix = "FM";
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // Runs after base.OnModelCreating so ABP's own conventions are in place before the
        // audit-log mapping is added.
        builder.ConfigureAuditLogging();
    }
}
