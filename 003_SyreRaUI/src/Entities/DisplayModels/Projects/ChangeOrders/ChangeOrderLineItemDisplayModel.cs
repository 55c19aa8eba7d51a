/*
 * Change-order line row that adds an amount and a temporary Guid to the three-line base; neither
 * one notifies.
 */
using System;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders
{
    public class ChangeOrderLineItemDisplayModel : DefaultThreeRowDisplayModel
    {
        public decimal LineItemAmount { get; set; }
        public Guid TemporaryGuid { get; set; }
    }
}
