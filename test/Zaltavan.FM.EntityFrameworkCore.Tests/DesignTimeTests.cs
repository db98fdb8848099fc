/*
 * Runs the design-time DbContext factories the way the EF Core tools do. The checks cover which
 * connection string each factory reads, the migrations FMMigrationsDbContextFactory finds and the
 * script they produce, and whether the model still matches the snapshot. FindRoot locates the
 * repository once for the whole class, and the constructor sets the working directory before every
 * test.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

/// <summary>The design-time factories, run as dotnet ef runs them: from src/, beside Zaltavan.FM.DbMigrator.</summary>
public class DesignTimeTests
{
    private static readonly DirectoryInfo Root = FindRoot();

    /// <summary>
    /// Walks up from the test output folder until it finds a folder that has a
    /// Zaltavan.FM.DbMigrator child. If none exists, Parent becomes null at the top of the drive
    /// and the next check throws.
    /// </summary>
    private static DirectoryInfo FindRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(directory.FullName, "Zaltavan.FM.DbMigrator")))
        {
            directory = directory.Parent!;
        }
        return directory;
    }

    public DesignTimeTests()
    {
        // The factories resolve their configuration relative to the current directory. Since that
        // is a process-wide setting, every test resets it.
        Directory.SetCurrentDirectory(Path.Combine(Root.FullName, "src"));
    }

    [Fact]
    public void Each_factory_builds_its_context_on_its_own_key()
    {
        var settings = new ConfigurationBuilder().AddJsonFile(Path.Combine(Root.FullName, "Zaltavan.FM.DbMigrator", "appsettings.json")).Build();
        // Compares the database name in the configured connection string with the one the context
        // actually opened.
        void AssertDatabase(string key, DbContext context) =>
            Assert.Equal(new SqlConnectionStringBuilder(settings.GetConnectionString(key)).InitialCatalog, context.Database.GetDbConnection().Database);

        AssertDatabase("Default", new FMMigrationsDbContextFactory().CreateDbContext([]));
        AssertDatabase("AbpIdentity", new FMIdentityDbContextFactory().CreateDbContext([]));
        AssertDatabase("AbpOpenIddict", new FMOpenIddictDbContextFactory().CreateDbContext([]));
        AssertDatabase("AbpPermissionManagement", new FMPermissionDbContextFactory().CreateDbContext([]));
        AssertDatabase("Saas", new FMSaasDbContextFactory().CreateDbContext([]));
        // The five connection strings must all differ. Otherwise a factory that read the wrong key
        // could still pass.
        Assert.Equal(5, settings.GetSection("ConnectionStrings").GetChildren().Select(c => c.Value).Distinct().Count());
    }

    [Fact]
    public void Migrations_are_found_in_id_order_and_script_the_FM_tables()
    {
        using var context = new FMMigrationsDbContextFactory().CreateDbContext([]);

        // Strips the 14-digit timestamp and its underscore (15 characters). For example,
        // "20261214185037_Added_FiscalYear_AccountBookRelation" becomes
        // "Added_FiscalYear_AccountBookRelation".
        var migrations = context.Database.GetMigrations().Select(id => id[15..]).ToList();
        var script = context.GetService<IMigrator>().GenerateScript();

        Assert.Equal(new[]
        {
            "Initial", "Initial_FM_Entities", "Separate_Ids", "Upgraded_To_abp_v4.3.0-rc.1", "Upgraded_To_abp5.3.4",
            "Added_FileManagement", "Upgraded_To_abp7.0.3", "Upgraded_To_abp7.1.1", "Upgraded_To_abp7.3.0", "Added_Attachment",
            "Upgraded_To_abp8.1.4", "Upgraded_To_abp8.2.0", "Upgraded_To_abp8.3.0", "Upgraded_To_abp9.0.4", "Upgraded_To_abp9.3.4",
            "Upgraded_To_abp10.0.0", "Added_FiscalYear_AccountBookRelation"
        }, migrations);
        var tables = new[]
        {
            "FMAccountBooks", "FMChargeCategories", "FMPaymentMethods", "FMStatements", "FMChargeItems", "FMStatementItems",
            "FMAccountBookChargeItemMappings", "FMAttachments", "FMAccountBookRelations", "FMFiscalYears"
        }.Select(table => script.IndexOf($"CREATE TABLE [{table}]", StringComparison.Ordinal)).ToList();
        Assert.DoesNotContain(-1, tables);
        // Finding each CREATE TABLE at a rising offset shows the full script creates the tables in
        // the listed order.
        Assert.Equal(tables.Order(), tables);
        // Scripts the way back from the last migration to an empty database, which has to drop the
        // first FM table.
        Assert.Contains("DROP TABLE [FMAccountBooks]", context.GetService<IMigrator>().GenerateScript(context.Database.GetMigrations().Last(), Migration.InitialDatabase));
        // False means the model built by the context matches the latest migration snapshot.
        Assert.False(context.Database.HasPendingModelChanges());
        Assert.Contains("20210106173810_Initial", new FMIdentityDbContextFactory().CreateDbContext([]).Database.GetMigrations());
    }
}
