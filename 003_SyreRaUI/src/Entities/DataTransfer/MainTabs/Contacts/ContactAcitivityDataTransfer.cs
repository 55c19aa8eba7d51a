using SyreRa.UI.Entities.DisplayModels.Contacts;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Contacts
{
    /// <summary>
    /// Sent to the contact activity page: the activity row that was tapped.
    /// </summary>
    public class ContactAcitivityDataTransfer
    {
        public ContactActivityDisplayModel ContactActivity { get; set; }
    }
}
