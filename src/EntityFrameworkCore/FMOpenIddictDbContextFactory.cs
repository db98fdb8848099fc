/*
 * Builds FMOpenIddictDbContext for EF Core design-time tools such as migrations, outside the ABP
 * host: module extension settings are applied first, then the AbpOpenIddict connection string is
 * read from the DbMigrator's appsettings.json.
 */
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Zaltavan.FM.EntityFrameworkCore;

public class FMOpenIddictDbContextFactory : IDesignTimeDbContextFactory<FMOpenIddictDbContext>
{
    public FMOpenIddictDbContext CreateDbContext(string[] args)
    {
        FMEfCoreEntityExtensionMappings.Configure();

        var configuration = BuildConfiguration();

        var builder = new DbContextOptionsBuilder<FMOpenIddictDbContext>()
            .UseSqlServer(configuration.GetConnectionString("AbpOpenIddict"));

        return new FMOpenIddictDbContext(builder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        // Resolved from the working directory, so the tools must run from a folder beside
        // Zaltavan.FM.DbMigrator; a missing file throws.
        var builder = new ConfigurationBuilder()
            .SetBasePath(Path.Combine(Directory.GetCurrentDirectory(), "../Zaltavan.FM.DbMigrator/"))
            .AddJsonFile("appsettings.json", optional: false);

        return builder.Build();
    }
}
