/*
 * Defines the model for a selection option's detail page: title, subtitle, currency and option
 * details, plus commands to make or clear the choice.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using System.Windows;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections
{
    public interface ISelectionOptionDetailsPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
        string ProjectCurrency { get; set; }
        ICommand MakeSelection { get; }
        ICommand ClearSelection { get; }
        /// <summary>
        /// These are two separate flags, so the view can show the choice-updating state and its
        /// activity indicator independently of each other.
        /// </summary>
        bool IsChoiceUpdatingStateVisible { get; set; }
        bool IsChoiceUpdatingActivityIndicatorVisible { get; set; }
        SelectionOptionDetailsDisplayModel SelectionOptionDetailsDisplayModel { get; set; }
        bool IsFileUploadToolbarVisible { get; set; }
    }
}
