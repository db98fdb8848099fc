// Plain stand-ins for ABP's framework and commercial modules (Identity Pro, OpenIddict Pro, Permission, Setting,
// Feature and Language Management, Audit Logging, Background Jobs, Blob Storing, Text Templates, Saas, Payment,
// CmsKit Pro, Gdpr) and EasyAbp's File Management, which no registry here serves. They are not rebuilt: each
// module registers nothing and each ModelBuilder extension maps no tables. The *DbProperties hold the table prefix
// and connection string names that this project's contexts and design-time factories read.
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.Modularity;

namespace Volo.Abp.Identity
{
    public static class AbpIdentityDbProperties
    {
        public static string DbTablePrefix { get; set; } = AbpCommonDbProperties.DbTablePrefix;

        public const string ConnectionStringName = "AbpIdentity";
    }
}

namespace Volo.Abp.Identity.EntityFrameworkCore
{
    public class AbpIdentityProEntityFrameworkCoreModule : AbpModule { }

    public static class IdentityProDbContextModelBuilderExtensions
    {
        /// <summary>
        /// This stub's body is empty. ABP's own ConfigureIdentityPro maps the identity user, role
        /// and claim tables.
        /// </summary>
        public static void ConfigureIdentityPro(this ModelBuilder builder) { }
    }
}

namespace Volo.Abp.OpenIddict
{
    public static class AbpOpenIddictDbProperties
    {
        public const string ConnectionStringName = "AbpOpenIddict";
    }
}

namespace Volo.Abp.OpenIddict.EntityFrameworkCore
{
    public class AbpOpenIddictProEntityFrameworkCoreModule : AbpModule { }

    public static class OpenIddictProDbContextModelBuilderExtensions
    {
        public static void ConfigureOpenIddictPro(this ModelBuilder builder) { }
    }
}

namespace Volo.Abp.PermissionManagement
{
    public static class AbpPermissionManagementDbProperties
    {
        public const string ConnectionStringName = "AbpPermissionManagement";
    }
}

namespace Volo.Abp.PermissionManagement.EntityFrameworkCore
{
    public class AbpPermissionManagementEntityFrameworkCoreModule : AbpModule { }

    public static class PermissionManagementDbContextModelBuilderExtensions
    {
        public static void ConfigurePermissionManagement(this ModelBuilder builder) { }
    }
}

namespace Volo.Abp.AuditLogging
{
    public static class AbpAuditLoggingDbProperties
    {
        public const string ConnectionStringName = "AbpAuditLogging";
    }
}

namespace Volo.Abp.AuditLogging.EntityFrameworkCore
{
    public class AbpAuditLoggingEntityFrameworkCoreModule : AbpModule { }

    public static class AuditLoggingDbContextModelBuilderExtensions
    {
        /// <summary>
        /// This stub's body is empty, so FMAuditLoggingDbContext ends up with no entities. ABP's
        /// ConfigureAuditLogging maps the audit-log, action and entity-change tables.
        /// </summary>
        public static void ConfigureAuditLogging(this ModelBuilder builder) { }
    }
}

namespace Volo.Saas.EntityFrameworkCore
{
    public class SaasEntityFrameworkCoreModule : AbpModule { }

    public static class SaasDbContextModelBuilderExtensions
    {
        public static void ConfigureSaas(this ModelBuilder builder) { }
    }
}

namespace Volo.Payment.EntityFrameworkCore
{
    public static class PaymentDbContextModelBuilderExtensions
    {
        public static void ConfigurePayment(this ModelBuilder builder) { }
    }
}

namespace Volo.Abp.SettingManagement.EntityFrameworkCore
{
    public class AbpSettingManagementEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.BackgroundJobs.EntityFrameworkCore
{
    public class AbpBackgroundJobsEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.FeatureManagement.EntityFrameworkCore
{
    public class AbpFeatureManagementEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.LanguageManagement.EntityFrameworkCore
{
    public class LanguageManagementEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.TextTemplateManagement.EntityFrameworkCore
{
    public class TextTemplateManagementEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.CmsKit.EntityFrameworkCore
{
    public class CmsKitProEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.Gdpr
{
    public class AbpGdprEntityFrameworkCoreModule : AbpModule { }
}

namespace Volo.Abp.BlobStoring.Database.EntityFrameworkCore
{
    public class BlobStoringDatabaseEntityFrameworkCoreModule : AbpModule { }
}

namespace EasyAbp.FileManagement.EntityFrameworkCore
{
    public class FileManagementEntityFrameworkCoreModule : AbpModule { }
}
