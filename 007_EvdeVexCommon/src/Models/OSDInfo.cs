using System.Collections.Generic;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// 图层信息实体
    /// </summary>
    public class OSDInfo
    { 

        /// <summary>
        /// 屏体ID
        /// </summary>
        public int ScreenID { get; set; }

        /// <summary>
        /// 是否起用
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 图层播放频率
        /// </summary>
        public int Rate { get; set; }

        /// <summary>
        /// 背景图层宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 背景图层高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Each colour object is created here, so ColorInt or ColorString can be set without a null
        /// check. The same holds for MouseColor and TextColor below.
        /// </summary>
        OSDColor backColor = new OSDColor();
        /// <summary>
        /// 0x32 背景层颜色
        /// </summary>
        public OSDColor BackColor { get { return backColor; } set { backColor = value; } }


        OSDColor mouseColor=new OSDColor();
        /// <summary>
        /// 0x34 光标颜色
        /// </summary>
        public OSDColor MouseColor { get { return mouseColor; } set { mouseColor = value; } }

        OSDColor textColor = new OSDColor();
        /// <summary>
        /// 0x35 文字颜色
        /// </summary>
        public OSDColor TextColor { get { return textColor; } set { textColor = value; } }

       

        /// <summary>
        /// 0x33 文字层开启
        /// </summary>
        public bool TextEnabled { get; set; }

        /// <summary>
        /// 当前选中的文本ID
        /// </summary>
        public int SelectedTextID { get; set; }

        /// <summary>
        /// 选中文字的图片
        /// </summary>
        public byte[] SelectedOSDImage { get; set; }

        /// <summary>
        /// The list starts empty, not null; the setter takes the caller's list as is.
        /// </summary>
        List<OSDTextInfo> osdTextList = new List<OSDTextInfo>();
        public List<OSDTextInfo> OSDTextList
        {
            get { return osdTextList; } 
            set { osdTextList = value; } 
        }

        public bool MouseEnabled { get; set; }
    }

    /// <summary>
    /// 图层颜色数据类
    /// </summary>
    public class OSDColor
    {
        /// <summary>
        /// argb
        /// </summary>
        public int ColorInt { get; set; }

        /// <summary>
        /// ColorString is stored separately from ColorInt, and no code here keeps the two in
        /// agreement.
        /// </summary>
        public string ColorString { get; set; }
    }

    /// <summary>
    /// 文本信息实体
    /// </summary>
    public class OSDTextInfo
    {

        /// <summary>
        /// 文本id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 文本名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 文本在图层中开始行
        /// </summary>
        public int StartRow { get; set; }
        /// <summary>
        /// 文本在图层中开始列
        /// </summary>
        public int StartCol { get; set; }
        /// <summary>
        /// Direction and Step are plain ints with no range checks here. Their allowed values are
        /// whatever the code reading them accepts.
        /// </summary>
        public int Direction { get; set; }
        public int Step { get; set; }
        /// <summary>
        /// 文本数量
        /// </summary>
        public int FrameCount { get; set; }

        /// <summary>
        /// 图片源
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource ImageData { get; set; }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public int PixelWidth { get; set; }
        /// <summary>
        /// 图片高度
        /// </summary>
        public int PixelHeight { get; set; }

        /// <summary>
        /// 图片像素源数据
        /// </summary>
        public byte[] BitPixels { get; set; }

        /// <summary>
        /// 图片描述先关字符串
        /// </summary>
        public string ImageDesc { get; set; }
    }
}
