using Android.Content.Res;

namespace MAUI;

public static class Helper
{
    /// <summary>
    /// At density 2.0, 10 dp becomes 20 px; without display metrics the result is 0.
    /// </summary>
    public static int DpToPx(int dp)
    {
        return (int)(dp * Resources.System?.DisplayMetrics?.Density ?? 0);
    }
}
