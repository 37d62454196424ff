/*
 * Loads and saves the central-config UI layout, which is a list of panel groups, each holding
 * positioned widget items. The layout can come from a client.xml file in a given folder or from an
 * XML string, and can be written to client.xml or stored through SQLiteSystem under
 * ApplicationType.CentralConfigApp. Both XML readers use the same mapping: PanelList elements with
 * id and name, and Panel elements carrying layout and colour attributes plus optional Destination,
 * Protocol and Options children. The writer emits that same shape under a Message root, so its
 * output reads back. Connect opens a TCP link on the shared SystemNet, and Init and Clear forward
 * to CentralConfigData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Windows;

using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.Models.CentralConfig;

using EvdeVex.Connection;
using EvdeVex.Connection.SQLite;
using EvdeVex.Core.Datas;


namespace EvdeVex.Core.Services
{
    /// <summary>
    /// Central Config Business service
    /// </summary>
    public static class CentralConfigService
    {
        #region Private member variables

        /// <summary>
        /// private unique sequence number
        /// </summary>
        public static uint Sequence = 0;
        
        /// <summary>
        /// (get sequence use lock) sequence number
        /// </summary>
        public static object SequenceLocker = new object();

        private static Timer timer;

        /// <summary>
        /// Heart beat time span
        /// </summary>
        private static int HeartBeatTimeSpan = 30000;

        /// <summary>
        /// Card BIT Network System that communications with DAC devices
        /// </summary>
        private static CardBITNetworkSystem SystemNet = new CardBITNetworkSystem();
        /// <summary>
        /// ValtanoLogger instance
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Lock to guarantee one thread a time
        /// </summary>
        private static object ConnectionLocker = new object();

        /// <summary>
        /// connect tcp
        /// </summary>
        /// <param name="host">host address</param>
        /// <param name="port">host port</param>
        /// <returns>connect succeed</returns>
        public static bool Connect(string host, string port)
        {
            // Connect returns true both when it opens a new link and when SystemNet already
            // reports one, so true means "connected now"; only a thrown exception yields false.
            bool succeed = false;

            try
            {
                // The check stops a second call from reconnecting the shared SystemNet; host and
                // port are not used when a link is already up.
                if (!SystemNet.IsConnected)
                {
                    SystemNet.Connect(host, port, 0);
                }
                succeed = true;
            }
            catch (Exception ex)
            {
                // Any failure from SystemNet.Connect is logged with its exception and turned into
                // a false return instead of propagating to the caller.
                logger.Error(ex.Message, ex);
                succeed = false;
            }

            return succeed;
        }
        #endregion

        #region Port Connection and Close actions
        /// <summary>
        /// disconnect tcp
        /// </summary>
        /// <param name="deviceID">device id</param>
        public static void Disconnect(int deviceID)
        {
            // lockTaken records whether Monitor.Enter really acquired ConnectionLocker, so the
            // finally block releases only a lock this thread holds, even if Enter is interrupted.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(ConnectionLocker, ref lockTaken);
            }
            finally
            {

                // The lock is held only for the empty try block, so the call waits until any other
                // holder of ConnectionLocker lets go, then returns.
                if (lockTaken) Monitor.Exit(ConnectionLocker);
            }
        }


        #endregion

        #region Xml Configuration Save and Read functions.
        /// <summary>
        /// read ui page items from xml configuration file
        /// </summary>
        /// <param name="folderPath">the file address</param>
        /// <returns>PannelListInfo list</returns>
        public static List<PannelListInfo> GetUIPageItemListConfigFile(string folderPath)
        {
		    // The list starts empty and is returned as is when there is no file or no PanelList,
		    // so a successful call never gives back null.
		    List<PannelListInfo> list = new List<PannelListInfo>();
		    try
		    {		        
			    //1. If configuration folder is not exist, create client.xml
			    if (!Directory.Exists(folderPath))
			    {
				    // A missing folder is created even though the lookup that follows then finds
				    // no client.xml in it and returns the empty list.
				    Directory.CreateDirectory(folderPath);
			    }		
			    // The file name is joined with a backslash, Windows style;
			    // SaveUIPageItemListConfigFile writes to the same client.xml name.
			    string path = string.Format("{0}\\client.xml", folderPath);
			    if (!File.Exists(path))
			    {
				    return list;
			    }
			    //2. Read configuration file, and save to string
			    //2.1. status dictionary.
			    Dictionary<int, XElement> statusDict = new Dictionary<int, XElement>();
			    //2.2. Read configuration file remove first line definition.
			    StreamReader sr = new StreamReader(path);
			    // The first line is read apart from the rest so that an XML declaration can be
			    // dropped; the writer puts its declaration on that first line. For an empty file
			    // ReadLine returns null, the Contains call below then throws, and the catch logs
			    // and rethrows.
			    string line = sr.ReadLine();
			    string strConfig = sr.ReadToEnd();
			    sr.Close();
			    //2.3. If first line contains <?xml, concat to file contents.
			    if (!line.Contains("<?xml"))
			    {
				    // ReadLine strips the line break, so a first line that is not a declaration is
				    // joined directly to the rest; "<Message>" followed by "<PanelList id=..."
				    // still parses, since XML needs no break between tags.
				    strConfig = line + strConfig;
			    }
			    //3. Documentalize by Xml reader.
			    TextReader streader = new StringReader(strConfig);
			    // Parsing goes through an XmlReader so that these settings apply: DTDs are
			    // processed rather than rejected, no resolver is set for external resources, and
			    // whitespace-only text nodes are skipped.
			    XmlReaderSettings settings = new XmlReaderSettings();
			    settings.DtdProcessing = DtdProcessing.Parse;
			    settings.XmlResolver = null;
			    settings.IgnoreWhitespace = true;
			    XmlReader xmlReader = XmlReader.Create(streader, settings);
			    XDocument document = XDocument.Load(xmlReader);
			    // Both readers are closed once XDocument.Load has built the whole tree, which no
			    // longer needs them.
			    xmlReader.Close();
			    streader.Close();
			    XElement root = document.Root;
			    // Only PanelList children of the root are read, and the root's own name is not
			    // checked; a document without PanelList elements yields an empty list.
			    if (root != null)
			    {
				    //defined panel list from Xml file.
				    var panelLists = from panelListDatas in root.Elements("PanelList")
								     select panelListDatas;
				    // Groups are handled in document order, so the returned list keeps the file's
				    // group order.
				    foreach (var panelList in panelLists)
				    {
					    //3.1. Get panel list attribute from root node.
					    int panelID = (int)panelList.Attribute("id");
					    // The explicit (int) cast on an XAttribute throws when the attribute is
					    // missing or not an integer, which aborts the whole load through the
					    // catch; a (string) cast instead gives null for a missing attribute.
					    string panelName = (string)panelList.Attribute("name");

					    bool isExist = false;
					    // Duplicate PanelList ids are found by a linear scan of the groups added
					    // so far. The first occurrence wins, and later ones are logged and skipped
					    // together with all their panels; ids 1, 2, 1 give two groups.
					    foreach (PannelListInfo pInfo in list)
					    {
						    if (pInfo.ID == panelID)
						    {
							    logger.Error("File format error, two controls with same id!");
							    isExist = true;
							    break;
						    }
					    }
					    if (isExist)
					    {
						    continue;
					    }
					    PannelListInfo pInfoNew = new PannelListInfo();
					    pInfoNew.ID = panelID;
					    pInfoNew.Name = panelName;
					    // Items are added to the list returned by pInfoNew.ItemList; nothing is
					    // assigned back to the group afterwards.
					    List<CentralConfigUIItem> listItems = pInfoNew.ItemList;
					    //3.2. Define status items from Xml file.
					    var status = from panelDatas in panelList.Elements("Panel")
								     select panelDatas;
					    // Each Panel element becomes one CentralConfigUIItem stamped with its
					    // group's id and name; panel ids inside a group are not checked for
					    // duplicates.
					    foreach (XElement row in status)
					    {
						    CentralConfigUIItem ccUIItem = new CentralConfigUIItem();
						    ccUIItem.PanelID = panelID;
						    ccUIItem.PanelName = panelName;
						    //3.2.1. Get the Panel ID.
						    ccUIItem.ID = (int)row.Attribute("id");
						    //3.2.2. Get the Panel Type.
						    ccUIItem.Type = (CentralWidgetType)(int)row.Attribute("type");
						    //3.2.3. Get the Panel position and size.
						    ccUIItem.PositionX = (int)row.Attribute("posx");
						    ccUIItem.PositionY = (int)row.Attribute("posy");
						    ccUIItem.WidthSize = (int)row.Attribute("width");
						    ccUIItem.HeightSize = (int)row.Attribute("height");
						    //3.2.4. Get the Panel UI appearance attributes.
						    ccUIItem.Content = (string)row.Attribute("content");
						    // fontsize, iconid, iconid2 and styleid are required integers, like
						    // the position and size; the content, colour, radius and margin
						    // strings may be absent and then stay null.
						    ccUIItem.FontSize = (int)row.Attribute("fontsize");
						    ccUIItem.ForeColor = (string)row.Attribute("forecolor");
						    ccUIItem.BackColor = (string)row.Attribute("backcolor");
						    ccUIItem.OverColor = (string)row.Attribute("overcolor");
						    ccUIItem.ClickColor = (string)row.Attribute("clickcolor");
						    ccUIItem.IncColor = (string)row.Attribute("inccolor");
						    ccUIItem.DecColor = (string)row.Attribute("deccolor");
						    ccUIItem.CornerRadius = (string)row.Attribute("radius");
						    ccUIItem.IconID = (int)row.Attribute("iconid");
						    ccUIItem.IconID2 = (int)row.Attribute("iconid2");
						    ccUIItem.StyleID = (int)row.Attribute("styleid");
						    ccUIItem.IconMargin = (string)row.Attribute("iconmargin");

						    //3.2.5. Get the Destination host and port value.
						    var Destination = row.Element("Destination");
						    // Destination is optional; without it Host and Port keep the values
						    // the new item starts with.
						    if (Destination != null)
						    {
							    ccUIItem.Host = (string)Destination.Attribute("host");
							    ccUIItem.Port = (string)Destination.Attribute("port");
						    }
						    //3.2.6. Get the Protocol definition.
						    var Protocol = row.Element("Protocol");
						    // Protocol and Options each set Type_Protocol; when a Panel has both,
						    // Options is read last and its value wins.
						    if (Protocol != null)
						    {
							    ccUIItem.Type_Protocol = ProtocolType.Protocols;
							    // Child element values follow the same cast rules: a missing ID
							    // element throws, and missing Param elements give null.
							    ccUIItem.ProtocolID = (int)Protocol.Element("ID");
							    ccUIItem.Param1 = (string)Protocol.Element("Param1");
							    ccUIItem.Param2 = (string)Protocol.Element("Param2");
							    ccUIItem.Param3 = (string)Protocol.Element("Param3");
						    }
						    //3.2.7. Get the Option definition.
						    var Options = row.Element("Options");
						    if (Options != null)
						    {
							    ccUIItem.Type_Protocol = ProtocolType.Options;
							    var Option = from optionDatas in Options.Elements("Option")
										     select optionDatas;
							    // Every Option overwrites Type_Command, so the last Option's type
							    // is kept. Id 1 fills Command, id 2 fills Command2, and any other
							    // id is read but stored nowhere; the writer gives both options the
							    // same type, so a saved file reads back consistently.
							    foreach (var option in Option)
							    {
								    int id = (int)option.Attribute("id");
								    int type = (int)option.Attribute("type");
								    ccUIItem.Type_Command = (CommandType)(int)option.Attribute("type");
								    if (id == 1)
								    {
									    ccUIItem.Command = (string)option.Attribute("code");
								    }
								    else if (id == 2)
								    {
									    ccUIItem.Command2 = (string)option.Attribute("code");
								    }
							    }
						    }
						    listItems.Add(ccUIItem);
					    }
					    // A group is added only after all its panels are read, and a bad attribute
					    // in any panel ends the whole load rather than just that group.
					    list.Add(pInfoNew);
				    }
			    }
			    return list;
		    }
		    catch (Exception ex)
		    {
			    // Parse and file errors are logged by message only and then rethrown, so the
			    // caller still sees the failure.
			    logger.Error(ex.Message);
			    throw ex;
		    }
	    }

        /// <summary>
        /// Applies the same mapping as GetUIPageItemListConfigFile to XML already in memory. The
        /// content goes straight to the parser, so a declaration is handled by XmlReader instead of
        /// being stripped, no folder or file is touched, and a null fileContent makes the
        /// StringReader constructor throw.
        /// </summary>
        public static List<PannelListInfo> GetUIPageItemListFromString(string fileContent)
        {
            List<PannelListInfo> list = new List<PannelListInfo>();
            try
            {
                //2.1. status dictionary.
                Dictionary<int, XElement> statusDict = new Dictionary<int, XElement>();
                
                TextReader streader = new StringReader(fileContent);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                settings.IgnoreWhitespace = true;
                XmlReader xmlReader = XmlReader.Create(streader, settings);
                XDocument document = XDocument.Load(xmlReader);
                xmlReader.Close();
                streader.Close();
                XElement root = document.Root;
                if (root != null)
                {
                    //defined panel list from Xml file.
                    var panelLists = from panelListDatas in root.Elements("PanelList")
                                     select panelListDatas;
                    // Duplicate ids, required attributes and Option handling behave exactly as in
                    // the file reader, so a change to one mapping has to be made in the other
                    // reader and in SaveUIPageItemListConfigFile as well.
                    foreach (var panelList in panelLists)
                    {
                        //3.1. Get panel list attribute from root node.
                        int panelID = (int)panelList.Attribute("id");
                        string panelName = (string)panelList.Attribute("name");

                        bool isExist = false;
                        foreach (PannelListInfo pInfo in list)
                        {
                            if (pInfo.ID == panelID)
                            {
                                logger.Error("File format error, two controls with same id!");
                                isExist = true;
                                break;
                            }
                        }
                        if (isExist)
                        {
                            continue;
                        }
                        PannelListInfo pInfoNew = new PannelListInfo();
                        pInfoNew.ID = panelID;
                        pInfoNew.Name = panelName;
                        List<CentralConfigUIItem> listItems = pInfoNew.ItemList;
                        //3.2. Define status items from Xml file.
                        var status = from panelDatas in panelList.Elements("Panel")
                                     select panelDatas;
                        foreach (XElement row in status)
                        {
                            CentralConfigUIItem ccUIItem = new CentralConfigUIItem();
                            ccUIItem.PanelID = panelID;
                            ccUIItem.PanelName = panelName;
                            //3.2.1. Get the Panel ID.
                            ccUIItem.ID = (int)row.Attribute("id");
                            //3.2.2. Get the Panel Type.
                            ccUIItem.Type = (CentralWidgetType)(int)row.Attribute("type");
                            //3.2.3. Get the Panel position and size.
                            ccUIItem.PositionX = (int)row.Attribute("posx");
                            ccUIItem.PositionY = (int)row.Attribute("posy");
                            ccUIItem.WidthSize = (int)row.Attribute("width");
                            ccUIItem.HeightSize = (int)row.Attribute("height");
                            //3.2.4. Get the Panel UI appearance attributes.
                            ccUIItem.Content = (string)row.Attribute("content");
                            ccUIItem.FontSize = (int)row.Attribute("fontsize");
                            ccUIItem.ForeColor = (string)row.Attribute("forecolor");
                            ccUIItem.BackColor = (string)row.Attribute("backcolor");
                            ccUIItem.OverColor = (string)row.Attribute("overcolor");
                            ccUIItem.ClickColor = (string)row.Attribute("clickcolor");
                            ccUIItem.IncColor = (string)row.Attribute("inccolor");
                            ccUIItem.DecColor = (string)row.Attribute("deccolor");
                            ccUIItem.CornerRadius = (string)row.Attribute("radius");
                            ccUIItem.IconID = (int)row.Attribute("iconid");
                            ccUIItem.IconID2 = (int)row.Attribute("iconid2");
                            ccUIItem.StyleID = (int)row.Attribute("styleid");
                            ccUIItem.IconMargin = (string)row.Attribute("iconmargin");

                            //3.2.5. Get the Destination host and port value.
                            var Destination = row.Element("Destination");
                            if (Destination != null)
                            {
                                ccUIItem.Host = (string)Destination.Attribute("host");
                                ccUIItem.Port = (string)Destination.Attribute("port");
                            }
                            //3.2.6. Get the Protocol definition.
                            var Protocol = row.Element("Protocol");
                            if (Protocol != null)
                            {
                                ccUIItem.Type_Protocol = ProtocolType.Protocols;
                                ccUIItem.ProtocolID = (int)Protocol.Element("ID");
                                ccUIItem.Param1 = (string)Protocol.Element("Param1");
                                ccUIItem.Param2 = (string)Protocol.Element("Param2");
                                ccUIItem.Param3 = (string)Protocol.Element("Param3");
                            }
                            //3.2.7. Get the Option definition.
                            var Options = row.Element("Options");
                            if (Options != null)
                            {
                                ccUIItem.Type_Protocol = ProtocolType.Options;
                                var Option = from optionDatas in Options.Elements("Option")
                                             select optionDatas;
                                foreach (var option in Option)
                                {
                                    int id = (int)option.Attribute("id");
                                    int type = (int)option.Attribute("type");
                                    ccUIItem.Type_Command = (CommandType)(int)option.Attribute("type");
                                    if (id == 1)
                                    {
                                        ccUIItem.Command = (string)option.Attribute("code");
                                    }
                                    else if (id == 2)
                                    {
                                        ccUIItem.Command2 = (string)option.Attribute("code");
                                    }
                                }
                            }
                            listItems.Add(ccUIItem);
                        }
                        list.Add(pInfoNew);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// save ui page items to Xml configuration file
        /// </summary>
        /// <param name="list">PannelListInfo list</param>
        /// <param name="destinationFolder">Xml configuration file save path</param>
        public static void SaveUIPageItemListConfigFile(List<PannelListInfo> list, string destinationFolder)
        {    
           // The whole document is built in memory and the file is opened only at the end, so an
           // exception while building leaves any existing client.xml untouched.
           try
            {
                //1. If configuration folder is not exist, create client.xml
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }
                //2. Check configuration file, generate configuration string.
                //2.1. status dictionary.
                Dictionary<int, XElement> statusDict = new Dictionary<int, XElement>();
                //2.2. Parse to Xml Configuration.
                XDocument document = new XDocument(
                                            new XDeclaration("1.0", "UTF-8", "yes"),
                                            new XElement("Message"));
                // The root is named Message; the readers accept any root name, so only its
                // PanelList children matter on load.
                XElement root = document.Root;
                foreach (PannelListInfo pInfo in list)
                {
                    //2.3. Generate the Xml status.
                    XElement element = null;
                    // statusDict merges groups by id: two PannelListInfo entries with id 5 produce
                    // one PanelList element carrying the first entry's name and the items of both.
                    // This keeps ids unique for the readers' duplicate check.
                    if (statusDict.ContainsKey(pInfo.ID))
                    {
                        element = statusDict[pInfo.ID];
                    }
                    //2.3.1. Add one status, if there has no status.
                    else
                    {
                        element = new XElement("PanelList");
                        statusDict.Add(pInfo.ID, element);
                        element.SetAttributeValue("id", pInfo.ID);
                        element.SetAttributeValue("name", pInfo.Name);
                        root.Add(element);
                    }
                    foreach (CentralConfigUIItem ccUIItem in pInfo.ItemList)
                    {
                        //2.3.2. Generate items.
                        XElement element_item = new XElement("Panel");
                        // SetAttributeValue leaves out an attribute whose value is null, so null
                        // strings such as an unset ForeColor are omitted and read back as null;
                        // integer properties are always written.
                        element_item.SetAttributeValue("id", ccUIItem.ID);
                        element_item.SetAttributeValue("type", (int)ccUIItem.Type);
                        element_item.SetAttributeValue("posx", ccUIItem.PositionX);
                        element_item.SetAttributeValue("posy", ccUIItem.PositionY);
                        element_item.SetAttributeValue("width", ccUIItem.WidthSize);
                        element_item.SetAttributeValue("height", ccUIItem.HeightSize);
                        element_item.SetAttributeValue("content", ccUIItem.Content);
                        element_item.SetAttributeValue("fontsize", ccUIItem.FontSize);
                        element_item.SetAttributeValue("forecolor", ccUIItem.ForeColor);
                        element_item.SetAttributeValue("backcolor", ccUIItem.BackColor);
                        element_item.SetAttributeValue("overcolor", ccUIItem.OverColor);
                        element_item.SetAttributeValue("clickcolor", ccUIItem.ClickColor);
                        element_item.SetAttributeValue("inccolor", ccUIItem.IncColor);
                        element_item.SetAttributeValue("deccolor", ccUIItem.DecColor);
                        element_item.SetAttributeValue("radius", ccUIItem.CornerRadius);
                        element_item.SetAttributeValue("iconid", ccUIItem.IconID);
                        element_item.SetAttributeValue("iconid2", ccUIItem.IconID2);
                        element_item.SetAttributeValue("styleid", ccUIItem.StyleID);
                        element_item.SetAttributeValue("iconmargin", ccUIItem.IconMargin);
                       
                        // Only the four widget types listed here get Destination and command
                        // children; other types are saved with layout and appearance only, and
                        // their Host, Port and command fields are not written.
                        if (ccUIItem.Type == CentralWidgetType.NormalButton || ccUIItem.Type == CentralWidgetType.SideMenu || ccUIItem.Type == CentralWidgetType.TopMenu || ccUIItem.Type == CentralWidgetType.Slider)
                        {
                            //2.3.1. Destination de.
                            XElement element_item_de = new XElement("Destination");
                            element_item_de.SetAttributeValue("host", ccUIItem.Host);
                            element_item_de.SetAttributeValue("port", ccUIItem.Port);
                            element_item.Add(element_item_de);

                            // Protocols writes a Protocol block. Any other Type_Protocol value
                            // takes the Options branch, which the reader then marks as
                            // ProtocolType.Options.
                            if (ccUIItem.Type_Protocol == ProtocolType.Protocols)
                            {
                                //2.3.2. Protocol de.
                                XElement element_item_pc = new XElement("Protocol");
                                // SetElementValue skips null values too, so a null Param becomes a
                                // missing element and reads back as null.
                                element_item_pc.SetElementValue("ID", ccUIItem.ProtocolID);
                                element_item_pc.SetElementValue("Param1", ccUIItem.Param1);
                                element_item_pc.SetElementValue("Param2", ccUIItem.Param2);
                                element_item_pc.SetElementValue("Param3", ccUIItem.Param3);
                                element_item.Add(element_item_pc);
                            }
                            else
                            {
                                //2.3.3. Option de.
                                XElement element_item_op = new XElement("Options");
                                XElement element_item_option = new XElement("Option");
                                element_item_option.SetAttributeValue("id", 1);
                                element_item_option.SetAttributeValue("type", (int)ccUIItem.Type_Command);
                                // Command goes through RemoveSpace, which throws on null, so these
                                // widget types need a non-null Command here. The stored code is
                                // the compacted form: "AA-BB CC" is saved as "AABBCC".
                                element_item_option.SetAttributeValue("code", RemoveSpace(ccUIItem.Command));
                                element_item_op.Add(element_item_option);

                                // Slider and TopMenu also store Command2 as option id 2 with the
                                // same command type, matching the reader, which puts id 2 into
                                // Command2.
                                if (ccUIItem.Type == CentralWidgetType.Slider || ccUIItem.Type == CentralWidgetType.TopMenu)
                                {
                                    XElement element_item_option2 = new XElement("Option");
                                    element_item_option2.SetAttributeValue("id", 2);
                                    element_item_option2.SetAttributeValue("type", (int)ccUIItem.Type_Command);
                                    element_item_option2.SetAttributeValue("code", RemoveSpace(ccUIItem.Command2));
                                    element_item_op.Add(element_item_option2);
                                }
                                element_item.Add(element_item_op);
                            }
                        }
                        element.Add(element_item);
                    }
                }
                // document.Save puts the declaration on its own first line, and the file reader
                // drops that line before parsing.
                StringBuilder builder = new StringBuilder();
                TextWriter textWriter = new StringWriter(builder);
                document.Save(textWriter);
                //3. Save to configuration file.
                StreamWriter writer = new StreamWriter(string.Format("{0}\\client.xml", destinationFolder), false);
                writer.Write(builder.ToString());
	            writer.Flush();
	            writer.Close();
            }
            catch (Exception ex)
            {
                // As in the readers, the error is logged by message and rethrown to the caller.
                logger.Error(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Removes every hyphen, trims both ends, then removes every remaining space: " 0A-1B 2C "
        /// becomes "0A1B 2C" after the first two steps and "0A1B2C" at the end. Tabs inside the
        /// string are kept, and a null cmd throws NullReferenceException.
        /// </summary>
        public static string RemoveSpace(string cmd)
        {
            string strOutput ="";
            strOutput = cmd.Replace("-", "").Trim();
            // When trimming leaves an empty string, the second replace is skipped and the empty
            // string is returned.
            if (!string.IsNullOrEmpty(strOutput))
            {
                strOutput = strOutput.Replace(" ", "");
            }
            return strOutput;
        }

        /// <summary>
        /// read ui templete items from xml configuration file
        /// </summary>
        /// <returns>CentralConfigUIItem list</returns>
        public static List<CentralConfigUIItem> GetUITempleteItemListConfigFile()
        {
            return null;
        }

        /// <summary>
        /// save ui page items from xml configuration file
        /// </summary>
        /// <param name="templeteID">Templete ID</param>
        /// <param name="lists">CentralConfigUIItem List</param>
        public static void SaveUITempleteItemListConfigFile(int templeteID,
                                                                  List<CentralConfigUIItem> lists)
        {
            
        }

        /// <summary>
        /// delete ui template
        /// </summary>
        /// <param name="templeteID">Templete ID</param>
        public static void DeleteUITtempleteItemConfigFile(int templeteID)
        {
            
        }
        
        #endregion
        #region SQLite Database Data functions.
        /// <summary>
        /// read ui page items from sqlite database
        /// </summary>
        /// <returns>CentralConfigUIItem list</returns>
        public static List<CentralConfigUIItem> GetUIPageItemList()
        {
            // Each SQLite call forwards to SQLiteSystem with ApplicationType.CentralConfigApp, so
            // the stored rows are tied to this application type; results come straight from
            // SQLiteSystem.
            return SQLiteSystem.GetCentralConfigUIPageItemLists(ApplicationType.CentralConfigApp);
        }
        /// <summary>
        /// save ui page items to sqlite database
        /// </summary>
        /// <param name="lists">CentralConfigUIItem list</param>
        /// <returns>save succeed</returns>
        public static bool SaveUIPageItemList(List<CentralConfigUIItem> lists)
        {
            // The bool is SQLiteSystem's own result; this method adds no handling of its own.
            bool succeed = SQLiteSystem.SaveCentralConfigUIPageItemLists(ApplicationType.CentralConfigApp, lists);
            return succeed;
        }

        #endregion
        #region SQLite Database Data functions.
        /// <summary>
        /// read ui templete items from sqlite database
        /// </summary>
        /// <returns>CentralConfigUIItem list</returns>
        public static List<CentralConfigUIItem> GetUITempleteItemList()
        {
            // Templates are addressed by templeteID when saving and deleting, while this read
            // takes no id and returns what SQLiteSystem gives for the application type.
            return SQLiteSystem.GetCentralConfigUITempleteItemLists(ApplicationType.CentralConfigApp);
        }

        /// <summary>
        /// save ui templete items to sqlite database
        /// </summary>
        /// <param name="templeteID">Templete ID</param>
        /// <param name="lists">CentralConfigUIItem List</param>
        /// <returns>save succeed</returns>
        public static bool SaveUITempleteItemList(int templeteID,
                                                                  List<CentralConfigUIItem> lists)
        {
            return SQLiteSystem.SaveCentralConfigUITempleteItemLists(ApplicationType.CentralConfigApp, templeteID, lists);
        }

        /// <summary>
        /// delete ui template
        /// </summary>
        /// <param name="templeteID">Templete ID</param>
        /// <returns>save succeed</returns>
        public static bool DeleteUITtempleteItem(int templeteID)
        {
            return SQLiteSystem.DeleteCentralConfigUITempleteItems(ApplicationType.CentralConfigApp, templeteID);
        }
        #endregion

        #region Init and Clear Application status.

        public static void Init()
        {
            // Init and Clear only forward to CentralConfigData; Init passes the same
            // CentralConfigApp type used by the SQLite calls.
            CentralConfigData.Init(ApplicationType.CentralConfigApp);
        }

        public static void Clear()
        {
            CentralConfigData.Clear();
        }
        #endregion

    }
}
