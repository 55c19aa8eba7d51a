/*
 * Backs a page that lists selectable filter items. The UpdateFilter command receives the tapped
 * item, raises FilterItemSelected with it, then pops the current page through the navigation
 * helper.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Navigation;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultFilterPageDisplayModel : ObservableObject
    {
        private List<SelectableItemDisplayModel> _selectableItems;
        /// <summary>
        /// Raised before the page is popped, so handlers run while this page is still current.
        /// </summary>
        public event EventHandler<SelectableItemDisplayModel> FilterItemSelected;

        public DefaultFilterPageDisplayModel()
        {
            // The command parameter is cast directly, so any bound object that is not a
            // SelectableItemDisplayModel throws InvalidCastException, while null passes through as
            // a null item.
            UpdateFilter = BaseCommand.FromTask(async (Object s) =>
                        await UpdateFilterAsync((SelectableItemDisplayModel)s));
        }

        public string PageTitle { get; set; }

        public List<SelectableItemDisplayModel> SelectableItems
        {
            get => _selectableItems;
            set => SetProperty(ref _selectableItems, value);
        }

        private async Task UpdateFilterAsync(SelectableItemDisplayModel selectableItemDisplayModel)
        {
            FilterItemSelected?.Invoke(this, selectableItemDisplayModel);
            var navHelper = CoreInitializer.Container.GetService<INavigationHelper>();
            await navHelper?.PopAsync(navHelper.CurrentPage.Navigation, false);
        }

        public ICommand UpdateFilter { get; }
    }
}
