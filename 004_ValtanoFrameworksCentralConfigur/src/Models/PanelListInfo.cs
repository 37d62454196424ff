using System.Collections.Generic;

namespace Valtano.Frameworks.CentralConfigurationManager.Models
{
    /// <summary>
    /// Panel信息列
    /// </summary>
    public class PanelListInfo
    {
        /// <summary>
        /// 获取或设置ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 获取或设置Panel名字
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 获取或设置Panel图片地址
        /// </summary>
        public string NormalImagePath { get; set; }
        /// <summary>
        /// 获取或设置Panel滑过图片地址
        /// </summary>
        public string OverImagePath { get; set; }
        /// <summary>
        /// 获取或设置Panel选中图片地址
        /// </summary>
        public string SelectedImagePath { get; set; }
        /// <summary>
        /// 获取或设置Panel内容图片路径
        /// </summary>
        public string ContentBackPath { get; set; }
        /// <summary>
        /// 获取或设置是否显示头部
        /// </summary>
        public bool IsShowHeader { get; set; }
        /// <summary>
        /// PANEL内所有item信息
        /// </summary>
        public List<CentralWidgetInfo> ItemList = new List<CentralWidgetInfo>();
    }
}
