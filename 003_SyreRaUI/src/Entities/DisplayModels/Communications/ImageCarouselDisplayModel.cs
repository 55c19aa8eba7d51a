/*
 * Backs an image carousel: it holds file attachments, tracks the selected index and derives the
 * count, single-image flag, swipe flag and description from them. Setting Images or
 * SelectedImageIndex refreshes those values and marks just the selected attachment active after a
 * short delay. The arrow commands wrap around the ends. Swipe state is broadcast through the weak
 * reference messenger, including zoom events reported by script in preloaded web views. A
 * long-press message is answered with the selected image's URL or bytes, and Cleanup removes that
 * registration.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Components.Web;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Navigation;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using MvvmHelpers;
using HybridWebView = SyreRa.Components.Web.HybridWebView;

namespace SyreRa.UI.Entities.DisplayModels.Communications;

public class ImageCarouselDisplayModel : ObservableObject
{
	private ObservableCollection<FileAttachment>? _images;
	private int _selectedImageIndex;
	private int _count;
	private bool _isSingleImage;
	private bool _isSwipeEnabled;
	/// <summary>
	/// Owns the long-press registration so Cleanup removes exactly this instance's handler.
	/// </summary>
	private readonly object _longPressToken = new();

	#region Constructor

	/// <summary>
	/// Leaves all three commands null and registers no long-press handler.
	/// </summary>
	public ImageCarouselDisplayModel()
	{
	}
	
	public ImageCarouselDisplayModel(bool navigatedFromWebView)
	{
		// The captured flag makes close pop a normal page when opened from a web view, and a modal
		// page otherwise.
		CloseCommand = BaseCommand.FromTask(() => CloseActionAsync(navigatedFromWebView));
		LeftArrowCommand = BaseCommand.FromTask(LeftArrowAction);
		RightArrowCommand = BaseCommand.FromTask(RightArrowAction);

		// Reads Images at SelectedImageIndex, so Images must be set and the index in range when a
		// long press arrives. An empty URL marks the image as a data-array image.
		WeakReferenceMessenger.Default.Register<LongPressMessage>(_longPressToken, (_, _) => {
			FileAttachment image = Images[SelectedImageIndex];
			WeakReferenceMessenger.Default.Send(new ImageLongPressMessage(new ImageMessage {
				Url = image.FileAttachmentUrl,
				DataArray = image.DataArray,
				Type = string.IsNullOrEmpty(image.FileAttachmentUrl) ? ImageType.DataArray : ImageType.Normal
			}));
		});
	}

	/// <summary>
	/// Call when the carousel is discarded so the long-press handler stops answering.
	/// </summary>
	public void Cleanup()
	{
		WeakReferenceMessenger.Default.Unregister<LongPressMessage>(_longPressToken);
	}
	#endregion

	#region Public properties

	public ObservableCollection<FileAttachment>? Images
	{
		get => _images;
		set
		{
			// SetProperty compares references, so this only recomputes when a different collection
			// is assigned. Adding to the same collection leaves Count unchanged.
			if (SetProperty(ref _images, value))
			{
				// A null collection gives Count 0 and IsSingleImage false.
				Count = _images?.Count ?? 0;
				OnPropertyChanged(nameof(Count));
				IsSingleImage = _images?.Count == 1;
				OnPropertyChanged(nameof(IsSingleImage));
				OnPropertyChanged(nameof(Description));
				// Not awaited, so preloading continues after the setter returns.
				_ = PreloadWebViewsAsync();
				UpdateActiveItem();
				
				// Swipe stays enabled unless the only item is audio. One audio file disables it,
				// while two files of any type enable it. An empty list is not single, so index 0
				// is never read.
				if (_images != null)
					IsSwipeEnabled = !IsSingleImage || _images[0].SpecialFileType != SpecialFileType.Audio;
			}
		}
	}

	public int SelectedImageIndex
	{
		get => _selectedImageIndex;
		set
		{
			// The steps below run even when the value is unchanged.
			SetProperty(ref _selectedImageIndex, value);
			UpdateActiveItem();
			OnPropertyChanged(nameof(Description));
			// Allows swiping unless the newly selected item is audio.
			if (Images != null)
				WeakReferenceMessenger.Default.Send(new IsCarouselViewSwipingMessage(Images[SelectedImageIndex].SpecialFileType != SpecialFileType.Audio));
		}
	}

	public int Count
	{
		get => _count;
		private set => SetProperty(ref _count, value);
	}

	public bool IsSingleImage
	{
		get => _isSingleImage;
		private set => SetProperty(ref _isSingleImage, value);
	}

	public bool IsSwipeEnabled
	{
		get => _isSwipeEnabled;
		set => SetProperty(ref _isSwipeEnabled, value);
	}

	/// <summary>
	/// Empty when Images is null or has no items.
	/// </summary>
	public string Description => Images != null && Images.Any() ? Images[SelectedImageIndex].Description : string.Empty;

    #endregion

    #region Commands

    #region CloseCommand 

    public ICommand CloseCommand { get; }

	#endregion
	
	#region LeftArrowCommand 
	public ICommand LeftArrowCommand { get; }

	#endregion

	#region RightArrowCommand 
	public ICommand RightArrowCommand { get; }

	#endregion
	#endregion

	#region Command methods

	private async Task CloseActionAsync(bool navigatedFromWebView)
	{
		// If the container, helper or current page is missing, close does nothing.
		INavigation? navigation = Core.Initializers.CoreInitializer.Container.GetService<INavigationHelper>()?.CurrentPage?.Navigation;
		
		if (navigation is not null)
		{
			if (navigatedFromWebView)
				await navigation.PopAsync();
			else
				await navigation.PopModalAsync();
		}
	}

	private Task LeftArrowAction()
	{
		// With index 0 and Count 4 the new index is 3.
		SelectedImageIndex = SelectedImageIndex > 0 ? SelectedImageIndex - 1 : Count - 1;
		// Sent after the setter's own message, so arrow presses end with swiping enabled even on
		// an audio item.
		WeakReferenceMessenger.Default.Send(new IsCarouselViewSwipingMessage(true));
		return Task.CompletedTask;
	}

	private Task RightArrowAction()
	{
		// With index 3 and Count 4 the new index is 0.
		SelectedImageIndex = SelectedImageIndex < Count - 1 ? SelectedImageIndex + 1 : 0;
		WeakReferenceMessenger.Default.Send(new IsCarouselViewSwipingMessage(true));
		return Task.CompletedTask;
	}

	#endregion

	#region Private methods

	private async Task PreloadWebViewsAsync()
	{
		foreach (FileAttachment image in Images ?? Enumerable.Empty<FileAttachment>())
		{
			// Only attachments whose URL starts with the base URI get a factory. An existing
			// factory is kept, so assigning Images again does not replace it.
			if (image.FileAttachmentUrl?.StartsWith(ClientConstants.SyreRaBaseUri.AbsoluteUri) == true && 
			    image.PreloadedViewFactory == null)
			{
				// Pre-create the view but don't add to layout
				image.PreloadedViewFactory = () => {
					// Each call builds a new view, and nothing is created before the factory is
					// called.
					Grid content = new Grid();
					Grid backgroundView = new Grid { BackgroundColor = Colors.Black };

					ActivityIndicator activityIndicator = new ActivityIndicator {
						IsRunning = true,
						IsVisible = true,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						Color = Colors.White,
						Scale = DeviceInfo.Platform == DevicePlatform.iOS ? 2 : 1
					};

					// The script reports pinch zoom as imageZoomedIn or imageZoomedOut to
					// ManageSwipeAction and hides two back buttons in the page.
					HybridWebView webView = new HybridWebView {
						VerticalOptions = LayoutOptions.Fill,
						HorizontalOptions = LayoutOptions.Fill,
						CustomCommand = BaseCommand.FromTask(ManageSwipeAction),
						InjectJavaScript = @"
			// Add zooming support
			var metaTag = document.createElement('meta');
			metaTag.name = 'viewport';
			metaTag.content = 'width=device-width, initial-scale=1, maximum-scale=5, user-scalable=yes';
			document.getElementsByTagName('head')[0].appendChild(metaTag);
			// Zoom in/out detection
			var currentScale = 1;
			var originalScale = 1;
			var isDoubleTap = false;
			function detectZoom(event) {
			    if (event.touches.length == 2) {
			        var distance = Math.sqrt(
			            Math.pow(event.touches[0].pageX - event.touches[1].pageX, 2) +
			            Math.pow(event.touches[0].pageY - event.touches[1].pageY, 2)
			        );
			        var scale = distance / 100;
			        if (scale > currentScale) {
			            // Zoom in
			            jsBridge.invokeAction(""imageZoomedIn"");
			        } else if (scale < currentScale) {
			            // Zoom out
			            if (Math.abs(scale - originalScale) < 0.1) {
			                jsBridge.invokeAction(""imageZoomedOut"");
			            }
			        }
			        currentScale = scale;
			    }
			}
			document.body.addEventListener('touchstart', detectZoom);
			document.body.addEventListener('touchmove', detectZoom);
			document.body.addEventListener('touchend', detectZoom);
			// Hide the chevron button
			var buttons = document.querySelectorAll('button[id=""normalPhotosBack""], button[id=""threeSixtyPhotosBack""]');
		    buttons.forEach(function(btn) {
				if (btn) {
					btn.style.display = 'none';
				}
			});
		",
						Uri = image.FileAttachmentUrl,
						OAuth2Token = image.ValidationToken ?? string.Empty,
						BindingContext = image
					};

					// After navigation the black cover is removed and the spinner stopped on the
					// main thread.
					webView.Navigated += (_, _) =>
						MainThread.BeginInvokeOnMainThread(() => {
							content.Children.Remove(backgroundView);
							activityIndicator.IsRunning = false;
							activityIndicator.IsVisible = false;
						});

					// Add all elements to container
					content.Children.Add(webView);
					// Added after the web view so the cover and spinner sit above it until
					// navigation.
					content.Children.Add(backgroundView);
					content.Children.Add(activityIndicator);

					return new ContentView { Content = content };
				};

				// Waits 50 ms after each new factory before the next attachment.
				await Task.Delay(50);
			}
		}
	}

	/// <summary>
	/// Non-string values and unknown commands are ignored.
	/// </summary>
	private static Task ManageSwipeAction(object action)
	{
		if (action is string command)
		{
			switch (command)
			{
				case "imageZoomedIn":
					// Zooming in turns carousel swiping off, and zooming back near the original
					// scale turns it on again.
					WeakReferenceMessenger.Default.Send(new IsCarouselViewSwipingMessage(false));
					break;
				case "imageZoomedOut":
					WeakReferenceMessenger.Default.Send(new IsCarouselViewSwipingMessage(true));
					break;
			}
		}
		return Task.CompletedTask;
	}

	/// <summary>
	/// Exceptions here cannot reach callers because the method is async void, so the catch swallows
	/// them.
	/// </summary>
	private async void UpdateActiveItem()
	{
		try
		{
			if (Images != null)
			{
				// Clears every flag and notifies, then sets only the selected item after 100 ms,
				// so that item sees a change from false to true.
				foreach (var image in Images)
					image.IsActiveItem = false;

				OnPropertyChanged(nameof(Images));

				await Task.Delay(100);

				// The index is read after the delay, so a selection made during the wait wins.
				for (int i = 0; i < Images.Count; i++)
					Images[i].IsActiveItem = i == SelectedImageIndex;

				OnPropertyChanged(nameof(Images));
			}
		}
		catch (Exception)
		{
			// We don't particularly care if the IsActiveItem changes fail
		}
	}
	#endregion
}
