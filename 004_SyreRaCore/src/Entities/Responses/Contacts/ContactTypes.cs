/*
 * A class with no members, so its instances carry no data.
 */
namespace SyreRa.Core.Entities.Responses.Contacts;

public class ContactTypes
{
}
