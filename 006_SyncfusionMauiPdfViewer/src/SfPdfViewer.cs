/*
 * Handles the events raised by the annotations loader and turns them into viewer behaviour. This
 * covers sticky note hover and double-tap dialogs, the free text dialog, form field focus and
 * value changes, ink erasing, the end of an ink session, and annotation property changing and
 * changed notifications. Most edits become undo/redo commands on a change tracker that is created
 * on first use, so CheckChangeTrackerReady runs before each registration. The tracker's
 * CanUndo/CanRedo notifications refresh the Undo and Redo commands. Undo and Redo wrap the
 * tracker, close open dialogs and update the mobile toolbar buttons. A lazily built toast and
 * helpers that toggle scrolling and panning support the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        /// <summary>
        /// Wire-up the StickyNote Events
        /// </summary>
        private void AnnotationsLoader_StickyNotePointerExited(object sender, AnnotationEventArgs e)
        {
            // The dialog closes on pointer exit only when it is not being edited, meaning the
            // editor is missing or disabled and the edit button is missing or hidden. An open
            // editor keeps the dialog up after the pointer leaves.
            if (this.StickyNoteDialog != null && (this.StickyNoteDialog.StickyNoteEditor == null || this.StickyNoteDialog.StickyNoteEditor.IsEnabled == false) && (this.StickyNoteDialog.EditButton == null || this.StickyNoteDialog.EditButton.IsVisible == false))
            {
                CloseDialog(this.StickyNoteDialog);

                if (e.Annotation is StickyNoteAnnotation selectedStickyNote)
                    selectedStickyNote.Unfocus();
            }
        }

        private void AnnotationsLoader_StickyNotePointerEntered(object sender, AnnotationEventArgs e)
        {
            // hoveredStickyNote blocks reopening the preview while a note is already recorded as
            // hovered. This handler sets that field but never clears it. Notes with null or empty
            // text open no preview.
            if (e.Annotation != null && hoveredStickyNote == null)
            {
                if (e.Annotation is StickyNoteAnnotation stickyNoteAnnotation && !string.IsNullOrEmpty(stickyNoteAnnotation.Text))
                {
                    // The hover path passes true, false. The double-tap and edit-layout paths pass
                    // false, false.
                    ShowStickyNoteDialog(e.Annotation, true, false);
                    stickyNoteAnnotation.Focus();
                    hoveredStickyNote = stickyNoteAnnotation;
                }
            }
        }

        private void AnnotationsLoader_FreeTextAnnotationDoubleTapped(object sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
            {
                // A cancelable event is raised first. A handler that sets Cancel suppresses the
                // built-in free text dialog.
                var eventArgs = new AnnotationModalViewAppearingEventArgs(e.Annotation);
                OnFreeTextModalViewAppearing(eventArgs);
                if (!eventArgs.Cancel)
                    ShowFreeTextDialog(e.Annotation);
            }
        }

        /// <summary>
        /// Wire-up the <see cref="FormField" /> Event
        /// </summary>
        private void AnnotationsLoader_FormFieldFocusChanged(object? sender, FormFieldFocusChangedEvenArgs e)
        {
            // When focus moves to a text field, any open combo box list is closed before the focus
            // event is forwarded to subscribers.
            if (e.FormField is TextFormField)
                CloseComboBoxListView();
            this.FormFieldFocusChanged?.Invoke(this, e);
        }

        private void TextFormItem_AndroidKeyboardAppeared(object? sender, AndroidKeyboardEventArgs e)
        {
            // Nothing happens unless the scroll view, document view, viewport manager and document
            // manager all exist. That check is what makes the null-forgiving operators below hold.
            if (sender is FormWidget textFormItem && this.ScrollView != null && DocumentView != null && m_viewportManager != null && m_documentManager != null)
            {
                var bottomBoundPoint = new PointF(textFormItem.Bounds.Left, textFormItem.Bounds.Bottom);
                // PageIndex is zero-based, so one is added to get the page number the converter
                // expects. The point converted is the widget's bottom-left corner.
                var topLeftBoundConvertPoint = ConversionUtil.ConvertPagePointToClientPoint(bottomBoundPoint, textFormItem.PageIndex + 1, this.ScrollView!.ContentSize, this.DocumentView.Height, m_viewportManager!, m_documentManager!.PageSizeMultiplier);
                // This measures how far the widget's bottom sits below the area left above the
                // keyboard. For example, with height 800, a keyboard of 300 and the bottom at
                // client Y 650, translateY is 650 - 500 = 150, so the view scrolls down 150. At Y
                // 400 the value is negative and no scroll happens.
                var translateY = (topLeftBoundConvertPoint.Y - (this.Height - e.KeyboardHeight));
                if (translateY > 0)
                {
                    // The scroll is animated. The horizontal offset also moves by the widget's
                    // client X.
                    this.ScrollView.ScrollTo(this.ScrollView.ScrollX + topLeftBoundConvertPoint.X, this.ScrollView.ScrollY + translateY, true);
                }
            }
        }

        /// <summary>
        /// Reopens the sticky note dialog for the current selection. It does nothing when no
        /// annotation is selected.
        /// </summary>
        internal void StickyNoteEditLayout()
        {
            if (SelectedAnnotation != null)
            {
                ShowStickyNoteDialog(SelectedAnnotation, false, false);
            }

        }

        private void AnnotationsLoader_StickyNoteDoubleTapped(object sender, AnnotationEventArgs e)
        {
            if (e.Annotation != null)
            {
                var eventArgs = new AnnotationModalViewAppearingEventArgs(e.Annotation);
                OnStickyNoteModalViewAppearing(eventArgs);
                if (!eventArgs.Cancel)
                {
                    // Double-tap makes the editor writable before the dialog shows. The hover path
                    // leaves IsReadOnly as it is.
                    if (this.StickyNoteDialog != null && this.StickyNoteDialog.StickyNoteEditor != null)
                        this.StickyNoteDialog.StickyNoteEditor.IsReadOnly = false;
                    ShowStickyNoteDialog(e.Annotation, false, false);
                }
            }
        }

        /// <summary>
        /// Thin forwarders, so the private handlers can also be called directly from elsewhere in
        /// the class.
        /// </summary>
        private void AnnotationsLoader_InkErased(object? sender, Core.Annotations.InkErasedEventArgs e)
        {
            InkErased(sender, e);
        }
        private void AnnotationsLoader_AnnotationPropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            OnAnnotationPropertyChanging(sender, e);
        }

        private void AnnotationsLoader_AnnotationPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnAnnotationPropertyChanged(sender, e);
        }

        /// <summary>
        /// Wire-up the <see cref="FormField" /> Event
        /// </summary>
        private void AnnotationsLoader_FormFieldPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A new signature is added to the viewer's collection once, and the Contains check
            // prevents duplicates. A cleared signature removes the associated annotation only if
            // it still overlaps the first widget. This expects the field to have at least one
            // widget.
            if (sender is SignatureFormField field && e.PropertyName == "Signature")
            {
                if (field.Signature != null)
                {
                    //Here we add the signature annotation to the viewer's annotation collection
                    if (field.Signature is Annotation signature && !Annotations.Contains(signature))
                    {
                        this.AddAnnotation(signature);
                    }
                }
                else
                {
                    //Here we remove the signature annotation in the given bounds to the viewer's annotation collection
                    if (field.AssociatedSignature is Annotation associatedSignature && field.FormWidgets[0].Bounds.IntersectsWith(associatedSignature.BoundingBox))
                    {
                        if (Annotations.Contains(associatedSignature))
                        {
                            this.RemoveAnnotation(associatedSignature);
                        }
                    }
                }
            }

            // Undo entries are skipped while a bulk form change is in progress, and for Signature,
            // which is reflected through annotation add and remove instead. FormFieldValueChanged
            // is raised in both cases.
            if (e is FormFieldPropertyChangedEventArgs eventArgs && sender is FormField formField)
            {
                var oldValue = eventArgs.OldValue;
                var newValue = eventArgs.NewValue;

                if ((changeTracker == null || !changeTracker.IsBulkFormChangeInProgress) && eventArgs.PropertyName != "Signature")
                {
                    CheckChangeTrackerReady();
                    
                    var change = new FormFieldChangeRecord(formField, oldValue, newValue);
                    var undoRedo = new FormFieldEditCommand(change);
                    changeTracker?.RegisterChange(undoRedo);
                }

                var eventArg = new FormFieldValueChangedEventArgs(formField, oldValue, newValue);
                FormFieldValueChanged?.Invoke(this, eventArg);
            }

            // Every notification marks the document as modified, including ones that matched none
            // of the branches above.
            modificationMade = true;
            UpdateUndoRedoButtons();
        }

        private void OnAnnotationPropertyChanging(object? sender, AnnotationPropertyChangingEventArgs e)
        {
            if (sender is Annotation annotation)
            {
                // Only these property and type combinations are checked against
                // AnnotationSettings.CanEdit. Any change on a StampAnnotation is checked whatever
                // the property. Points is checked only for line, polyline and polygon annotations.
                // For other changes CancelChange is left untouched.
                var isEditable = e.PropertyName == "Color" ||
                        e.PropertyName == "FillColor" ||
                        e.PropertyName == "Opacity" ||
                        e.PropertyName == "BorderWidth" ||
                        e.PropertyName == "BorderWidth" ||
                        e.PropertyName == "Name" ||
                        e.PropertyName == "BoundingBox" ||
                        e.PropertyName == "IntermediateBounds" ||
                        e.PropertyName == "Hidden" ||
                        e.PropertyName == "Points" && annotation is LineAnnotation ||
                        e.PropertyName == "PointsCollection" && annotation is InkAnnotation ||
                        annotation is StampAnnotation ||
                        e.PropertyName == "Position" && annotation is StickyNoteAnnotation ||
                        e.PropertyName == "Points" && annotation is PolylineAnnotation ||
                        e.PropertyName == "Points" && annotation is PolygonAnnotation ||
                        e.PropertyName == "BorderColor" && annotation is FreeTextAnnotation ||
                        e.PropertyName == "BorderWidth" && annotation is FreeTextAnnotation ||
                        e.PropertyName == "FontSize" && annotation is FreeTextAnnotation;

                if (isEditable)
                {
                    // CancelChange becomes true when the settings forbid editing this annotation
                    // and false when they allow it.
                    e.CancelChange = !this.AnnotationSettings.CanEdit(annotation);
                }
            }
        }

        /// <summary>
        /// Implement Ink Annotation undo and redo.
        /// </summary>
        private void InkErased(object? sender, Core.Annotations.InkErasedEventArgs args)
        {
            CheckChangeTrackerReady();

            // Fully and partially erased inks both go into one list, so a single InkErasedCommand
            // undoes the whole erase. The add and remove callbacks are passed in so the command
            // can restore or drop the fully erased inks.
            List<InkAnnotation> annotList = new List<InkAnnotation>();
            foreach (var inkDrawableView in args.ErasedInkViews)
            {
                if (inkDrawableView is IAnnotationView annotationView)
                {
                    if (annotationView.Annotation is InkAnnotation inkAnnotation)
                    {
                        annotList.Add(inkAnnotation);
                        // An ink with no strokes left is removed from the viewer. A partly erased
                        // ink stays and raises AnnotationEdited instead.
                        if (inkAnnotation.PointsCollection.Count == 0)
                        {
                            RemoveErasedInkAnnotation(inkAnnotation);
                        }
                        else
                        {
                            var eventArgs = new AnnotationEventArgs(inkAnnotation);
                            AnnotationEdited?.Invoke(this, eventArgs);
                        }
                    }
                }
            }

            // The command is registered even when no erased view carried an ink annotation, in
            // which case annotList is empty.
            InkErasedCommand undoRedo = new InkErasedCommand(annotList, args.OldValue, args.NewValue, AddEraseredInkAnnotion, RemoveErasedInkAnnotation);
            changeTracker?.RegisterChange(undoRedo);
        }

        private void OnAnnotationPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is Annotation annotation)
            {
                //If we erase the ink signature and it's bounds is causing a intersection with the signature form field, we re-associate it as the signature in the associated field.
                if (annotation is InkAnnotation inkSignature && e.PropertyName == "Bounds")
                {
                    // Finds the signature field whose associated signature is this ink. If the ink
                    // still overlaps the field's first widget after the bounds change, it becomes
                    // the field's Signature again; otherwise the Signature is cleared.
                    var signatureFormField = FormFields.Where(field => field is SignatureFormField s &&
                        s.AssociatedSignature == inkSignature).FirstOrDefault();

                    if (signatureFormField is SignatureFormField formField)
                    {
                        if (formField.FormWidgets[0].Bounds.IntersectsWith(inkSignature.Bounds))
                            formField.Signature = inkSignature;
                        else
                            formField.Signature = null;
                    }
                }

                if (e.PropertyName == "BorderWidth")
                {
                    if (annotation is InkAnnotation ink)
                    {
                        if (e is AnnotationPropertyChangedEventArgs args)
                        {
                            // A missing old or new value counts as 0. The casts expect BorderWidth
                            // to arrive boxed as float.
                            float newValue = 0f;
                            float oldValue = 0f;
                            if (args.OldValue != null)
                                oldValue = (float)args.OldValue;
                            if (args.NewValue != null)
                                newValue = (float)args.NewValue;
                            ink.UpdateBoundsWithThickness(oldValue, newValue);
                        }
                    }
                }

                // The view refresh goes to the continuous document view or to the single-page
                // container, depending on the layout mode.
                if (this.PageLayoutMode == PageLayoutMode.Continuous)
                    this.DocumentView?.UpdateAnnotationView(annotation, e.PropertyName);
                else
                    this.SinglePageViewContainer?.UpdateAnnotationView(annotation, e.PropertyName);

                // While wet ink is drawn in Ink mode, only PointsCollection changes are recorded,
                // and no AnnotationEdited event is raised. Outside that case, the internal
                // MarkAnnotationViewDirty, BoundingBox and SignatureBounds notifications are not
                // treated as edits.
                if (this.AnnotationMode == AnnotationMode.Ink && sender is InkAnnotation annot && annot.State == InkState.Wet)
                {
                    if (e is AnnotationPropertyChangedEventArgs args && args.PropertyName == "PointsCollection")
                    {
                        CheckChangeTrackerReady();
                        var undoRedo = new AnnotationEditCommand(annotation, args.PropertyName, args.OldValue, args.NewValue);
                        changeTracker?.RegisterChange(undoRedo);
                    }
                }
                else if (e.PropertyName != "MarkAnnotationViewDirty" && e.PropertyName != "BoundingBox" && e.PropertyName != "SignatureBounds")
                {
                    OnAnnotationEdited(annotation, e as AnnotationPropertyChangedEventArgs);
                }
            }
        }


        private void AnnotationsLoader_InkSessionEnded(object? sender, InkSessionEndedEventArgs e)
        {
            List<InkAnnotation> newAnnotations = new List<InkAnnotation>();

            foreach (InkAnnotation inkAnnotation in e.UnconfirmedInks)
            {
                // A PageNumberToSkip of -1 means no page is skipped. Inks on any other page are
                // dried, announced through AnnotationAdded, and collected.
                if (e.PageNumberToSkip == -1 || inkAnnotation.PageNumber != e.PageNumberToSkip)
                {
                    inkAnnotation.State = InkState.Dry;

                    var eventArgs = new AnnotationEventArgs(inkAnnotation);
                    AnnotationAdded?.Invoke(this, eventArgs);
                    newAnnotations.Add(inkAnnotation);
                }
            }

            // Confirmed inks are removed from the loader's unconfirmed list only after the first
            // loop has finished enumerating e.UnconfirmedInks.
            foreach (var annotation in newAnnotations)
            {
                this.annotationsLoader?.UnconfirmedInks?.Remove(annotation);
            }
            // DocumentView is assumed non-null here. Every page view except the skipped page gets
            // its ink canvas reset.
            foreach (var child in this.DocumentView!.Children)
            {
                if (child is PdfPageView pageView && pageView.PageNumber != e.PageNumberToSkip)
                    pageView.ResetInkCanvas();
            }
        }
        /// <summary>
        /// Shows a short toast message in the viewer.
        /// </summary>
        internal async void ShowToast(string message, LayoutOptions layoutOptions)
        {
            // The toast is built on first use.
            if (toast == null)
            {
                CreateToast();
            }

            // sheen is the method's return value and isScreenReader its out value. Both gate the
            // branches below.
            var sheen = AccessibilityManager.IsScreenReaderActive(out bool isScreenReader);

            // With a screen reader on and no custom message needed, the message is announced and
            // the toast stays hidden, provided sheen is true.
            if (!AccessibilityManager.IsCustomMessageNeeded && isScreenReader)
            {
                if (sheen)
                {
                    toast.IsVisible = false;
                    toast.IsEnabled = false;

                    AccessibilityManager.AnnounceMessage(this, message);
                }
            }

            // The visual toast appears when no screen reader is active, or when a custom message
            // is needed. Opacity 0 is the "not showing" test, so calls made while a toast is
            // visible are dropped.
            if (!isScreenReader || (AccessibilityManager.IsCustomMessageNeeded && isScreenReader))
            {
                if (sheen && this.toast.Opacity == 0)
                {
                    toast.Opacity = 1.0f;
                    toast.HorizontalOptions = layoutOptions;
                    toastText.Text = message;
                    toast.IsVisible = true;
                    toast.IsEnabled = false;
                    // The toast stays up for 3000 ms, then is hidden and reset to Opacity 0 so the
                    // next call can show it.
                    await Task.Delay(3000);
                    toast.IsVisible = false;
                    toast.IsEnabled = false;
                    toast.Opacity = 0;
                }
            }
        }

        internal void CreateToast()
        {
            // The toast starts at Opacity 0, which ShowToast relies on. Its colours are read from
            // ToastBackgroundColor and ToastTextColor at the moment of creation.
            this.toast = new Border { AutomationId = "toast", BackgroundColor = this.ToastBackgroundColor, Padding = new Thickness(8), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Opacity = 0 };
            this.toast.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
            {
                CornerRadius = 4
            };

            this.toastText = new Label() { TextColor = this.ToastTextColor, AutomationId = "toastText", VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center };
            this.toast.Content = this.toastText;
        }

        /// <summary>
        /// To invoke the page tapped changed.
        /// </summary>
        private void AnnotationsLoader_PageTapped(object? sender, EventArgs e)
        {
            // A page tap clears the selection. It closes the signature dialog only while its
            // overlay is a child of the viewer.
            DeselectAnnotation(SelectedAnnotation);
            if (signatureViewOverlay != null)
            {
                if (this.Children.Contains(signatureViewOverlay))
                    this.CloseSignatureDialog();
            }
        }

        /// <summary>
        /// Creates the change tracker when it is not created yet.
        /// </summary>
        private void CheckChangeTrackerReady()
        {
            // The tracker is created once, and its PropertyChanged handler is attached at that
            // moment, so the handler is subscribed a single time.
            if (changeTracker == null)
            {
                changeTracker = new ChangeTracker();
                changeTracker.PropertyChanged += ChangeTracker_PropertyChanged;
            }
        }

        /// <summary>
        /// To enable pan to navigate in the viewer.
        /// </summary>
        private void DisableOrEnableSinglePagePanMode(bool enable)
        {
            // If SinglePageViewContainer is null, the lifted comparison i < null is false, so the
            // loop does not run. Enabling sets PanMode.View and disabling sets PanMode.None.
            for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
            {
                var singlePageScrollView = this.SinglePageViewContainer.Pages[i];
                if (singlePageScrollView != null && singlePageScrollView.m_panZoomListener != null)
                    singlePageScrollView.m_panZoomListener.PanMode = enable ? PanMode.View : PanMode.None;
            }
        }

        /// <summary>
        /// Enables or disables scrolling in the viewer.
        /// </summary>
        private void DisableOrEnableScrollOrientation(bool enable)
        {
            // In continuous mode only the main scroll view is toggled. If ScrollView is null, the
            // code falls through to the per-page loop, but only pages with a pan-zoom listener are
            // changed there.
            if (this.PageLayoutMode == PageLayoutMode.Continuous && ScrollView != null)
                ScrollView.Orientation = enable ? ScrollOrientation.Both : ScrollOrientation.Neither;
            else
            {
                for(int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                {
                    var singlePageScrollView = this.SinglePageViewContainer.Pages[i];
                    if (singlePageScrollView != null && singlePageScrollView.m_panZoomListener != null)
                    singlePageScrollView.Orientation = enable ? ScrollOrientation.Both : ScrollOrientation.Neither;
                }
            }
        }

        /// <summary>
        /// To change the undo or redo command button based on actions in the viewer.
        /// </summary>
        private void ChangeTracker_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The update is dispatched through DispatcherUtils. ChangeCanExecute makes anything
            // bound to the commands re-query CanExecute.
            DispatcherUtils.Dispatch(this, () =>
            {
                if (e.PropertyName == "CanUndo" && UndoCommand is Microsoft.Maui.Controls.Command undo)
                {
                    undo.ChangeCanExecute();
                }
                else if (e.PropertyName == "CanRedo" && RedoCommand is Microsoft.Maui.Controls.Command redo)
                {
                    redo.ChangeCanExecute();
                }
            });
        }

        /// <summary>
        /// Returns false only for an ink PointsCollection change made in InkEraser mode. Those
        /// erases are recorded by InkErased as an InkErasedCommand, so they are not also recorded
        /// here.
        /// </summary>
        private bool isErasedInkAnnotation(Annotation? annotation, AnnotationPropertyChangedEventArgs? args)
        {
            if (annotation is InkAnnotation && args != null)
            {
                if (this.AnnotationMode == AnnotationMode.InkEraser && "PointsCollection" == args!.PropertyName)
                {
                    return false;
                }
                else
                    return true;
            }
            else
                return true;
        }

        private void OnAnnotationEdited(Annotation annotation, AnnotationPropertyChangedEventArgs? args)
        {
            // Nothing is recorded and no event is raised when args is null, but the document is
            // still marked modified below.
            if (annotation != null && args != null && isErasedInkAnnotation(annotation, args))
            {
                CheckChangeTrackerReady();
                var undoRedo = new AnnotationEditCommand(annotation, args.PropertyName, args.OldValue, args.NewValue);
                changeTracker?.RegisterChange(undoRedo);

                var eventArgs = new AnnotationEventArgs(annotation);
                AnnotationEdited?.Invoke(this, eventArgs);
            }

            modificationMade = true;
            UpdateUndoRedoButtons();
        }

        /// <summary>
        /// To perform undo action in the pdf viewer.
        /// </summary>
        internal void Undo()
        {
            // After undoing, the undo button stays enabled while the undo stack has entries. The
            // redo button is always enabled, even when no tracker exists.
            changeTracker?.Undo();
            this.CloseAllDialogs();
            if (TopToolbarMobile?.UndoView?.View != null)
            {
                if (changeTracker != null && changeTracker.UndoStack.Count > 0)
                {
                    TopToolbarMobile.UndoView.View.IsEnabled = true;
                }
                else
                {
                    TopToolbarMobile.UndoView.View.IsEnabled = false;
                }
            }

            if (TopToolbarMobile?.RedoView?.View != null)
                TopToolbarMobile.RedoView.View.IsEnabled = true;            
        }

        /// <summary>
        /// To perform redo action in the pdf viewer.
        /// </summary>
        internal void Redo()
        {
            // Mirrors Undo for the redo side. The undo button is not touched here.
            changeTracker?.Redo();
            this.CloseAllDialogs();
            if (TopToolbarMobile?.RedoView?.View != null)
            {
                if (changeTracker != null && changeTracker.RedoStack.Count > 0)
                {
                    TopToolbarMobile.RedoView.View.IsEnabled = true;
                }
                else
                {
                    TopToolbarMobile.RedoView.View.IsEnabled = false;
                }
            }
        }
    }
}
