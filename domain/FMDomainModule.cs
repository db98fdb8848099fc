using Volo.Abp.Modularity;
using Volo.Abp.Threading;

namespace Zaltavan.FM;

public class FMDomainModule : AbpModule
{
}

/// <summary>Enables the global features that the module uses; run once per process.</summary>
public static class FMGlobalFeatureConfigurator
{
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        OneTimeRunner.Run(() =>
        {
        });
    }
}

/// <summary>Adds the module entity extensions; run once per process.</summary>
public static class FMModuleExtensionConfigurator
{
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public static void Configure()
    {
        OneTimeRunner.Run(() =>
        {
        });
    }
}
