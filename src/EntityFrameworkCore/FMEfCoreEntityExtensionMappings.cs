using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Volo.Abp.Threading;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.AuditLogging.EntityFrameworkCore;
using Volo.Abp.BlobStoring.Database.EntityFrameworkCore;

namespace Zaltavan.FM.EntityFrameworkCore;

public static class FMEfCoreEntityExtensionMappings
{
    /// <summary>
    /// Shared by every caller so the extension mappings inside Run are applied at most once per
    /// process, even though both the module and each design-time factory call Configure.
    /// </summary>
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        // Global features and module extensions are configured before the mapping block so the
        // mappings can see them.
        FMGlobalFeatureConfigurator.Configure();
        FMModuleExtensionConfigurator.Configure();
        
        /* You can configure "Module Entity Extensions" here,
         * if you have configured the 'EntityExtensionMappings' class in the
         * '*.Domain' project. You don't need to duplicate the configuration.
         * 
         * @see https://docs.abp.io/en/abp/latest/Customizing-Application-Modules-Extending-Entities
         */
         
        OneTimeRunner.Run(() =>
        {
                
        });
    }
}
