using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore.Tests;

/// <summary>
/// An ABP application started with FMEntityFrameworkCoreModule, every context on one open in-memory
/// SQLite connection, and the FM tables created.
/// </summary>
public sealed class FMTestApplication : IAsyncDisposable
{
    private readonly SqliteConnection _connection = new("Data Source=:memory:");

    public IAbpApplicationWithInternalServiceProvider Application { get; private set; } = null!;

    public static async Task<FMTestApplication> StartAsync(Dictionary<string, string?>? connectionStrings = null,
        Action<AbpDbContextConfigurationContext>? configure = null)
    {
        var test = new FMTestApplication();
        test._connection.Open();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(connectionStrings).Build();
        test.Application = await AbpApplicationFactory.CreateAsync<FMEntityFrameworkCoreModule>(options =>
        {
            options.Services.ReplaceConfiguration(configuration);
            options.Services.PostConfigure<AbpDbContextOptions>(o =>
                o.Configure(configure ?? (context => context.DbContextOptions.UseSqlite(test._connection))));
        });
        await test.Application.InitializeAsync();
        await test.InScopeAsync<FMDbContext>(db => db.Database.EnsureCreatedAsync());
        return test;
    }

    /// <summary>Runs the action on a service of a new scope, as one request of the host would.</summary>
    public async Task<TResult> InScopeAsync<TService, TResult>(Func<TService, Task<TResult>> action) where TService : notnull
    {
        using var scope = Application.ServiceProvider.CreateScope();
        return await action(scope.ServiceProvider.GetRequiredService<TService>());
    }

    public Task InScopeAsync<TService>(Func<TService, Task> action) where TService : notnull
        => InScopeAsync<TService, bool>(async service => { await action(service); return true; });

    public async ValueTask DisposeAsync()
    {
        await Application.ShutdownAsync();
        Application.Dispose();
        await _connection.DisposeAsync();
    }
}
