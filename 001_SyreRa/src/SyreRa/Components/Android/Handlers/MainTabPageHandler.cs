/*
 * Extends the tabbed page handler so that reselecting a bottom tab pops that tab to its root. It
 * also pads the bottom navigation bar and the tab pager by a bottom inset. It reaches the
 * BottomNavigationView through two private fields read by reflection and stops silently if either
 * lookup fails. The reselect handler is attached on every connect, while the padding work runs
 * once per navigation view, guarded by a marker stored in its Tag. The pager margin is set in a
 * posted callback.
 */
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using System.Reflection;

namespace SyreRa.Components.Android.Handlers
{
    public class MainTabPageHandler : TabbedViewHandler
    {

        /// <summary>
        /// Marker written into BottomNavigationView.Tag; finding it there means the insets were
        /// already applied to that view.
        /// </summary>
        private const string ModernAppliedTag = "modern_applied";

        protected override void ConnectHandler(global::Android.Views.View platformView)
        {
            base.ConnectHandler(platformView);

            if (VirtualView is not TabbedPage tabbedPage)
            {
                return;
            }

            // --- Bottom Nav: håndter reselect & insets (modern_applied = engangs per instans) ---
            var field = typeof(TabbedPage).GetField("_tabbedPageManager", BindingFlags.Instance | BindingFlags.NonPublic);
            var tabbedPageManager = field?.GetValue(tabbedPage);

            var bottomNavField = tabbedPageManager?.GetType().GetField("_bottomNavigationView", BindingFlags.NonPublic | BindingFlags.Instance);
            var bottomNavObj = bottomNavField?.GetValue(tabbedPageManager);

            if (bottomNavObj is not BottomNavigationView bottomNav)
            {
                return;
            }

            void OnItemReselected(object? sender, NavigationBarView.ItemReselectedEventArgs e)
            {
                // Marshalled to the main thread because PopToRootAsync drives UI navigation; the
                // task it returns is not awaited.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var current = (tabbedPage as TabbedPage)?.CurrentPage;
                    current?.Navigation?.PopToRootAsync(); // echt ryg til roden
                });
            }

            // ReSelection altid frisk pr. nav-instans
            bottomNav.ItemReselected -= OnItemReselected;
            bottomNav.ItemReselected += OnItemReselected;

            // Modern UI / insets – kun én gang per BottomNavigationView
            if (bottomNav.Tag?.ToString() == ModernAppliedTag)
            {
                return;
            }

            // Set before the padding work so a later connect with the same view exits at the check
            // above.
            bottomNav.Tag = ModernAppliedTag;

            // Læs visuel inset én gang nu og gem den
            var extraBottom = MAUI.Helper.BottomInset;

            // Læg den BottomNav oven på eventuel systembjælke
            bottomNav.SetPadding(0, 0, 0, extraBottom);
            // Lets content draw into the padded area instead of being clipped at it.
            bottomNav.SetClipToPadding(false);

            // Sæt pager-inset i næste layout-pass (så MAUI ikke kan overskrive)
            bottomNav.Post(() =>
            {
                var root = bottomNav.RootView;
                if (root is null) return;

                // The sibling search looks under the nav bar's parent before the full-tree
                // fallback; both return the first ViewPager2 met depth-first.
                var pager = FindSiblingViewPager2(bottomNav) ?? FindViewPager2FromRoot(root);
                if (pager?.LayoutParameters is ViewGroup.MarginLayoutParams mlp)
                {
                    mlp.BottomMargin = extraBottom;
                    // Reassigning LayoutParameters and calling RequestLayout makes the new margin
                    // take effect in the next layout.
                    pager.LayoutParameters = mlp;
                    pager.RequestLayout();
                }
            });
        }

        private static ViewPager2? FindSiblingViewPager2(global::Android.Views.View bottomNav)
        {
            if (bottomNav.Parent is not ViewGroup parent)
            {
                return null;
            }

            for (int i = 0; i < parent.ChildCount; i++)
            {
                var child = parent.GetChildAt(i);
                if (child is ViewPager2 vp)
                {
                    return vp;
                }

                var inner = FindViewPager2InTree(child);
                if (inner is not null)
                {
                    return inner;
                }
            }

            return null;
        }

        private static ViewPager2? FindViewPager2FromRoot(global::Android.Views.View root)
        {
            return FindViewPager2InTree(root);
        }

        /// <summary>
        /// Depth-first, children in index order; a view that is not a ViewGroup ends its branch
        /// with null.
        /// </summary>
        private static ViewPager2? FindViewPager2InTree(global::Android.Views.View? view)
        {
            if (view is null)
            {
                return null;
            }

            if (view is ViewPager2 vp)
            {
                return vp;
            }

            if (view is not ViewGroup vg)
            {
                return null;
            }

            for (int i = 0; i < vg.ChildCount; i++)
            {
                var result = FindViewPager2InTree(vg.GetChildAt(i));
                if (result is not null) return result;
            }

            return null;
        }
    }
}
