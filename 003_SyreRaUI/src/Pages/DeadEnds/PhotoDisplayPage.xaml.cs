/*
 * Shows a photo via an IPhotoDisplayPageViewModel, sending orientation messages on appearing and
 * disappearing, and blocking the back button during VR mode.
 */
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using System;

namespace SyreRa.UI.Pages.DeadEnds;
public partial class PhotoDisplayPage : BaseAppPage<IPhotoDisplayPageViewModel>
{
    public PhotoDisplayPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        MessagingCenter.Instance.Send(this, "allowLandscapePortrait");
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        MessagingCenter.Instance.Send(this, "preventLandscape");
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page stays put while in VR mode.
        if (Model.IsOnVRMode)
            return Model.IsOnVRMode;
        else
            return base.OnBackButtonPressed();
    }

    private async void NavigateBack(object sender, EventArgs args)
    {
        await Navigation.PopAsync();
    }

}
