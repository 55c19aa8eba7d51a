using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications;

public partial class ConversationsPage : BaseAppPage<IConversationsPageViewModel>
{
    public ConversationsPage()
    {
        InitializeComponent();
        UpdateToolbarItems();
    }

    protected override void OnAppearing()
    {
        // The model sends this after each load, once it has set the toolbar items' visibility.
        MessagingCenter.Instance.Subscribe<ConversationsPageViewModel>(this, PresentationConstants.UpdateConversationPageToolbarItems,
            _ => MainThread.BeginInvokeOnMainThread(UpdateToolbarItems));

        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Instance.Unsubscribe<ConversationsPageViewModel>(this, PresentationConstants.UpdateConversationPageToolbarItems);

        base.OnDisappearing();
    }

    /// <summary>
    /// The notification settings item shows while the model offers notifications or settings.
    /// </summary>
    private void UpdateToolbarItems()
    {
        ToolbarItems.Remove(NotificationSettingsToolbarItem);
        if (Model.IsNotificationToolbarItemVisible || Model.IsSettingsToolbarItemVisible)
            ToolbarItems.Add(NotificationSettingsToolbarItem);
    }
}
