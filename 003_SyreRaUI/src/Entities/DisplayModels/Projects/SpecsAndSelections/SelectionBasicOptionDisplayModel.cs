/*
 * Adds one bindable flag, IsDeclinedOption, to the two-row display model; its setter raises a
 * change notification through OnPropertyChanged whether or not the value changed.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;

public class SelectionBasicOptionDisplayModel : DefaultTwoRowDisplayModel
{
    #region Fields

    private bool _isDeclinedOption;

    #endregion

    #region Properties

    public bool IsDeclinedOption
    {
        get => _isDeclinedOption;
        set
        {
            _isDeclinedOption = value;
            OnPropertyChanged(nameof(IsDeclinedOption));
        }
    }

    #endregion
}
