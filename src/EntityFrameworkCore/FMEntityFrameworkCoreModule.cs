/*
 * Registers the application's EF Core contexts with ABP's dependency injection: the main
 * FMDbContext with its repositories, plus separate contexts for audit logging, identity,
 * OpenIddict, permissions and SaaS. Module-wide extension mappings run first in
 * PreConfigureServices, so they are in place before any context's model is built. The contexts are
 * registered before the Studio analysis check, so only the SQL Server provider setting is skipped
 * during analysis.
 */
using Microsoft.Extensions.DependencyInjection;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EntityFrameworkCore.SqlServer;
using Volo.Abp.AuditLogging.EntityFrameworkCore;
using Volo.Abp.BackgroundJobs.EntityFrameworkCore;
using Volo.Abp.BlobStoring.Database.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.FeatureManagement.EntityFrameworkCore;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement.EntityFrameworkCore;
using Volo.Abp.SettingManagement.EntityFrameworkCore;
using Volo.Abp.TextTemplateManagement.EntityFrameworkCore;
using Volo.Abp.LanguageManagement.EntityFrameworkCore;
using Volo.Saas.EntityFrameworkCore;
using Volo.Payment.EntityFrameworkCore;
using Volo.Abp.OpenIddict.EntityFrameworkCore;
using Volo.Abp.Identity.EntityFrameworkCore;
using EasyAbp.FileManagement.EntityFrameworkCore;
using Volo.CmsKit.EntityFrameworkCore;
using Volo.Abp.Gdpr;
using Volo.Abp.Studio;
using Volo.Abp.Threading;

namespace Zaltavan.FM.EntityFrameworkCore;

/// <summary>
/// ABP initialises every listed module before this one, so their EF Core modules and entity
/// configurations are available when these contexts are registered.
/// </summary>
[DependsOn(
    typeof(FMDomainModule),
    typeof(AbpPermissionManagementEntityFrameworkCoreModule),
    typeof(AbpSettingManagementEntityFrameworkCoreModule),
    typeof(AbpEntityFrameworkCoreSqlServerModule),
    typeof(AbpBackgroundJobsEntityFrameworkCoreModule),
    typeof(AbpAuditLoggingEntityFrameworkCoreModule),
    typeof(AbpFeatureManagementEntityFrameworkCoreModule),
    typeof(AbpIdentityProEntityFrameworkCoreModule),
    typeof(AbpOpenIddictProEntityFrameworkCoreModule),
    typeof(LanguageManagementEntityFrameworkCoreModule),
    typeof(SaasEntityFrameworkCoreModule),
    typeof(TextTemplateManagementEntityFrameworkCoreModule),
    typeof(CmsKitProEntityFrameworkCoreModule),
    typeof(AbpGdprEntityFrameworkCoreModule),
    typeof(BlobStoringDatabaseEntityFrameworkCoreModule)
    )]
[DependsOn(typeof(FileManagementEntityFrameworkCoreModule))]
public class FMEntityFrameworkCoreModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        // Belongs in pre-configuration because it applies global features and module extension
        // settings that the entity models read later, when they are built.
        FMEfCoreEntityExtensionMappings.Configure();
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Default repositories are generated for every entity of FMDbContext, not only aggregate
        // roots; each AddRepository call below then registers the listed custom class for that
        // entity in place of the generic default.
        context.Services.AddAbpDbContext<FMDbContext>(options =>
        {
                /* Remove "includeAllEntities: true" to create
                 * default repositories only for aggregate roots
                 * Documentation: https://docs.abp.io/en/abp/latest/Entity-Framework-Core#add-default-repositories
                 */
            options.AddDefaultRepositories(includeAllEntities: true);
            options.AddRepository<PaymentMethod, EfCorePaymentMethodRepository>();
            options.AddRepository<AccountBook, EfCoreAccountBookRepository>();
            options.AddRepository<ChargeCategory, EfCoreChargeCategoryRepository>();
            options.AddRepository<ChargeItem, EfCoreChargeItemRepository>();
            options.AddRepository<Statement, EfCoreStatementRepository>();
            options.AddRepository<StatementItem, EfCoreStatementItemRepository>();
            options.AddRepository<AccountBookChargeItemMapping, EfCoreAccountBookChargeItemMappingRepository>();
            options.AddRepository<FiscalYear, EfCoreFiscalYearRepository>();
            options.AddRepository<Attachment, EfCoreAttachmentRepository>();
            options.AddRepository<AccountBookRelation, EfCoreAccountBookRelationRepository>();
                /* Add custom repositories here. Example:
                 * options.AddRepository<Question, EfCoreQuestionRepository>();
                 */
        });

        // Each extra context resolves its connection string through its own ConnectionStringName
        // attribute rather than FMDbContext's.
        context.Services.AddAbpDbContext<FMAuditLoggingDbContext>();

        context.Services.AddAbpDbContext<FMIdentityDbContext>();

        context.Services.AddAbpDbContext<FMOpenIddictDbContext>();

        context.Services.AddAbpDbContext<FMPermissionDbContext>();

        context.Services.AddAbpDbContext<FMSaasDbContext>();

        // When Studio analyses the solution, the method returns here: the contexts above stay
        // registered, but no database provider is configured.
        if (AbpStudioAnalyzeHelper.IsInAnalyzeMode)
        {
            /* Studio performs an analysis by creating a host and configuring services. The configuration 
             * of Entity Framework Core takes a long time and is unnecessary for the analysis.
             * Therefore, we skip the configuration here to speed up the process. */
                    
            return;
        }
            
        // Sets SQL Server as the provider for all the contexts registered above; none of them
        // configures its own provider.
        Configure<AbpDbContextOptions>(options =>
        {
                /* The main point to change your DBMS.
                     * See also FMMigrationsDbContextFactory.cs for EF Core tooling. */
            options.UseSqlServer();
        });

    }
}
