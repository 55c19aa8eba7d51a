namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Names the properties of a custom resource object that hold each resource value.
    /// </summary>
    public class SchedulerResourceMapping
    {
        /// <summary>
        /// Gets or sets the name of the property that holds the resource id.
        /// </summary>
        public string? Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the resource name.
        /// </summary>
        public string? Name { get; set; }
    }

    /// <summary>
    /// How the resource view groups its columns.
    /// </summary>
    public enum SchedulerResourceGroupType
    {
        /// <summary>The dates are grouped under each resource.</summary>
        Resource,

        /// <summary>The resources are grouped under each date.</summary>
        Date,
    }

    /// <summary>
    /// Where the resource view shows the resources.
    /// </summary>
    public enum SchedulerResourceViewType
    {
        /// <summary>The resources stand in columns.</summary>
        Horizontal,

        /// <summary>The resources stand in rows.</summary>
        Vertical,
    }
}
