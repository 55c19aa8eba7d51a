/*
 * Routes incoming page messages: a toolbar message rebuilds the toolbar, while pin and history
 * messages unwrap their list, filter it by display model type and hand any matches to UpdatePins
 * or InsertHistoryCells.
 */
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Linq;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

public sealed partial class TimeEntryDetailsPage : BaseAppPage<ITimeEntryDetailsPageViewModel>
{
    private void OnTimeEntryDetailsPageUpdateToolBarItemsMessageReceived(object sender, UpdateTimeEntryDetailToolBarMessage e) => UpdateToolBarItems();

    private void OnTimeEntryDetailPageUpdatePinsMessageReceived(object sender, PinsReadyMessage value)
    {
        var messages = value.Value;

        if (messages == null || messages.Count == 0) return;

        // OfType drops entries of other types, so a list with no pin models returns below and
        // leaves the current pins untouched.
        var payload = messages.OfType<CustomPinDisplayModel>().ToList();

        if (payload.Count == 0) return;

        this.UpdatePins(payload);
    }

    private void OnTimeEntryDetailPageUpdateHistoryMessageReceived(object sender, HistoryReadyMessage value)
    {
        var messages = value.Value;

        if (messages == null || messages.Count == 0) return;

        // Same filtering as for pins; an empty result inserts no history cells.
        List<TimeEntryHistoryDisplayModel> payload = messages.OfType<TimeEntryHistoryDisplayModel>().ToList();

        if (payload.Count == 0) return;

        this.InsertHistoryCells(payload);
    }
}
