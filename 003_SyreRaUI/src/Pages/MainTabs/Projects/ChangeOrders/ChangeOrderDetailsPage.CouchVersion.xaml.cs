/*
 * Partial declaration of the change order details page, a compiled-XAML page bound to an
 * IChangeOrderDetailsPageViewModel, holding its service fields and a nested helper class.
 */
using SyreRa.Abstractions.EnumHelpers;
using SyreRa.Couch.Abstractions.ChangeOrders;
using SyreRa.Couch.Abstractions.Generic;
using SyreRa.Couch.Abstractions.Scheduling;
using SyreRa.UI.Entities.Interfaces.Components;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Images.PngImages.PngViews;
using SyreRa.UI.Services.Abstractions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeOrderDetailsPage : BaseAppPage<IChangeOrderDetailsPageViewModel>
    {
        /// <summary>
        /// Readonly, so this can be set only during construction, and the page keeps one instance
        /// for its lifetime.
        /// </summary>
        private readonly IColorResolverService _colorResolverService;
        private readonly IToolbarService _toolbar;

        /// <summary>
        /// Nullable, so any code reading it must allow for the page having no id.
        /// </summary>
        private readonly string? _changeOrderId;

        private sealed partial class PageHelper
        {
        }
    }
}
