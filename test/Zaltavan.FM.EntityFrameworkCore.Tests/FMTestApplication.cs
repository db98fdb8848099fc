using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

/// <summary>
/// An ABP application started with FMEntityFrameworkCoreModule, every context on one open in-memory
/// SQLite connection unless told otherwise, and the FM tables created.
/// </summary>
public sealed class FMTestApplication : IAsyncDisposable
{
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly List<IServiceScope> _scopes = new();
    private IAbpApplicationWithInternalServiceProvider _application = null!;

    public static async Task<FMTestApplication> StartAsync(Dictionary<string, string?>? configuration = null,
        Action<AbpDbContextConfigurationContext>? configure = null)
    {
        var test = new FMTestApplication();
        test._connection.Open();
        test._application = await AbpApplicationFactory.CreateAsync<FMEntityFrameworkCoreModule>(options =>
        {
            options.Services.ReplaceConfiguration(new ConfigurationBuilder().AddInMemoryCollection(configuration).Build());
            options.Services.PostConfigure<AbpDbContextOptions>(o =>
                o.Configure(configure ?? (context => context.DbContextOptions.UseSqlite(test._connection))));
        });
        await test._application.InitializeAsync();
        if (configure == null)
        {
            await test.Get<FMDbContext>().Database.EnsureCreatedAsync();
        }
        return test;
    }

    /// <summary>Resolves the service in a new scope, so each call works on its own context, as a request would.</summary>
    public T Get<T>() where T : notnull
    {
        var scope = _application.ServiceProvider.CreateScope();
        _scopes.Add(scope);
        return scope.ServiceProvider.GetRequiredService<T>();
    }

    public async ValueTask DisposeAsync()
    {
        _scopes.ForEach(scope => scope.Dispose());
        await _application.ShutdownAsync();
        _application.Dispose();
        await _connection.DisposeAsync();
    }
}
