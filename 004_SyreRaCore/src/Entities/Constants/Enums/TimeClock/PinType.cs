/*
 * Declares PinType, with AddressOrBusiness as its only member, at 0.
 */
namespace SyreRa.Core.Entities.Constants.Enums.TimeClock;

public enum PinType
{
    AddressOrBusiness
}
