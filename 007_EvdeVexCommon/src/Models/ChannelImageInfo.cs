/*
 * Pairs a channel number and image type with raw image bytes.
 */
namespace EvdeVex.Common.Models
{
    public class ChannelImageInfo
    {
        public int ChannelID { get; set; }

        public int ImageType { get; set; }

        public byte[] ImageDatas { get; set; }

    }
}
