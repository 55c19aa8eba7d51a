using System.Collections.Generic;
using MvvmHelpers;

namespace SyreRa.Components.Accordion;

/// <summary>
/// One branch of the accordion: its header, whether it is open, and the leaves under it.
/// </summary>
public class AccordionItemBranchDisplayModel : ObservableObject
{
    private bool _isExpanded;

    public string ItemId { get; set; }

    public string HeaderText { get; set; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetProperty(ref _isExpanded, value);
    }

    public List<AccordionLeafDisplayModel> Leaves { get; set; } = new();
}
