using HybridWebView = SyreRa.Components.Web.HybridWebView;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Initializers;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.UI.WebViewRelated
{
    /// <summary>
    /// Contains a HybridWebView. This base class will be useful when you navigate to a web page.
    /// </summary>
    public class WebViewContentPage : ContentPage
    {
        public HybridWebView HybridWebView { get; set; }

        /// <summary>
        /// Resolved from the container on every read, so it always reflects the current user data
        /// rather than a value captured when the page was built.
        /// </summary>
        public UserData UserData
        {
            get => CoreInitializer.Container.GetService<IUserDataHelper>().GetUserData();
        }

        /// <summary>
        /// Handles the back button press event. Tries to go back within the HybridWebView if possible.
        /// </summary>
        /// <returns>true if the back button press was handled internally, otherwise false.</returns>
        protected override bool OnBackButtonPressed()
        {
            // TryGoBack runs first so that CompletedInternalBack reflects this press; checking the
            // flag before the call would read the state left by an earlier press.
            HybridWebView.TryGoBack();

            if (HybridWebView.CompletedInternalBack)
                return true;

            // Only when the web view could not step back does the press reach the page, which may
            // then pop it off the navigation stack.
            return base.OnBackButtonPressed();
        }

    }
}
