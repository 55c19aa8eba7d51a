/*
 * Supplies the WebView's Chrome callbacks for location prompts and HTML file inputs. A geolocation
 * request gets a native Allow/Disallow dialog, and the answer goes back through the WebView
 * callback. A file input opens a chooser that combines an image picker with a camera capture into
 * a new cache file. The chooser is sent as a StartActivityForResultMessage. The pending callback
 * and the camera path are kept on the shared HybridWebViewRenderer.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Provider;
using Android.Webkit;
using AndroidX.Core.Content;
using Java.IO;
using Java.Lang;
using Java.Util;
using MAUI.Core;
using MAUI.Core.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Application = Android.App.Application;

namespace SyreRa.Components.Android.Renderers.Web;

public class HybridWebViewChromeClient : WebChromeClient
{
    private readonly HybridWebViewRenderer _renderer;
    private const string RootDirectoryName = "SyreraDirectory";

    public HybridWebViewChromeClient(HybridWebViewRenderer webViewRenderer)
	{
		_renderer = webViewRenderer;
	}

    public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
    {
        // Built on the current activity so the dialog has a window to attach to.
        var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
        // With no current activity, no dialog appears and the callback is never invoked. Allow
        // grants the permission for the origin and retains it; Disallow refuses it without
        // retaining the choice.
        AlertDialog.Builder dialog = activity != null ? new AlertDialog.Builder(activity) : null;

        if (dialog != null)
        {
            dialog.SetTitle("Location");
            dialog.SetMessage("SyreRa would like to use your current location");
            dialog.SetPositiveButton("Allow", delegate (object _, DialogClickEventArgs _) {
                callback?.Invoke(origin, true, true);
            });
            dialog.SetNegativeButton("Disallow", delegate (object _, DialogClickEventArgs _) {
                callback?.Invoke(origin, false, false);
            });
            dialog.Create()?.Show();
        }
    }

    public override bool OnShowFileChooser(global::Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
    {
        // Double check that we don't have any existing callbacks
        var uploadMessage = _renderer.UploadMessage;
        // A callback left over from an earlier chooser is answered with null, which ends that
        // WebView request before the new callback is stored.
        uploadMessage?.OnReceiveValue(null);

        _renderer.UploadMessage = filePathCallback;
        Intent takePictureIntent = new Intent(MediaStore.ActionImageCapture);
        PackageManager packageManager = Application.Context.PackageManager;
        if (takePictureIntent.ResolveActivity(packageManager) != null)
        {
            // Create the File where the photo should go
            Java.IO.File photoFile = null;
            try
            {
                photoFile = CreateImageFile();
                takePictureIntent.PutExtra("PhotoPath", _renderer.CameraPhotoPath);

            }
            catch (Java.IO.IOException)
            {
                // Error occurred while creating the File
            }
            // Continue only if the File was successfully created
            if (photoFile != null)
            {
                // The file is shared as a content URI from the app's FileProvider, using the
                // package name plus ".fileprovider" as the authority; GetUriForFile needs that
                // provider to be declared with a path covering the cache directory.
                var photoURI = AndroidX.Core.Content.FileProvider.GetUriForFile(Application.Context, Application.Context.PackageName + ".fileprovider", photoFile);
                takePictureIntent.PutExtra(MediaStore.ExtraOutput, photoURI);
                _renderer.CameraPhotoPath = "file:" + photoFile.AbsolutePath;
            }
            else
            {
                // Without a target file, the camera intent is dropped, so the chooser lists only
                // the image picker.
                takePictureIntent = null;
            }
        }
        Intent filePicker = new Intent(Intent.ActionGetContent);
        filePicker.AddCategory(Intent.CategoryOpenable);
        // The picker accepts several images at once and grants read access to the URIs it returns.
        filePicker.PutExtra(Intent.ExtraAllowMultiple, true);
        filePicker.SetType("image/*");
        filePicker.AddFlags(ActivityFlags.GrantReadUriPermission);

        Intent[] intentArray = takePictureIntent != null ? new Intent[]{ takePictureIntent } : System.Array.Empty<Intent>();

        Intent chooserIntent = new Intent(Intent.ActionChooser);
        chooserIntent.PutExtra(Intent.ExtraIntent, filePicker);
        chooserIntent.PutExtra(Intent.ExtraTitle, "Select Source");
        chooserIntent.PutExtra(Intent.ExtraInitialIntents, intentArray);

        // The chooser is not started here; it is sent over the messenger with the PickImage
        // request code for a listener to launch.
        WeakReferenceMessenger.Default.Send(new StartActivityForResultMessage(new ImagePickerMessage
        {
            Intent = chooserIntent,
            ActivityId = (int)ActivityEventRequestCode.PickImage
        }));

        // Returning true tells the WebView the request is handled, so the stored callback has to
        // be answered later, even with null.
        return true;
    }

	/// <summary>
	/// Builds only a path, cache/SyreraDirectory/&lt;32-hex
	/// GUID&gt;/jpeg&lt;yyyyMMddHHmmss&gt;_.jpg, and the camera app writes the image there. The
	/// GUID directory made on each call keeps two captures taken in the same second apart.
	/// DeleteOnExit marks each level for removal when the runtime exits.
	/// </summary>
	private Java.IO.File CreateImageFile()
	{
        var timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        var imageFileName = "jpeg" + timestamp + "_";

        var rootDir = new Java.IO.File(Application.Context.CacheDir, RootDirectoryName);
        rootDir.Mkdirs();

        rootDir.DeleteOnExit();

        var uniqueDir = new Java.IO.File(rootDir, System.Guid.NewGuid().ToString("N"));
        uniqueDir.Mkdirs();
        uniqueDir.DeleteOnExit();

        var file = new Java.IO.File(uniqueDir, imageFileName + ".jpg");
        file.DeleteOnExit();

        return file;
	}
}
