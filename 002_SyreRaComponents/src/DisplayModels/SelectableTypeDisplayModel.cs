/*
 * Pairs a value of any type T with a selected flag for binding, using the MvvmHelpers
 * ObservableObject base for notifications. The constructor sets both properties.
 */
using MvvmHelpers;

namespace SyreRa.Components.DisplayModels;

public class SelectableTypeDisplayModel<T> : ObservableObject
{
    #region Property Fields

    private bool _isSelected;

    #endregion

    #region Constructors

    public SelectableTypeDisplayModel(T type, bool isSelected)
    {
        // Assigning IsSelected here already raises a notification, though no handler can be
        // attached yet.
        Type = type;
        IsSelected = isSelected;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Reassigning Type raises no change notification.
    /// </summary>
    public T Type { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }

    #endregion
}
