/*
 * Launcher activity shown with the splash theme that starts MainActivity at once and then
 * finishes, so it never stays in the back stack.
 */
using Android.Content;
using Android.App;
using Android.OS;

namespace MAUI;
[Activity(Theme = "@style/MySplashTheme", MainLauncher = true, NoHistory = true, Exported = true)]
public class SplashActivity : Activity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        StartActivity(typeof(SyreRa.Android.MainActivity));
        Finish();
    }
}
