// Stand-in for Syncfusion.Maui.Core's Syncfusion.Maui.Themes.IThemeElement, IParentThemeElement and ThemeElement, as the scheduler calls them.
namespace Syncfusion.Maui.Themes
{
    /// <summary>
    /// An element whose look follows the control theme and the common theme.
    /// </summary>
    public interface IThemeElement
    {
        void OnControlThemeChanged(string oldTheme, string newTheme);

        void OnCommonThemeChanged(string oldTheme, string newTheme);
    }

    /// <summary>
    /// A theme element that holds theme elements of its own.
    /// </summary>
    public interface IParentThemeElement : IThemeElement
    {
    }

    /// <summary>
    /// Sets up theme elements.
    /// </summary>
    public static class ThemeElement
    {
        /// <summary>
        /// Sets the element up under its control's theme key. No theme dictionaries are served
        /// here, so the element keeps the values its own defaults and styles give it.
        /// </summary>
        public static void InitializeThemeResources(this IThemeElement element, string controlKey)
        {
        }

        /// <summary>
        /// Sets up a parent theme element under its own type's key.
        /// </summary>
        public static void InitializeThemeResources(this IParentThemeElement element)
        {
            InitializeThemeResources(element, element.GetType().Name);
        }
    }
}
