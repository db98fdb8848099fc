// Stand-in for ABP's Volo.Abp.EntityFrameworkCore and Volo.Abp.EntityFrameworkCore.SqlServer packages, which no
// registry here serves: a small working replacement written from this project's callers that hands the work on
// to EF Core 10. A context reads the ConnectionStrings entry named by its [ConnectionStringName], else "Default",
// and AbpDbContextOptions.Configure sets the provider of every registered context.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext
    {
    }

    public interface IDbContextProvider<TDbContext> where TDbContext : DbContext
    {
        Task<TDbContext> GetDbContextAsync();
    }

    /// <summary>Hands out the context of the current service scope.</summary>
    public class DbContextProvider<TDbContext>(TDbContext dbContext) : IDbContextProvider<TDbContext>
        where TDbContext : DbContext
    {
        public Task<TDbContext> GetDbContextAsync() => Task.FromResult(dbContext);
    }

    public class AbpDbContextConfigurationContext(string? connectionString, DbContextOptionsBuilder dbContextOptions)
    {
        public string? ConnectionString { get; } = connectionString;

        public DbContextOptionsBuilder DbContextOptions { get; } = dbContextOptions;
    }

    public class AbpDbContextOptions
    {
        internal Action<AbpDbContextConfigurationContext>? ConfigureAction { get; private set; }

        /// <summary>Sets how every registered context is configured; the last call wins.</summary>
        public void Configure(Action<AbpDbContextConfigurationContext> action) => ConfigureAction = action;

        public void UseSqlServer() => Configure(context => context.DbContextOptions.UseSqlServer(context.ConnectionString));
    }

    public class AbpDbContextRegistrationOptionsBuilder<TDbContext>(IServiceCollection services)
        where TDbContext : DbContext
    {
        /// <summary>
        /// Registers EfCoreRepository for each entity that the context exposes as a DbSet. This stand-in has no
        /// aggregate roots, so without includeAllEntities no entity qualifies.
        /// </summary>
        public void AddDefaultRepositories(bool includeAllEntities = false)
        {
            if (!includeAllEntities)
            {
                return;
            }

            foreach (var entityType in typeof(TDbContext).GetProperties()
                         .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                         .Select(p => p.PropertyType.GenericTypeArguments[0]))
            {
                var keyType = entityType.BaseType!.GenericTypeArguments[0];
                services.TryAddTransient(typeof(IRepository<,>).MakeGenericType(entityType, keyType),
                    typeof(EfCoreRepository<,,>).MakeGenericType(typeof(TDbContext), entityType, keyType));
            }
        }

        /// <summary>Registers the repository for each of its interfaces, replacing a default repository.</summary>
        public void AddRepository<TEntity, TRepository>() where TRepository : class
        {
            foreach (var serviceType in typeof(TRepository).GetInterfaces())
            {
                services.Replace(ServiceDescriptor.Transient(serviceType, typeof(TRepository)));
            }
        }
    }

    public static class AbpEfCoreServiceCollectionExtensions
    {
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services,
            Action<AbpDbContextRegistrationOptionsBuilder<TDbContext>>? optionsBuilder = null)
            where TDbContext : DbContext
        {
            services.TryAddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
            services.AddDbContext<TDbContext>((serviceProvider, builder) =>
            {
                var configuration = serviceProvider.GetRequiredService<IConfiguration>();
                var name = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()?.Name ?? "Default";
                var connectionString = configuration.GetConnectionString(name) ?? configuration.GetConnectionString("Default");
                serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.ConfigureAction?
                    .Invoke(new AbpDbContextConfigurationContext(connectionString, builder));
            });
            optionsBuilder?.Invoke(new AbpDbContextRegistrationOptionsBuilder<TDbContext>(services));
            return services;
        }
    }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public static class AbpEntityTypeBuilderExtensions
    {
        /// <summary>Maps what the entity inherits from Entity: its Id, as the key.</summary>
        public static void ConfigureByConvention(this EntityTypeBuilder b) => b.HasKey(nameof(Entity<object>.Id));
    }
}

namespace Volo.Abp.EntityFrameworkCore.SqlServer
{
    public class AbpEntityFrameworkCoreSqlServerModule : AbpModule
    {
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey>(IDbContextProvider<TDbContext> dbContextProvider)
        : IRepository<TEntity, TKey>
        where TDbContext : DbContext
        where TEntity : class
    {
        protected Task<TDbContext> GetDbContextAsync() => dbContextProvider.GetDbContextAsync();

        protected async Task<DbSet<TEntity>> GetDbSetAsync() => (await GetDbContextAsync()).Set<TEntity>();

        public async Task<IQueryable<TEntity>> GetQueryableAsync() => await GetDbSetAsync();

        /// <summary>There is no ambient request token here, so the given token is the one used.</summary>
        protected CancellationToken GetCancellationToken(CancellationToken preferredValue = default) => preferredValue;

        public async Task<TEntity> InsertAsync(TEntity entity, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.Add(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public async Task<TEntity?> FindAsync(TKey id, CancellationToken cancellationToken = default)
        {
            return await (await GetDbSetAsync()).FindAsync([id], cancellationToken);
        }

        public async Task DeleteAsync(TEntity entity, CancellationToken cancellationToken = default)
        {
            var dbContext = await GetDbContextAsync();
            dbContext.Remove(entity);
            await dbContext.SaveChangesAsync(cancellationToken);
        }
    }
}
