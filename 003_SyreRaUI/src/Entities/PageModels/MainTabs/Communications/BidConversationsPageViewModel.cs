/*
 * Shows one bid's bidder conversations in two groups, those with a conversation and those with no
 * response, with text search and a tap that opens the bidder's thread. Incoming transfer data sets
 * the project and bid and marks a refetch when either id changes. Load, Retry and RefreshData all
 * go through LoadDataInternalAsync, which fetches the list only when required, then filters it
 * into _filteredBidConversations and rebuilds the grouped BidConversations from that subset.
 * Search and cancel repeat the same filter-then-display order on the cached list without fetching
 * again. ReceiveData can force the next load to treat the data as stale by resetting
 * LastRefreshTime.
 */
namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

using System.Windows.Input;
using Components.MarkupExtensions;
using Core.Entities.Enums;
using Core.Entities.Extensions;
using Core.Entities.Interfaces.Platform;
using Core.Entities.Interfaces.Repositories;
using Core.Entities.Interfaces.Services;
using Core.Entities.Responses.Bids;
using DataTransfer.MainTabs.Communications;
using DisplayModels.Communications;
using Interfaces.Common;
using Interfaces.MainTabs.Communications;
using Interfaces.Navigation;
using MvvmHelpers;
using Base;
using static Commands.BaseCommand;

public class BidConversationsPageViewModel : NavigatingViewModel, IBidConversationsPageViewModel
{
   private int _projectId;
   private int _bidId;
   private bool _isRefreshRequired;
   private string _title;
   private string _searchBarText;
   private bool _showNoMatchesFoundScreen;
   private readonly ICommunicationService _communicationService;
   /// <summary>
   /// Holds the last fetched list; search filters this cached copy, and display is always rebuilt
   /// from the filtered list, never from this one directly.
   /// </summary>
   private List<BidBidderConversation> _allBidConversations;
   private List<BidBidderConversation> _filteredBidConversations;
   private ProjectStatus _projectStatus;

   public BidConversationsPageViewModel(ICommunicationService communicationService,
                                        IAnalyticsService analyticsService,
                                        IMessageDialogService dialogService,
                                        IUserDataHelper userDataHelper,
                                        INavigationHelper navigationHelper) : base(analyticsService,
                                                                                   dialogService,
                                                                                   userDataHelper,
                                                                                   navigationHelper)
   {
      _communicationService = communicationService;
      _allBidConversations = [];
      _filteredBidConversations = [];

      Load = FromTask(LoadDataAsync);
      Retry = FromTask(RetryLoadDataAsync);
      RefreshData = FromTask(RefreshDataAsync);
      SearchBarText = string.Empty;
      // The command parameter is cast to string and used as the search text.
      SearchItems = FromTask<object>(async (s) => await SearchConversationsAsync((string)s));
      CancelSearch = FromTask(async () => await CancelSearchAsync());
      BidConversations = [];
      NavigateToConversation = FromTask<BidConversationDisplayModel>(async (s) => await NavigateToConversationAsync(s));
   }

   public override object TransferredData
   {
      set
      {
         if (value is not BidConversationsPageDataTransfer dataTransfer)
            return;

         // Compared before the ids are overwritten, so reopening the same bid (5 then 5) keeps
         // cached data, while switching from bid 5 to 7 forces a fetch.
         _isRefreshRequired = _projectId != dataTransfer.ProjectId || _bidId != dataTransfer.BidId;

         _projectId = dataTransfer.ProjectId;
         _bidId = dataTransfer.BidId;
         PageTitle = dataTransfer.BidName;
         _projectStatus = dataTransfer.ProjectStatus;
      }
   }

   public bool ShowNoMatchesFoundScreen
   {
      get => _showNoMatchesFoundScreen;
      set => SetProperty(ref _showNoMatchesFoundScreen, value);
   }

   public string SearchBarText
   {
      get => _searchBarText;
      set => SetProperty(ref _searchBarText, value);
   }

   public string PageTitle
   {
      get => _title;
      set => SetProperty(ref _title, value);
   }

   #region ICommands

   public ICommand CancelSearch { get; }

   public ICommand SearchItems { get; }

   public ICommand NavigateToConversation { get; }

   public ICommand RefreshData { get; }

   #endregion

   #region Collection Declarations

   public ObservableRangeCollection<Grouping<string, BidConversationDisplayModel>> BidConversations { get; set; }

   #endregion

   protected override async Task ClearModelData() => await ResetUIAsync();

   private async Task LoadDataAsync()
   {
      IsBusy = true;
      LoadCompleted = false;

      // Passes a 300-second window to the staleness check, where Retry and pull-to-refresh pass 1,
      // so an ordinary Load reuses recent data far more readily.
      await LoadDataInternalAsync(300);

      IsBusy = false;
      LoadCompleted = true;
   }

   private async Task RetryLoadDataAsync()
   {
      IsBusy = true;
      LoadCompleted = false;

      await LoadDataInternalAsync(1);

      LoadCompleted = true;
      IsBusy = false;
   }

   private async Task RefreshDataAsync()
   {
      try
      {
         // The finally block clears the refresh indicator even if loading throws.
         IsRefreshing = true;
         await LoadDataInternalAsync(1);
      }
      finally
      {
         IsRefreshing = false;
      }
   }

   private async Task LoadDataInternalAsync(int secondsBetweenLoads)
   {
      try
      {
         // Fetches when the ids changed, nothing is displayed, or the interval has passed; note
         // that a search with no matches also empties BidConversations, so the next load
         // refetches.
         if (_isRefreshRequired || BidConversations.Any().IsFalse() || NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
         {
            _allBidConversations = await _communicationService.GetBidBidderConversationList(_bidId);

            // A null result is treated as a failed request: the UI is cleared and
            // _isRefreshRequired stays as it was, so the next load tries again.
            if (_allBidConversations is null)
            {
               await ResetUIAsync();
               ShowErrorMessage("Please check your connection or try again later.");
               return;
            }

            // no Bid conversations
            if (_allBidConversations.Any().IsFalse())
            {
               // ResetUIAsync sets ShowNoMatchesFoundScreen to false, so the flag must be raised
               // after the reset; LastRefreshTime is left untouched here.
               await ResetUIAsync();
               ShowNoMatchesFoundScreen = true;
               return;
            }

            // Filters with the current search text so a reload keeps any active search applied.
            await FilterItemsAsync(SearchBarText);
            await SetupConversationsForDisplay();

            // The timestamp and cleared flags are set only after a successful fetch and display.
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;

            _isRefreshRequired = false;
         }
      }
      catch (Exception exc)
      {
         ErrorHappened(exc);
      }
   }

   private async Task FilterItemsAsync(string searchText)
   {
      _filteredBidConversations = [];

      // Blank search text means no filtering: the whole cached list is copied.
      if (searchText.IsBlank())
      {
         _filteredBidConversations.AddRange(_allBidConversations);
         return;
      }

      // Case-insensitive substring match on either field; for example "roof" matches a bidder
      // named "Acme Roofing" or a description containing "Roof repair".
      var filtered = _allBidConversations.Where(i => i.BidderDisplayName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                                                     i.ConversationDescription.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
                                         .ToList();

      _filteredBidConversations.AddRange(filtered);

      await Task.CompletedTask;
   }

   private async Task SearchConversationsAsync(string text)
   {
      await FilterItemsAsync(text);
      await SetupConversationsForDisplay();
   }

   private async Task CancelSearchAsync()
   {
      // Clears the search and redisplays the whole cached list without fetching again.
      SearchBarText = string.Empty;
      ShowNoMatchesFoundScreen = false;

      await FilterItemsAsync(string.Empty);
      await SetupConversationsForDisplay();
   }

   private async Task SetupConversationsForDisplay()
   {
      // With nothing to show, the groups are emptied and the no-matches screen is raised instead.
      if (_filteredBidConversations.Any().IsFalse())
      {
         ShowNoMatchesFoundScreen = true;
         BidConversations.Clear();

         return;
      }

      ShowNoMatchesFoundScreen = false;

      // Sorting newest first before GroupBy keeps that order inside each group and orders groups
      // by their first member; dates 10, 9, 8 with HasConversation true, false, true give Recent
      // [10, 8] then NoResponse [9].
      var bidConversations = _filteredBidConversations.OrderByDescending(i => i.ConversationDateTime)
                                                      .Select(GetDisplayModel)
                                                      .GroupBy(k => k.GroupHeader)
                                                      .Select(k => new Grouping<string, BidConversationDisplayModel>(k.Key, k))
                                                      .ToList();

      // Replaces the whole collection contents rather than adding to them, so old groups never
      // linger.
      BidConversations.ReplaceRange(bidConversations);
      await Task.CompletedTask;
   }

   private async Task ResetUIAsync()
   {
      BidConversations.Clear();
      // Null-conditional clears tolerate lists that were never assigned.
      _allBidConversations?.Clear();
      _filteredBidConversations?.Clear();
      ShowNoMatchesFoundScreen = false;
      SearchBarText = string.Empty;

      await Task.CompletedTask;
   }

   private async Task NavigateToConversationAsync(BidConversationDisplayModel item)
   {
      // The thread is keyed by the bidder id, so each bidder has one Bid-type thread within the
      // project.
      var dataTransfer = new ConversationThreadPageDataTransfer
                         {
                            CType = CommentType.Bid,
                            ProjectId = _projectId,
                            ThreadId = item.BidderId,
                            ThreadName = item.BidderDisplayName,
                            ProjectStatus = _projectStatus
                         };

      await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
      await Task.CompletedTask;
   }

   private BidConversationDisplayModel GetDisplayModel(BidBidderConversation conversation)
   {
      var model = new BidConversationDisplayModel
                  {
                     ConversationDescription = conversation.ConversationDescription,
                     BidderId = conversation.BidderId,
                     BidderDisplayName = conversation.BidderDisplayName,
                     ConversationDateTime = conversation.ConversationDateTime,
                     HasConversation = conversation.HasConversation,
                     GroupHeader = conversation.HasConversation
                                      ? TranslateExtension.GetValue("RecentConversations", true, false)
                                      : TranslateExtension.GetValue("NoResponse", true, false)
                  };

      return model;
   }

   public override void ReceiveData<T>(object dataToReceive)
   {
      // Reacts only to a bool sent under the IMessageBaseViewModel type; other messages are
      // ignored.
      if (typeof(T) != typeof(IMessageBaseViewModel) || dataToReceive is not bool isRefreshRequired)
         return;

      if (isRefreshRequired)
         LastRefreshTime = DateTime.MinValue;
   }
}
