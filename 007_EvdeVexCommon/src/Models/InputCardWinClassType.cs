/*
 * Input card window class as integers 0 and 1, with member names matching InputCardSlotOutputType.
 */
namespace EvdeVex.Common.Models
{
    public enum InputCardWinClassType
    {
        SwitchType = 0,
        CascadeType
    }
}
