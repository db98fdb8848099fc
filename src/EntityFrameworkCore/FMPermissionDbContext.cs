/*
 * EF Core context holding only the permission management tables, bound to that module's connection
 * string and the FM prefix.
 */
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.PermissionManagement;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.PermissionManagement.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

[ConnectionStringName(AbpPermissionManagementDbProperties.ConnectionStringName)]
public class FMPermissionDbContext : AbpDbContext<FMPermissionDbContext>
{
    public FMPermissionDbContext(DbContextOptions<FMPermissionDbContext> options) 
        : base(options)
    {
        // The prefix is a process-wide static read during model building, so setting it here comes
        // before OnModelCreating.
        AbpCommonDbProperties.DbTablePrefix = "FM";
    }
    
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.ConfigurePermissionManagement();
    }
}
