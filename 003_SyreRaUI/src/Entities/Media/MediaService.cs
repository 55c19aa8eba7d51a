/*
 * Wraps the MAUI media picker, file picker and camera permission APIs for photo capture, gallery
 * picking and file picking. A captured photo's bytes are returned to the caller. A gallery pick is
 * not returned; its bytes are raised through FinishedPickingImages instead. Picked files come back
 * as FileData records whose content stream opens only on demand. Cancellation, denied permission
 * or lack of capture support give an empty result rather than an exception.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Platform;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System;
using System.Linq;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Entities.Media;

public class MediaService : IMediaService
{
	/// <summary>
	/// Raised by OpenGalleryAsync with a one-element list holding the picked image's bytes; it is
	/// not raised when the picker returns null.
	/// </summary>
	public event EventHandler<List<byte[]>> FinishedPickingImages;
		
	/// <summary>
	/// Returns the photo bytes, or an empty array when capture isn't supported, camera permission
	/// isn't granted, or the user cancels and the picker returns null.
	/// </summary>
	public async Task<byte[]> TakePhotoAsync()
	{
		if(MediaPicker.Default.IsCaptureSupported)
		{
			PermissionStatus cameraPermission = await CheckAndRequestCameraPermission();

			if(cameraPermission != PermissionStatus.Granted)
				return [];

			FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

			if(photo is null)
				return [];

			// The whole photo is buffered in memory, and both streams are disposed when the method
			// returns.
			await using var stream = await photo.OpenReadAsync();
			await using var memoryStream = new MemoryStream();
			await stream.CopyToAsync(memoryStream);

			return memoryStream.ToArray();
		}

		return [];
	}

	public async Task OpenGalleryAsync(int maxImageCount = 1)
	{
		if(MediaPicker.Default.IsCaptureSupported)
		{
			FileResult photo = await MediaPicker.Default.PickPhotoAsync(new MediaPickerOptions());
			
			if(photo is null)
				return;

			await using var stream = await photo.OpenReadAsync();
			await using var memoryStream = new MemoryStream();
			await stream.CopyToAsync(memoryStream);
			FinishedPickingImages?.Invoke(this, new(1) { memoryStream.ToArray() });
		}

		return;
	}
		
	/// <summary>
	/// Gives one FileData per picked file, each holding a delegate that opens the file's stream
	/// only when invoked; any exception is written to the console and an empty list is returned.
	/// </summary>
	public async Task<List<FileData>> PickFilesAsync(string[] allowedTypes = null)
	{
		try
		{
			PickOptions options = new()
			{
				PickerTitle = "Please select a file"
			};

			if(allowedTypes != null)
			{
				// The same extension list is registered for both iOS and Android.
				options.FileTypes = new FilePickerFileType(
					new Dictionary<DevicePlatform, IEnumerable<string>>
					{
						{ DevicePlatform.iOS, allowedTypes },
						{ DevicePlatform.Android, allowedTypes }
					}
				);
			}

			var result = await FilePicker.Default.PickMultipleAsync(options);

			if(result == null)
				return [];

			var files = result.Select(file => new FileData(file.FullPath, file.FileName, Path.GetExtension(file.FileName), () => file.OpenReadAsync().Result)).ToList();

			return files;
		}
		catch(Exception ex)
		{
			Console.WriteLine("Exception: " + ex.Message);
			return [];
		}
	}

	/// <summary>
	/// Prompts the user only when the current status isn't Granted, and returns the prompt's result
	/// unchanged.
	/// </summary>
	private async Task<PermissionStatus> CheckAndRequestCameraPermission()
	{
		PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();

		if(status == PermissionStatus.Granted)
			return PermissionStatus.Granted;

		var result = await Permissions.RequestAsync<Permissions.Camera>();
		return result;
	}
}
