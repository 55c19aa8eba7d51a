namespace SyreRa.Components.Globals;

/// <summary>
/// Keeps the app's built service provider for the components (TranslateExtension,
/// ProgressBarView and the platform code), which cannot take constructor injection.
/// </summary>
public static class ComponentsInitializer
{
    /// <summary>
    /// Null until MauiProgram has built the app and called Init.
    /// </summary>
    public static IServiceProvider Container { get; private set; }

    public static void Init(IServiceProvider container)
    {
        Container = container;
    }
}
