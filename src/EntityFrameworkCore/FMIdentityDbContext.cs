/*
 * EF Core context for the identity tables alone, using the identity connection string and the FM
 * table prefix.
 */
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Identity;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Identity.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

[ConnectionStringName(AbpIdentityDbProperties.ConnectionStringName)]
public class FMIdentityDbContext : AbpDbContext<FMIdentityDbContext>
{
    public FMIdentityDbContext(DbContextOptions<FMIdentityDbContext> options) 
        : base(options)
    {
        // These statics are process-wide and are read when the model is built, which happens after
        // construction.
        AbpCommonDbProperties.DbTablePrefix = "FM";
        AbpIdentityDbProperties.DbTablePrefix = "FM";
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.ConfigureIdentityPro();
    }
}
