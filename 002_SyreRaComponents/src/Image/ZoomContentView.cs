/*
 * Lets the user pinch-zoom and pan its content and double-tap to reset it, and tells listeners
 * through MessagingCenter when swiping should be turned off or on. Pinch updates a running scale
 * and translation kept in fields. The translation is clamped so the top-left-anchored content
 * always covers the view. Pans are acted on only while zoomed. On Android the pan recognizer is
 * attached once in the constructor. On iOS it is attached after a pinch ends above the cutoff and
 * detached on reset.
 */
namespace SyreRa.Components.Image;

public class ZoomContentView : ContentView
{
    /// <summary>
    /// Scale above which a finished pinch counts as zoomed; at or below it the view snaps back to
    /// scale 1.
    /// </summary>
    private const double CarouselSwipeCutoff = 1.05;
    private double _lastTransX;
    private double _lastTransY;
    private readonly PanGestureRecognizer _panGestureRecognizer = new();
    private double _currentScale = 1;
    private double _startPinchScale = 1;

    public ZoomContentView()
    {
        var pinchGestureRecognizer = new PinchGestureRecognizer();
        pinchGestureRecognizer.PinchUpdated += OnPinchUpdated;
        GestureRecognizers.Add(pinchGestureRecognizer);

        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            var panGestureRecognizer = new PanGestureRecognizer();
            panGestureRecognizer.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(panGestureRecognizer);
        }

        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Tapped += OnTapped;
        tapGestureRecognizer.NumberOfTapsRequired = 2;
        GestureRecognizers.Add(tapGestureRecognizer);
    }

    public void ResetView()
    {
        Content.TranslationY = 0;
        Content.TranslationX = 0;
        Content.Scale = 1;
        // Anchors go back to the top-left, the same as a pinch start sets them.
        Content.AnchorX = 0;
        Content.AnchorY = 0;

        _currentScale = 1;
        _lastTransX = 0;
        _lastTransY = 0;
    }

    private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
    {
        // Pans are ignored at scale exactly 1; _currentScale is never set below 1.
        if (Math.Abs(_currentScale - 1) <= 0) return;

        switch (e.StatusType)
        {
            case GestureStatus.Running:
                // The last committed offset plus the gesture total, clamped to [-(Width×scale −
                // Width), 0]: at scale 2 and width 300, X stays within [-300, 0].
                Content.TranslationX = Math.Max(Math.Min(0, _lastTransX + e.TotalX),
                    -Math.Abs(Content.Width * _currentScale - Content.Width));
                Content.TranslationY = Math.Max(Math.Min(0, _lastTransY + e.TotalY),
                    -Math.Abs(Content.Height * _currentScale - Content.Height));
                break;
            case GestureStatus.Completed:
                // Commits the offset so the next pan starts from it.
                _lastTransX = Content.TranslationX;
                _lastTransY = Content.TranslationY;
                break;
        }
    }

    private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
    {
        if (e.Status == GestureStatus.Started)
        {
            // Anchoring at the top-left makes scaling grow right and down, so the translation
            // alone positions the zoom point.
            _startPinchScale = Content.Scale;
            Content.AnchorX = 0;
            Content.AnchorY = 0;
        }

        if (e.Status == GestureStatus.Running)
        {
            // At scale 1 a shrinking pinch is ignored, so content never zooms below its size.
            if (!(_currentScale > 1) && !(e.Scale > 1)) return;

            // Adds the pinch delta weighted by the start scale, e.g. a start of 2 and e.Scale 1.1
            // raise the scale by 0.2.
            _currentScale += (e.Scale - 1) * _startPinchScale;
            _currentScale = Math.Max(1, _currentScale);

            var renderedX = Content.X + _lastTransX;
            var deltaX = renderedX / Width;
            var deltaWidth = Width / (Content.Width * _startPinchScale);
            // ScaleOrigin is relative to this view; it is shifted by the content's rendered offset
            // and rescaled to a fraction of the content's size at pinch start.
            var originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

            var renderedY = Content.Y + _lastTransY;
            var deltaY = renderedY / Height;
            var deltaHeight = Height / (Content.Height * _startPinchScale);
            var originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

            // Shifts the content by the growth at the origin, so the point under the fingers stays
            // roughly in place.
            var targetX = _lastTransX - originX * Content.Width * (_currentScale - _startPinchScale);
            var targetY = _lastTransY - originY * Content.Height * (_currentScale - _startPinchScale);

            Content.TranslationX = Math.Clamp(targetX, -Content.Width * (_currentScale - 1), 0);
            Content.TranslationY = Math.Clamp(targetY, -Content.Height * (_currentScale - 1), 0);
            Content.Scale = _currentScale;
        }

        if (e.Status == GestureStatus.Completed)
        {
            _lastTransX = Content.TranslationX;
            _lastTransY = Content.TranslationY;

            if (Content.Scale > CarouselSwipeCutoff)
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // Removing the handler before adding it keeps it from being attached twice
                    // over repeated pinches.
                    _panGestureRecognizer.PanUpdated -= OnPanUpdated;
                    _panGestureRecognizer.PanUpdated += OnPanUpdated;
                    GestureRecognizers.Add(_panGestureRecognizer);
                }

                // Listeners must subscribe to this exact message name with ZoomContentView as the
                // sender type.
                MessagingCenter.Send(this, "disableSwipe");
            }
            else ResetViewAndReenableCarouselSwipe();
        }
    }

    private void OnTapped(object sender, TappedEventArgs tappedEventArgs)
    {
        ResetViewAndReenableCarouselSwipe();
    }

    private void ResetViewAndReenableCarouselSwipe()
    {
        ResetView();

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            _panGestureRecognizer.PanUpdated -= OnPanUpdated;
            GestureRecognizers.Remove(_panGestureRecognizer);
        }

        MessagingCenter.Send(this, "enableSwipe");
    }
}
