/*
 * Lists a project's photos for one label in pages of 50 fetched from the files service, and opens
 * a web view to display or upload photos. TransferredData supplies the project, title, label id
 * and label name and resets paging. Load and Retry clear the list and fetch page 0, and LoadMore
 * fetches the next page only when the list's last item is passed in. Each page is filtered for the
 * unlabelled case, mapped to three-row display models and appended. Selecting a photo opens a
 * modal display page with a photo URL, and attaching photos navigates to an upload page through an
 * encoded URL.
 */
using System.Net;
using System.Runtime;
using System.Transactions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Models;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Deadends.FCM;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Labels;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.Core.Entities.Responses.Projects.Selection;
using SyreRa.Core.Entities.Responses.Projects.Selections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.DataItems;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Photos;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.DeadEnds;
using MvvmHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Photos
{
    public class NewPhotosListPageViewModel : NavigatingViewModel, INewPhotosListPageViewModel
    {
        private ObservableRangeCollection<DefaultThreeRowDisplayModel> _projectPhotos;
        private int _projectId;
        private int _labelId;
        private string _labelName;

        private readonly IFilesService _filesService;

        /// <summary>
        /// Page number of the last page appended; 0 before any fetch and after a reset.
        /// </summary>
        private int _pageNumber = 0;
        private int _pageSize = 50;

        public NewPhotosListPageViewModel(
                IAnalyticsService analyticsService,
                IMessageDialogService dialogService,
                IUserDataHelper userDataHelper,
                INavigationHelper navigationHelper,
                IFilesService filesService)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _filesService = filesService;

            Load = BaseCommand.FromTask(async () => await LoadDataAsync());
            Retry = BaseCommand.FromTask(async () => await LoadDataAsync());
            // The command parameter must be a boxed int file id; any other type fails the cast.
            PhotoSelected = BaseCommand.FromTask(async (fileOid) => await NavigateToDisplayPhotoInWebview((int)fileOid));
            NavigateToAttachPhotos = BaseCommand.FromTask(async () => await NavigateToAttachPhotoInWebview());
            // LoadMoreAsync fetches only when the parameter is the last item in ProjectPhotos.
            LoadMore = BaseCommand.FromTask(async (item) => await LoadMoreAsync(item));

            ProjectPhotos = new ObservableRangeCollection<DefaultThreeRowDisplayModel>();
        }

        #region public custom properties

        string INewPhotosListPageViewModel.Title => base.Title;

        bool INavigatingViewModel.IsBusy { get => base.IsBusy; set => base.IsBusy = value; }

        public string LabelName
        {
            get => _labelName;
            set
            {
                _labelName = value;
                OnPropertyChanged(nameof(LabelName));
            }
        }

        public ObservableRangeCollection<DefaultThreeRowDisplayModel> ProjectPhotos
        {
            get => _projectPhotos;
            set
            {
                _projectPhotos = value;
                OnPropertyChanged(nameof(ProjectPhotos));
            }
        }

        #endregion

        #region public override custom properties

        public override object TransferredData
        {
            set
            {
                // Expects (project id, title, label id, label name); any other value is ignored
                // and the previous context stays in place.
                if (!(value is Tuple<int, string, int, string> data))
                    return;

                // Resetting the page keeps a later LoadMore from continuing the previous label's
                // paging.
                _pageNumber = 0;
                base.Title = data.Item2;
                _projectId = data.Item1;
                _labelId = data.Item3;
                LabelName = data.Item4;
            }
        }

        #endregion

        #region public custom methods and commands

        public ICommand PhotoSelected { get; set; }

        public ICommand NavigateToAttachPhotos { get; set; }

        public ICommand LoadMore { get; set; }

        private async Task LoadMoreAsync(object selectedItem)
        {
            try
            {
                if (selectedItem is DefaultThreeRowDisplayModel displayModel)
                {
                    // Compared by ItemId, so e.g. with 50 photos loaded only the 50th item leads
                    // to a request for page _pageNumber + 1.
                    var lastPhoto = ProjectPhotos.LastOrDefault();
                    if (lastPhoto != null && lastPhoto.ItemId == displayModel.ItemId)
                    {
                        var pageToQuery = _pageNumber + 1;
                        await LoadDataInternalAsync(pageToQuery);
                    }
                }
            }
            catch (Exception ex)
            {
                // Fetch failures during paging are reported, but the photos already shown are
                // kept.
                ErrorHappened(ex);

                ShowErrorMessage("Please check your connection or try again later.");
            }
        }

        #endregion

        #region private custom methods

        private async Task LoadDataAsync()
        {
            try
            {
                // Set ActivityIndicator Visibility to True
                IsBusy = true;

                // Set LoadCompleted to False
                LoadCompleted = false;

                // Reset ProjectPhotos
                ProjectPhotos.Clear();

                // Load Initial Data
                await LoadDataInternalAsync(0);

                // Hide Error screen if the Load is successfull
                ShowErrorScreen = false;
            }
            catch (Exception e)
            {
                ErrorHappened(e);

                ShowErrorMessage("Please check your connection or try again later.");
            }
            finally
            {
                IsBusy = false;

                // Runs even after a failure, so the busy indicator is always hidden.
                LoadCompleted = true;
            }
        }

        private async Task LoadDataInternalAsync(int pageToQuery)
        {
            // Both the first load and LoadMore come through here; _pageNumber is only moved once
            // the response is known.
            var photosResponse = await _filesService.FetchPhotos(_projectId, _labelId, pageToQuery, _pageSize);

            // A response for the page already held is dropped: e.g. with page 2 shown, asking for
            // page 3 and getting PageNumber 2 back appends nothing. On the first load the list was
            // just cleared, so the result is always taken.
            if (ProjectPhotos.Any() && _pageNumber == photosResponse.PageNumber)
                return;

            // The page number is taken from the response, not from the request.
            _pageNumber = photosResponse.PageNumber;

            // A label id of -1 selects photos with no labels, so such a page may add fewer than 50
            // items; any other id uses the photos as returned.
            var issueToSubmit = _labelId == -1 ?
            photosResponse.Photos.Where(w => w.Labels == null || !w.Labels.Any()).ToList() : photosResponse.Photos;

            PreparePhotosForDisplay(issueToSubmit);
        }

        private void PreparePhotosForDisplay(List<MobilePhoto> photos)
        {
            // The file id becomes ItemId, which LoadMoreAsync compares; a chevron is shown only
            // for PDF files.
            var displayModels = photos.Select(c => new DefaultThreeRowDisplayModel
            {
                FirstLabelText = c.FileName,
                PrimaryImageSource = c.ThumbnailUrl,
                SecondLabelText = c.Description,
                ShowChevron = c.SpecialFileType == SpecialFileType.Pdf,
                ItemId = c.FileOid
            });

            ProjectPhotos.AddRange(displayModels);

            // With nothing to show, the label name text is replaced by a translated empty-list
            // message.
            if (!ProjectPhotos.Any())
                LabelName = GetTranslation("ThereAreNoPhotosOnThisProjectMessage");
        }

        #endregion

        #region NavigatingViewModel's custom methods

        protected override Task ClearModelData()
        {
            Title = String.Empty;

            LabelName = string.Empty;

            _pageNumber = 0;

            ProjectPhotos.Clear();

            return Task.CompletedTask;
        }

        #endregion

        #region navigation and helper methods

        private async Task NavigateToDisplayPhotoInWebview(int fileOid)
        {
            // Invariant culture keeps the ids as plain digits, e.g. project 12 and file 34 give
            // shared/ShowNativeMobilePhoto.aspx?projectoid=12&fileoid=34.
            var childUrl = string.Format(
    CultureInfo.InvariantCulture,
    "shared/ShowNativeMobilePhoto.aspx?projectoid={0}&fileoid={1}",
    _projectId,
    fileOid);

            var finalUrl = ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + childUrl;

            // The full URL is passed as a string, the form PhotoDisplayPageViewModel accepts in
            // TransferredData.
            await NavigationHelper.NavigateModalAsync<IPhotoDisplayPageViewModel>(Navigation, finalUrl);
        }

        private async Task NavigateToAttachPhotoInWebview()
        {
            // For the unlabelled list (-1) the lid parameter is left empty.
            var lidString = _labelId != -1
                            ? _labelId.ToString()
                            : string.Empty;

            var childUrl = string.Format(
    CultureInfo.InvariantCulture,
    "shared/uploadphoto.aspx?projectOID={0}&return={1}&lid={2}",
    _projectId,
    "nativephotos",
    lidString);

            // The whole target address, query string included, is URL-encoded and appended to the
            // web-view base URI, so its & and = characters stay inside one value.
            var finalUrl =
                ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri +
                WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + childUrl);

            await NavigationHelper.NavigateAsync<IAttachPhotoPageViewModel>(Navigation, finalUrl);
        }

        #endregion
    }
}
