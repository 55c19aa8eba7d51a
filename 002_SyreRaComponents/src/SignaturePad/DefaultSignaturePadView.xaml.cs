/*
 * Hosts a signature pad over a Skia canvas that paints a dashed guide frame behind it, and reports
 * the pad's results through two bindable commands. When a stroke completes, the pad image is
 * exported as PNG, Base64-encoded and passed to FinishedSignatureCommand, and the clear button is
 * shown. Clearing runs ClearedSignatureCommand first, then empties the pad and hides the button
 * again.
 */
using System.Windows.Input;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace SyreRa.Components.SignaturePad;

public partial class DefaultSignaturePadView : ContentView
{
    /// <summary>
    /// Reassigned on every paint pass from the event arguments, so they only hold the surface and
    /// canvas of the latest pass.
    /// </summary>
    private SKCanvas _skCanvas = default!;
    private SKSurface _skSurface = default!;

    public DefaultSignaturePadView()
    {
        InitializeComponent();
    }

    public static readonly BindableProperty FinishedSignatureCommandProperty = BindableProperty.Create(
        nameof(FinishedSignatureCommand),
        typeof(ICommand),
        typeof(DefaultSignaturePadView));

    public ICommand FinishedSignatureCommand
    {
        get => (ICommand)GetValue(FinishedSignatureCommandProperty);
        set => SetValue(FinishedSignatureCommandProperty, value);
    }

    public static readonly BindableProperty ClearedSignatureCommandProperty = BindableProperty.Create(
        nameof(ClearedSignatureCommand),
        typeof(ICommand),
        typeof(DefaultSignaturePadView));

    public ICommand ClearedSignatureCommand
    {
        get => (ICommand)GetValue(ClearedSignatureCommandProperty);
        set => SetValue(ClearedSignatureCommandProperty, value);
    }

    private void CanvasView_OnPaintSurface(object? sender, SKPaintSurfaceEventArgs args)
    {
        try
        {
            CanvasView.InvalidateSurface();

            var info = args.Info;
            _skSurface = args.Surface;
            _skCanvas = _skSurface.Canvas;

            _skCanvas.Clear();

            // If the hex string fails to parse, the paint falls back to light gray.
            var parsed = SKColor.TryParse("E8E8E8", out var lightSignatureLineSKColor);

            // Dashes are 20 pixels on and 20 off; the phase of 40 is one full interval, so each
            // line starts on a dash.
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = parsed ? lightSignatureLineSKColor : SKColors.LightGray,
                StrokeWidth = 2,
                PathEffect = SKPathEffect.CreateDash(new float[] { 20, 20 }, 40)
            };

            // Example on a 300 by 200 surface: left line at x 20, right line at x 280, bottom line
            // at y 180, each inset 20 from the ends, and the top line at y 0.
            _skCanvas.DrawLine(20f, 20f, 20f, (float)(info.Height - 20), paint);
            _skCanvas.DrawLine((float)(info.Width - 20), 20f, (float)(info.Width - 20), (float)(info.Height - 20), paint);
            _skCanvas.DrawLine(20, (float)(info.Height - 20), (float)(info.Width - 20), (float)(info.Height - 20), paint);
            _skCanvas.DrawLine(20, 0, (float)(info.Width - 20), 0, paint);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    private void SignaturePadView_OnCleared(object sender, EventArgs e)
    {
        // The command gets null and runs before the pad is cleared.
        if (ClearedSignatureCommand is not null && ClearedSignatureCommand.CanExecute(null))
            ClearedSignatureCommand.Execute(null);

        SignaturePad.Clear();

        ClearButton.IsVisible = false;
    }

    private void SignaturePadView_OnDrawCompleted(object sender, EventArgs e)
    {
        // The export runs as an async lambda queued on the main thread, so this handler returns
        // before the command fires.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            using var signatureImageStream = await SignaturePad.GetStreamAsync(ImageFileFormat.Png);
            using var memoryStream = new MemoryStream();

            await signatureImageStream.CopyToAsync(memoryStream);

            var byteArray = memoryStream.ToArray();
            var encodedBase64String = Convert.ToBase64String(byteArray);

            if (FinishedSignatureCommand is not null && FinishedSignatureCommand.CanExecute(encodedBase64String))
                FinishedSignatureCommand.Execute(encodedBase64String);

            // The button is shown even when no finished command is bound.
            ClearButton.IsVisible = true;
        });
    }
}
