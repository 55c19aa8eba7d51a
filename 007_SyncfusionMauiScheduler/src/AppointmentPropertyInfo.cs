using System.Collections.Concurrent;
using System.Reflection;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Reads and writes one property of an object.
    /// </summary>
    internal interface IPropertyAccessor
    {
        object? GetValue(object? target);

        void SetValue(object? target, object? value);
    }

    /// <summary>
    /// Holds, for one mapped property, the accessor on SchedulerAppointment and the accessor on the
    /// custom appointment type.
    /// </summary>
    internal class AppointmentPropertyInfo
    {
        internal AppointmentPropertyInfo(IPropertyAccessor appointmentInfo, IPropertyAccessor objectInfo)
        {
            AppointmentInfo = appointmentInfo;
            ObjectInfo = objectInfo;
        }

        /// <summary>
        /// Gets the accessor of the SchedulerAppointment property.
        /// </summary>
        internal IPropertyAccessor? AppointmentInfo { get; }

        /// <summary>
        /// Gets the accessor of the custom appointment's property.
        /// </summary>
        internal IPropertyAccessor? ObjectInfo { get; }
    }

    /// <summary>
    /// Caches one accessor per property, so each property is looked up only once.
    /// </summary>
    internal static class FastReflectionCaches
    {
        internal static readonly PropertyAccessorCache PropertyAccessorCache = new PropertyAccessorCache();
    }

    /// <summary>
    /// The cache of property accessors.
    /// </summary>
    internal class PropertyAccessorCache
    {
        private readonly ConcurrentDictionary<PropertyInfo, IPropertyAccessor> accessors = new ConcurrentDictionary<PropertyInfo, IPropertyAccessor>();

        /// <summary>
        /// Gets the accessor of the property, made on first use.
        /// </summary>
        internal IPropertyAccessor Get(PropertyInfo propertyInfo)
        {
            return accessors.GetOrAdd(propertyInfo, info => new PropertyAccessor(info));
        }

        private sealed class PropertyAccessor : IPropertyAccessor
        {
            private readonly PropertyInfo propertyInfo;

            internal PropertyAccessor(PropertyInfo propertyInfo)
            {
                this.propertyInfo = propertyInfo;
            }

            public object? GetValue(object? target)
            {
                return target == null || !propertyInfo.CanRead ? null : propertyInfo.GetValue(target);
            }

            public void SetValue(object? target, object? value)
            {
                if (target != null && propertyInfo.CanWrite)
                {
                    propertyInfo.SetValue(target, value);
                }
            }
        }
    }
}
