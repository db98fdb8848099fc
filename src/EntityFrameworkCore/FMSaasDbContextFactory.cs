/*
 * Creates FMSaasDbContext for design-time EF Core commands: extension mappings are applied, then
 * the Saas connection string, the same name the context's attribute uses, is read from the
 * DbMigrator's appsettings.json.
 */
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Zaltavan.FM.EntityFrameworkCore;

public class FMSaasDbContextFactory : IDesignTimeDbContextFactory<FMSaasDbContext>
{
    public FMSaasDbContext CreateDbContext(string[] args)
    {
        FMEfCoreEntityExtensionMappings.Configure();

        var configuration = BuildConfiguration();

        var builder = new DbContextOptionsBuilder<FMSaasDbContext>()
            .UseSqlServer(configuration.GetConnectionString("Saas"));

        return new FMSaasDbContext(builder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        // The path depends on the current working directory; the file is required, so a missing
        // one throws instead of yielding an empty configuration.
        var builder = new ConfigurationBuilder()
            .SetBasePath(Path.Combine(Directory.GetCurrentDirectory(), "../Zaltavan.FM.DbMigrator/"))
            .AddJsonFile("appsettings.json", optional: false);

        return builder.Build();
    }
}
