/*
 * Loads and saves the central client UI layout as an XML file named client_central.xml inside a
 * given folder. The file holds groups of panels (PanelList elements), each with positioned widgets
 * (Panel elements). GetUIPageItemListConfigFile parses the file into PanelListInfo objects with
 * nested CentralWidgetInfo items. It reads a different attribute set per widget type and, for
 * interactive widgets, a connection target and command options. SaveToFile does the reverse: it
 * builds a Message root with one PanelList element per group and hands each widget to GetXElement,
 * which picks attributes by the same type switches and normalizes destination and command codes
 * through RemoveSpace. Saving writes fewer options than loading accepts, so a file that is loaded
 * and saved again can lose commands the writer does not emit for that widget's event type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;

namespace Valtano.Frameworks.CentralConfigurationManager.Controls
{
    /// <summary>
    /// Both entry points build the file path the same way, folder plus a backslash plus
    /// client_central.xml. The folder given to SaveToFile is therefore the one to pass to
    /// GetUIPageItemListConfigFile to read the result back.
    /// </summary>
    public static class CentralConfigService
    {
        /// <summary>
        /// Shared logger created once from the declaring type found through reflection, which here
        /// resolves to CentralConfigService. Both public entry points log exception messages to it,
        /// and the loader also logs duplicate group ids as errors.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns one PanelListInfo per distinct PanelList id, in file order, each with its
        /// widgets in document order. A missing file gives an empty list. Any parsing or conversion
        /// failure, such as malformed XML, a missing required attribute or an unknown enum name, is
        /// logged and rethrown, so the caller gets either the complete list or an exception, never
        /// a partial list.
        /// </summary>
        public static List<PanelListInfo> GetUIPageItemListConfigFile(string folderPath)
        {
            List<PanelListInfo> uiPageItemList = new List<PanelListInfo>();

            try
            {
                // The folder is created even though this method only reads, so after a successful
                // call the folder exists whether or not a configuration file was found. A folder
                // that cannot be created throws into the catch below.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                // The path is joined with a literal backslash rather than Path.Combine. For a
                // folderPath of C:\cfg it becomes C:\cfg\client_central.xml, the same path
                // SaveToFile writes to.
                string path = string.Format("{0}\\client_central.xml", folderPath);
                // A missing file is not treated as an error: the caller receives the empty list
                // created above and can treat it as a layout with no groups.
                if (!File.Exists(path))
                {
                    return uiPageItemList;
                }

                // The file is read as text before any XML parsing, so its first line can be
                // inspected on its own. StreamReader decodes with its default UTF-8 unless a byte
                // order mark names another encoding.
                StreamReader sr = new StreamReader(path);
                string xmlHead = sr.ReadLine();
                string content = sr.ReadToEnd();
                sr.Close();
                // When the first line contains an XML declaration, that whole line is dropped,
                // together with anything else written on it, and only the rest is parsed.
                // Otherwise the line is put back in front of the content, without the line break
                // ReadLine removed. An empty file makes ReadLine return null, so Contains throws
                // and the catch block logs and rethrows.
                if (!xmlHead.Contains("<?xml"))
                {
                    content = xmlHead + content;
                }

                // Parsing runs over the in-memory string, so the file handle is already closed
                // before any XML is processed and a parse error cannot leave the file open.
                TextReader reader = new StringReader(content);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // Ignore skips a DOCTYPE instead of throwing, and the null resolver means no
                // external DTD or entity is fetched while loading.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                XDocument xDocument;
                using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                {
                    xDocument = XDocument.Load(xmlReader);
                }
                reader.Close();

                // Only direct PanelList children of the root are read. The root's own name is not
                // checked, so any root element works, and other child elements are ignored.
                XElement xRoot = xDocument.Root;
                if (xRoot != null)
                {
                    // Each PanelList becomes one group in document order, unless its id repeats
                    // one already accepted.
                    var panelListItems = from panelListDatas in xRoot.Elements("PanelList")
                        select panelListDatas;
                    foreach (var panelListItem in panelListItems)
                    {
                        // id is required, since casting a missing attribute to int throws and
                        // aborts the whole load. name may be absent, and then it stays null.
                        int plID = (int)panelListItem.Attribute("id");
                        string plName = (string)panelListItem.Attribute("name");
                        bool isRepeat = false;
                        // Linear search over the groups accepted so far. With a duplicate id the
                        // first group in the file wins, and each later one is logged and skipped
                        // entirely, widgets included. Example: group ids 1, 2, 1 yield two groups,
                        // and the third element is dropped.
                        foreach (PanelListInfo plInfo in uiPageItemList)
                        {
                            if (plInfo.ID == plID)
                            {
                                logger.Error("文档格式错误，具有两个相同ID的控件组！！");
                                isRepeat = true;
                                break;
                            }
                        }
                        if (isRepeat)
                        {
                            continue;
                        }
                        PanelListInfo uiPageItem = new PanelListInfo();
                        uiPageItem.ID = plID;
                        uiPageItem.Name = plName;
                        // The four image paths are optional. A missing attribute leaves the
                        // property null, and SaveToFile then omits it, because SetAttributeValue
                        // writes no attribute for a null value.
                        uiPageItem.NormalImagePath = (string)panelListItem.Attribute("backimage");
                        uiPageItem.OverImagePath = (string)panelListItem.Attribute("overimage");
                        uiPageItem.SelectedImagePath = (string)panelListItem.Attribute("selectimage");
                        uiPageItem.ContentBackPath = (string)panelListItem.Attribute("contentback");
                        // showheader is required and is converted with XmlConvert boolean rules,
                        // so values such as true, false, 1 or 0 work, while a missing attribute or
                        // other text throws.
                        uiPageItem.IsShowHeader = (bool)panelListItem.Attribute("showheader");

                        // Widgets are added through the list reference ItemList returns, so they
                        // end up inside uiPageItem without assigning the property back.
                        List<CentralWidgetInfo> widgetItemList = uiPageItem.ItemList;
                        // Every Panel child becomes one widget in document order. Widget ids are
                        // not checked for duplicates, unlike group ids.
                        var widgetItems = from panelDatas in panelListItem.Elements("Panel")
                                          select panelDatas;
                        foreach (var widgetItem in widgetItems)
                        {
                            // A fresh CentralWidgetInfo per Panel element, so fields not read for
                            // its type keep their default values.
                            CentralWidgetInfo panelItem = new CentralWidgetInfo();

                            // Each widget records the id of its enclosing group, taken from the
                            // PanelList element. GetXElement does not write it, because loading
                            // rebuilds it from the nesting.
                            panelItem.PanelID = plID;
                            // The common attributes id, posx, posy, width and height are required
                            // for every widget type, since each is cast to int.
                            panelItem.ID = (int)widgetItem.Attribute("id");
                            panelItem.Name = (string)widgetItem.Attribute("name");
                            panelItem.PositionX = (int)widgetItem.Attribute("posx");
                            panelItem.PositionY = (int)widgetItem.Attribute("posy");
                            panelItem.WidthSize = (int)widgetItem.Attribute("width");
                            panelItem.HeightSize = (int)widgetItem.Attribute("height");
                            // type must be present and name a CentralWidgetType member. Enum.Parse
                            // here is case-sensitive and throws on a null or unknown name, which
                            // ends the load. GetXElement writes this attribute with ToString, so
                            // saved files parse back to the same member.
                            string widgetType = (string)widgetItem.Attribute("type");
                            panelItem.WidgetType = (CentralWidgetType)Enum.Parse(typeof(CentralWidgetType), widgetType);

                            // Only the type-specific attributes listed in each case are read. A
                            // parsed type without a case here keeps just the common fields.
                            switch (panelItem.WidgetType)
                            {
                                case CentralWidgetType.Text:
                                    {
                                        // For Text widgets, fontsize is required as an int, while
                                        // forecolor is optional and may stay null.
                                        panelItem.FontSize = (int)widgetItem.Attribute("fontsize");
                                        panelItem.ForeColor = (string)widgetItem.Attribute("forecolor");
                                    }
                                    break;
                                case CentralWidgetType.ImageState:
                                    {
                                        panelItem.FontSize = (int)widgetItem.Attribute("fontsize");
                                        panelItem.ForeColor = (string)widgetItem.Attribute("forecolor");
                                        panelItem.BackImage = (string)widgetItem.Attribute("backimage");
                                        panelItem.OverImage = (string)widgetItem.Attribute("overimage");
                                        panelItem.ClickImage = (string)widgetItem.Attribute("clickimage");
                                        // statetype must name a CentralStateEventType member and
                                        // decides how much more is read. None reads no connection
                                        // or options, so any Destination or Options elements under
                                        // such a widget are ignored.
                                        string stateType = (string)widgetItem.Attribute("statetype");
                                        panelItem.EventType = (CentralStateEventType)Enum.Parse(typeof(CentralStateEventType), stateType);

                                        switch (panelItem.EventType)
                                        {
                                            case CentralStateEventType.None:
                                                break;
                                            case CentralStateEventType.DoubleState:
                                            case CentralStateEventType.TripleState:
                                                {
                                                    // devicetype is read only for DoubleState and
                                                    // TripleState, and it must name a
                                                    // CentralConnectionType member.
                                                    string deviceType = (string)widgetItem.Attribute("devicetype");
                                                    panelItem.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                    switch (panelItem.ConnectionType)
                                                    {
                                                        // Inner targets keep a slot, and Outter targets keep
                                                        // a host and port. The Destination element is
                                                        // optional, and when it is absent these properties
                                                        // are left unset. A connection type without a case
                                                        // here reads no destination at all.
                                                        case CentralConnectionType.Inner:
                                                            {
                                                                XElement destElement = widgetItem.Element("Destination");
                                                                if (destElement != null)
                                                                {
                                                                    panelItem.Slot = (string)destElement.Attribute("slot");
                                                                }
                                                            }
                                                            break;
                                                        case CentralConnectionType.Outter:
                                                            {
                                                                XElement destElement = widgetItem.Element("Destination");
                                                                if (destElement != null)
                                                                {
                                                                    panelItem.Host = (string)destElement.Attribute("host");
                                                                    panelItem.Port = (string)destElement.Attribute("port");
                                                                }
                                                            }
                                                            break;
                                                    }

                                                    // Options is optional. When present, its type
                                                    // attribute, if any, becomes CommandType, and each
                                                    // Option child fills one of the numbered command
                                                    // properties.
                                                    XElement optionsItem = widgetItem.Element("Options");
                                                    if (optionsItem != null)
                                                    {
                                                        // The attribute is checked for null before the cast,
                                                        // because casting a missing attribute to int would
                                                        // throw. A missing type therefore leaves CommandType
                                                        // at its default instead of failing the load.
                                                        XAttribute typeAttribute = optionsItem.Attribute("type");
                                                        if (typeAttribute != null)
                                                        {
                                                            panelItem.CommandType = (int)typeAttribute;
                                                        }
                                                        var options = from optionDatas in optionsItem.Elements("Option")
                                                                      select optionDatas;
                                                        foreach (var optionItem in options)
                                                        {
                                                            // Each Option needs an int id. code may be missing,
                                                            // and then null is stored. Codes are stored exactly
                                                            // as written, without the RemoveSpace normalization
                                                            // applied on save.
                                                            int optionID = (int)optionItem.Attribute("id");
                                                            string optionCmd = (string)optionItem.Attribute("code");

                                                            // id picks the target property: 1 goes to Command, 2
                                                            // to Command2, and so on up to 5 for Command5. Ids
                                                            // outside 1 to 5 are ignored, and a repeated id
                                                            // overwrites the earlier one. Example: options with
                                                            // ids 2, 7, 2 and codes a, b, c leave Command2 as c
                                                            // and set nothing else.
                                                            switch (optionID)
                                                            {
                                                                case 1:
                                                                    {
                                                                        panelItem.Command = optionCmd;
                                                                    }
                                                                    break;
                                                                case 2:
                                                                    {
                                                                        panelItem.Command2 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 3:
                                                                    {
                                                                        panelItem.Command3 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 4:
                                                                    {
                                                                        panelItem.Command4 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 5:
                                                                    {
                                                                        panelItem.Command5 = optionCmd;
                                                                    }
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // ImageClick reads the same attributes, connection branch and
                                // option handling as ImageState, but uses clicktype in place of
                                // statetype.
                                case CentralWidgetType.ImageClick:
                                    {
                                        panelItem.FontSize = (int)widgetItem.Attribute("fontsize");
                                        panelItem.ForeColor = (string)widgetItem.Attribute("forecolor");
                                        panelItem.BackImage = (string)widgetItem.Attribute("backimage");
                                        panelItem.OverImage = (string)widgetItem.Attribute("overimage");
                                        panelItem.ClickImage = (string)widgetItem.Attribute("clickimage");
                                        // clicktype must name a CentralClickEventType member. None
                                        // skips the connection and the options, while Single and
                                        // Double read both.
                                        string clicktype = (string)widgetItem.Attribute("clicktype");
                                        panelItem.ClickType = (CentralClickEventType)Enum.Parse(typeof(CentralClickEventType), clicktype);

                                        switch (panelItem.ClickType)
                                        {
                                            case CentralClickEventType.None:
                                                break;
                                            case CentralClickEventType.Single:
                                            case CentralClickEventType.Double:
                                                {
                                                    // As with state widgets, devicetype is required only
                                                    // once an event type other than None has been
                                                    // chosen.
                                                    string deviceType = (string)widgetItem.Attribute("devicetype");
                                                    panelItem.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                                    switch (panelItem.ConnectionType)
                                                    {
                                                        case CentralConnectionType.Inner:
                                                            {
                                                                XElement destElement = widgetItem.Element("Destination");
                                                                if (destElement != null)
                                                                {
                                                                    panelItem.Slot = (string)destElement.Attribute("slot");
                                                                }
                                                            }
                                                            break;
                                                        case CentralConnectionType.Outter:
                                                            {
                                                                XElement destElement = widgetItem.Element("Destination");
                                                                if (destElement != null)
                                                                {
                                                                    panelItem.Host = (string)destElement.Attribute("host");
                                                                    panelItem.Port = (string)destElement.Attribute("port");
                                                                }
                                                            }
                                                            break;
                                                    }

                                                    // Same option handling as the state widget: up to
                                                    // five numbered commands, and CommandType only when
                                                    // the type attribute exists.
                                                    XElement optionsItem = widgetItem.Element("Options");
                                                    if (optionsItem != null)
                                                    {
                                                        XAttribute typeAttribute = optionsItem.Attribute("type");
                                                        if (typeAttribute != null)
                                                        {
                                                            panelItem.CommandType = (int)typeAttribute;
                                                        }
                                                        var options = from optionDatas in optionsItem.Elements("Option")
                                                                      select optionDatas;
                                                        foreach (var optionItem in options)
                                                        {
                                                            int optionID = (int)optionItem.Attribute("id");
                                                            string optionCmd = (string)optionItem.Attribute("code");

                                                            switch (optionID)
                                                            {
                                                                case 1:
                                                                    {
                                                                        panelItem.Command = optionCmd;
                                                                    }
                                                                    break;
                                                                case 2:
                                                                    {
                                                                        panelItem.Command2 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 3:
                                                                    {
                                                                        panelItem.Command3 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 4:
                                                                    {
                                                                        panelItem.Command4 = optionCmd;
                                                                    }
                                                                    break;
                                                                case 5:
                                                                    {
                                                                        panelItem.Command5 = optionCmd;
                                                                    }
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // Border keeps its colour and radius as raw optional strings, and
                                // reads no connection or options.
                                case CentralWidgetType.Border:
                                    {
                                        panelItem.BackColor = (string)widgetItem.Attribute("backcolor");
                                        panelItem.CornerRadius = (string)widgetItem.Attribute("radius");
                                    }
                                    break;
                                // Slider requires styleid, minvalue, maxvalue and devicetype.
                                // Unlike the click and state widgets, it always reads a
                                // connection, with no event type deciding whether one exists.
                                case CentralWidgetType.Slider:
                                    {
                                        panelItem.StyleID = (int)widgetItem.Attribute("styleid");
                                        panelItem.BackImage = (string)widgetItem.Attribute("backimage");
                                        panelItem.OverImage = (string)widgetItem.Attribute("overimage");
                                        panelItem.ClickImage = (string)widgetItem.Attribute("clickimage");
                                        panelItem.MinValue = (int)widgetItem.Attribute("minvalue");
                                        panelItem.MaxValue = (int)widgetItem.Attribute("maxvalue");

                                        // An unknown or missing devicetype makes Enum.Parse throw,
                                        // so every slider in the file must name its connection
                                        // type.
                                        string deviceType = (string)widgetItem.Attribute("devicetype");
                                        panelItem.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                        switch (panelItem.ConnectionType)
                                        {
                                            case CentralConnectionType.Inner:
                                                {
                                                    XElement destElement = widgetItem.Element("Destination");
                                                    if (destElement != null)
                                                    {
                                                        panelItem.Slot = (string)destElement.Attribute("slot");
                                                    }
                                                }
                                                break;
                                            case CentralConnectionType.Outter:
                                                {
                                                    XElement destElement = widgetItem.Element("Destination");
                                                    if (destElement != null)
                                                    {
                                                        panelItem.Host = (string)destElement.Attribute("host");
                                                        panelItem.Port = (string)destElement.Attribute("port");
                                                    }
                                                }
                                                break;
                                        }

                                        // Slider commands are not numbered. Each Option gives a
                                        // prefix to Command and a suffix to Command3, and Command2
                                        // is never set for a slider.
                                        XElement optionsItem = widgetItem.Element("Options");
                                        if (optionsItem != null)
                                        {
                                            XAttribute typeAttribute = optionsItem.Attribute("type");
                                            if (typeAttribute != null)
                                            {
                                                panelItem.CommandType = (int)typeAttribute;
                                            }

                                            var options = from optionDatas in optionsItem.Elements("Option")
                                                          select optionDatas;
                                            // Each Option's id must be an int, since the cast
                                            // throws otherwise, but the target property is chosen
                                            // by attribute name, not by id.
                                            foreach (var optionItem in options)
                                            {
                                                int optionID = (int)optionItem.Attribute("id");

                                                // With several Option elements, a later prefix or
                                                // suffix overwrites an earlier one. An Option
                                                // lacking the attribute leaves the property as it
                                                // was.
                                                XAttribute cmdLeftAttr = optionItem.Attribute("prefix");
                                                if (cmdLeftAttr != null)
                                                {
                                                    panelItem.Command = (string)cmdLeftAttr;
                                                }

                                                XAttribute cmdRightAttr = optionItem.Attribute("suffix");
                                                if (cmdRightAttr != null)
                                                {
                                                    panelItem.Command3 = (string)cmdRightAttr;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                // The enum member is spelled Marix, so matrix widgets must carry
                                // type Marix in the file.
                                case CentralWidgetType.Marix:
                                    {
                                        panelItem.StyleID = (int)widgetItem.Attribute("styleid");
                                        panelItem.BackImage = (string)widgetItem.Attribute("backimage");
                                        panelItem.OverImage = (string)widgetItem.Attribute("overimage");
                                        panelItem.ClickImage = (string)widgetItem.Attribute("clickimage");
                                        // Matrix widgets reuse MinValue and MaxValue to hold the
                                        // input and output counts, read from the required incount
                                        // and outcount ints. The counts are not compared with the
                                        // number of ports listed below.
                                        panelItem.MinValue = (int)widgetItem.Attribute("incount");
                                        panelItem.MaxValue = (int)widgetItem.Attribute("outcount");
                                        // Both port lists are replaced with new lists, so a loaded
                                        // matrix always has non-null InputList and OutputList,
                                        // even when Inputs or Outputs is missing from the file.
                                        panelItem.InputList = new List<CentralMatrixPortItem>();
                                        XElement inputsItem = widgetItem.Element("Inputs");
                                        if (inputsItem != null)
                                        {
                                            // Element names are lowercase input and output,
                                            // matching what GetXElement writes. Each port needs an
                                            // int id and may omit its name.
                                            var options = from inputDatas in inputsItem.Elements("input")
                                                          select inputDatas;
                                            foreach (var optionItem in options)
                                            {
                                                CentralMatrixPortItem inputInfo = new CentralMatrixPortItem();
                                                inputInfo.ID = (int)optionItem.Attribute("id");
                                                inputInfo.Name = (string)optionItem.Attribute("name");
                                                panelItem.InputList.Add(inputInfo);
                                            }
                                        }

                                        panelItem.OutputList = new List<CentralMatrixPortItem>();
                                        XElement outputsItem = widgetItem.Element("Outputs");
                                        if (outputsItem != null)
                                        {
                                            // Outputs are read exactly like inputs, into separate
                                            // CentralMatrixPortItem objects added to OutputList.
                                            var options = from outputDatas in outputsItem.Elements("output")
                                                          select outputDatas;
                                            foreach (var optionItem in options)
                                            {
                                                CentralMatrixPortItem inputInfo = new CentralMatrixPortItem();
                                                inputInfo.ID = (int)optionItem.Attribute("id");
                                                inputInfo.Name = (string)optionItem.Attribute("name");
                                                panelItem.OutputList.Add(inputInfo);
                                            }
                                        }

                                        // The matrix reads its connection after the ports. Element
                                        // order in the file does not matter, because each child is
                                        // looked up by name.
                                        string deviceType = (string)widgetItem.Attribute("devicetype");
                                        panelItem.ConnectionType = (CentralConnectionType)Enum.Parse(typeof(CentralConnectionType), deviceType);
                                        switch (panelItem.ConnectionType)
                                        {
                                            case CentralConnectionType.Inner:
                                                {
                                                    XElement destElement = widgetItem.Element("Destination");
                                                    if (destElement != null)
                                                    {
                                                        panelItem.Slot = (string)destElement.Attribute("slot");
                                                    }
                                                }
                                                break;
                                            case CentralConnectionType.Outter:
                                                {
                                                    XElement destElement = widgetItem.Element("Destination");
                                                    if (destElement != null)
                                                    {
                                                        panelItem.Host = (string)destElement.Attribute("host");
                                                        panelItem.Port = (string)destElement.Attribute("port");
                                                    }
                                                }
                                                break;
                                        }

                                        // Matrix options are read like the slider's, with an added
                                        // infix that goes into Command2, between the prefix in
                                        // Command and the suffix in Command3.
                                        XElement optionsItem2 = widgetItem.Element("Options");
                                        if (optionsItem2 != null)
                                        {
                                            XAttribute typeAttribute = optionsItem2.Attribute("type");
                                            if (typeAttribute != null)
                                            {
                                                panelItem.CommandType = (int)typeAttribute;
                                            }

                                            var options2 = from optionDatas in optionsItem2.Elements("Option")
                                                           select optionDatas;
                                            foreach (var optionItem in options2)
                                            {
                                                // As for sliders, id only has to convert to int, and
                                                // the target property follows the attribute name.
                                                int optionID = (int)optionItem.Attribute("id");

                                                XAttribute cmdLeftAttr = optionItem.Attribute("prefix");
                                                if (cmdLeftAttr != null)
                                                {
                                                    panelItem.Command = (string)cmdLeftAttr;
                                                }

                                                XAttribute cmdCenterAttr = optionItem.Attribute("infix");
                                                if (cmdCenterAttr != null)
                                                {
                                                    panelItem.Command2 = (string)cmdCenterAttr;
                                                }

                                                XAttribute cmdRightAttr = optionItem.Attribute("suffix");
                                                if (cmdRightAttr != null)
                                                {
                                                    panelItem.Command3 = (string)cmdRightAttr;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }

                            // The widget is added only after its type-specific fields are filled.
                            // Any failure before this throws out of the method, so no half-read
                            // widget is ever returned.
                            widgetItemList.Add(panelItem);
                        }
                        // The group is appended after all of its widgets have parsed, and from
                        // then on its id is what the duplicate check compares later groups
                        // against.
                        uiPageItemList.Add(uiPageItem);
                    }
                }

                // Reached only when every group and widget parsed; an empty root gives an empty
                // list here too.
                return uiPageItemList;
            }
            catch (Exception ex)
            {
                // Only the message text is logged, and the exception is thrown again, so the
                // caller still has to handle the failure.
                logger.Error(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Writes the whole list to client_central.xml in destinationFolder, replacing any existing
        /// file. Groups and widgets appear in list order. A null list or a null ItemList throws
        /// inside the loop, and that exception is logged and rethrown.
        /// </summary>
        public static void SaveToFile(List<PanelListInfo> list, string destinationFolder)
        {
            try
            {
                // The folder is created first, so the write below does not fail because the
                // directory is missing.
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                // Despite its name, this variable is the whole XDocument, which gets a declaration
                // and a single root.
                var xElement = new XDocument();

                //创建XML声明节点
                XDeclaration declaration = new XDeclaration("1.0", "UTF-8", "yes");
                // GetUIPageItemListConfigFile drops a first line that holds a declaration, so the
                // values set here do not affect loading by this class.
                xElement.Declaration = declaration;
                //创建根节点
                XElement rootXme = new XElement("Message");
                // The root is named Message. The loader never checks this name and reads only its
                // PanelList children.
                xElement.Add(rootXme);

                // Group ids are written as given, with no duplicate check. If two groups share an
                // id, the loader later keeps only the first.
                foreach (var panelList in list)
                {
                    XElement plListXme = new XElement("PanelList");
                    plListXme.SetAttributeValue("id", panelList.ID);
                    plListXme.SetAttributeValue("name", panelList.Name);
                    plListXme.SetAttributeValue("backimage", panelList.NormalImagePath);
                    plListXme.SetAttributeValue("overimage", panelList.OverImagePath);
                    plListXme.SetAttributeValue("selectimage", panelList.SelectedImagePath);
                    plListXme.SetAttributeValue("contentback", panelList.ContentBackPath);
                    // The bool is written as lowercase true or false, which the loader's bool
                    // conversion reads back.
                    plListXme.SetAttributeValue("showheader", panelList.IsShowHeader);
                    rootXme.Add(plListXme);

                    // Each widget element comes from GetXElement. A widget's PanelID is not
                    // written, because the loader rebuilds it from the enclosing PanelList.
                    foreach (CentralWidgetInfo widget in panelList.ItemList)
                    {
                        XElement panelXme = GetXElement(widget);
                        plListXme.Add(panelXme);
                    }
                }

                // The document is rendered to a string in memory first and written to disk in one
                // step, so a failure during rendering leaves any existing file untouched.
                StringBuilder xmlBuilder = new StringBuilder();
                //保存到xml文件
                TextWriter xmlFile = new StringWriter(xmlBuilder);
                // Saving into a StringWriter produces the complete XML text, declaration included,
                // in xmlBuilder.
                xElement.Save(xmlFile);
                //把XML保存为物理文件  
                StreamWriter sw = new StreamWriter(string.Format("{0}\\client_central.xml", destinationFolder), false);
                // The StreamWriter is opened with append set to false, which truncates an existing
                // file. The text is written with StreamWriter's default UTF-8 encoding.
                sw.Write(xmlBuilder.ToString());
                sw.Flush();
                sw.Close();

            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Builds one Panel element from a widget. The common attributes are always written, and
        /// the rest depends on WidgetType and, for ImageState and ImageClick, on the event type,
        /// following the same case structure the loader reads. Null string properties produce no
        /// attribute, since SetAttributeValue adds nothing for a null value.
        /// </summary>
        public static XElement GetXElement(CentralWidgetInfo widgetInfo)
        {
            XElement panelXme = new XElement("Panel");
            panelXme.SetAttributeValue("id", widgetInfo.ID);
            panelXme.SetAttributeValue("name", widgetInfo.Name);
            panelXme.SetAttributeValue("posx", widgetInfo.PositionX);
            panelXme.SetAttributeValue("posy", widgetInfo.PositionY);
            panelXme.SetAttributeValue("width", widgetInfo.WidthSize);
            panelXme.SetAttributeValue("height", widgetInfo.HeightSize);
            // Enums are written with ToString, so the loader's Enum.Parse reads the same member
            // back. A value with no named member would be written as its number, which Enum.Parse
            // also accepts.
            panelXme.SetAttributeValue("type", widgetInfo.WidgetType.ToString());

            // A WidgetType without a case here yields an element with only the common attributes.
            switch (widgetInfo.WidgetType)
            {
                case CentralWidgetType.Text:
                    {
                        panelXme.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        panelXme.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                    }
                    break;
                case CentralWidgetType.ImageState:
                    {
                        panelXme.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        panelXme.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                        panelXme.SetAttributeValue("backimage", widgetInfo.BackImage);
                        panelXme.SetAttributeValue("overimage", widgetInfo.OverImage);
                        panelXme.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // statetype is written for every ImageState widget, but devicetype,
                        // Destination and Options only for DoubleState and TripleState, matching
                        // what the loader reads for each.
                        panelXme.SetAttributeValue("statetype", widgetInfo.EventType.ToString());
                        switch (widgetInfo.EventType)
                        {
                            case CentralStateEventType.None:
                                break;
                            case CentralStateEventType.DoubleState:
                            case CentralStateEventType.TripleState:
                                {
                                    // The connection type decides which Destination attributes
                                    // follow. A type without a case writes devicetype but no
                                    // Destination element.
                                    panelXme.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());

                                    switch (widgetInfo.ConnectionType)
                                    {
                                        case CentralConnectionType.Inner:
                                            {
                                                XElement destElement = new XElement("Destination");
                                                // Destination strings go through RemoveSpace, so a
                                                // slot of "0A - 0B" is saved as "0A0B". A null slot
                                                // becomes an empty attribute rather than being
                                                // omitted, because RemoveSpace returns an empty
                                                // string.
                                                destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                                panelXme.Add(destElement);
                                            }
                                            break;
                                        case CentralConnectionType.Outter:
                                            {
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                                destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                                panelXme.Add(destElement);
                                            }
                                            break;
                                    }

                                    // Options always carries the type attribute, even when
                                    // CommandType was never set. Option ids 1 and 2 are always
                                    // written, and Command4 and Command5 are never written, so
                                    // values the loader placed there are not saved.
                                    XElement optionsItem = new XElement("Options");
                                    optionsItem.SetAttributeValue("type", widgetInfo.CommandType);
                                    XElement option1Item = new XElement("Option");
                                    option1Item.SetAttributeValue("id", 1);
                                    option1Item.SetAttributeValue("code", RemoveSpace(widgetInfo.Command));
                                    optionsItem.Add(option1Item);
                                    XElement option2Item = new XElement("Option");
                                    option2Item.SetAttributeValue("id", 2);
                                    option2Item.SetAttributeValue("code", RemoveSpace(widgetInfo.Command2));
                                    optionsItem.Add(option2Item);
                                    // Id 3 is written only for TripleState. Example: a DoubleState
                                    // widget whose Command3 was set saves only ids 1 and 2, so
                                    // after reloading, Command3 is unset.
                                    if (widgetInfo.EventType == CentralStateEventType.TripleState)
                                    {
                                        XElement option3Item = new XElement("Option");
                                        option3Item.SetAttributeValue("id", 3);
                                        option3Item.SetAttributeValue("code", RemoveSpace(widgetInfo.Command3));
                                        optionsItem.Add(option3Item);
                                    }
                                    panelXme.Add(optionsItem);
                                }
                                break;
                        }
                    }
                    break;
                case CentralWidgetType.ImageClick:
                    {
                        panelXme.SetAttributeValue("fontsize", widgetInfo.FontSize);
                        panelXme.SetAttributeValue("forecolor", widgetInfo.ForeColor);
                        panelXme.SetAttributeValue("backimage", widgetInfo.BackImage);
                        panelXme.SetAttributeValue("overimage", widgetInfo.OverImage);
                        panelXme.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // As with statetype, clicktype is always written, and the connection and
                        // options follow only for Single and Double.
                        panelXme.SetAttributeValue("clicktype", widgetInfo.ClickType.ToString());
                        switch (widgetInfo.ClickType)
                        {
                            case CentralClickEventType.None:
                                break;
                            case CentralClickEventType.Single:
                            case CentralClickEventType.Double:
                                {
                                    panelXme.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                                    switch (widgetInfo.ConnectionType)
                                    {
                                        case CentralConnectionType.Inner:
                                            {
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                                panelXme.Add(destElement);
                                            }
                                            break;
                                        case CentralConnectionType.Outter:
                                            {
                                                XElement destElement = new XElement("Destination");
                                                destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                                destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                                panelXme.Add(destElement);
                                            }
                                            break;
                                    }

                                    // Click widgets save id 1 for both Single and Double, and id 2
                                    // only for Double. Command3 and higher are not saved for click
                                    // widgets.
                                    XElement optionsItem = new XElement("Options");
                                    optionsItem.SetAttributeValue("type", widgetInfo.CommandType);
                                    XElement option1Item = new XElement("Option");
                                    option1Item.SetAttributeValue("id", 1);
                                    option1Item.SetAttributeValue("code", RemoveSpace(widgetInfo.Command));
                                    optionsItem.Add(option1Item);
                                    // Example: a Single widget with both Command and Command2 set
                                    // saves only Command, so Command2 is unset after reloading.
                                    if (widgetInfo.ClickType == CentralClickEventType.Double)
                                    {
                                        XElement option2Item = new XElement("Option");
                                        option2Item.SetAttributeValue("id", 2);
                                        option2Item.SetAttributeValue("code", RemoveSpace(widgetInfo.Command2));
                                        optionsItem.Add(option2Item);
                                    }
                                    panelXme.Add(optionsItem);
                                }
                                break;
                        }
                    }
                    break;
                // Border saves only its colour and radius, with no connection or options,
                // mirroring the loader.
                case CentralWidgetType.Border:
                    {
                        panelXme.SetAttributeValue("backcolor", widgetInfo.BackColor);
                        panelXme.SetAttributeValue("radius", widgetInfo.CornerRadius);
                    }
                    break;
                case CentralWidgetType.Slider:
                    {
                        // Attribute order differs from the loader's reading order, which has no
                        // effect because attributes are looked up by name.
                        panelXme.SetAttributeValue("backimage", widgetInfo.BackImage);
                        panelXme.SetAttributeValue("overimage", widgetInfo.OverImage);
                        panelXme.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // styleid, minvalue, maxvalue and devicetype are written unconditionally,
                        // because the loader requires all four for a slider.
                        panelXme.SetAttributeValue("styleid", widgetInfo.StyleID);
                        panelXme.SetAttributeValue("minvalue", widgetInfo.MinValue);
                        panelXme.SetAttributeValue("maxvalue", widgetInfo.MaxValue);
                        panelXme.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                        switch (widgetInfo.ConnectionType)
                        {
                            case CentralConnectionType.Inner:
                                {
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                    panelXme.Add(destElement);
                                }
                                break;
                            case CentralConnectionType.Outter:
                                {
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                    destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                    panelXme.Add(destElement);
                                }
                                break;
                        }

                        // Slider options are a single Option with id 1, whose prefix and suffix
                        // carry Command and Command3.
                        XElement optionsItem = new XElement("Options");
                        optionsItem.SetAttributeValue("type", widgetInfo.CommandType);
                        XElement option1Item = new XElement("Option");
                        option1Item.SetAttributeValue("id", 1);
                        // An empty or null command omits its attribute, and the loader then leaves
                        // the property unset. Unlike Destination strings, these commands are not
                        // passed through RemoveSpace, so inner spaces and hyphens are kept.
                        if (!string.IsNullOrEmpty(widgetInfo.Command))
                        {
                            option1Item.SetAttributeValue("prefix", widgetInfo.Command);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command3))
                        {
                            option1Item.SetAttributeValue("suffix", widgetInfo.Command3);
                        }
                        optionsItem.Add(option1Item);
                        panelXme.Add(optionsItem);
                    }
                    break;
                // Matrix saves its port counts from MinValue and MaxValue under incount and
                // outcount, the reverse of the loader's mapping.
                case CentralWidgetType.Marix:
                    {
                        panelXme.SetAttributeValue("backimage", widgetInfo.BackImage);
                        panelXme.SetAttributeValue("overimage", widgetInfo.OverImage);
                        panelXme.SetAttributeValue("clickimage", widgetInfo.ClickImage);
                        // The counts are written as stored and are not derived from the sizes of
                        // InputList and OutputList.
                        panelXme.SetAttributeValue("incount", widgetInfo.MinValue);
                        panelXme.SetAttributeValue("outcount", widgetInfo.MaxValue);
                        panelXme.SetAttributeValue("styleid", widgetInfo.StyleID);

                        // A null port list writes no Inputs element, and an empty one writes an
                        // empty element. Both load back as an empty list.
                        if (widgetInfo.InputList != null)
                        {
                            XElement inputsItem = new XElement("Inputs");
                            foreach (CentralMatrixPortItem input in widgetInfo.InputList)
                            {
                                XElement optionItem = new XElement("input");
                                optionItem.SetAttributeValue("id", input.ID);
                                optionItem.SetAttributeValue("name", input.Name);
                                inputsItem.Add(optionItem);
                            }
                            panelXme.Add(inputsItem);
                        }

                        // Outputs follow the same rule as inputs, with lowercase output elements
                        // holding an id and a name.
                        if (widgetInfo.OutputList != null)
                        {
                            XElement outputsItem = new XElement("Outputs");
                            foreach (CentralMatrixPortItem output in widgetInfo.OutputList)
                            {
                                XElement optionItem = new XElement("output");
                                optionItem.SetAttributeValue("id", output.ID);
                                optionItem.SetAttributeValue("name", output.Name);
                                outputsItem.Add(optionItem);
                            }
                            panelXme.Add(outputsItem);
                        }

                        // devicetype is written after the port elements are added, but as an
                        // attribute it does not depend on element order.
                        panelXme.SetAttributeValue("devicetype", widgetInfo.ConnectionType.ToString());
                        switch (widgetInfo.ConnectionType)
                        {
                            case CentralConnectionType.Inner:
                                {
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("slot", RemoveSpace(widgetInfo.Slot));
                                    panelXme.Add(destElement);
                                }
                                break;
                            case CentralConnectionType.Outter:
                                {
                                    XElement destElement = new XElement("Destination");
                                    destElement.SetAttributeValue("host", RemoveSpace(widgetInfo.Host));
                                    destElement.SetAttributeValue("port", RemoveSpace(widgetInfo.Port));
                                    panelXme.Add(destElement);
                                }
                                break;
                        }

                        // Matrix options are one Option with id 1 holding prefix, infix and suffix
                        // from Command, Command2 and Command3. Each is written only when
                        // non-empty, and none goes through RemoveSpace.
                        XElement optionsItem2 = new XElement("Options");
                        optionsItem2.SetAttributeValue("type", widgetInfo.CommandType);
                        XElement option2Item = new XElement("Option");
                        option2Item.SetAttributeValue("id", 1);
                        if (!string.IsNullOrEmpty(widgetInfo.Command))
                        {
                            option2Item.SetAttributeValue("prefix", widgetInfo.Command);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command2))
                        {
                            option2Item.SetAttributeValue("infix", widgetInfo.Command2);
                        }
                        if (!string.IsNullOrEmpty(widgetInfo.Command3))
                        {
                            option2Item.SetAttributeValue("suffix", widgetInfo.Command3);
                        }
                        optionsItem2.Add(option2Item);
                        panelXme.Add(optionsItem2);
                    }
                    break;
            }
            return panelXme;
        }

        /// <summary>
        /// Normalizes destination and option codes for saving by removing every hyphen and every
        /// space character. Null or empty input returns an empty string, never null. Other
        /// whitespace, such as tabs, is removed only at the ends, by Trim.
        /// </summary>
        public static string RemoveSpace(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
            {
                return string.Empty;
            }
            
            // Hyphens are removed before trimming, so "- 12" becomes " 12" and then "12". Example:
            // " 0A-0B 0C " becomes " 0A0B 0C ", then "0A0B 0C", and finally "0A0B0C".
            string newCmd = cmd.Replace("-", "").Trim();
            // The check only skips the last Replace when trimming left nothing. For " - " the
            // result is the empty string.
            if (!string.IsNullOrEmpty(newCmd))
            {
                newCmd = newCmd.Replace(" ", "");
            }
            
            return newCmd;
        } 
    }
}
