/*
 * Holds one row of a budget list with three columns: text in the first, a primary and a secondary
 * decimal in the second and third, and a color for the third column's secondary value. Each of
 * these setters stores the value and calls OnPropertyChanged on every assignment, even when the
 * value is the same, so bindings refresh each time. GroupKey and Id are plain properties that
 * raise no notification.
 */
using Microsoft.Maui.Graphics;
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects.Financials;

public class BudgetItemDisplayModel : ObservableObject
{
    /// <summary>
    /// Plain property: changing it after the row is bound does not notify the view.
    /// </summary>
    public string GroupKey { get; set; }
    public int Id { get; set; }

    private string _firstColumnText;
    public string FirstColumnText
    {
        get => _firstColumnText;
        set
        {
            _firstColumnText = value;
            OnPropertyChanged(nameof(FirstColumnText));
        }
    }

    private decimal _secondColumnPrimaryValue;
    public decimal SecondColumnPrimaryValue
    {
        get => _secondColumnPrimaryValue;
        set
        {
            _secondColumnPrimaryValue = value;
            OnPropertyChanged(nameof(SecondColumnPrimaryValue));
        }
    }

    private decimal _secondColumnSecondaryValue;
    public decimal SecondColumnSecondaryValue
    {
        get => _secondColumnSecondaryValue;
        set
        {
            _secondColumnSecondaryValue = value;
            OnPropertyChanged(nameof(SecondColumnSecondaryValue));
        }
    }

    private decimal _thirdColumnPrimaryValue;
    public decimal ThirdColumnPrimaryValue
    {
        get => _thirdColumnPrimaryValue;
        set
        {
            _thirdColumnPrimaryValue = value;
            OnPropertyChanged(nameof(ThirdColumnPrimaryValue));
        }
    }

    private decimal _thirdColumnSecondaryValue;
    public decimal ThirdColumnSecondaryValue
    {
        get => _thirdColumnSecondaryValue;
        set
        {
            _thirdColumnSecondaryValue = value;
            OnPropertyChanged(nameof(ThirdColumnSecondaryValue));
        }
    }

    /// <summary>
    /// Microsoft.Maui.Graphics.Color is a class, so this is null until assigned and the view gets
    /// no color by default.
    /// </summary>
    private Color _thirdColumnSecondaryColor;
    public Color ThirdColumnSecondaryColor
    {
        get => _thirdColumnSecondaryColor;
        set
        {
            _thirdColumnSecondaryColor = value;
            OnPropertyChanged(nameof(ThirdColumnSecondaryColor));
        }
    }
}
