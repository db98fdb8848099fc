/*
 * EF Core context that puts the payment and SaaS tables in one model, both using the connection
 * string named Saas.
 */
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Payment.EntityFrameworkCore;
using Volo.Saas.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

[ConnectionStringName("Saas")]
public class FMSaasDbContext : AbpDbContext<FMSaasDbContext>
{
    public FMSaasDbContext(DbContextOptions<FMSaasDbContext> options) 
        : base(options)
    {
        // Process-wide static, read when the model is built after this constructor returns.
        AbpCommonDbProperties.DbTablePrefix = "FM";
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.ConfigurePayment();
        builder.ConfigureSaas();
    }
}
