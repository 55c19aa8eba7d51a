using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the settings for an ink eraser tool, including stroke thickness.
    /// </summary>
    public class InkEraserSettings : INotifyPropertyChanged
    {
        #region Fields
        private float thickness;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the thickness of the eraser stroke.
        /// </summary>
        /// <value>
        /// The thickness of the eraser stroke.
        /// </value>
        /// <remarks>
        /// The <see cref="Thickness"/> property determines the thickness of the eraser stroke.
        /// </remarks>
        public float Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                // An unchanged thickness raises no event.
                if (this.thickness != value)
                {
                    this.thickness = value;
                    // The property name is a literal string and must be kept in step if Thickness
                    // is renamed.
                    this.OnPropertyChanged("Thickness");
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Internal Methods

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        internal void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
