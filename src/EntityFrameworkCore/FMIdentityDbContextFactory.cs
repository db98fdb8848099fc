using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Zaltavan.FM.EntityFrameworkCore;

/* This class is needed for EF Core console commands
 * (like Add-Migration and Update-Database commands) */
public class FMIdentityDbContextFactory : IDesignTimeDbContextFactory<FMIdentityDbContext>
{
    /// <summary>
    /// Used by EF Core tooling when no application host runs, so the extension mappings must be
    /// configured here by hand.
    /// </summary>
    public FMIdentityDbContext CreateDbContext(string[] args)
    {
        FMEfCoreEntityExtensionMappings.Configure();

        var configuration = BuildConfiguration();

        // The key "AbpIdentity" must exist in the migrator's appsettings.json, or the provider
        // gets a null connection string.
        var builder = new DbContextOptionsBuilder<FMIdentityDbContext>()
            .UseSqlServer(configuration.GetConnectionString("AbpIdentity"));

        return new FMIdentityDbContext(builder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        // The path is relative to the working directory, so the tools must run from a sibling
        // folder of Zaltavan.FM.DbMigrator; the file is required and a missing one throws.
        var builder = new ConfigurationBuilder()
            .SetBasePath(Path.Combine(Directory.GetCurrentDirectory(), "../Zaltavan.FM.DbMigrator/"))
            .AddJsonFile("appsettings.json", optional: false);

        return builder.Build();
    }
}
