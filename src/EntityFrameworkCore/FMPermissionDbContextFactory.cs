/*
 * Creates FMPermissionDbContext for design-time EF Core commands without the ABP host: it applies
 * extension mappings, then connects to SQL Server with the AbpPermissionManagement string from the
 * DbMigrator's appsettings.json.
 */
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;

namespace Zaltavan.FM.EntityFrameworkCore;

public class FMPermissionDbContextFactory : IDesignTimeDbContextFactory<FMPermissionDbContext>
{
    public FMPermissionDbContext CreateDbContext(string[] args)
    {
        // Called before the context exists so global features and extension settings are in place
        // when the model is built.
        FMEfCoreEntityExtensionMappings.Configure();

        var configuration = BuildConfiguration();

        var builder = new DbContextOptionsBuilder<FMPermissionDbContext>()
            .UseSqlServer(configuration.GetConnectionString("AbpPermissionManagement"));

        return new FMPermissionDbContext(builder.Options);
    }

    private static IConfigurationRoot BuildConfiguration()
    {
        var builder = new ConfigurationBuilder()
            .SetBasePath(Path.Combine(Directory.GetCurrentDirectory(), "../Zaltavan.FM.DbMigrator/"))
            .AddJsonFile("appsettings.json", optional: false);

        return builder.Build();
    }
}
