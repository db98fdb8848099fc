/*
 * EF Core context holding only the OpenIddict tables, bound to the OpenIddict connection string.
 */
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.OpenIddict;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.OpenIddict.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

[ConnectionStringName(AbpOpenIddictDbProperties.ConnectionStringName)]
public class FMOpenIddictDbContext : AbpDbContext<FMOpenIddictDbContext>
{
    public FMOpenIddictDbContext(DbContextOptions<FMOpenIddictDbContext> options) 
        : base(options)
    {
        // Static and shared by every context; assigned here so the FM prefix is set before
        // OnModelCreating builds this model.
        AbpCommonDbProperties.DbTablePrefix = "FM";
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.ConfigureOpenIddictPro();
    }
}
