/*
 * Page model for choosing who sees a message. It holds the VisibilityPageDataTransfer set by the
 * caller and shows its client and partner flags and its partner list. Each toggle writes the
 * current flag into that object and sends it back to whichever page opened this one. Partner
 * selection happens on a separate page, whose result replaces or clears ConversationPartners in
 * the held settings. Load dereferences the transferred data and its settings without checks, so
 * TransferredData must be set with non-null settings before Load runs.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.Visibility;

public class VisibilityPageViewModel : NavigatingViewModel, IVisibilityPageViewModel
{
    private List<UserInfo>? _selectedPartners;
    private bool _isPageHeaderVisible;
    private bool _clientMessageVisibility;
    private bool _partnerMessageVisibility;
    private bool _isPartnerListPopulated;
    private ConversationVisibilitySettings? _visibilitySettings;
    /// <summary>
    /// This is the object the toggles edit and send back, and the one whose partner list the
    /// select-partners result updates.
    /// </summary>
    private VisibilityPageDataTransfer? _trasferredData;
    private bool _isUpdatePartnerVisible;

    public VisibilityPageViewModel(
        IAnalyticsService analyticsService, IMessageDialogService dialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(
        analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        Load = BaseCommand.FromTask(LoadDataAsync);
        ToggleClientVisibility = BaseCommand.FromTask(ToggleClientVisibilityAsync);
        TogglePartnerVisibility = BaseCommand.FromTask(TogglePartnerVisibilityAsync);
        NavigateToUpdatePartners = BaseCommand.FromTask(NavigateToUpdatePartnersAsync);
    }

    public bool IsPageHeaderVisible
    {
        get => _isPageHeaderVisible;
        set => SetProperty(ref _isPageHeaderVisible, value);
    }

    public override object TransferredData
    {
        set
        {
            if (value is not VisibilityPageDataTransfer transferredData) return;
            _trasferredData = transferredData;
        }
    }

    public bool IsPartnerListPopulated
    {
        get => _isPartnerListPopulated;
        set => SetProperty(ref _isPartnerListPopulated, value);
    }

    public bool IsUpdatePartnerVisible
    {
        get => _isUpdatePartnerVisible;
        set => SetProperty(ref _isUpdatePartnerVisible, value);
    }

    public bool ClientMessageVisibility
    {
        get => _clientMessageVisibility;
        set => SetProperty(ref _clientMessageVisibility, value);
    }
    
    public bool PartnerMessageVisibility
    {
        get => _partnerMessageVisibility;
        set => SetProperty(ref _partnerMessageVisibility, value);
    }
    
    public ConversationVisibilitySettings? VisibilitySettings
    {
        get => _visibilitySettings;
        set => SetProperty(ref _visibilitySettings, value);
    }
    
    public List<UserInfo>? SelectedPartners
    {
        get => _selectedPartners;
        set => SetProperty(ref _selectedPartners, value);
    }

    public ICommand NavigateToUpdatePartners { get; }
    
    public ICommand ToggleClientVisibility { get; }
    
    public ICommand TogglePartnerVisibility { get; }

    protected override Task ClearModelData()
    {
        // Expects Load to have run first, because SelectedPartners stays null until Load assigns
        // it.
        SelectedPartners!.Clear();
        VisibilitySettings = null;
        IsPartnerListPopulated = false;
        IsUpdatePartnerVisible = false;
        return Task.CompletedTask;
    }
    
    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        // The settings object is taken as-is from the transferred data, so changes made in
        // ReceiveData also show through VisibilitySettings.
        VisibilitySettings = _trasferredData!.VisibilitySettings;
        ClientMessageVisibility = _trasferredData.IsMessageVisibleToClient;
        PartnerMessageVisibility = _trasferredData.IsMessageVisibleToPartner;
        IsPageHeaderVisible = UserData?.CurrentUserType == UserType.Contractor;
        // The update-partners action is shown only to the contractor's users, and only when partner
        // visibility is Hidden or SpecificUsers. Any other type, or null settings, hides it.
        var isUpdatePartnerVisible = UserData?.CurrentUserType == UserType.Contractor;
        if (isUpdatePartnerVisible)
        {
            isUpdatePartnerVisible = VisibilitySettings?.PartnerConversationVisibilityType is ConversationVisibilityType.Hidden
                or ConversationVisibilityType.SpecificUsers;
        }
        IsUpdatePartnerVisible = isUpdatePartnerVisible;
        IsPartnerListPopulated = VisibilitySettings.ConversationPartners.HasItems();
        // ToList gives a separate list, so later changes to SelectedPartners leave the settings'
        // own partner list unchanged.
        SelectedPartners = VisibilitySettings.ConversationPartners.ToList();
        IsBusy = false;
        LoadCompleted = true;
        ShowErrorScreen = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// The command does not flip the value itself. It copies the current ClientMessageVisibility
    /// into the shared data and sends it back, and does nothing if no data was transferred.
    /// </summary>
    private async Task ToggleClientVisibilityAsync()
    {
        if (_trasferredData == null) return;
        _trasferredData.IsMessageVisibleToClient = ClientMessageVisibility;
        SendDataToOtherModels();
        await Task.CompletedTask;
    }

    /// <summary>
    /// Same as the client toggle, but for the partner flag.
    /// </summary>
    private async Task TogglePartnerVisibilityAsync()
    {
        if (_trasferredData == null) return;
        _trasferredData.IsMessageVisibleToPartner = PartnerMessageVisibility;
        SendDataToOtherModels();
        await Task.CompletedTask;
    }

    private async Task NavigateToUpdatePartnersAsync()
    {
        // Both lists are passed as ToList copies. Requires VisibilitySettings, which is set by
        // Load.
        var dataTransfer = new SelectPartnerPageDataTransfer
        {
            AllPartners = VisibilitySettings!.ProjectPartners.ToList(),
            SelectedPartners = VisibilitySettings.ConversationPartners.ToList(),
            IsFromCommentVisibilityPage = false
        };
        await NavigationHelper.NavigateAsync<ISelectPartnersPageViewModel>(Navigation, dataTransfer);
    }

    private void SendDataToOtherModels()
    {
        // The transferred flag decides the receiver: the compose page when this page was opened
        // from it, otherwise the conversation thread page.
        if (_trasferredData!.IsFromComposeNewMessagePage)
            NavigationHelper
                .SendDataToModel<IVisibilityPageViewModel, IComposeNewMessagePageViewModel>(
                    _trasferredData);
        else
            NavigationHelper
                .SendDataToModel<IVisibilityPageViewModel, IConversationThreadPageViewModel>(_trasferredData);
    }

    void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) != typeof(ISelectPartnersPageViewModel)) return;
        if (dataToReceive is not SelectPartnerPageDataTransfer selectPartners) return;
        // A non-empty selection replaces the partner list reference, and an empty one clears the
        // existing list in place. SelectedPartners and IsPartnerListPopulated are recalculated
        // only by Load.
        if (selectPartners.SelectedPartners.Any())
            _trasferredData!.VisibilitySettings!.ConversationPartners = selectPartners.SelectedPartners;
        else
            _trasferredData!.VisibilitySettings!.ConversationPartners.Clear();
    }
    
    /// <summary>
    /// Forwards to the base IsBusy, as on the compose page.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
