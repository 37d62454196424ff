/*
 * Parses the XML bodies of device replies and notifications carried in a BIT's Content, and merges
 * them into the static lookup tables of AthenaIIData: scenes, output displays, input signals,
 * logical/physical mappings, the signal preview layout and cruise entries. Each handler throws
 * when Content is null or empty, then parses it with XElement.Parse and walks fixed child element
 * names. A missing container element is skipped without error, while a missing required attribute
 * makes its explicit cast throw. Some handlers update existing entries in place so held references
 * stay current, and others clear and rebuild a table. Notification handlers hand values back
 * through ref parameters or a caller-supplied collection.
 */
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace EvdeVex.Core.Datas
{
    public static partial class AthenaIIData
    {
        /// <summary>
        /// 获取场景返回数据
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryApolloSceneListInfoResponse(BIT bit)
        {
            // An empty reply is treated as a protocol error. XElement.Parse also throws on
            // malformed XML, so callers must be ready for both exceptions.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            //将返回的xml节点拆分成每个预案的元素
            var el = XElement.Parse(bit.Content);
                
            // Without a scenes child, nothing changes. Scenes missing from the reply are not
            // removed from SceneIDSceneInfoMapping, so this merges rather than replaces.
            var scenesElement = el.Element("scenes");
            if (scenesElement != null)
            {
                var sceneItems = from sceneitems in scenesElement.Elements("scene") select sceneitems;

                // A new SceneInfo is built for each element, but it is stored only when its ID is
                // new; otherwise only its name is copied and the object is dropped.
                SceneInfo Temp_ApolloScene = null;
                foreach (var t in sceneItems)
                {
                    Temp_ApolloScene = new SceneInfo();
                    // The int cast throws if id is absent. A missing name attribute yields null,
                    // and that null then overwrites the stored name.
                    Temp_ApolloScene.ID = (int)t.Attribute("id");
                    Temp_ApolloScene.Name = (string)t.Attribute("name");

                    //查询界面数据
                    if (SceneIDSceneInfoMapping.ContainsKey(Temp_ApolloScene.ID))
                    {
                        // The existing entry is updated in place so that references held elsewhere
                        // see the new name; its ImageData is left as it was.
                        SceneInfo tag = SceneIDSceneInfoMapping[Temp_ApolloScene.ID];
                        tag.Name = Temp_ApolloScene.Name;
                        //tag.ImageData由 DataLayer_QueryApolloSceneDetailInfoResponse方法赋值
                    }
                    else
                    {
                        // A duplicate ID within one reply takes the update branch on its second
                        // occurrence. For example, scenes (3,"A") then (3,"B") leave entry 3 named
                        // "B".
                        SceneIDSceneInfoMapping.Add(Temp_ApolloScene.ID, Temp_ApolloScene);
                    }
                }
            }
        }

        /// <summary>
        /// 获取输出屏幕的详细信息返回数据
        /// ID == -1时，获取整个输出屏幕的信息；
        /// 非-1时，获取指定输出屏幕的信息
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="outputID"></param>
        public static void DataLayer_QueryApolloOutputDisplayInfoResponse(BIT bit, int outputID)
        {
            // Same empty-content rule as the other handlers; the screens element may still be
            // missing, and both branches below check for that.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            var el = XElement.Parse(bit.Content);
            var screenElement = el.Element("screens");

            //获取指定的输出的详细信息
            if (outputID > 0)
            {
                // Only a positive outputID takes the single-output path, so 0 and every negative
                // value, not just -1, read all screens.
                ApolloOutputInfo outputInfo = null;
                // An unknown outputID returns without reading the reply. This method only fills
                // existing ApolloOutputInfo entries and never creates them.
                if (ApolloOutputIDAndItemInfoMapping.ContainsKey(outputID))
                    outputInfo = ApolloOutputIDAndItemInfoMapping[outputID];
                else return;

                if (screenElement != null)
                {
                    // Only the first screen child is read, and its data is written to the entry
                    // for outputID whatever id the screen carries.
                    XElement screen = screenElement.Element("screen");
                    if (screen != null)
                    {
                        XElement display = screen.Element("display");
                        if (display != null)
                        {
                            int screenID = (int)screen.Attribute("id");
                            // A missing name attribute sets Name to null rather than keeping the
                            // old name.
                            outputInfo.Name = (string)screen.Attribute("name");

                            // Each field comes from a dis_* child element. A missing element makes
                            // its cast throw and leaves outputInfo with only the fields assigned
                            // before it. The bool casts accept "true"/"false" and "1"/"0".
                            outputInfo.TPix                 = (int)display.Element("dis_tpix");
                            outputInfo.TLine                = (int)display.Element("dis_tline");
                            outputInfo.HWidth               = (int)display.Element("dis_hwidth");
                            outputInfo.VWidth               = (int)display.Element("dis_vwidth");
                            outputInfo.ACT_HPos             = (int)display.Element("dis_act_hpos");
                            outputInfo.ACT_VPos             = (int)display.Element("dis_act_vpos");
                            outputInfo.HorizontalPixel      = (int)display.Element("dis_act_hsize");
                            outputInfo.VerticalPixel        = (int)display.Element("dis_act_vsize");
                            outputInfo.Freq                 = (int)display.Element("dis_freq");
                            outputInfo.HPol                 = (bool)display.Element("dis_hpol");
                            outputInfo.VPol                 = (bool)display.Element("dis_vpol");
                            outputInfo.IsCan                = (bool)display.Element("dis_iscan");
                            outputInfo.IsHPixMode           = (bool)display.Element("dis_hpix");
                            outputInfo.F0_BSize             = (int)display.Element("dis_f0_bsize");
                            outputInfo.F1_TSize             = (int)display.Element("dis_f1_tsize");
                            // Returning here ends the single-output case after the first screen is
                            // applied.
                            return;
                        }
                    }
                }
            }
            else
            {
                //获取整个大屏的信息
                if (screenElement != null)
                {
                    // In the whole-screen branch, every screen child is visited in document order.
                    var screenItems = from screens in screenElement.Elements("screen") select screens;

                    foreach (var t in screenItems)
                    {
                        XElement display = t.Element("display");
                        // A screen without a display element is skipped completely, including its
                        // name.
                        if (display == null)
                            continue;

                        Int32 id = (int)t.Attribute("id");
                        String name = (string)t.Attribute("name");
                        // IDs not already in ApolloOutputIDAndItemInfoMapping are ignored, so this
                        // branch never adds outputs either.
                        if (ApolloOutputIDAndItemInfoMapping.ContainsKey(id))
                        {
                            // The lock is taken per screen around the lookup and all field writes,
                            // so readers using ApolloOutputMappingLocker never see one output half
                            // updated. The single-output branch above writes without this lock.
                            lock (ApolloOutputMappingLocker)
                            {
                                ApolloOutputInfo output = ApolloOutputIDAndItemInfoMapping[id];
                                output.Name = name;

                                output.TPix = (int)display.Element("dis_tpix");
                                output.TLine = (int)display.Element("dis_tline");
                                output.HWidth = (int)display.Element("dis_hwidth");
                                output.VWidth = (int)display.Element("dis_vwidth");
                                output.ACT_HPos = (int)display.Element("dis_act_hpos");
                                output.ACT_VPos = (int)display.Element("dis_act_vpos");
                                output.HorizontalPixel = (int)display.Element("dis_act_hsize");
                                output.VerticalPixel = (int)display.Element("dis_act_vsize");
                                output.Freq = (int)display.Element("dis_freq");
                                output.HPol = (bool)display.Element("dis_hpol");
                                output.VPol = (bool)display.Element("dis_vpol");
                                output.IsCan = (bool)display.Element("dis_iscan");
                                output.IsHPixMode = (bool)display.Element("dis_hpix");
                                output.F0_BSize = (int)display.Element("dis_f0_bsize");
                                output.F1_TSize = (int)display.Element("dis_f1_tsize");
                            }
                        }
                    }
                }    
            }
        }
        
        /// <summary>
        /// 保存预案返回数据
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_SaveApolloSceneInfoResponse(BIT bit, Object scene, bool isoverride = false)
        {
            // Content must be non-empty even for an override save, although that branch never
            // parses it.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");
            // The scene argument is typed Object; anything that is not a SceneInfo is ignored
            // silently through the as cast.
            if (scene != null)
            {
                SceneInfo temp = scene as SceneInfo;
                if (temp != null)
                {
                    if (isoverride)//如果是覆盖的话，保存预案的ID不会变化，所以这里面直接修改此ID对应预案名称与预览图像
                    {
                        // An override save copies only ImageData into the stored entry; the stored
                        // name is not touched here, and an ID not in the table changes nothing.
                        if (SceneIDSceneInfoMapping.ContainsKey(temp.ID))
                        {
                            SceneInfo scenem = SceneIDSceneInfoMapping[temp.ID];
                            scenem.ImageData = temp.ImageData;
                        }
                    }
                    else
                    {
                        //将返回的xml节点拆分成每个预案的元素
                        var el = XElement.Parse(bit.Content);
                        // For a new save, the reply's scene element supplies the ID the device
                        // assigned, and that ID is written back into the caller's object.
                        var elScene = el.Element("scene");
                        if (elScene != null)
                        {
                            temp.ID = (int)elScene.Attribute("id");// new预案ID
                            // If the new ID is already present, the caller's object is not stored
                            // and the existing entry keeps its data, although temp.ID has already
                            // been changed.
                            if (!SceneIDSceneInfoMapping.ContainsKey(temp.ID))//在界面数据中添加此预案的详细信息--保存
                            {
                                // The caller's own instance becomes the table entry, so later
                                // changes to it show through the mapping.
                                SceneIDSceneInfoMapping.Add(temp.ID, temp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the name and preview image of the passed SceneInfo from a scene-detail reply. It
        /// is the source of ImageData noted in the scene-list handler, and it edits the object
        /// passed in rather than looking it up.
        /// </summary>
        public static void DataLayer_QueryApolloSceneDetailInfoResponse(BIT bit, Object scene)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            if (scene != null)
            {
                SceneInfo temp = scene as SceneInfo;
                if (temp != null)
                {
                    //将返回的xml节点拆分成每个预案的元素
                    var el = XElement.Parse(bit.Content);
                    var elScene = el.Element("scene");
                    if (elScene != null)
                    {
                        int SceneId = (int)elScene.Attribute("id");
                        // A reply for another scene is ignored. For example, a reply for scene 5
                        // that arrives while the object holds ID 7 changes nothing.
                        if (SceneId == temp.ID)//如果返回的预案ID和scene中的ID匹配，进行预案详细信息填写
                        {
                            // The detail reply carries the name as a child element, whereas the
                            // list reply carries it as an attribute.
                            var elScenename = elScene.Element("name");
                            if (elScenename != null)
                            {
                                temp.Name = elScenename.Value;
                            }
                            var elSceneimg = elScene.Element("img");
                            if (elSceneimg != null)
                            {
                                // The img text is Base64 and is decoded to bytes for ImageData; an
                                // absent img keeps the previous image.
                                temp.ImageData = EvdeVex.Common.Utilitys.DecryptedHelper.FromBase64ToBytes((string)elSceneimg);
                            }
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// 获取信号列表返回数据，包含信号逻辑物理的位置、宽度和高度（板卡上存在的信号逻辑物理关系）
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_QueryApolloSignalListResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            // The whole rebuild runs under SignalInfoListLocker, so readers taking the same lock
            // never see the three tables partly cleared.
            lock (SignalInfoListLocker)
            {
                // All three tables are emptied before parsing. If the parse or a later cast
                // throws, they stay empty or partly filled.
                SignalInfoList.Clear();
                LogicalIDPhysicalIDMapping.Clear();
                PhysicalIDInfoMapping.Clear();

                var el = XElement.Parse(bit.Content);
                // With no inports element, the tables stay empty after the clear.
                var elements = el.Element("inports");
                if (elements != null)
                {
                    var pordItems = from ports in elements.Elements("port") select ports;
                    foreach (var t in pordItems)
                    {
                        bool isVaild = false;
                        // Only the exact value 1 marks a port valid; 0, 2 or any other number
                        // means invalid, and a missing attribute throws.
                        int valid = (int)t.Attribute("valid");
                        if (valid == 1)
                            isVaild = true;
                        else
                            isVaild = false;

                        int phid = (int)t.Attribute("id");
                        int pw = (int)t.Attribute("w");
                        int ph = (int)t.Attribute("h");
                        // The rate is read once per physical port and copied to every logical port
                        // beneath it.
                        int prate = (int)t.Attribute("rate");

                        // NTSC remains the type when neither the type attribute nor the board
                        // lookup supplies one.
                        AthenaII_SubType interfaceType = AthenaII_SubType.NTSC;
                        // When present, the type attribute is read as an int and cast straight to
                        // AthenaII_SubType.
                        var typeAttribute = t.Attribute("type");
                        if (typeAttribute != null)
                        {
                            //新版本直接从信号块的属性里面得到物理信号的接口类型
                            interfaceType = (AthenaII_SubType)(int)typeAttribute;
                        }
                        else
                        {
                            //兼容老板卡，进行指定的方式推算
                            //物理信号块的接口类型与物理硬件的位置及输入接口类型密切相关
                            //实际物理信号块的属性未进行上传
                            //根据协议：输入板卡输入信号块编号与所在槽位有关（对应每4路输入分配一块插槽，每块插槽上的输入根据输入的顺序从0开始连续编号）
                            int slot = phid / 4;
                            // Each slot holds four ports, and ports 0–1 of a slot map to sub-board
                            // channel 0 while ports 2–3 map to channel 1. For example, phid 9
                            // gives slot 2 and channel 0, and phid 14 gives slot 3 and channel 1.
                            int channel = 0;
                            int modulo = phid % 4;
                            if (modulo == 0 || modulo == 1)
                                channel = 0;
                            else if (modulo == 2 || modulo == 3)
                                channel = 1;

                            // The fallback depends on AthenaIIInfo.IOBoardList already being
                            // filled; an empty list leaves the default type.
                            foreach (var boardEntry in AthenaIIInfo.IOBoardList)
                            {
                                if (boardEntry.Slot == slot)
                                {
                                    foreach (var subBoardEntry in boardEntry.SubBoards)
                                    {
                                        if (channel == subBoardEntry.Channel)
                                        {
                                            interfaceType = subBoardEntry.Type;
                                            break;
                                        }
                                    }
                                    // The search stops at the first board in the slot even if none
                                    // of its sub-boards matched the channel, leaving the default
                                    // type.
                                    break;
                                }
                            }
                        }

                        //主窗口实际的数据
                        SignalInfo pSignal = new SignalInfo();
                        // The physical entry records the port-level size, rate and type; logical
                        // entries below hold their own sub-rectangle.
                        pSignal.ID = phid;
                        pSignal.IsValid = isVaild;
                        pSignal.HSize = pw;
                        pSignal.VSize = ph;
                        pSignal.Rate = prate;
                        pSignal.Type = interfaceType;
                        // Dictionary.Add throws if the reply lists the same physical id twice,
                        // since the table was emptied above.
                        PhysicalIDInfoMapping.Add(pSignal.ID, pSignal);
                        //获取逻辑信号
                        var logicPortItems = from channels in t.Elements("logic_port") select channels;
                        // A physical port may carry zero or more logic_port children; each becomes
                        // its own SignalInfo.
                        foreach (var ch in logicPortItems)
                        {
                            SignalInfo tempSignal = new SignalInfo();
                            tempSignal.ID = (int)ch.Attribute("id");

                            String nameStr = (String)ch.Attribute("name");
                            if (String.IsNullOrEmpty(nameStr))
                            {
                                // The fallback name is one-based, so logical ID 4 is shown as
                                // 信号源5.
                                tempSignal.Name = String.Format("信号源{0}", tempSignal.ID + 1);//如“信号源1”！
                            }
                            else
                            {
                                tempSignal.Name = nameStr;
                            }

                            // x, y, w and h place the logical signal inside its physical source,
                            // whose full size is kept in PHSize and PVSize.
                            tempSignal.HStart = (int)ch.Attribute("x");
                            tempSignal.HSize = (int)ch.Attribute("w");
                            tempSignal.VStart = (int)ch.Attribute("y");
                            tempSignal.VSize = (int)ch.Attribute("h");
                            tempSignal.Rate = prate;
                            tempSignal.IsValid = isVaild;
                            // group is optional; without it GroupName keeps its default.
                            XAttribute groupAttr = ch.Attribute("group");
                            if (groupAttr != null)
                            {
                                tempSignal.GroupName = (string)groupAttr;
                            }
                            // PID links the logical signal back to its physical port. In
                            // LogicalIDPhysicalIDMapping a repeated logical ID takes the last port
                            // listed.
                            tempSignal.PID = phid;
                            tempSignal.PHSize = pw;
                            tempSignal.PVSize = ph;
                            tempSignal.Type = interfaceType;//逻辑信号的接口类型与所属物理信号相同

                            //主窗口实际的数据
                            if (!LogicalIDPhysicalIDMapping.ContainsKey(tempSignal.ID))
                                LogicalIDPhysicalIDMapping.Add(tempSignal.ID, phid);
                            else
                                LogicalIDPhysicalIDMapping[tempSignal.ID] = phid;
                            //主窗口界面实际数据---逻辑，物理输入信号块的映射关系
                            if (!SignalInfoList.ContainsKey(tempSignal.ID))
                            {
                                // SignalInfoList keeps the first SignalInfo for a repeated logical
                                // ID and drops later ones.
                                SignalInfoList.Add(tempSignal.ID, tempSignal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies an input-card state notification to existing SignalInfo entries in place, then
        /// appends each updated entry to modifySignalList. The list must be non-null, and it is
        /// appended to, not cleared.
        /// </summary>
        public static void DataLayer_NOTIFY_MatrixInputCardSTATEResponse(BIT bit, ref List<SignalInfo> modifySignalList)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("通知数据错误");

            //获取大屏输入板卡的槽位状态
            var el = XElement.Parse(bit.Content);

            // With no portlist element, nothing is updated and the list is unchanged.
            XElement portlistElement = el.Element("portlist");
            if (portlistElement != null)
            {
                var pordItems = from inports in portlistElement.Elements("port") select inports;
                foreach (var t in pordItems)
                {
                    int phid = (int)t.Attribute("id");

                    bool isVaild = false;
                    int valid = (int)t.Attribute("valid");
                    if (valid == 1)
                        isVaild = true;
                    else
                        isVaild = false;

                    // Width and height are read as doubles here, unlike the int reads in the
                    // signal-list handler, and are stored as the physical size.
                    double pw = (Double)t.Attribute("w");
                    double ph = (Double)t.Attribute("h");
                    int prate = (int)t.Attribute("rate");

                    //获取逻辑输入
                    XElement logicPorts = t.Element("logic_port");
                    if (logicPorts != null)
                    {
                        // Only the first logic_port of each port is read.
                        int id = (int)logicPorts.Attribute("id");
                        // The lock is held per port while one SignalInfo is modified, matching the
                        // lock used by the list rebuild.
                        lock (SignalInfoListLocker)
                        {
                            // Logical IDs not yet known are skipped; this handler neither adds
                            // signals nor touches the physical tables.
                            if (SignalInfoList.ContainsKey(id))
                            {
                                SignalInfo tempSignal = SignalInfoList[id];
                                tempSignal.HStart = (int)logicPorts.Attribute("x");
                                tempSignal.HSize = (int)logicPorts.Attribute("w");
                                tempSignal.VStart = (int)logicPorts.Attribute("y");
                                tempSignal.VSize = (int)logicPorts.Attribute("h");
                                tempSignal.Rate = prate;
                                tempSignal.IsValid = isVaild;

                                XAttribute groupAttr = logicPorts.Attribute("group");
                                if (groupAttr != null)
                                {
                                    tempSignal.GroupName = (string)groupAttr;
                                }

                                tempSignal.PHSize = pw;
                                tempSignal.PVSize = ph;

                                // The live table object is appended, so the caller's list holds
                                // the same references as SignalInfoList.
                                modifySignalList.Add(tempSignal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取实际信号的逻辑物理映射
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_NOTIFY_LogicalPhysicalMappingResponse(BIT bit, ref Dictionary<int, int> physicalLogicalMapping)
        {
            // Content is checked the same way; only the caller's dictionary is written.
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("通知数据错误");

            var el = XElement.Parse(bit.Content);
            var elements = el.Element("screens");
            if (elements != null)
            {
                var inportsElements = from inports in elements.Elements("screen") select inports;
                foreach (var t in inportsElements)
                {
                    int physicalid = (int)t.Attribute("id");
                    // Each screen's id is the key and logic_input is the value, and both
                    // attributes are required.
                    int logicalid = (int)t.Attribute("logic_input");

                    // Insert or overwrite; entries not named in the reply are kept. For example,
                    // {2:5} plus a reply of id 2 with logic_input 8 becomes {2:8}.
                    if (physicalLogicalMapping.ContainsKey(physicalid))
                    {
                        physicalLogicalMapping[physicalid] = logicalid;
                    }
                    else
                    {
                        physicalLogicalMapping.Add(physicalid, logicalid);
                    }
                }
            }
        }

        /// <summary>
        /// Reads scene notifications into the ref parameters. When several scene elements are
        /// present, the last one with attributes wins; with none, the refs keep their incoming
        /// values.
        /// </summary>
        public static void DataLayer_ApolloSceneNotifyResponse(BIT bit, ref int sceneID, ref string sceneName, ref string method)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("通知数据错误");

            var el = XElement.Parse(bit.Content);
            var scenes = from sceness in el.Elements("scene") select sceness;
            foreach (var s in scenes)
            {
                if (s.HasAttributes)
                {
                    // id is required; a missing name or method comes back as null.
                    sceneID = (int)s.Attribute("id");
                    sceneName = (string)s.Attribute("name");
                    method = (string)s.Attribute("method");
                }
            }
        }

        /// <summary>
        /// Reads a channel-name notification into the ref parameters; the last screen element wins,
        /// and with none the refs are unchanged.
        /// </summary>
        public static void DataLayer_ApolloNotifyChannelNameResponse(BIT bit, ref int physicalID, ref string name)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("通知数据错误");

            var el = XElement.Parse(bit.Content);
            var screenItems = from screens in el.Elements("screen") select screens;
            foreach (var s in screenItems)
            {
                // There is no attribute check here, so a screen element without id throws.
                physicalID = (int)s.Attribute("id");
                name = (string)s.Attribute("name");
            }
        }

        /// <summary>
        /// Sets the LogicalID of outputs already in the table; unknown screen ids are ignored.
        /// </summary>
        public static void DataLayer_QueryOutput2LogicalInputMapResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            var el = XElement.Parse(bit.Content);
            XElement screensElement = el.Element("screens");
            if (screensElement != null)
            {
                var screenItems = from screens in screensElement.Elements("screen") select screens;
                foreach (var t in screenItems)
                {
                    int physicalId = (int)t.Attribute("id");
                    // This reply uses logic_input_id, while the notification handler reads
                    // logic_input.
                    int logicalId = (int)t.Attribute("logic_input_id");
                    // The lock is taken per screen, so each update is atomic with respect to other
                    // ApolloOutputMappingLocker users.
                    lock (ApolloOutputMappingLocker)
                    {
                        if (ApolloOutputIDAndItemInfoMapping.ContainsKey(physicalId))
                        {
                            ApolloOutputIDAndItemInfoMapping[physicalId].LogicalID = logicalId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The body is empty, so calling it changes no state.
        /// </summary>
        public static void DataLayer_SetOutput2LogicalInputMapResponse(String setType, ScreenWinInfo winInfo)
        {

        }

        /// <summary>
        /// Returns the logical input ID the device assigned. physicalID is set from the port id
        /// before any later check, so it is updated even when the method then returns -1 or throws.
        /// </summary>
        public static int DataLayer_AddLogicalInputResponse(BIT bit, String logicalInputName, ref int physicalID)
        {
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            var el = XElement.Parse(bit.Content);
            XElement portElement = el.Element("port");
            if (portElement != null)
            {
                physicalID = (int)portElement.Attribute("id");
                XElement logicPortElement = portElement.Element("logic_port");
                if (logicPortElement != null)
                {
                    // A logic_port without a name attribute throws NullReferenceException at
                    // .Value.
                    String returnName = logicPortElement.Attribute("name").Value;
                    // The name must match exactly, using ordinal and case-sensitive comparison; a
                    // mismatch throws instead of returning -1.
                    if (returnName == logicalInputName)
                    {
                        int logicalInputID = (int)logicPortElement.Attribute("id");
                        return logicalInputID;
                    }
                    else
                    {
                        throw new Exception("返回数据错误");
                    }
                }
                else
                {
                    // -1 here means no logic_port came back, but physicalID has already been
                    // overwritten.
                    return -1;
                }
            }
            else
            {
                // -1 here leaves physicalID at its incoming value because no port element was
                // found.
                return -1;
            }
        }

        //获取信号预览的布局信息
        public static void DataLayer_GetSignalPreviewListInfoResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            var el = XElement.Parse(bit.Content);
            // The element names Layout, Part1, Part2 and Ch are matched exactly, including case.
            var layout = el.Element("Layout");
            if (layout != null)
            {
                // The table is cleared only when Layout is present; a reply without it keeps the
                // old layout.
                SignalIDSignalPreviewInfoMapping.Clear();

                // Part1 channels get chnPos 0 and Part2 channels get chnPos 1.
                XElement part1 = layout.Element("Part1");
                if (part1 != null)
                    InitSignalPreviewInfo(part1, 0);

                XElement part2 = layout.Element("Part2");
                if (part2 != null)
                    InitSignalPreviewInfo(part2, 1);
            }
        }

        /// <summary>
        /// Adds one SignalPreviewInfo per Ch element, with position and size read as doubles; all
        /// five attributes are required.
        /// </summary>
        private static void InitSignalPreviewInfo(XElement partEle, Int32 pos)
        {
            var chItems = from chns in partEle.Elements("Ch") select chns;
            foreach (var t in chItems)
            {
                SignalPreviewInfo spri = new SignalPreviewInfo();
                spri.ID = (int)t.Attribute("id");
                spri.XPos = (double)t.Attribute("x");
                spri.YPos = (double)t.Attribute("y");
                spri.Width = (double)t.Attribute("w");
                spri.Height = (double)t.Attribute("h");

                spri.chnPos = pos;
                // The first occurrence wins, so an ID listed in both parts stays with chnPos 0.
                if (!SignalIDSignalPreviewInfoMapping.ContainsKey(spri.ID))
                {
                    SignalIDSignalPreviewInfoMapping.Add(spri.ID, spri);
                }
            }
        }

        /// <summary>
        /// 获取信号列表（板卡支持9路）
        /// </summary>
        /// <param name="bit"></param>
        public static void DataLayer_GetApolloLPMappingResponse(BIT bit)
        {
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception("返回数据错误");

            var el = XElement.Parse(bit.Content);
            var inputs = el.Element("Inputs");
            if (inputs != null)
            {
                // The mapping is rebuilt only when Inputs is present; otherwise the old entries
                // remain.
                SignalIDPhysicalIDMapping.Clear();
                var inputItems = from inputList in inputs.Elements("Input") select inputList;
                foreach (var t in inputItems)
                {
                    ApolloSignalMappingInfo mi = new ApolloSignalMappingInfo();
                    mi.LogicalSignalID = (int)t.Attribute("id");
                    mi.LogicalSignalName = (string)t.Attribute("name");
                    // phyPort and phyChn give the physical port and the sub-channel within it for
                    // each logical input.
                    mi.PhysicalSignalID = (int)t.Attribute("phyPort");
                    mi.SubPhysicalSignalID = (int)t.Attribute("phyChn");

                    // A repeated logical ID keeps its first entry.
                    if (!SignalIDPhysicalIDMapping.ContainsKey(mi.LogicalSignalID))
                    {
                        SignalIDPhysicalIDMapping.Add(mi.LogicalSignalID, mi);
                    }
                }
            }
        }

        #region 场景巡航
        /// <summary>
        /// Empties the cruise table for all screens at once, unlike the per-screen replacement in
        /// the list handler.
        /// </summary>
        public static void ScreenCruiseClear()
        {
            CruiseIDCruiseInfoMapping.Clear();
        }

        public static void DataLayer_QueryCruiseListInfoResponse(BIT bit)
        {
            // The error text comes from the WPF application resources, so Application.Current must
            // exist and the key must resolve, or this line throws something else.
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());


            XElement el = XElement.Parse(bit.Content);
            // The element name is matched exactly as written; without it nothing changes.
            var cruiseItems = el.Element("SceneCuriseList");
            if (cruiseItems != null)
            {
                int screenID = (int)cruiseItems.Attribute("screenId");

                // IDs are collected first and removed afterward, because removing from a
                // Dictionary while enumerating its Values throws InvalidOperationException.
                List<int> belongScreen = new List<int>();
                foreach (var item in CruiseIDCruiseInfoMapping.Values)
                {
                    if (item.ScreenID == screenID)
                    {
                        belongScreen.Add(item.ID);
                    }
                }

                // After this loop, only other screens' cruises remain. A later ID hit means
                // another screen already holds that ID or the reply repeats it, and that entry is
                // updated in place with its original ScreenID kept.
                foreach (var item in belongScreen)
                {
                    CruiseIDCruiseInfoMapping.Remove(item);
                }

                var cruiseItemsList = from cruiseitems in cruiseItems.Elements("SceneCruise") select cruiseitems;
                foreach (var t in cruiseItemsList)
                {
                    CruiseInfo cruiseInfo = new CruiseInfo();
                    cruiseInfo.ScreenID = screenID;
                    cruiseInfo.ID = (int)t.Attribute("id");
                    cruiseInfo.Name = (String)t.Attribute("name");
                    // Only the value 1 means true for circle and status; any other number means
                    // false, and a missing attribute throws.
                    cruiseInfo.IsCycle = ((int)t.Attribute("circle") == 1 ? true : false);
                    cruiseInfo.IsRunning = ((int)t.Attribute("status") == 1 ? true : false);

                    if (CruiseIDCruiseInfoMapping.ContainsKey(cruiseInfo.ID))
                    {
                        CruiseInfo tag = CruiseIDCruiseInfoMapping[cruiseInfo.ID];
                        tag.Name = cruiseInfo.Name;
                        tag.IsRunning = cruiseInfo.IsRunning;
                        tag.IsCycle = cruiseInfo.IsCycle;
                    }
                    else
                    {
                        CruiseIDCruiseInfoMapping.Add(cruiseInfo.ID, cruiseInfo);
                    }
                }
            }
        }
        #endregion
    }
}
