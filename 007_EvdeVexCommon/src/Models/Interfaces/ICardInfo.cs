/*
 * Anything that describes a card in a slot, identified by SlotID.
 */
namespace EvdeVex.Common.Models.Interfaces
{
    public interface ICardInfo
    {
        int SlotID { get; set; }
    }
}
