using System.Collections.Generic;

namespace EvdeVex.Common.Models
{
    /// <summary>
    /// xml节点实体类
    /// </summary>
    public class XmlNodeElement
    {
        /// <summary>
        /// 属性列表
        /// </summary>
        public Dictionary<string, string> Propertys = new Dictionary<string, string>();
        /// <summary>
        /// 节点内容
        /// </summary>
        public string Content = string.Empty;
       
        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyString = string.Empty;
        /// <summary>
        /// 子节点列表
        /// </summary>
        public List<XmlNodeElement> ChildNodes = new List<XmlNodeElement>();
    }
}
