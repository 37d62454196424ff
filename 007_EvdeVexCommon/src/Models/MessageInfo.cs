/*
 * Holds a text message with its type, plus an image record for a screen layer. ToBytes packs that
 * record into a 16-byte header followed by the raw image bytes. The header layout is fixed by
 * offsets, so field widths must not change.
 */
using System;
using System.Linq;
using System.Text;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 消息实体
    /// </summary>
    public class MessageInfo
    {
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MessageInfoType Type { get; set; }
    }

    /// <summary>
    /// 图层图片源信息
    /// </summary>
    public class OSDTextImage
    {
        /// <summary>
        /// Header size is 2+2+4+4+4 bytes, for the five fields ToBytes writes before Data.
        /// </summary>
        int HeaderLength = 16;
        /// <summary>
        /// 图片标识
        /// </summary>
        public ushort ID { get; set; }

        /// <summary>
        /// 屏体标识
        /// </summary>
        public ushort ScreenID { get; set; }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 图片高度
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 数据长度
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// 图片数据
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 将实体转为byte[]
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            var idBytes = System.BitConverter.GetBytes(this.ID);
            // BitConverter follows host byte order; reversing puts the most significant byte first
            // on little-endian hosts.
            Array.Reverse(idBytes);
            var screenIDBytes = System.BitConverter.GetBytes(this.ScreenID);
            Array.Reverse(screenIDBytes);
            var widthBytes = BitConverter.GetBytes(this.Width);
            // Example: a Width of 640 (0x280) ends up as 00 00 02 80 at offsets 4 to 7.
            Array.Reverse(widthBytes);


            var heightBytes = BitConverter.GetBytes(this.Height);
            Array.Reverse(heightBytes);

            var lengthBytes = BitConverter.GetBytes(this.Length);
            Array.Reverse(lengthBytes);

            // Sized from Length, not from Data.Length. Length must be at least Data.Length, or the
            // final copy throws; any extra bytes stay zero. For example, Length 100 gives 116
            // bytes.
            var contentBytes = new byte[HeaderLength + this.Length];
          //  ID固定占2个字节
            Array.Copy(idBytes, 0, contentBytes, 0, idBytes.Length);
            //ScreenID固定占2个字节
            Array.Copy(screenIDBytes, 0, contentBytes, 2, screenIDBytes.Length);
            //Width固定占4个字节
            Array.Copy(widthBytes, 0, contentBytes, 4, widthBytes.Length);
            //Height固定占4个字节
            Array.Copy(heightBytes, 0, contentBytes, 8, heightBytes.Length);
            //Length固定占4个字节
            Array.Copy(lengthBytes, 0, contentBytes, 12, lengthBytes.Length);
            // Data must not be null; the image bytes start right after the header, at offset 16.
            Array.Copy(Data, 0, contentBytes, 16, Data.Length);

            return contentBytes;
        }
    }

}
