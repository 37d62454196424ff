/*
 * Data for an input signal on an interface card slot: its type, its source region as start and
 * size on each axis, VGA timing and colour settings, clipping margins and gaps, and a mouse
 * connection address. It also holds a list of sub-layers, fields grouped for DVI, and a URL for
 * picture-in-picture or playback. The regions only group fields in the source.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.DefineKeys.AthenaII;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// Every property exists on every instance whatever its Type; nothing here ties a field group
    /// to a type, so the reader must pick the fields that match Type.
    /// </summary>
    public class SignalInfo
    {
        /// <summary>
        /// Leaves every field at its default: numbers at zero, strings null, Type at its enum's
        /// zero value and Subs as an empty list.
        /// </summary>
        public SignalInfo()
        {
        }
        /// <summary>
        /// 信号标识
        /// </summary> 
        public int ID { get; set; }
        /// <summary>
        /// 所属接口卡逻辑ID
        /// </summary>
        public int SlotID { get; set; }
        /// <summary>
        /// 信号名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public AthenaII_SubType Type { get; set; }

        #region Video/Vga

        
        /// <summary>
        /// 水平起始位置 
        /// </summary>
        public double HStart { get; set; }
        /// <summary>
        /// 水平大小
        /// </summary>
        public double HSize { get; set; }
        /// <summary>
        /// 垂直起始位置
        /// </summary>
        public double VStart { get; set; }
        /// <summary>
        /// 垂直大小
        /// </summary>
        public double VSize { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid { get; set; }
        public int Rate { get; set; }
        /// <summary>
        /// VGA水平起点
        /// </summary>
        public int VGAHStart { get; set; }
        /// <summary>
        /// VGA有效行
        /// </summary>
        public int VGAActLine { get; set; }
        /// <summary>
        /// VGA垂直起点
        /// </summary>
        public int VGAVStart { get; set; }
        /// <summary>
        /// VGAActPixel pairs with VGAActLine in the same way that VGAHStart pairs with VGAVStart.
        /// </summary>
        public int VGAActPixel { get; set; }

        /// <summary>
        /// VGA测试图
        /// </summary>
        public int VGAType { get; set; }
        /// <summary>
        /// VGA一行时钟数
        /// </summary>
        public int VGATotalCol { get; set; }
        public int VGAInterlace { get; set; }
        public int VGAPhase { get; set; }
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        /// <summary>
        /// 亮度
        /// </summary>
        public int Bright { get; set; }
        /// <summary>
        /// 对比度
        /// </summary>
        public int Contrast { get; set; }
        /// <summary>
        /// 色调
        /// </summary>
        public int Hue { get; set; }
        /// <summary>
        /// 饱和度
        /// </summary>
        public int Saturation { get; set; }

        /// <summary>
        /// 左裁剪
        /// </summary>
        public int ClipLeft { get; set; }
        /// <summary>
        /// 右裁剪
        /// </summary>
        public int ClipRight { get; set; }
        /// <summary>
        /// ClipTop and ClipBottom complete the four margins begun by ClipLeft and ClipRight. The
        /// ClipHGap and ClipVGap pairs each give a gap as a start and a size.
        /// </summary>
        public int ClipTop { get; set; }
        public int ClipBottom { get; set; }
        public int ClipHGapStart { get; set; }
        public int ClipHGapSize { get; set; }
        public int ClipVGapStart { get; set; }
        public int ClipVGapSize { get; set; }
       
        /// <summary>
        /// The mouse connection is addressed by IP and port as text, and by slot and device port as
        /// integers.
        /// </summary>
        public string MouseIP { get; set; }
        public string MousePort { get; set; }
        public int MouseSlot { get; set; }
        public int MouseDevPort { get; set; }


        /// <summary>
        /// Created empty so a new signal has no sub-layers; the setter swaps the whole list
        /// instance.
        /// </summary>
        List<SubSignalInfo> subs = new List<SubSignalInfo>();
        /// <summary>
        /// 关联图层
        /// </summary>
        public List<SubSignalInfo> Subs { get { return this.subs; } set { this.subs = value; } }


        
        #endregion

        #region DVI

        /// <summary>
        /// PID, PHSize and PVSize make up the DVI group; PHSize and PVSize are doubles, like HSize
        /// and VSize.
        /// </summary>
        public int PID { get; set; }

        public double PHSize { get; set; }

        public double PVSize { get; set; }

        #endregion


        #region  画中画 & Playback
        /// <summary>
        /// This URL belongs to the picture-in-picture and playback group; each sub-layer carries
        /// its own URL as well.
        /// </summary>
        public string URL { get; set; }

        #endregion


    }

    /// <summary>
    /// 子图层信息实体类
    /// </summary>
    public class SubSignalInfo
    {
        /// <summary>
        /// A sub-layer repeats the parent's start-and-size region and URL, but has no Type or slot
        /// of its own.
        /// </summary>
        public int ID { get; set; }
        public string Name { get; set; }
        public double HStart { get; set; }
        public double HSize { get; set; }
        public double VStart { get; set; }
        public double VSize { get; set; }
        public string URL { get; set; }

    }
}
