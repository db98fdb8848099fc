/*
 * Starts the test application and checks its dependency-injection wiring. Each repository
 * interface must resolve to its EF Core class, and each context must resolve. It also checks how
 * each module context picks a connection string and the table prefix they leave behind.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Charges;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

public class ModuleTests
{
    [Fact]
    public async Task Every_repository_and_context_resolves()
    {
        await using var test = await FMTestApplication.StartAsync();

        // AccountBook resolves to EfCoreAccountBookRepository both through its own interface and
        // through the generic IRepository. PaymentMethod, ChargeCategory and FiscalYear are
        // reached only through the generic one.
        Assert.IsType<EfCoreAccountBookRepository>(test.Get<IAccountBookRepository>());
        Assert.IsType<EfCoreAccountBookRelationRepository>(test.Get<IAccountBookRelationRepository>());
        Assert.IsType<EfCoreStatementRepository>(test.Get<IStatementRepository>());
        Assert.IsType<EfCoreStatementItemRepository>(test.Get<IStatementItemRepository>());
        Assert.IsType<EfCoreChargeItemRepository>(test.Get<IChargeItemRepository>());
        Assert.IsType<EfCoreAccountBookChargeItemMappingRepository>(test.Get<IAccountBookChargeItemMappingRepository>());
        Assert.IsType<EfCoreAttachmentRepository>(test.Get<IAttachmentRepository>());
        Assert.IsType<EfCoreAccountBookRepository>(test.Get<IRepository<AccountBook, Guid>>());
        Assert.IsType<EfCorePaymentMethodRepository>(test.Get<IRepository<PaymentMethod, Guid>>());
        Assert.IsType<EfCoreChargeCategoryRepository>(test.Get<IRepository<ChargeCategory, Guid>>());
        Assert.IsType<EfCoreFiscalYearRepository>(test.Get<IRepository<FiscalYear, Guid>>());
        Assert.NotNull(test.Get<FMDbContext>());
        Assert.NotNull(test.Get<FMAuditLoggingDbContext>());
        Assert.NotNull(test.Get<FMIdentityDbContext>());
        Assert.NotNull(test.Get<FMOpenIddictDbContext>());
        Assert.NotNull(test.Get<FMPermissionDbContext>());
        Assert.NotNull(test.Get<FMSaasDbContext>());
    }

    [Fact]
    public async Task Module_contexts_use_their_own_connection_string_else_default_with_the_FM_prefix()
    {
        // Only Default, AbpIdentity and Saas get connection strings, and every context is pointed
        // at SQLite with the string it resolved.
        await using var test = await FMTestApplication.StartAsync(new Dictionary<string, string?>
        {
            ["ConnectionStrings:Default"] = "Data Source=default.db",
            ["ConnectionStrings:AbpIdentity"] = "Data Source=identity.db",
            ["ConnectionStrings:Saas"] = "Data Source=saas.db"
        }, context => context.DbContextOptions.UseSqlite(context.ConnectionString));
        // Set before any context is resolved, so the final check shows that resolving contexts
        // puts "FM" back. FMAuditLoggingDbContext's constructor is one place that does this.
        AbpCommonDbProperties.DbTablePrefix = "Abp";

        Assert.Equal("Data Source=identity.db", test.Get<FMIdentityDbContext>().Database.GetConnectionString());
        Assert.Equal("Data Source=saas.db", test.Get<FMSaasDbContext>().Database.GetConnectionString());
        // The permission, OpenIddict and audit-logging names have no entries here, so these three
        // contexts fall back to the Default string.
        Assert.Equal("Data Source=default.db", test.Get<FMPermissionDbContext>().Database.GetConnectionString());
        Assert.Equal("Data Source=default.db", test.Get<FMOpenIddictDbContext>().Database.GetConnectionString());
        Assert.Equal("Data Source=default.db", test.Get<FMAuditLoggingDbContext>().Database.GetConnectionString());
        Assert.Equal(("FM", "FM"), (AbpCommonDbProperties.DbTablePrefix, AbpIdentityDbProperties.DbTablePrefix));
    }
}
