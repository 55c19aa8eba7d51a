/*
 * Marks a view model that exposes a settable busy flag.
 */
using SyreRa.Core.Entities.Interfaces.Platform;

namespace SyreRa.UI.Entities.Interfaces;

public interface INavigatingViewModel : IViewModel
{
    bool IsBusy { get; set; }
}
