/*
 * Holds one selectable item's state for data binding: an integer type id, a description, a group
 * name, a decoration value typed as object, and a selected flag. Each of these five setters stores
 * the value and then raises PropertyChanged with the property's name. None of them compares the
 * old and new values, so assigning an equal value still notifies listeners.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SyreRa.Components.DisplayModels;

public class SelectableItemDisplayModel : INotifyPropertyChanged
{
    #region Property Fields

    private int _typeId;
    private string _description;
    private bool _isSelected;
    private string _groupName;
    private object _decorationText;

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Public Properties

    public int TypeId
    {
        get => _typeId;
        set
        {
            _typeId = value;
            OnPropertyChanged(nameof(TypeId));
        }
    }

    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            OnPropertyChanged(nameof(Description));
        }
    }

    public object DecorationText
    {
        get => _decorationText;
        set
        {
            _decorationText = value;
            OnPropertyChanged(nameof(DecorationText));
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            // With no argument, CallerMemberName supplies "IsSelected" as the property name.
            OnPropertyChanged();
        }
    }

    public string GroupName
    {
        get => _groupName;
        set
        {
            _groupName = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This is an auto-property, so setting it raises no PropertyChanged event.
    /// </summary>
    public bool IsEmpty { get; set; }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The null-conditional call makes raising with no subscribers do nothing.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
