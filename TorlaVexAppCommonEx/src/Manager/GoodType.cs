/*
 * Kind of a catalogue item, read from the item's "type" key; no code names a member yet.
 */
namespace TorlaVex.AppCommonEx.Manager
{
    public enum GoodType
    {
    }
}
