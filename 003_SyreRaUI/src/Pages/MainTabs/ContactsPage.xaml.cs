using System;
using System.Linq;
using SyreRa.Components.EventArguments;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.MainTabs;

public partial class ContactsPage : BaseAppPage<IContactsPageViewModel>
{
    #region Private Members

    private IPermissionsHelper _permissionsHelper;

    #endregion

    #region Constructors

    public ContactsPage()
    {
        InitializeComponent();
    }

    #endregion

    #region Overrides

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Subscribed only while visible and removed in OnDisappearing, so a hidden page neither
        // receives updates nor stays registered with the messaging center.
        MessagingCenter.Instance.Subscribe<IPermissionsHelper, UserPermissions>(
            this,
            "Permissions Have Changed",
            PermissionsChanged
        );

        _permissionsHelper = CoreInitializer.Container.GetService<IPermissionsHelper>();
        // Without loaded permissions the toolbar is left as it is until a change message arrives.
        if (_permissionsHelper.Permissions.IsNull())
        {
            return;
        }

        // Applies the current permissions once on appearing, since a change message sent while the
        // page was hidden was not received; a null sender marks this direct call.
        PermissionsChanged(null, _permissionsHelper.Permissions);
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(
            this,
            "Permissions Have Changed"
        );

        base.OnDisappearing();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Reacts to the ` MessagingCenter `'s message that the instances of type ` IPermissionsHelper `' ` Permissions ` property have changed
    /// </summary>
    /// <param name="sender">An instance of ` IPermissionsHelper ` which sent the message</param>
    /// <param name="permissions">The users' ` Permissions ` containing details about their level of access to certain app features</param>
    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // check if the user shouldn't be able to create contacts
        if (
            !permissions.CanEditContacts
            && ToolbarItems.Any(t => t.AutomationId == "addToolbarItem")
        )
        {
            // Toolbar changes are marshalled to the main thread because the permissions message
            // can arrive from any thread; the item is looked up again inside the callback rather
            // than captured.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var addToolbarItem = ToolbarItems.First(t =>
                    t.AutomationId == "addToolbarItem"
                );

                ToolbarItems.Remove(addToolbarItem);
                // Re-measures the page so the toolbar layout reflects the added or removed item.
                InvalidateMeasure();
            });

            return;
        }

        // check if the user should be able to create contacts
        if (permissions.CanEditContacts && !ToolbarItems.Any(t => t.AutomationId == "addToolbarItem"))
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Inserted at index 0 so the add button comes first among the toolbar items; the
                // AutomationId is what the checks above use to detect it and avoid duplicates.
                ToolbarItems.Insert(0, new ToolbarItem
                {
                    AutomationId = "addToolbarItem",
                    Command = Model!.AddContact,
                    IconImageSource = "ic_plus.png",
                    Priority = 1,
                    Order = ToolbarItemOrder.Primary
                });

                InvalidateMeasure();
            });
        }
    }

    /// <summary>
    /// Called when the ` ListView ` has been scrolled
    /// </summary>
    /// <param name="sender">The list view that was scrolled</param>
    /// <param name="e">The scroll event args</param>
    private void OnListViewScrolled(object sender, ScrollEventArgs e)
    {
        // cache and pause loading images while scrolling
        ImageService.Instance.SetPauseWork(e.IsScrolling, false);
    }

    void OnPageTapped(object sender, TappedEventArgs e)
    {
        // Tapping anywhere on the page cancels an active search.
        SearchView.OnCancelSearch(sender, (System.EventArgs)e);
    }

    #endregion
}
