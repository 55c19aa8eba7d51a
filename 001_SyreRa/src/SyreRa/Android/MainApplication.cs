/*
 * Android entry point: the platform creates this application through its JNI constructor, and the
 * shared MAUI app is built by MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace SyreRa.Android
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
