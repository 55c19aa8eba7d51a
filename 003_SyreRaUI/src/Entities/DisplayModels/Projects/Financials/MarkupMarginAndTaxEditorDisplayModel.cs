/*
 * Backs an editor for one estimate user column. Each input setter mirrors its value into a private
 * EstimateUserColumn, and GetUpdatedEstimateUserColumn fills in the remaining fields and returns
 * it. Choosing SelectedType switches between fixed-amount and percentage modes, and FixedAmount,
 * PercentageRate and that mode each invoke the optional UpdateTotalCost callback so the owner can
 * recompute totals.
 */
using System;
using System.Collections.Generic;
using MvvmHelpers;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums;

namespace SyreRa.UI.Entities.DisplayModels.Projects.Financials
{
    public class MarkupMarginAndTaxEditorDisplayModel : ObservableObject
    {
        public ObservableRangeCollection<SelectableItemDisplayModel> AvailableCalculationTypes { get; set; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
        private SelectableItemDisplayModel _selectedType;
        private decimal _fixedAmount;
        private decimal _percentRate;
        private decimal _totalEstimateUserColumnAmount;
        private bool _isFixedAmountSelected;
        private string _chargeName;

        /// <summary>
        /// Readonly, so every call to GetUpdatedEstimateUserColumn returns this same instance
        /// rather than a new one.
        /// </summary>
        private readonly EstimateUserColumn _currentEstimateUserColumn;

        public MarkupMarginAndTaxEditorDisplayModel()
        {
            _currentEstimateUserColumn = new EstimateUserColumn();
            // Defaults to Markup; callers can reassign it before GetUpdatedEstimateUserColumn
            // copies it.
            MarkupMarginCalculationType = MarkupMarginType.Markup;
        }

        public string ChargeName
        {
            get => _chargeName;
            set
            {
                _chargeName = value;
                OnPropertyChanged(nameof(ChargeName));
                _currentEstimateUserColumn.ChargeName = value;
            }
        }

        public SelectableItemDisplayModel SelectedType
        {
            get => _selectedType;
            set
            {
                _selectedType = value;
                OnPropertyChanged(nameof(SelectedType));
                // Dereferences value, so assigning null throws. Picking an item whose TypeId
                // equals (int)CalculationTypes.FixedAmount sets IsFixedAmountSelected to true,
                // which sets ValueIsCalculated to false; any other TypeId does the reverse.
                IsFixedAmountSelected = (value.TypeId == (int)CalculationTypes.FixedAmount);
            }
        }

        public decimal TotalEstimateUserColumnAmount
        {
            get => _totalEstimateUserColumnAmount;
            set
            {
                _totalEstimateUserColumnAmount = value;
                OnPropertyChanged(nameof(TotalEstimateUserColumnAmount));
                _currentEstimateUserColumn.Amount = value;
            }
        }

        public int EstimateUserColumnId { get; set; }

        public decimal FixedAmount
        {
            get => _fixedAmount;
            set
            {
                _fixedAmount = value;
                OnPropertyChanged(nameof(FixedAmount));
                // Goes through TotalEstimateUserColumnAmount so the column's Amount follows the
                // fixed amount; a percentage change never touches Amount.
                TotalEstimateUserColumnAmount = FixedAmount;
                UpdateTotalCost?.Invoke();
            }
        }

        public decimal PercentageRate
        {
            get => _percentRate;
            set
            {
                _percentRate = value;
                OnPropertyChanged(nameof(PercentageRate));
                // The callback runs before Multiplier is updated, so code that reads the column
                // inside it sees the old multiplier, though PercentageRate already holds the new
                // value.
                UpdateTotalCost?.Invoke();
                // Stored as a fraction: entering 15 gives a multiplier of 0.15.
                _currentEstimateUserColumn.Multiplier = value / 100;
            }
        }

        public bool IsFixedAmountSelected
        {
            get => _isFixedAmountSelected;
            // Private, so only the SelectedType setter changes this mode.
            private set
            {
                _isFixedAmountSelected = value;
                OnPropertyChanged(nameof(IsFixedAmountSelected));
                // As with PercentageRate, the callback fires before ValueIsCalculated is flipped.
                UpdateTotalCost?.Invoke();
                _currentEstimateUserColumn.ValueIsCalculated = !value;
            }
        }

        public List<EstimateCostTypeMultiplier> DefaultUserColumnMultipliers { get; set; }

        public MarkupMarginType MarkupMarginCalculationType { get; set; }

        public Action UpdateTotalCost { get; set; }

        public EstimateUserColumn GetUpdatedEstimateUserColumn()
        {
            // These three values are copied only here, so later changes to them reach the column
            // only on the next call.
            _currentEstimateUserColumn.CalculationType = MarkupMarginCalculationType;
            _currentEstimateUserColumn.EstimateUserColumnId = EstimateUserColumnId;
            _currentEstimateUserColumn.CostTypeMultiplierList = DefaultUserColumnMultipliers;
            return _currentEstimateUserColumn;
        }
    }
}
