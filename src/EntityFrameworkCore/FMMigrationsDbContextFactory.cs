using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Zaltavan.FM.EntityFrameworkCore;

/* This class is needed for EF Core console commands
 * (like Add-Migration and Update-Database commands) */
public class FMMigrationsDbContextFactory : IDesignTimeDbContextFactory<FMDbContext>
{
    public FMDbContext CreateDbContext(string[] args)
    {
        FMEfCoreEntityExtensionMappings.Configure();

        var configuration = BuildConfiguration();

        // Reads the same "Default" key named in the context's ConnectionStringName attribute.
        var builder = new DbContextOptionsBuilder<FMDbContext>()
            .UseSqlServer(configuration.GetConnectionString("Default"));

        return new FMDbContext(builder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        var builder = new ConfigurationBuilder()
            .SetBasePath(Path.Combine(Directory.GetCurrentDirectory(), "../Zaltavan.FM.DbMigrator/"))
            .AddJsonFile("appsettings.json", optional: false);

        return builder.Build();
    }
}
