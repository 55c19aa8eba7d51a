using System;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// An item the user picked lately (time clock activity, entry type or project), kept in
    /// persisted data by id with the date it was last picked, so the newest ones list first.
    /// </summary>
    public class RecentSelectedItemDisplayModel
    {
        public int SelectedItemId { get; set; }

        public DateTime SelectedDate { get; set; }
    }
}
