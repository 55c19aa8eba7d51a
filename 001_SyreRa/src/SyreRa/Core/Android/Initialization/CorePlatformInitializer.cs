/*
 * Registers the Android clipboard, device and HTTP-handler implementations as singletons; the
 * method is virtual so a derived initializer can add more registrations.
 */
using SyreRa.Core.Android.Platform;
using SyreRa.Core.Entities.Interfaces.Initializers;
using SyreRa.Core.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.Core.Android.Initialization;

public class CorePlatformInitializer : IPlatformInitializer
{
    public virtual void InitializePlatform(IServiceCollection builder)
    {
        builder.AddSingleton<IClipboardHelper, ClipboardHelper>();
        builder.AddSingleton<IDevice, Device>();
        builder.AddSingleton<INativeHandler, NativeHandler>();
    }
}
