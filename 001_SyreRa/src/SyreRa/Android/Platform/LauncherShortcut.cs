/*
 * Puts a home-screen shortcut that opens MainActivity, with an icon downloaded from a URL.
 * AddShortcut first fetches and decodes the image. It then uses the legacy launcher install
 * broadcast on older Android versions and a ShortcutManager pin request on newer ones. When no
 * bitmap is decoded, the app's own launcher icon is used instead. Toasts go through
 * IDevice.InvokeOnMainThread so they appear on the main thread, whatever thread the method resumes
 * on after its awaits.
 */
using SyreRa.UI.Entities.Interfaces.Platform;
using Android.Content;
using Android.Widget;
using Java.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using SyreRa.Core.Entities.Interfaces.Platform;



#nullable disable
namespace SyreRa.Android.Platform
{
    public class LauncherShortcut : ILauncherShortcut
    {
        /// <summary>
        /// Uses the application context, not an activity, for intents, system services and toasts.
        /// </summary>
        global::Android.Content.Context Context => global::Android.App.Application.Context;

        private readonly IDevice _device;

        public LauncherShortcut(IDevice device)
        {
            _device = device;
        }

        public async Task AddShortcut(string imageUrl, string label, string linkUrl)
        {
            Bitmap bitmap;
            var url = new URL(imageUrl);
            // The connection is disposed after decoding. A failing connect or read throws out of
            // AddShortcut before any shortcut is attempted.
            using (var connection = (HttpURLConnection)url.OpenConnection())
            {
                connection.DoInput = true;
                await connection.ConnectAsync();
                // BitmapFactory returns null when the stream cannot be decoded; the null checks
                // below handle that case.
                bitmap = await BitmapFactory.DecodeStreamAsync(connection.InputStream);
            }

            // NMr1 is API 25. Up to and including it, shortcuts are requested through a launcher
            // broadcast; from API 26 they go through ShortcutManager.
            if (global::Android.OS.Build.VERSION.SdkInt <= global::Android.OS.BuildVersionCodes.NMr1)
            {
                var launchIntent = new Intent(Context, typeof(MainActivity));
                launchIntent.SetAction(Intent.ActionMain);

                var shortcutIntent = new Intent();
                shortcutIntent.PutExtra(Intent.ExtraShortcutIntent, launchIntent);

                var iconResource = Intent.ShortcutIconResource.FromContext(Context, global::Android.App.Application.Context.ApplicationInfo.Icon);
                if (bitmap == null)
                {
                    shortcutIntent.PutExtra(Intent.ExtraShortcutIconResource, iconResource);
                }
                else
                {
                    shortcutIntent.PutExtra(Intent.ExtraShortcutIcon, bitmap);
                }

                shortcutIntent.PutExtra(Intent.ExtraShortcutName, label);
                shortcutIntent.SetAction("com.android.launcher.action.INSTALL_SHORTCUT");
                // Setting the launcher's duplicate extra to false asks it not to create another
                // identical shortcut.
                shortcutIntent.PutExtra("duplicate", false);
                Context.SendBroadcast(shortcutIntent);

                // The toast only reports that the broadcast was sent; the broadcast returns
                // nothing about whether the launcher added the shortcut.
                _device.InvokeOnMainThread(() =>
                {
                    Toast.MakeText(Context, "Shortcut added to homescreen", ToastLength.Short).Show();
                });
            }
            else
            {
                var shortcutManager = (ShortcutManager)Context.GetSystemService(global::Android.Content.Context.ShortcutService);
                if (shortcutManager.IsRequestPinShortcutSupported)
                {
                    var icon = bitmap == null
                        ? Icon.CreateWithResource(Context, global::Android.App.Application.Context.ApplicationInfo.Icon)
                        : Icon.CreateWithBitmap(bitmap);

                    // The fixed id "#1" means every call describes a shortcut with the same id for
                    // this app.
                    var shortcutInfo = new ShortcutInfo.Builder(Context, "#1")
                        .SetIntent(new Intent(Context, typeof(MainActivity)).SetAction(Intent.ActionMain))
                        .SetShortLabel(label)
                        .SetIcon(icon)
                        .Build();

                    // Passing null gives no callback, so the code gets no notice of whether the
                    // user accepted the pin request.
                    shortcutManager.RequestPinShortcut(shortcutInfo, null);
                }
                else
                {
                    _device.InvokeOnMainThread(() =>
                    {
                        Toast.MakeText(Context, "Home screen shortcut not supported.", ToastLength.Short).Show();
                    });
                }
            }
        }
    }
}
