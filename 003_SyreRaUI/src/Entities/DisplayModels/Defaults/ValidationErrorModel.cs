namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// A validation failure as the dialog shows it: its title and its message.
    /// </summary>
    public class ValidationErrorModel
    {
        public string Title { get; set; }

        public string Content { get; set; }
    }
}
