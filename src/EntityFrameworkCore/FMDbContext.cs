/*
 * Holds the finance tables (payment methods, charges, account books, statements, fiscal years,
 * attachments and their links) on the "Default" connection string. Each DbSet gives repositories
 * and LINQ queries an entry point. The table mapping itself is added by ConfigureFM. The EF Core
 * repositories in this project take this context through IDbContextProvider, and the migrations
 * below are generated against it.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Charges;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore;

/// <summary>
/// The name "Default" is what DesignTimeTests checks FMMigrationsDbContextFactory against, and what
/// other module contexts fall back to when their own name has no entry.
/// </summary>
[ConnectionStringName("Default")]
public class FMDbContext : AbpDbContext<FMDbContext>
{
    /// <summary>
    /// The null! only quiets nullable warnings; EF Core's DbContext assigns every DbSet property
    /// when the context is constructed.
    /// </summary>
    public DbSet<PaymentMethod> PaymentMethods { get; set; } = null!;
    public DbSet<StatementItem> StatementItems { get; set; } = null!;
    public DbSet<ChargeCategory> ChargeCategories { get; set; } = null!;
    public DbSet<ChargeItem> ChargeItems { get; set; } = null!;
    public DbSet<AccountBook> AccountBooks { get; set; } = null!;
    public DbSet<Statement> Statements { get; set; } = null!;
    public DbSet<AccountBookChargeItemMapping> AccountBookChargeItemMappings { get; set; } = null!;
    public DbSet<FiscalYear> FiscalYears { get; set; } = null!;
    public DbSet<Attachment> Attachments { get; set; } = null!;
    public DbSet<AccountBookRelation> AccountBookRelations { get; set; } = null!;

    public FMDbContext(DbContextOptions<FMDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // Called after base so ABP's model setup runs first and this context's entity mapping is
        // layered on top of it.
        builder.ConfigureFM();
    }
}
