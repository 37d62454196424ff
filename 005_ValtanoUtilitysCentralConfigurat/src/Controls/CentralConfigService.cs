/*
 * Reads and writes the client_central.xml layout file, which describes groups of on-screen widgets
 * and how each widget reaches a device. GetUIPageItemListConfigFile parses the file into
 * PanelListInfo groups, each holding CentralWidgetInfo items. SaveToFile turns such a list back
 * into the same XML shape, calling GetXElement once per item. Both directions branch first on the
 * widget type and then on the event or click type and the connection type, so the attribute names
 * written by GetXElement must match the ones the loader reads. RemoveSpace cleans slot, host, port
 * and option code values before they are written, and the static logger is the only state the
 * methods share.
 */
namespace Valtano.Utilitys.CentralConfigurationTool.Controls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Controls;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using EvdeVex.Common.LoggerManager;
    using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
    using Valtano.Frameworks.CentralConfigurationManager.Models;

    /// <summary>
    /// Holds no instance state: every method is static and works only on its arguments, the file on
    /// disk and the shared logger.
    /// </summary>
    public static class CentralConfigService
    {
        /// <summary>
        /// 日志管理器
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// 获取UI界面项列表配置文档
        /// </summary>
        /// <param name="folderPath">文档目录</param>
        /// <returns></returns>
        public static List<PanelListInfo> GetUIPageItemListConfigFile(string folderPath)
        {
            // This list is returned unchanged when the file is absent, so a missing configuration
            // gives callers an empty list rather than null.
            List<PanelListInfo> uiPageConfigList = new List<PanelListInfo>();
            try
            {
                // A missing folder is created even on a read. The file check that follows still
                // fails inside a new folder, so the call returns the empty list, but the folder is
                // then ready for a later SaveToFile.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                // The file name is joined to the folder with a backslash, so folder D:\cfg gives
                // D:\cfg\client_central.xml, the same path SaveToFile writes.
                string path = string.Format("{0}\\client_central.xml", folderPath);
                if (File.Exists(path) == false)
                {
                    return uiPageConfigList;
                }

                // StreamReader decodes by the byte order mark when there is one and as UTF-8
                // otherwise, so the parser below receives text that is already decoded.
                StreamReader reader = new StreamReader(path);
                string line = reader.ReadLine();
                // ReadToEnd continues after the line just taken, so temStr holds everything except
                // the first line until that line is put back below.
                string temStr = reader.ReadToEnd();
                reader.Close();
                // Any first line holding "<?xml" is discarded before parsing. Files saved earlier
                // may have a declaration naming utf-16 while the bytes are UTF-8. Dropping the
                // line keeps the parser from ever seeing that label. ReadLine strips the line break, so a first
                // line put back is joined straight onto the second line.
                if (!line.Contains("<?xml"))
                {
                    //置回第一行
                    temStr = line + temStr;
                }
                //读入加载文内容到XDocument对象中
                TextReader tr = new StringReader(temStr);
                // DtdProcessing.Parse lets a file that carries a DOCTYPE load instead of being
                // rejected. Because XmlResolver is null, no external DTD or entity is fetched
                // while parsing.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                // Whitespace-only text between elements is dropped, so the tree holds only
                // elements and attributes and no formatting nodes around PanelList and Panel.
                settings.IgnoreWhitespace = true;
                XmlReader xr = XmlReader.Create(tr, settings);
                // Any XML syntax error surfaces here as an XmlException, which the catch logs and
                // rethrows, so no partial list reaches the caller.
                XDocument doc = XDocument.Load(xr);
                xr.Close();
                tr.Close();
                {
                    // The root's own name is never checked. Only its direct PanelList children are
                    // read, so a root with none of them yields an empty list.
                    XElement root = doc.Root;
                    if (root != null)
                    {
                        var panelListDatas = from p in root.Elements("PanelList")
                                             select p;
                        foreach (var pl in panelListDatas)
                        {
                            // The explicit int conversion of an XAttribute throws when the
                            // attribute is missing or not an integer, so every PanelList needs a
                            // numeric id. The string conversions further down return null for a
                            // missing attribute instead.
                            int plID = (int)pl.Attribute("id");
                            bool isPanelExist = false;
                            string name = (string)pl.Attribute("name");
                            // Each group is compared with the groups already kept, so the first
                            // PanelList with a given id wins. Every later one is logged and
                            // skipped together with all its Panel children. For ids 1, 2, 1 the
                            // result holds two groups.
                            foreach (PanelListInfo plInfoTem in uiPageConfigList)
                            {
                                if (plInfoTem.ID == plID)
                                {
                                    logger.Error("文档格式错误，具有两个相同ID的控件组！！");
                                    isPanelExist = true;
                                    break;
                                }
                            }

                            if (isPanelExist == false)
                            {
                                PanelListInfo panelListInfo = new PanelListInfo();
                                panelListInfo.ID = plID;
                                panelListInfo.Name = name;
                                panelListInfo.NormalImagePath = (string)pl.Attribute("backimage");
                                panelListInfo.OverImagePath = (string)pl.Attribute("overimage");
                                panelListInfo.SelectedImagePath = (string)pl.Attribute("selectimage");
                                panelListInfo.ContentBackPath = (string)pl.Attribute("contentback");
                                // The bool conversion throws when showheader is missing and
                                // accepts true, false, 1 or 0, so the true or false that
                                // SaveToFile writes reads back unchanged.
                                panelListInfo.IsShowHeader = (bool)pl.Attribute("showheader");

                                // Items are appended through whatever list ItemList returns, so
                                // they end up in the panel only if that property hands out the
                                // panel's own list.
                                List<CentralWidgetInfo> itemList = panelListInfo.ItemList;

                                var panelDatas = from p in pl.Elements("Panel")
                                                 select p;
                                // Panels are read in document order, which becomes the order of
                                // ItemList and, after a save, the order in the file again.
                                foreach (var pld in panelDatas)
                                {
                                    CentralWidgetInfo item = new CentralWidgetInfo();
                                    // PanelID links each item to the id of its parent group. It is
                                    // not read from the Panel element, and GetXElement does not
                                    // write it.
                                    item.PanelID = plID;
                                    item.ID = (int)pld.Attribute("id");
                                    item.Name = (string)pld.Attribute("name");
                                    // Position and size are required integers. A missing or
                                    // non-numeric posx, posy, width or height aborts the whole
                                    // load, not just this panel.
                                    item.PositionX = (int)pld.Attribute("posx");
                                    item.PositionY = (int)pld.Attribute("posy");
                                    item.WidthSize = (int)pld.Attribute("width");
                                    item.HeightSize = (int)pld.Attribute("height");
                                    string widgetType = (string)pld.Attribute("type");
                                    // Enum.Parse here is case sensitive and throws for a missing
                                    // or unknown type name. GetXElement writes the enum's ToString
                                    // name, so files this class saves parse back to the same
                                    // value.
                                    item.WidgetType = (CentralWidgetType)Enum.Parse(typeof(CentralWidgetType), widgetType);
                                    // Each widget type reads its own attribute set. A type with no
                                    // case here keeps only the common fields read above.
                                    switch (item.WidgetType)
                                    {
                                        case CentralWidgetType.Text:
                                            {
                                                // fontsize is required for Text because of the int
                                                // conversion, while forecolor is optional and
                                                // becomes null when absent.
                                                item.FontSize = (int)pld.Attribute("fontsize");
                                                item.ForeColor = (string)pld.Attribute("forecolor");
                                            }
                                            break;
                                        case CentralWidgetType.ImageState:
                                            {
                                                item.FontSize = (int)pld.Attribute("fontsize");
                                                item.ForeColor = (string)pld.Attribute("forecolor");
                                                item.BackImage = (string)pld.Attribute("backimage");
                                                item.OverImage = (string)pld.Attribute("overimage");
                                                item.ClickImage = (string)pld.Attribute("clickimage");
                                                // statetype is required for ImageState. None stops
                                                // after the images, while DoubleState and
                                                // TripleState both go on to read devicetype,
                                                // Destination and Options.
                                                string evType = (string)pld.Attribute("statetype");
                                                item.EventType = (CentralStateEventType)Enum.Parse(typeof(CentralStateEventType), evType);
                                                switch (item.EventType)
                                                {
                                                    case CentralStateEventType.None:
                                                        break;
                                                    case CentralStateEventType.DoubleState:
                                                    case CentralStateEventType.TripleState:
                                                        {
                                                            string deviceType = (string)pld.Attribute("devicetype");
                                                            // devicetype is required once the state type is not
                                                            // None. Inner and Outter then decide which
                                                            // Destination attributes are read, and any other
                                                            // connection value reads no Destination.
                                                            item.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                            switch (item.ConnectionType)
                                                            {
                                                                case CentralConnectionType.Inner:
                                                                    {
                                                                        //插槽方式控制
                                                                        XElement destElement = pld.Element("Destination");
                                                                        // Destination is optional. Without it, Slot keeps
                                                                        // the value the new CentralWidgetInfo starts with.
                                                                        if (destElement != null)
                                                                        {
                                                                            item.Slot = (string)destElement.Attribute("slot");
                                                                        }
                                                                    }
                                                                    break;
                                                                case CentralConnectionType.Outter:
                                                                    {
                                                                        //IP方式控制
                                                                        XElement destElement = pld.Element("Destination");
                                                                        if (destElement != null)
                                                                        {
                                                                            // Host and port stay as strings, exactly as
                                                                            // GetXElement wrote them after RemoveSpace. No
                                                                            // address or number parsing happens here.
                                                                            item.Host = (string)destElement.Attribute("host");
                                                                            item.Port = (string)destElement.Attribute("port");
                                                                        }
                                                                    }
                                                                    break;
                                                            }

                                                            // Options is optional, and its type attribute is
                                                            // read only when present, so CommandType otherwise
                                                            // keeps its initial value.
                                                            XElement idsElement = pld.Element("Options");
                                                            if (idsElement != null)
                                                            {
                                                                XAttribute cmdTypeTem = idsElement.Attribute("type");
                                                                if (cmdTypeTem != null)
                                                                {
                                                                    // The int conversion still throws if type is present
                                                                    // but not an integer.
                                                                    item.CommandType = (int)cmdTypeTem;
                                                                }

                                                                var idsDatas = from p in idsElement.Elements("Option")
                                                                               select p;
                                                                foreach (var ids in idsDatas)
                                                                {
                                                                    // id must be present and numeric. code may be
                                                                    // missing, in which case the matching command field
                                                                    // is set to null.
                                                                    int index = (int)ids.Attribute("id");
                                                                    string cmd = (string)ids.Attribute("code");
                                                                    // The Option id selects the field: 1 fills Command,
                                                                    // 2 fills Command2, and so on up to 5 for Command5.
                                                                    // Any other id is ignored, and a repeated id
                                                                    // overwrites the earlier code. GetXElement writes
                                                                    // ids 1 and 2, plus 3 for TripleState.
                                                                    switch (index)
                                                                    {
                                                                        case 1: 
                                                                            item.Command = cmd;
                                                                            break;
                                                                        case 2: 
                                                                            item.Command2 = cmd;
                                                                            break;
                                                                        case 3: 
                                                                            item.Command3 = cmd;
                                                                            break;
                                                                        case 4:
                                                                            item.Command4 = cmd;
                                                                            break;
                                                                        case 5:
                                                                            item.Command5 = cmd;
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }
                                            }
                                            break;
                                        case CentralWidgetType.ImageClick:
                                            {
                                                item.FontSize = (int)pld.Attribute("fontsize");
                                                item.ForeColor = (string)pld.Attribute("forecolor");
                                                item.BackImage = (string)pld.Attribute("backimage");
                                                item.OverImage = (string)pld.Attribute("overimage");
                                                item.ClickImage = (string)pld.Attribute("clickimage");
                                                string clickType = (string)pld.Attribute("clicktype");
                                                // clicktype plays the role statetype has above: None
                                                // reads nothing further, while Single and Double
                                                // both read the device and the options. It is
                                                // required and parsed case sensitively.
                                                item.ClickType = (CentralClickEventType)Enum.Parse(typeof(CentralClickEventType), clickType);
                                                switch (item.ClickType)
                                                {
                                                    case CentralClickEventType.None:
                                                        break;
                                                    case CentralClickEventType.Single:
                                                    case CentralClickEventType.Double:
                                                        {
                                                            string deviceType = (string)pld.Attribute("devicetype");
                                                            // Same connection handling as in the ImageState
                                                            // branch, repeated because this branch is chosen by
                                                            // ClickType rather than EventType.
                                                            item.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                            switch (item.ConnectionType)
                                                            {
                                                                case CentralConnectionType.Inner:
                                                                    {
                                                                        //插槽方式控制
                                                                        XElement destElement = pld.Element("Destination");
                                                                        if (destElement != null)
                                                                        {
                                                                            item.Slot = (string)destElement.Attribute("slot");
                                                                        }
                                                                    }
                                                                    break;
                                                                case CentralConnectionType.Outter:
                                                                    {
                                                                        //IP方式控制
                                                                        XElement destElement = pld.Element("Destination");
                                                                        if (destElement != null)
                                                                        {
                                                                            item.Host = (string)destElement.Attribute("host");
                                                                            item.Port = (string)destElement.Attribute("port");
                                                                        }
                                                                    }
                                                                    break;
                                                            }

                                                            // On save, option 1 is always written and option 2
                                                            // only for Double, but this loop accepts ids up to 5
                                                            // like the ImageState loop.
                                                            XElement idsElement = pld.Element("Options");
                                                            if (idsElement != null)
                                                            {
                                                                XAttribute cmdTypeTem = idsElement.Attribute("type");
                                                                if (cmdTypeTem != null)
                                                                {
                                                                    item.CommandType = (int)cmdTypeTem;
                                                                }

                                                                var idsDatas = from p in idsElement.Elements("Option")
                                                                               select p;
                                                                foreach (var ids in idsDatas)
                                                                {
                                                                    int index = (int)ids.Attribute("id");
                                                                    string cmd = (string)ids.Attribute("code");
                                                                    switch (index)
                                                                    {
                                                                        case 1:
                                                                            item.Command = cmd;
                                                                            break;
                                                                        case 2:
                                                                            item.Command2 = cmd;
                                                                            break;
                                                                        case 3:
                                                                            item.Command3 = cmd;
                                                                            break;
                                                                        case 4:
                                                                            item.Command4 = cmd;
                                                                            break;
                                                                        case 5:
                                                                            item.Command5 = cmd;
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                }
                                            }
                                            break;
                                        case CentralWidgetType.Border:
                                            {
                                                // Both Border attributes are optional strings. The
                                                // corner radius is kept as text and not parsed as a
                                                // number.
                                                item.BackColor = (string)pld.Attribute("backcolor");
                                                item.CornerRadius = (string)pld.Attribute("radius");
                                            }
                                            break;
                                        case CentralWidgetType.Slider:
                                            {
                                                // styleid, minvalue and maxvalue are required
                                                // integers, and the image paths are optional. Unlike
                                                // the two image types, a slider always reads
                                                // devicetype, because no event type can switch the
                                                // device off.
                                                item.StyleID = (int)pld.Attribute("styleid");
                                                item.BackImage = (string)pld.Attribute("backimage");
                                                item.OverImage = (string)pld.Attribute("overimage");
                                                item.ClickImage = (string)pld.Attribute("clickimage");
                                                item.MinValue = (int)pld.Attribute("minvalue");
                                                item.MaxValue = (int)pld.Attribute("maxvalue");
                                                
                                                string deviceType = (string)pld.Attribute("devicetype");
                                                item.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                switch (item.ConnectionType)
                                                {
                                                    case CentralConnectionType.Inner:
                                                        {
                                                            //插槽方式控制
                                                            XElement destElement = pld.Element("Destination");
                                                            if (destElement != null)
                                                            {
                                                                item.Slot = (string)destElement.Attribute("slot");
                                                            }
                                                        }
                                                        break;
                                                    case CentralConnectionType.Outter:
                                                        {
                                                            //IP方式控制
                                                            XElement destElement = pld.Element("Destination");
                                                            if (destElement != null)
                                                            {
                                                                item.Host = (string)destElement.Attribute("host");
                                                                item.Port = (string)destElement.Attribute("port");
                                                            }
                                                        }
                                                        break;
                                                }
                                                
                                                XElement idsElement = pld.Element("Options");
                                                if (idsElement != null)
                                                {
                                                    XAttribute cmdTypeTem = idsElement.Attribute("type");
                                                    if (cmdTypeTem != null)
                                                    {
                                                        item.CommandType = (int)cmdTypeTem;
                                                    }

                                                    var idsDatas = from p in idsElement.Elements("Option")
                                                                   select p;
                                                    // Each Option may carry prefix and suffix, which go
                                                    // into Command and Command3; the slider leaves
                                                    // Command2 unused. With several Option elements, the
                                                    // last one that has a prefix sets Command, and the
                                                    // same holds for suffix. The id is still converted
                                                    // to int, so it must be present and numeric.
                                                    foreach (var ids in idsDatas)
                                                    {
                                                        int index = (int)ids.Attribute("id");
                                                        XAttribute prefix = ids.Attribute("prefix");
                                                        if (prefix != null)
                                                        {
                                                            item.Command = (string)prefix;
                                                        }
                                                        
                                                        XAttribute suffix = ids.Attribute("suffix");
                                                        if (suffix != null)
                                                        {
                                                            item.Command3 = (string)suffix;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        case CentralWidgetType.Marix:
                                            {
                                                // A matrix stores its input count in MinValue and
                                                // its output count in MaxValue. For incount 8 and
                                                // outcount 4 the item ends with MinValue 8 and
                                                // MaxValue 4, and GetXElement writes them back under
                                                // the same two names.
                                                item.StyleID = (int)pld.Attribute("styleid");
                                                item.BackImage = (string)pld.Attribute("backimage");
                                                item.OverImage = (string)pld.Attribute("overimage");
                                                item.ClickImage = (string)pld.Attribute("clickimage");
                                                item.MinValue = (int)pld.Attribute("incount");
                                                item.MaxValue = (int)pld.Attribute("outcount");
                                                
                                                // InputList is always replaced by a new list, so a
                                                // matrix without an Inputs element loads with an
                                                // empty list, not null. The children are lowercase
                                                // input elements, each needing a numeric id.
                                                item.InputList = new List<CentralMatrixPortItem>();
                                                XElement inputsElement = pld.Element("Inputs");
                                                if (inputsElement != null)
                                                {
                                                    var inputDatas = from p in inputsElement.Elements("input") select p;
                                                    foreach (var inputData in inputDatas)
                                                    {
                                                        CentralMatrixPortItem inputItem = new CentralMatrixPortItem();

                                                        inputItem.ID = (int)inputData.Attribute("id");
                                                        inputItem.Name = (string)inputData.Attribute("name");

                                                        item.InputList.Add(inputItem);
                                                    }
                                                }
                    
                                                // OutputList follows the same rule: it is always a
                                                // fresh list, filled from lowercase output children
                                                // with numeric ids.
                                                item.OutputList = new List<CentralMatrixPortItem>();
                                                XElement outputsElement = pld.Element("Outputs");
                                                if (outputsElement != null)
                                                {
                                                    var outputDatas = from p in outputsElement.Elements("output") select p;
                                                    foreach (var outputData in outputDatas)
                                                    {
                                                        CentralMatrixPortItem outputItem = new CentralMatrixPortItem();

                                                        outputItem.ID = (int)outputData.Attribute("id");
                                                        outputItem.Name = (string)outputData.Attribute("name");

                                                        item.OutputList.Add(outputItem);
                                                    }
                                                }

                                                string deviceType = (string)pld.Attribute("devicetype");
                                                item.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                switch (item.ConnectionType)
                                                {
                                                    case CentralConnectionType.Inner:
                                                        {
                                                            //插槽方式控制
                                                            XElement destElement = pld.Element("Destination");
                                                            if (destElement != null)
                                                            {
                                                                item.Slot = (string)destElement.Attribute("slot");
                                                            }
                                                        }
                                                        break;
                                                    case CentralConnectionType.Outter:
                                                        {
                                                            //IP方式控制
                                                            XElement destElement = pld.Element("Destination");
                                                            if (destElement != null)
                                                            {
                                                                item.Host = (string)destElement.Attribute("host");
                                                                item.Port = (string)destElement.Attribute("port");
                                                            }
                                                        }
                                                        break;
                                                }

                                                XElement idsElement = pld.Element("Options");
                                                if (idsElement != null)
                                                {
                                                    XAttribute cmdTypeTem = idsElement.Attribute("type");
                                                    if (cmdTypeTem != null)
                                                    {
                                                        item.CommandType = (int)cmdTypeTem;
                                                    }

                                                    var idsDatas = from p in idsElement.Elements("Option")
                                                                   select p;
                                                    // This uses the slider's single-option layout with
                                                    // one addition: infix goes into Command2. A later
                                                    // Option with the same attribute overwrites an
                                                    // earlier one.
                                                    foreach (var ids in idsDatas)
                                                    {
                                                        int index = (int)ids.Attribute("id");
                                                        XAttribute prefix = ids.Attribute("prefix");
                                                        if (prefix != null)
                                                        {
                                                            item.Command = (string)prefix;
                                                        }

                                                        XAttribute infix = ids.Attribute("infix");
                                                        if (infix != null)
                                                        {
                                                            item.Command2 = (string)infix;
                                                        }

                                                        XAttribute suffix = ids.Attribute("suffix");
                                                        if (suffix != null)
                                                        {
                                                            item.Command3 = (string)suffix;
                                                        }
                                                    }
                                                }
                                            }
                                        break;
                                    }

                                    // The item is added even when its type matched no case,
                                    // carrying only the common attributes.
                                    itemList.Add(item);
                                }

                                // A group is added only after all of its panels have parsed. A
                                // failure in any panel throws out of the whole method, so no group
                                // is half filled.
                                uiPageConfigList.Add(panelListInfo);
                            }
                        }
                    }
                }

                return uiPageConfigList;
            }
            catch (Exception err)
            {
                // Only the message is logged. The exception then propagates, so a bad file never
                // turns silently into an empty or partial list.
                logger.Error(err.Message);
                throw err;
            }
        }

        /// <summary>
        /// 保存UI界面项列表配置文档
        /// </summary>
        /// <param name="list"></param>
        /// <param name="destinationFolder"></param>
        public static void SaveToFile(List<PanelListInfo> list, string destinationFolder)
        {
            try
            {
                // The folder is created first so that the StreamWriter below can open a file
                // inside a folder that did not exist yet.
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }
                // Message is the root name written. The loader accepts any root name and looks
                // only at its PanelList children.
                XDocument doc = new XDocument(
                                new XDeclaration("1.0", "UTF-8", "yes"),
                                new XElement("Message")
                                );
                XElement element = doc.Root;
                // Groups are written in list order with their ids as given. No duplicate check
                // happens here, so a repeated id would be dropped on the next load.
                foreach (var pl in list)
                {
                    XElement xml = new XElement("PanelList");
                    // SetAttributeValue removes the attribute when the value is null, so a null
                    // Name or image path writes no attribute, and the loader reads it back as
                    // null.
                    xml.SetAttributeValue("id", pl.ID);
                    xml.SetAttributeValue("name", pl.Name);
                    xml.SetAttributeValue("backimage", pl.NormalImagePath);
                    xml.SetAttributeValue("overimage", pl.OverImagePath);
                    xml.SetAttributeValue("selectimage", pl.SelectedImagePath);
                    xml.SetAttributeValue("contentback", pl.ContentBackPath);
                    // A bool is written as true or false, which the loader's bool conversion
                    // accepts.
                    xml.SetAttributeValue("showheader", pl.IsShowHeader);
                    
                    // xml is the same element that now sits under the root, so panels added to it
                    // afterwards still appear in the saved document.
                    element.Add(xml);

                    // Each item becomes one Panel element through GetXElement, in ItemList order.
                    // PanelID is not written; the loader restores it from the parent group's id.
                    foreach (var t in pl.ItemList)
                    {
                        var node = GetXElement(t);
                        xml.Add(node);
                    }
                }

                {
                    StringBuilder sb = new StringBuilder();
                    {
                        TextWriter tw = new StringWriter(sb);
                        // Serialising into a StringWriter puts utf-16 into the declaration, so the
                        // file itself is saved through the StreamWriter, whose UTF-8 is declared.
                        doc.Save(tw);
                        {
                            //// 初始化StreamWriter并将数据写入文档中
                            StreamWriter sw = new StreamWriter(string.Format("{0}\\client_central.xml", destinationFolder), false);
                            // The writer was opened with append false, so an existing file is
                            // replaced. Its default encoding is UTF-8 without a byte order mark.
                            doc.Save(sw);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // As on load, only the message is logged before the caller receives the exception.
                logger.Error(err.Message);
                throw err;
            }
        }

        /// <summary>
        /// 将面板信息转成Xml节点
        /// </summary>
        /// <param name="widgetInfo"></param>
        /// <returns></returns>
        public static XElement GetXElement(CentralWidgetInfo widgetInfo)
        {
            // Builds one Panel element whose attribute and child names match exactly what
            // GetUIPageItemListConfigFile reads for the same widget type. A name changed here
            // without the same change in the loader makes saved files fail or lose values on
            // reload.
            XElement xml = new XElement("Panel");
            // The common attributes are written for every widget type, matching the fields the
            // loader reads before it switches on the type.
            xml.SetAttributeValue("id", widgetInfo.ID);
            xml.SetAttributeValue("name", widgetInfo.Name);
            xml.SetAttributeValue("posx", widgetInfo.PositionX);
            xml.SetAttributeValue("posy", widgetInfo.PositionY);
            xml.SetAttributeValue("width", widgetInfo.WidthSize);
            xml.SetAttributeValue("height", widgetInfo.HeightSize);
            // ToString gives the member name, which Enum.Parse in the loader turns back into the
            // same value.
            xml.SetAttributeValue("type", widgetInfo.WidgetType.ToString());

            // Widget types with no case below get only the common attributes, which is also all
            // the loader reads for them.
            switch (widgetInfo.WidgetType)
            {
                case CentralWidgetType.Text:
                    {
                        xml.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        xml.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                    }
                    break;
                case CentralWidgetType.ImageState:
                    {
                        xml.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        xml.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                        xml.SetAttributeValue("backimage", widgetInfo.BackImage);
                        xml.SetAttributeValue("overimage", widgetInfo.OverImage);
                        xml.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // A None state type writes no devicetype, Destination or Options, matching
                        // the loader, which reads none of them for None.
                        xml.SetAttributeValue("statetype", widgetInfo.EventType.ToString());
                        switch (widgetInfo.EventType)
                        {
                            case CentralStateEventType.None:
                                break;
                            case CentralStateEventType.DoubleState:
                            case CentralStateEventType.TripleState:
                                {
                                    xml.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                                    switch (widgetInfo.ConnectionType)
                                    {
                                        case CentralConnectionType.Inner:
                                            {
                                                //插槽方式控制
                                                XElement destElement = new XElement("Destination");
                                                // Slot, host and port pass through RemoveSpace, so a
                                                // null value is written as an empty attribute rather
                                                // than left out, and dashes and spaces are removed:
                                                // slot 1-2 is stored as 12.
                                                destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                                xml.Add(destElement);
                                            }
                                            break;
                                        case CentralConnectionType.Outter:
                                            {
                                                //IP方式控制
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                                destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                                xml.Add(destElement);
                                            }
                                            break;
                                    }
                        
                                    // Options always carries a type, so CommandType is written
                                    // even if it was never set, and it reads back as the same
                                    // number.
                                    XElement idsElement = new XElement("Options");
                                    idsElement.SetAttributeValue("type", widgetInfo.CommandType);
                                    
                                    // Ids 1 and 2 are written for both DoubleState and TripleState
                                    // even when the commands are empty. A null Command is saved as
                                    // an empty code and reloads as an empty string, not null.
                                    XElement idsData = new XElement("Option");
                                    idsData.SetAttributeValue("id", 1);
                                    idsData.SetAttributeValue("code", RemoveSpace(widgetInfo.Command));
                                    idsElement.Add(idsData);

                                    XElement idsData2 = new XElement("Option");
                                    idsData2.SetAttributeValue("id", 2);
                                    idsData2.SetAttributeValue("code", RemoveSpace(widgetInfo.Command2));
                                    idsElement.Add(idsData2);
                                    // Only TripleState gets a third option, so Command3 on a
                                    // DoubleState widget is not saved. Command4 and Command5 are
                                    // not written here, although the loader reads ids 4 and 5.
                                    if (widgetInfo.EventType == CentralStateEventType.TripleState)
                                    {
                                        XElement idsData3 = new XElement("Option");
                                        idsData3.SetAttributeValue("id", 3);
                                        idsData3.SetAttributeValue("code", RemoveSpace(widgetInfo.Command3));
                                        idsElement.Add(idsData3);
                                    }
                        
                                    xml.Add(idsElement);
                                }
                                break;
                        }
                    }
                    break;
                case CentralWidgetType.ImageClick:
                    {
                        xml.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        xml.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                        xml.SetAttributeValue("backimage", widgetInfo.BackImage);
                        xml.SetAttributeValue("overimage", widgetInfo.OverImage);
                        xml.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // clicktype is written as the member name. None again writes no device or
                        // options, matching the loader.
                        xml.SetAttributeValue("clicktype", widgetInfo.ClickType.ToString());
                        switch (widgetInfo.ClickType)
                        {
                            case CentralClickEventType.None:
                                break;
                            case CentralClickEventType.Single:
                            case CentralClickEventType.Double:
                                {
                                    xml.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                                    switch (widgetInfo.ConnectionType)
                                    {
                                        case CentralConnectionType.Inner:
                                            {
                                                //插槽方式控制
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                                xml.Add(destElement);
                                            }
                                            break;
                                        case CentralConnectionType.Outter:
                                            {
                                                //IP方式控制
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                                destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                                xml.Add(destElement);
                                            }
                                            break;
                                    }

                                    XElement idsElement = new XElement("Options");
                                    idsElement.SetAttributeValue("type", widgetInfo.CommandType);

                                    XElement idsData = new XElement("Option");
                                    idsData.SetAttributeValue("id", 1);
                                    idsData.SetAttributeValue("code", RemoveSpace(widgetInfo.Command));
                                    idsElement.Add(idsData);

                                    // A Single click saves only option 1, so Command2 survives a
                                    // save and reload only for Double.
                                    if (widgetInfo.ClickType == CentralClickEventType.Double)
                                    {
                                        XElement idsData2 = new XElement("Option");
                                        idsData2.SetAttributeValue("id", 2);
                                        idsData2.SetAttributeValue("code", RemoveSpace(widgetInfo.Command2));
                                        idsElement.Add(idsData2);
                                    }

                                    xml.Add(idsElement);
                                }
                                break;
                        }
                    }
                    break;
                case CentralWidgetType.Border:
                    {
                        xml.SetAttributeValue("backcolor", widgetInfo.BackColor);
                        xml.SetAttributeValue("radius", widgetInfo.CornerRadius);
                    }
                    break;
                // Unlike the image types, a slider writes devicetype, Destination and Options
                // unconditionally, matching the loader, which reads them for every slider.
                case CentralWidgetType.Slider:
                    {
                        xml.SetAttributeValue("backimage", widgetInfo.BackImage);
                        xml.SetAttributeValue("overimage", widgetInfo.OverImage);
                        xml.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        xml.SetAttributeValue("styleid", widgetInfo.StyleID);
                        xml.SetAttributeValue("minvalue", widgetInfo.MinValue);
                        xml.SetAttributeValue("maxvalue", widgetInfo.MaxValue);

                        xml.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                        switch (widgetInfo.ConnectionType)
                        {
                            case CentralConnectionType.Inner:
                                {
                                    //插槽方式控制
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                    xml.Add(destElement);
                                }
                                break;
                            case CentralConnectionType.Outter:
                                {
                                    //IP方式控制
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                    destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                    xml.Add(destElement);
                                }
                                break;
                        }
                        
                        XElement idsElement = new XElement("Options");
                        idsElement.SetAttributeValue("type", widgetInfo.CommandType);

                        // Slider commands go into one Option with id 1, as prefix and suffix
                        // attributes. They skip RemoveSpace, so dashes and spaces are kept. An
                        // empty or null value omits the attribute, which leaves the field at its
                        // initial value on reload rather than setting an empty string.
                        XElement idsData = new XElement("Option");
                        idsData.SetAttributeValue("id", 1);
                        if (!string.IsNullOrEmpty(widgetInfo.Command))
                        {
                            idsData.SetAttributeValue("prefix", widgetInfo.Command);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command3))
                        {
                            idsData.SetAttributeValue("suffix", widgetInfo.Command3);
                        }
                        idsElement.Add(idsData);

                        xml.Add(idsElement);
                    }
                    break;
                case CentralWidgetType.Marix:
                    {

                        xml.SetAttributeValue("backimage", widgetInfo.BackImage);
                        xml.SetAttributeValue("overimage", widgetInfo.OverImage);
                        xml.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // For a matrix, MinValue and MaxValue hold the input and output counts,
                        // written under the incount and outcount names that the loader maps back
                        // to the same fields.
                        xml.SetAttributeValue("incount", widgetInfo.MinValue);
                        xml.SetAttributeValue("outcount", widgetInfo.MaxValue);
                        xml.SetAttributeValue("styleid", widgetInfo.StyleID);
                        
                        // A null list writes no Inputs element, while an empty list writes an
                        // empty one. Both reload as an empty list, because the loader always
                        // creates a new list.
                        if (widgetInfo.InputList != null)
                        {
                            XElement inputsElement = new XElement("Inputs");

                            foreach (var inputData in widgetInfo.InputList)
                            {
                                XElement inputItem = new XElement("input");
                                inputItem.SetAttributeValue("id", inputData.ID);
                                inputItem.SetAttributeValue("name", inputData.Name);
                                inputsElement.Add(inputItem);
                            }

                            xml.Add(inputsElement);
                        }

                        // Outputs follow the same rule: a null list is left out and an empty list
                        // writes an empty Outputs element.
                        if (widgetInfo.OutputList != null)
                        {
                            XElement outputsElement = new XElement("Outputs");

                            foreach (var outputData in widgetInfo.OutputList)
                            {
                                XElement outputItem = new XElement("output");
                                outputItem.SetAttributeValue("id", outputData.ID);
                                outputItem.SetAttributeValue("name", outputData.Name);
                                outputsElement.Add(outputItem);
                            }

                            xml.Add(outputsElement);
                        }

                        xml.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                        switch (widgetInfo.ConnectionType)
                        {
                            case CentralConnectionType.Inner:
                                {
                                    //插槽方式控制
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                    xml.Add(destElement);
                                }
                                break;
                            case CentralConnectionType.Outter:
                                {
                                    //IP方式控制
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                    destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                    xml.Add(destElement);
                                }
                                break;
                        }

                        XElement idsElement = new XElement("Options");
                        idsElement.SetAttributeValue("type", widgetInfo.CommandType);

                        // This is the slider's single-option layout with one addition: infix
                        // carries Command2. Each attribute is written only when its value is
                        // non-empty, and none passes through RemoveSpace.
                        XElement idsData = new XElement("Option");
                        idsData.SetAttributeValue("id", 1);
                        if (!string.IsNullOrEmpty(widgetInfo.Command))
                        {
                            idsData.SetAttributeValue("prefix", widgetInfo.Command);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command2))
                        {
                            idsData.SetAttributeValue("infix", widgetInfo.Command2);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command3))
                        {
                            idsData.SetAttributeValue("suffix", widgetInfo.Command3);
                        }
                        idsElement.Add(idsData);

                        xml.Add(idsElement);
                    }
                    break;
            }

            // The element is not yet attached to any parent. SaveToFile adds it under its
            // PanelList.
            return xml;
        }

        /// <summary>
        /// 移除字符串中所有空格
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static string RemoveSpace(string cmd)
        {
            // Null and empty both give an empty string, so an attribute fed by this method is
            // always written, possibly with an empty value, and is never removed.
            if (string.IsNullOrEmpty(cmd))
            {
                return string.Empty;
            }

            // Dashes are removed first, then the ends are trimmed, then inner spaces are removed.
            // For "  1A-2B 3C " the result is "1A2B3C". Trim strips any whitespace at the ends,
            // but inside the string only the plain space character is removed, so an inner tab
            // stays.
            string res = cmd.Replace("-", "").Trim();
            // A value made only of dashes and whitespace is already empty after trimming and is
            // returned as is.
            if (!string.IsNullOrEmpty(res))
            {
                res = res.Replace(" ", "");
            }
            return res;
        }
    }
}
