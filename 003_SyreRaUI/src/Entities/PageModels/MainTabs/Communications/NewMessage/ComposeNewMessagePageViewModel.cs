/*
 * Compose-message page model that takes a project id, builds a role-dependent menu of conversation
 * types and opens a modal list for the chosen type. Setting TransferredData records whether the id
 * matches the one already held. Load then rebuilds the base model, menu and visibility settings
 * only when the id changed or the 300-second refresh window has passed. Visibility choices sent
 * back from the visibility page land on the new-message visibility flags.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using MvvmHelpers;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.NewMessage;

public class ComposeNewMessagePageViewModel : MessageBaseViewModel, IComposeNewMessagePageViewModel
{
    private int _projectId;
    /// <summary>
    /// True when the held project id has already been loaded; together with NeedsToRefresh it
    /// decides whether Load does any work.
    /// </summary>
    private bool _isProjectIdInMemory;
    private readonly IFeatureHelper _featureHelper;
    
    public ComposeNewMessagePageViewModel(
        ICommunicationService communicationService, IMediaService mediaService, IAnalyticsService analyticsService,
        IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper,
        IConnectivity connectivity, IFeatureHelper featureHelper) : base(
        communicationService, mediaService, analyticsService, dialogService, userDataHelper, navigationHelper,
        connectivity)
    {
        Load = BaseCommand.FromTask(LoadDataAsync);
        NavigateToMoreConversations = BaseCommand.FromTask<object>(NavigateToMoreConversationsAsync);
        _featureHelper = featureHelper;
    }

    public override object TransferredData
    {
        set
        {
            if (value is not int projectId) return;
            // Compared before overwriting. With 42 held, receiving 42 gives true and a later Load
            // may skip; receiving 17 gives false and forces a reload.
            _isProjectIdInMemory = _projectId == projectId; 
            _projectId = projectId;
            ProjectId = _projectId;
            CType = CommentType.AllConversations;
            ThreadId = -1;
            IsFromComposeNewMessagePage = true;
        }
    }

    public ObservableRangeCollection<ItemType> MenuItems { get; } = new();
    
    public ICommand NavigateToMoreConversations { get; }

    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        // 300 seconds is five minutes; it becomes the TimeSpan checked by NeedsToRefresh.
        await LoadDataInternalAsync(300);
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync(int secondsBetweenLoads)
    {
        try
        {
            // Reloads when the project changed, or when NeedsToRefresh reports that the window has
            // elapsed since LastRefreshTime.
            if (!_isProjectIdInMemory || NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            {
                await ResetBaseModelAsync();
                MenuItems.ReplaceRange(await GetMenuItems());
                // A null UserData also passes this test, so visibility settings are initialised
                // for every user type except PartnerAccount.
                if (UserData?.CurrentUserType != UserType.PartnerAccount)
                    await InitializeVisibilitySettingsAsync();
                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
                // Skipped when any step above throws, so a newly set project stays marked as not
                // loaded and the next Load tries again.
                _isProjectIdInMemory = true;
            }
            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            // The exception is consumed here, so LoadDataAsync still clears IsBusy and sets
            // LoadCompleted afterwards.
            ErrorHappened(ex);
        }
    }

    private async Task NavigateToMoreConversationsAsync(object type)
    {
        // A command parameter that is not an ItemType does nothing.
        if (type is not ItemType itemType) return;
        var selected = new ConversationsPageDataTransfer
        {
            ProjectId = _projectId,
            SelectedType = itemType
        };
        // Opens modally with the current project id and the chosen menu type.
        await NavigationHelper
            .NavigateModalAsync<ICommunicationSelectableItemsPageViewModel>(Navigation, selected);
    }

    private async Task<IEnumerable<ItemType>> GetMenuItems()
    {
        // The menu switches on UserInfo's BelroVikUserType, while other checks use
        // UserData.CurrentUserType. A null or unlisted type gives an empty menu.
        switch (UserInfo?.BelroVikUserType)
        {
            case UserType.Client:
                return new List<ItemType>()
                {
                    ItemType.GeneralProjectAssistance,
                    ItemType.ProjectMessages,
                    ItemType.ChangeOrders,
                    ItemType.SyreRaConversation     
                };
            case UserType.Partner:
                return new List<ItemType>
                {
                    ItemType.GeneralProjectAssistance,
                    ItemType.PartnerAccount,
                    ItemType.ProjectMessages,
                    ItemType.ChangeOrders,
                    ItemType.Designer,
                    ItemType.RfiConversation     
                };
            // Contractors always get the four base items. Designer, SyreRaConversation and
            // RfiConversation are each added only if their feature flag is on for the contractor's
            // id, checked in that order so the menu order stays fixed. Without UserData, only the
            // base items are returned.
            case UserType.Contractor:
            {
                var list = new List<ItemType>
                {
                    ItemType.GeneralProjectAssistance,
                    ItemType.PartnerAccount,
                    ItemType.ProjectMessages,
                    ItemType.ChangeOrders
                };
                if (UserData is null) return list;
                if (await _featureHelper.IsFeatureEnabled(FeatureType.AgencyChatMessage, UserData.ContractorId))
                    list.Add(ItemType.Designer);
                if (await _featureHelper.IsFeatureEnabled(FeatureType.DirectCommunicationToContractor,
                        UserData.ContractorId))
                    list.Add(ItemType.SyreRaConversation);
                if (await _featureHelper.IsFeatureEnabled(FeatureType.RequestForInformation, UserData.ContractorId))
                    list.Add(ItemType.RfiConversation);
                return list;
            }
            default:
                return new List<ItemType>();
        }
    }

    /// <summary>
    /// Accepts data only from the visibility page and only as a VisibilityPageDataTransfer;
    /// anything else is ignored.
    /// </summary>
    void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) != typeof(IVisibilityPageViewModel)) return;
        if (dataToReceive is not VisibilityPageDataTransfer visibilityData) return;
        IsNewMessageVisibleToClient = visibilityData.IsMessageVisibleToClient;
        IsNewMessageVisibleToPartner = visibilityData.IsMessageVisibleToPartner;
    }
    
    /// <summary>
    /// The explicit interface member forwards to the base IsBusy, so both views of the flag stay
    /// the same.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
