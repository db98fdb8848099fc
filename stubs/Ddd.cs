// Stand-in for ABP's Volo.Abp.Data and Volo.Abp.Ddd.Domain packages, which no registry here serves: only the
// members that this project calls, written from its callers. Entities hold their key; repositories insert, find
// and delete, each write saving at once (this stand-in has no unit of work).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Volo.Abp.Data
{
    /// <summary>Names the ConnectionStrings entry that a DbContext reads.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConnectionStringNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public static class AbpCommonDbProperties
    {
        public static string DbTablePrefix { get; set; } = "Abp";
    }
}

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; } = default!;
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : class
    {
        Task<TEntity> InsertAsync(TEntity entity, CancellationToken cancellationToken = default);

        Task<TEntity?> FindAsync(TKey id, CancellationToken cancellationToken = default);

        Task DeleteAsync(TEntity entity, CancellationToken cancellationToken = default);
    }
}
