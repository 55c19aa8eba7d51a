/*
 * Loads a project's photos grouped by label and lets the user open them in an image carousel,
 * browse one label as a gallery, or go to a web upload page. TransferredData must supply the
 * project id and title first, since every fetch and URL uses _projectId, which is otherwise 0.
 * Load, Retry and ReceiveData(true) run LoadDataAsync. That method fetches the active labels, adds
 * a catch-all label with id -1, then fetches the first page of photos for every label in parallel
 * and fills ProjectPhotos with the non-empty groups. ShowGalley and CloseGalleryCommand share
 * PhotoGallery, whose contents decide whether closing clears it or leaves the page.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using CommunityToolkit.Maui.Core.Extensions;
using MvvmHelpers;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Commands;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared
{
    public class NewMediaLabelsPageViewModel : NavigatingViewModel, INewMediaLabelsPageViewModel
    {
        public NewMediaLabelsPageViewModel(IFilesService filesService, IAnalyticsService analyticsService, IUserDataHelper userDataHelper,
            IMessageDialogService dialogService, INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _filesService = filesService;
            // Load and Retry run the same full reload.
            Load = BaseCommand.FromTask(LoadDataAsync);
            Retry = BaseCommand.FromTask(LoadDataAsync);
            NavigateToAttachPhotos = BaseCommand.FromTask(async () => { await NavigateToAttachPhotoInWebview(); });
            NavigateToAttachPhoto = BaseCommand.FromTask<DefaultThreeRowDisplayModel>(NavigateToAttachedPhoto);
            ShowGalley = BaseCommand.FromTask<string>(ShowPhotoGallery);
            CloseGalleryCommand = BaseCommand.FromTask(CloseGallery);
        }

        // Commands
        public ICommand NavigateToAttachPhotos { get; set; }
        /// <summary>
        /// Holds one group per label that has at least one photo; each group's Key is the label
        /// name used by the gallery and carousel lookups.
        /// </summary>
        public ObservableRangeCollection<GroupedImagesDisplayModel> ProjectPhotos { get; set; } = new();

        public ICommand ShowGalley { get; set; }

        /// <summary>
        /// A non-empty collection means the gallery is showing, and CloseGallery relies on that.
        /// </summary>
        public ObservableRangeCollection<DefaultThreeRowDisplayModel> PhotoGallery { get; } = new();
        public ICommand CloseGalleryCommand { get; }
        public ICommand NavigateToAttachPhoto { get; set; }

        // Fields
        private readonly IFilesService _filesService;
        /// <summary>
        /// Set only through TransferredData and stays 0 until a matching tuple arrives.
        /// </summary>
        private int _projectId;

        // Properties
        public IEnumerable<int> ShimmerItems => Enumerable.Range(0, 15);

        public override async void ReceiveData<T>(object dataToReceive)
        {
            // Only a true boolean triggers a reload, and any other payload is ignored.
            if (dataToReceive is bool aBool && aBool)
            {
               await LoadDataAsync();
            }
        }

        public override object? TransferredData
        {
            set
            {
                // Anything other than an int/string tuple is ignored, so the previous title and
                // project id are kept.
                if (value is not Tuple<int, string> input)
                {
                    return;
                }

                Title = input.Item2;
                _projectId = input.Item1;
            }
        }

        // Private members
        private async Task LoadDataAsync()
        {
            IsBusy = true;
            LoadCompleted = false;
            await LoadDataInternalAsync();
            IsBusy = false;
            LoadCompleted = true;
        }

        // Private Functions
        private async Task LoadDataInternalAsync()
        {
            try
            {
                IsBusy = true;
                LoadCompleted = false;

                var photoLabelsResponse = await _filesService.FetchActivePhotoLabels(_projectId);
                var allMediaLabels = photoLabelsResponse.Labels.Select(x => new SelectableItemDisplayModel { Description = x.Name, TypeId = x.LabelOId }).ToList();
                allMediaLabels.Add(new SelectableItemDisplayModel { Description = GetTranslation("DefaultLabelName"), TypeId = -1 }); // all photos that have no selected labled will have -1

                // The clear happens after the label fetch succeeds, so if that fetch throws, the
                // previous groups stay on screen.
                ProjectPhotos.Clear();
                // Every label is queried at page 0 only, so each group shows just the first page
                // of results.
                var loadTasks = allMediaLabels.Select(label =>
                    LoadPhotosInternalAsync(label.TypeId, label.Description, 0)).ToList();

                // WhenAll keeps task order, so groups follow the label response order with the
                // default group last. For example, with labels A and B where B returns no photos,
                // ProjectPhotos ends as [A, default].
                var results = await Task.WhenAll(loadTasks);
                foreach (var result in results.Where(r => r != null))
                {
                    if (result != null)
                        ProjectPhotos.Add(result);
                }
            }
            catch (Exception e)
            {
                // Mostly reached when fetching or mapping labels fails. Per-label photo failures
                // are caught in LoadPhotosInternalAsync, which shows its own message for each
                // failing label.
                ErrorHappened(e);
                ShowErrorMessage("Please check your connection or try again later.");
            }
            finally
            {
                IsBusy = false;
                LoadCompleted = true;
            }
        }

        private async Task<GroupedImagesDisplayModel?> LoadPhotosInternalAsync(int labelId, string labelName, int pageToQuery)
        {
            try
            {
                var photosResponse = await _filesService.FetchPhotos(_projectId, labelId, pageToQuery);

                // For the -1 label, only photos with a null or empty label list are kept. Every
                // other label keeps all returned photos.
                var photoDisplays = photosResponse.Photos
                    .Where(p => labelId == -1 ? p.Labels == null || !p.Labels.Any() : true)
                    .Select(c => new DefaultThreeRowDisplayModel
                    {
                        FirstLabelText = c.FileName,
                        PrimaryImageSource = c.ThumbnailUrl,
                        SecondLabelText = c.Description,
                        ShowChevron = c.SpecialFileType == SpecialFileType.Panorama,
                        ItemId = c.FileOid
                    }).ToList();

                // Empty groups become null and are not displayed. Each group gets a command that
                // opens the carousel for its key.
                if(photoDisplays.Any()) return new GroupedImagesDisplayModel(labelName, photoDisplays, BaseCommand.FromTask<string>(NavigateToDisplayPhotoInWebView));
                return null;
            }
            catch (Exception e)
            {
                ErrorHappened(e);
                ShowErrorMessage("Please check your connection or try again later.");
                return null;
            }
        }

        private async Task NavigateToDisplayPhotoInWebView(string key)
        {
            // First requires a group whose key equals the tapped key; with duplicate label names,
            // the first match is used.
            var photos = ProjectPhotos.First(w => w.Key == key).Photos.Select(s => new FileAttachment
            {
                FileAttachmentUrl = GetUrlForPhotoDisplay(s.ItemId),
                Description = s.SecondLabelText,
                SpecialFileType = s.ShowChevron ? SpecialFileType.Panorama : SpecialFileType.NotSpecial,
                ValidationToken = UserData?.ValidationToken
            }).ToObservableCollection();

            var model = new ImageCarouselDisplayModel(true) { Images = photos };

            await NavigationHelper.NavigateToReadOnlyPageAsync<ImageCarouselDisplayModel>(
                Navigation,
                model,
                true);
        }

        private string GetUrlForPhotoDisplay(int fileOid)
        {
            // Invariant culture keeps the ids free of locale separators. For example, project 12
            // and file 345 give "shared/ShowNativeMobilePhoto.aspx?projectoid=12&fileoid=345",
            // then the base URI plus "mobile/" is prepended.
            var childUrl = string.Format(CultureInfo.InvariantCulture, "shared/ShowNativeMobilePhoto.aspx?projectoid={0}&fileoid={1}", _projectId, fileOid);

            var finalUrl = ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + childUrl;
            return finalUrl;
        }

        private async Task NavigateToAttachPhotoInWebview()
        {
            // The lid value is empty, so the query ends with "lid=".
            var lidString = string.Empty;
            var childUrl = string.Format(
                CultureInfo.InvariantCulture,
                "shared/uploadphoto.aspx?projectOID={0}&return={1}&lid={2}",
                _projectId, "nativephotos", lidString);

            // The whole upload URL is encoded before being appended to the webview base, so its
            // own query string travels as a single value.
            var finalUrl = ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri + WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + childUrl);
            await NavigationHelper.NavigateAsync<IAttachPhotoPageViewModel>(Navigation, finalUrl);
        }

        private async Task NavigateToAttachedPhoto(DefaultThreeRowDisplayModel photo)
        {
            var arrPhotos = new FileAttachment
            {
                FileAttachmentUrl = GetUrlForPhotoDisplay(photo.ItemId),
                Description = photo.SecondLabelText,
                SpecialFileType = photo.ShowChevron ? SpecialFileType.Panorama : SpecialFileType.NotSpecial,
                ValidationToken = UserData?.ValidationToken
            };

            // Opens a carousel containing only the tapped photo, built the same way as the group
            // carousel entries.
            var model = new ImageCarouselDisplayModel(true) { Images = new ObservableCollection<FileAttachment> { arrPhotos } };

            await NavigationHelper.NavigateToReadOnlyPageAsync<ImageCarouselDisplayModel>(
                Navigation,
                model,
                true);
        }

        private Task ShowPhotoGallery(string labelName)
        {
            PhotoGallery.Clear();
            // An unknown label name leaves the gallery empty, which CloseGallery treats as not
            // showing.
            PhotoGallery.AddRange(ProjectPhotos.FirstOrDefault(w => w.Key == labelName)?.Photos ?? new ObservableRangeCollection<DefaultThreeRowDisplayModel>());
            // A change for the whole property is raised on top of the collection's own change
            // notifications.
            OnPropertyChanged(nameof(PhotoGallery));

            return Task.CompletedTask;
        }

        private Task CloseGallery()
        {
            if (PhotoGallery.Any())
            {
                PhotoGallery.Clear();
                OnPropertyChanged(nameof(PhotoGallery));
            }
            else
            {
                // PopAsync is not awaited, so the command completes before the page has been
                // removed.
                Navigation.PopAsync();
            }

            return Task.CompletedTask;
        }

        // Base Functions
        protected override Task ClearModelData()
        {
            // Only display state is reset; _projectId keeps its value until new TransferredData is
            // set.
            Title = string.Empty;
            ProjectPhotos.Clear();
            PhotoGallery.Clear();

            return Task.CompletedTask;
        }
    }
}
