using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Reads the resources of the resource view: SchedulerResource items as they are, custom
    /// objects through the resource mapping; a change to the collection reads them again.
    /// </summary>
    internal class ResourceManager
    {
        private readonly IResourceViewInfo resourceViewInfo;

        internal ResourceManager(IResourceViewInfo resourceViewInfo)
        {
            this.resourceViewInfo = resourceViewInfo;
            CreateSchedulerResources();
        }

        /// <summary>
        /// Gets the resources read from the resource view.
        /// </summary>
        internal List<SchedulerResource> Resources { get; private set; } = new List<SchedulerResource>();

        /// <summary>
        /// Reads the resources again and watches their collection.
        /// </summary>
        internal void CreateSchedulerResources()
        {
            Resources = new List<SchedulerResource>();
            if (resourceViewInfo.ResourceView.Resources is not IEnumerable source)
            {
                return;
            }

            var mapping = resourceViewInfo.ResourceView.Mapping;
            foreach (var item in source)
            {
                if (item is SchedulerResource resource)
                {
                    Resources.Add(resource);
                }
                else if (item != null && mapping != null)
                {
                    var type = item.GetType();
                    Resources.Add(new SchedulerResource()
                    {
                        Id = SchedulerViewHelper.GetPropertyInfo(type, mapping.Id)?.GetValue(item)!,
                        Name = SchedulerViewHelper.GetPropertyInfo(type, mapping.Name)?.GetValue(item)?.ToString() ?? string.Empty,
                        DataItem = item,
                    });
                }
            }

            if (source is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= OnResourcesCollectionChanged;
                collection.CollectionChanged += OnResourcesCollectionChanged;
            }
        }

        /// <summary>
        /// Stops watching a former resource collection.
        /// </summary>
        internal void UnwireResourceEvents(object resources)
        {
            if (resources is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= OnResourcesCollectionChanged;
            }
        }

        private void OnResourcesCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            CreateSchedulerResources();
            resourceViewInfo.UpdateResourceViewSettingsChanged(true, true, true);
        }
    }
}
