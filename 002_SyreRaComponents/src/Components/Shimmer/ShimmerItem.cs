namespace Components.Shimmer
{
    /// <summary>
    /// Preserve(AllMembers = true) keeps the linker from trimming these members, which are reached
    /// by binding rather than by direct code references.
    /// </summary>
    [Microsoft.Maui.Controls.Internals.Preserve(AllMembers = true)]
    public class ShimmerItem
    {
        /// <summary>
        /// Gets or sets the width of the first line of the shimmer effect.
        /// </summary>
        public double FirstRowWidth { get; set; }
        
        /// <summary>
        /// Gets or sets the width of the second line of the shimmer effect.
        /// </summary>
        public double SecondRowWidth { get; set; }
        
        /// <summary>
        /// Gets or sets the width of the third line of the shimmer effect.
        /// </summary>
        public double ThirdRowWidth { get; set; }
    }
}
