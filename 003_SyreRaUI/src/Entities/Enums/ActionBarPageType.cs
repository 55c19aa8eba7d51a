/*
 * Names the kind of action bar a page uses: none, add-item or project overview.
 */
namespace SyreRa.UI.Entities.Enums
{
    public enum ActionBarPageType
    {
        None,
        AddItem,
        ProjectOverview,
    }
}
