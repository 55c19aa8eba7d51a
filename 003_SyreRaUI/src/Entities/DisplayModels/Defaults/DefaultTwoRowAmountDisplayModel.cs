/*
 * Two-row model that adds a decimal amount and a temporary Guid.
 */
using System;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultTwoRowAmountDisplayModel : DefaultTwoRowDisplayModel
    {
        public decimal Amount { get; set; }
        public Guid TemporaryGuid { get; set; }
    }
}
