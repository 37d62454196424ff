/*
 * Keeps process-wide static state for a device session and updates it from XML response bodies
 * carried in BIT.Content. The OSD cruise handlers parse a Screen element and merge its Cruise
 * children into ScreenIDCruiseInfoMapping, a two-level dictionary keyed by screen ID and then by
 * cruise ID. The query, add, edit, delete and apply handlers all read and change the same cached
 * OSDCruiseInfo objects. The login, license, device ID and work-time handlers copy single XML
 * values into public static fields. Clear resets the login fields and then calls the per-area
 * clear methods in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EvdeVex.Common.Models;
using System.Xml.Linq;
using EvdeVex.Common;
using System.Collections.ObjectModel;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using EvdeVex.Connection;
using System.Threading;

namespace EvdeVex.Core.Datas
{
    public static partial class AthenaIIData
    {
        #region OSD Cruise
        /// <summary>
        /// Merges a query result into the cache. When the screen is already cached, each Cruise
        /// either updates the existing entry's fields in place or is added if its ID is new. When
        /// the screen is not cached, cruises are gathered in a local dictionary that is stored once
        /// after the loop. Cached cruises missing from the response are kept. Example: screen 1
        /// caches cruises 3 and 5 and the response lists 3 and 7; 3 is updated, 7 is added and 5
        /// stays.
        /// </summary>
        public static void DataLayer_QueryOSDCruiseResponse(BIT bit)
        {
            // An empty body throws. The message comes from a WPF application resource, so this
            // needs a running System.Windows.Application.
            if (String.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            // XElement.Parse throws on malformed XML. The root element's name is never checked;
            // only its Screen child is read.
            XElement xml = XElement.Parse(bit.Content);
            var screenNode = xml.Element("Screen");

            // A response without a Screen element leaves the cache unchanged.
            if(screenNode!=null)
            {
                // An explicit int cast of an XAttribute throws if the attribute is missing or not
                // numeric. The same holds for every id, circle, status and delay attribute below.
                int screenID = (int)screenNode.Attribute("id");

                Dictionary<int, OSDCruiseInfo> cruiseInfoItems = new Dictionary<int, OSDCruiseInfo>();

                var cruiseNodes = from cruiseitems in screenNode.Elements("Cruise") select cruiseitems;

                foreach (var cruise in cruiseNodes)
                {
                    OSDCruiseInfo cruiseInfo = new OSDCruiseInfo();
                    cruiseInfo.ID = (int)cruise.Attribute("id");
                    cruiseInfo.Name = (string)cruise.Attribute("name");
                    // Only the value 1 counts as true for circle and status. Any other number
                    // gives false.
                    cruiseInfo.IsCycle = ((int)cruise.Attribute("circle") == 1 )? true : false;
                    cruiseInfo.IsRunning = ((int)cruise.Attribute("status") == 1) ? true : false;

                    // Records whether the Cruise element had any MoveOsd children. A cruise listed
                    // without OSD items then keeps its cached OSD list instead of having it wiped.
                    bool hasOSD = false;

                    var oSDNodes = from cruiseitems in cruise.Elements("MoveOsd") select cruiseitems;
                    foreach (var osdItem in oSDNodes)
                    {
                        hasOSD = true;

                        OSDCruiseOSDInfo oSDCruiseOSDInfo = new OSDCruiseOSDInfo();
                        oSDCruiseOSDInfo.ID = (int)osdItem.Attribute("id");
                        oSDCruiseOSDInfo.Name = (string)osdItem.Attribute("name");
                        oSDCruiseOSDInfo.StayTime = (int)osdItem.Attribute("delay");
                        // Duplicates are filtered with List.Contains, which relies on the equality
                        // defined by OSDCruiseOSDInfo.
                        if(!cruiseInfo.CruiseOSDList.Contains(oSDCruiseOSDInfo))
                        {
                            cruiseInfo.CruiseOSDList.Add(oSDCruiseOSDInfo);
                        }
                    }
                  
                    // For a cached screen, a repeated cruise ID in the same response updates the
                    // entry made by the earlier occurrence, so the last occurrence's values win.
                    if (ScreenIDCruiseInfoMapping.ContainsKey(screenID))
                    {
                        if(ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruiseInfo.ID))
                        {
                            // Fields are copied onto the existing object rather than replacing it,
                            // so other holders of that OSDCruiseInfo reference see the new values.
                            ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].ID = cruiseInfo.ID;
                            ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].Name = cruiseInfo.Name;
                            ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].IsCycle = cruiseInfo.IsCycle;
                            ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].IsRunning = cruiseInfo.IsRunning;    
                            
                            if (hasOSD)
                            {
                                // The old list object is emptied before the reference is swapped.
                                // Anyone still holding the old list sees it empty rather than
                                // stale.
                                ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].CruiseOSDList.Clear();
                                ScreenIDCruiseInfoMapping[screenID][cruiseInfo.ID].CruiseOSDList = cruiseInfo.CruiseOSDList;
                            }

                        }
                        else
                        {
                            ScreenIDCruiseInfoMapping[screenID].Add(cruiseInfo.ID, cruiseInfo);
                        }
                    }
                    else
                    {
                        // For an uncached screen, the first occurrence of a cruise ID wins and
                        // later duplicates are dropped.
                        if (!cruiseInfoItems.ContainsKey(cruiseInfo.ID))
                        {
                            cruiseInfoItems.Add(cruiseInfo.ID, cruiseInfo);
                        }
                    }
                }
                // Stores the gathered dictionary only for a screen that was not cached before the
                // loop; for cached screens it stays empty and is discarded. A response with zero
                // Cruise elements still registers an empty dictionary, which marks the screen as
                // cached.
                if (!ScreenIDCruiseInfoMapping.ContainsKey(screenID))
                {
                    ScreenIDCruiseInfoMapping.Add(screenID, cruiseInfoItems);
                }
            }
        }

        /// <summary>
        /// Reads the device-assigned cruise ID from the first Cruise element and writes it into the
        /// caller's object. That same object, not a copy, is then stored in the cache. If the ID is
        /// already cached, the caller's ID still changes but the cached entry is left as it was.
        /// </summary>
        public static void DataLayer_AddOSDCruiseResponse(BIT bit, OSDCruiseInfo cruise)
        {
            if (String.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            XElement xml = XElement.Parse(bit.Content);
            var screenNode = xml.Element("Screen");

            if(screenNode!=null)
            {
                int screenID = (int)screenNode.Attribute("id");
                var cruiseNode = screenNode.Element("Cruise");
                if (cruiseNode != null)
                {                    
                    int cruiseID = (int)cruiseNode.Attribute("id");

                    cruise.ID = cruiseID;

                    if (ScreenIDCruiseInfoMapping.ContainsKey(screenID))
                    {
                        // An existing entry under the same ID is never overwritten by an add
                        // response.
                        if(!ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruiseID))
                        {
                            ScreenIDCruiseInfoMapping[screenID].Add(cruiseID, cruise);

                        }
                    }
                    else
                    {
                        var value = new Dictionary<int, OSDCruiseInfo>();
                        value.Add(cruiseID, cruise);
                        ScreenIDCruiseInfoMapping.Add(screenID, value);
                    }
                }               
            }
        }

        /// <summary>
        /// Nothing from the response body is read. The entry is removed only if both keys exist,
        /// and missing keys are ignored.
        /// </summary>
        public static void DataLayer_DeleteOSDCruiseResponse(BIT bit, int screenID, int cruiseID)
        {
            if (ScreenIDCruiseInfoMapping.ContainsKey(screenID))
            {
                if (ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruiseID))
                {
                    ScreenIDCruiseInfoMapping[screenID].Remove(cruiseID);
                }
            }
        }

        /// <summary>
        /// 通过回调函数编辑OSD轮巡.保存成功返回200，其它为错误码
        /// </summary>
        public static int DataLayer_EditOSDCruiseResponse(BIT bit, int screenID, OSDCruiseInfo cruise)
        {
            // Unlike the other OSD cruise handlers, this one returns the device status code
            // alongside updating the cache.
            if (String.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
            // Stays 0 when the response has no Screen or Cruise element, so 0 is returned in those
            // cases.
            int scode = 0;

            var xml = XElement.Parse(bit.Content);
            var screenNode = xml.Element("Screen");

            if(screenNode!=null)
            {
                int resScreenID = (int)screenNode.Attribute("id");
                var cruiseNode = screenNode.Element("Cruise");
                if (cruiseNode != null)
                {
                    int cruiseID = (int)cruiseNode.Attribute("id");
                    scode = (int)cruiseNode.Attribute("scode");

                    // The cache is touched only on status 200 and when the response echoes the
                    // screen and cruise IDs that were requested. Otherwise the code is returned
                    // and the cache is unchanged. The ID is not copied because it already matches.
                    if (200 == scode && resScreenID == screenID && cruiseID == cruise.ID)
                    {
                        if (ScreenIDCruiseInfoMapping.ContainsKey(screenID) && ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruise.ID))
                        {
                            ScreenIDCruiseInfoMapping[screenID][cruise.ID].Name = cruise.Name;
                            ScreenIDCruiseInfoMapping[screenID][cruise.ID].IsCycle = cruise.IsCycle;
                            ScreenIDCruiseInfoMapping[screenID][cruise.ID].IsRunning = cruise.IsRunning;
                            // After this, the cache holds the caller's own list, so later changes
                            // the caller makes to that list also show in the cache.
                            ScreenIDCruiseInfoMapping[screenID][cruise.ID].CruiseOSDList.Clear();
                            ScreenIDCruiseInfoMapping[screenID][cruise.ID].CruiseOSDList = cruise.CruiseOSDList;
                        }
                    } 
                }                
            }
            return scode;
        }


        /// <summary>
        /// Clears IsRunning on every cruise of the screen first, so at most one cruise per screen
        /// is marked running. Example: cruise 2 is running and "start" is applied to 4; 2 becomes
        /// false and 4 true. With "stop", any other command, or an unknown cruiseID, all cruises
        /// end up not running. The response body is not read.
        /// </summary>
        public static void DataLayer_ApplyOSDCruiseResponse(BIT bit, int screenID, int cruiseID, string cmd)
        {
            if(ScreenIDCruiseInfoMapping.ContainsKey(screenID))
            {
                foreach (var cruiseValue in ScreenIDCruiseInfoMapping[screenID].Values)
                {
                    cruiseValue.IsRunning = false;
                }
                if (ScreenIDCruiseInfoMapping[screenID].ContainsKey(cruiseID))
                {
                    if(cmd=="start")
                    {
                        ScreenIDCruiseInfoMapping[screenID][cruiseID].IsRunning = true;
                    }
                    else if(cmd=="stop")
                    {
                        ScreenIDCruiseInfoMapping[screenID][cruiseID].IsRunning = false;
                    }
                }
            }           
        }

        #endregion OSD Cruise

        #region OSD Name
        /// <summary>
        /// Copies each OSD text name from the screen's OSDInfo onto every cruise OSD entry with the
        /// same ID. Both dictionary indexers throw KeyNotFoundException if screenID is absent. The
        /// null check only covers a null value stored under the key.
        /// </summary>
        private static void InitOSDNames(int screenID)
        {
            var item = AthenaIIData.ScreenIDOSDInfoList[screenID];
            if (item == null)
            {
                return;
            }
            foreach (var osd in item.OSDTextList)
            {                
                foreach (var cruise in AthenaIIData.ScreenIDCruiseInfoMapping[screenID].Values)
                {
                    if(cruise.CruiseOSDList!=null)
                    {
                        foreach (var cruiseItem in cruise.CruiseOSDList)
                        {
                            // The break stops at the first match within each cruise's list. A
                            // second entry with the same ID in one list keeps its old name.
                            if(cruiseItem.ID==osd.ID)
                            {
                                cruiseItem.Name = osd.Name;
                                break;
                            }
                        }
                    }
      
                }
            }
        }

        #endregion OSD name

        /// <summary>
        /// The locker objects are named after the collection they pair with. Only code that locks
        /// on them is serialized against other such code.
        /// </summary>
        private static object Receive320QueueLocker = new object();

        private static Queue<ChannelImageInfo> Receive320Queue = new Queue<ChannelImageInfo>();

        private static object Preview320ChannelIDListLocker = new object();
        public static List<int> Preview320ChannelIDList = new List<int>();
        public static List<UserInfo> UserInfoList = new List<UserInfo>();
        public static bool IsLoadCentralPage = false;
        /// <summary>
        /// Cameras are kept in a list and also indexed by URL and by ID, so additions and removals
        /// have to keep all three in step.
        /// </summary>
        public static Dictionary<string, CameraInfo> CameraURLAndCameraInfoMapping = new Dictionary<string, CameraInfo>();
        public static List<CameraInfo> CameraInfoList = new List<CameraInfo>();
        public static Dictionary<int, CameraInfo> CameraIDAndCameraInfoMapping = new Dictionary<int, CameraInfo>();
        /// <summary>
        /// One RTSP address per screen index, zero to three.
        /// </summary>
        public static string ScreenZeroRtsp = String.Empty;
        public static string ScreenOneRtsp = String.Empty;
        public static string ScreenTwoRtsp = String.Empty;
        public static string ScreenThreeRtsp = String.Empty;
        private static object ReceiveQueueLocker = new object();
        private static Queue<ChannelImageInfo> ReceiveQueue = new Queue<ChannelImageInfo>();

        private static object PreviewChannelIDListLocker = new object();
        public static List<int> PreviewChannelIDList = new List<int>();

        public static Dictionary<int, List<InputCardWinInfo>> SlotIDCascadeWindowItemsList = new Dictionary<int, List<InputCardWinInfo>>();
        public static Dictionary<int, PortIPInfo> PortIDIPInfoMapping = new Dictionary<int, PortIPInfo>();
        public static Dictionary<int, SignalInfo> LogicalSignalInfoList = new Dictionary<int, SignalInfo>();
        public static Dictionary<int, SignalInfo> PhysicalIDInfoMapping = new Dictionary<int, SignalInfo>();

        private static object ApolloOutputMappingLocker = new object();
        public static Dictionary<int, ApolloOutputInfo> ApolloOutputIDAndItemInfoMapping = new Dictionary<int, ApolloOutputInfo>();
        public static Dictionary<int, SignalPreviewInfo> SignalIDSignalPreviewInfoMapping = new Dictionary<int, SignalPreviewInfo>();
        public static Dictionary<int, ApolloSignalMappingInfo> SignalIDPhysicalIDMapping = new Dictionary<int, ApolloSignalMappingInfo>();
        public static Dictionary<int, CruiseInfo> CruiseIDCruiseInfoMapping = new Dictionary<int, CruiseInfo>();
        public static SortedDictionary<int, SceneInfo> SceneIDSceneInfoMapping = new SortedDictionary<int, SceneInfo>();
        public static Dictionary<int, BasemapInfo> BasemapInfoList = new Dictionary<int, BasemapInfo>();
        public static object BasemapInfoListLocker = new object();
        public static int BasemapFreeSpace = 0;
        public static Dictionary<int, ScreenBasemapInfo> ScreenIDScreenBasemapInfoMapping = new Dictionary<int, ScreenBasemapInfo>();
        public static ObservableCollection<DeviceTopologyInfo> TopologyList = new ObservableCollection<DeviceTopologyInfo>();
        public static Dictionary<int, ScreenInfo> ScreenIDScreenInfoMapping = new Dictionary<int, ScreenInfo>();
        public static Dictionary<int, Dictionary<int, ScreenWinInfo>> ScreenIDWindowItemsList = new Dictionary<int, Dictionary<int, ScreenWinInfo>>();
        public static object ScreenIDWindowItemsListLocker = new object();
        public static Dictionary<int, List<InputCardWinInfo>> CascadeModeSlotIDWindowItemsList = new Dictionary<int, List<InputCardWinInfo>>();
        public static Dictionary<int, List<InputCardWinInfo>> SwitchModeSlotIDWindowItemsList = new Dictionary<int, List<InputCardWinInfo>>();
        public static AthenaII_Info AthenaIIInfo = new AthenaII_Info();
        public static Dictionary<int, SignalInfo> SignalInfoList = new Dictionary<int, SignalInfo>();
        public static Dictionary<int, int> LogicalIDPhysicalIDMapping = new Dictionary<int, int>();

        public static object SignalInfoListLocker = new object();
        public static Dictionary<int, SignalInfo> OutSignalInfoList = new Dictionary<int, SignalInfo>();
        public static Dictionary<int, SignalInfo> EchoSignalInfoList = new Dictionary<int, SignalInfo>();
        public static Dictionary<int, SignalInfo> Preview320SignalInfoList = new Dictionary<int, SignalInfo>();

        public static Dictionary<int, OSDInfo> ScreenIDOSDInfoList = new Dictionary<int, OSDInfo>();
        /// <summary>
        /// Outer key is the screen ID and inner key the cruise ID. The inner key is expected to
        /// equal OSDCruiseInfo.ID, which the handlers above rely on for lookups.
        /// </summary>
        public static Dictionary<int, Dictionary<int, OSDCruiseInfo>> ScreenIDCruiseInfoMapping = new Dictionary<int, Dictionary<int, OSDCruiseInfo>>();       
        public static Dictionary<string, UserInfo> UserNameItemMapping = new Dictionary<string, UserInfo>();

        /// <summary>
        /// The logger is tagged with the declaring type found through reflection, which is
        /// AthenaIIData.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Login
        public static bool IsLogined = false;

        /// <summary>
        /// Stores the session token from UserID and the user's Priority. A missing UserID gives a
        /// null TokenID. A missing or non-numeric Priority throws after TokenID has already been
        /// set.
        /// </summary>
        public static void DataLayer_LoginResponse(BIT bit)
        {
            if (String.IsNullOrEmpty(bit.Content))            
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            

            XElement xml = XElement.Parse(bit.Content);
            if (xml != null)
            {
                TokenID = (string)xml.Element("UserID");
                Priority  = (int)xml.Element("Priority");
            }
        }

        /// <summary>
        /// Reads the user name and the realm, nonce and uri values of the WWW-Authenticate
        /// challenge. If that element is absent, it throws after Username has already been
        /// overwritten. The args parameter is not used.
        /// </summary>
        public static void DataLayer_LoginResponse(BIT bit, object args)
        {
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);
            if (xml != null)
            {
                Username = (string)xml.Element("UserName");
                var user = xml.Element("WWW-Authenticate");
                if (user != null)
                {
                    // Overwrites the default realm. Clear restores the default.
                    Realm = (string)user.Element("realm");
                    Nonce = (string)user.Element("nonce");
                    Uri = (string)user.Element("uri");
                }
                else
                {
                    throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
                }
            }
            else
            {
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }
        }

        public static string Username = String.Empty;

        public static string Password = String.Empty;

        public static string Host = String.Empty;

        public static string Port = String.Empty;

        public static string PreviewPort = "3000";

        public static string Realm = "Athena2";

        public static string Nonce = String.Empty;

        public static string Uri = String.Empty;

        public static string TokenID = String.Empty;

        public static string PreviewTokenID = String.Empty;

        public static int Priority = 0;
        #endregion Login

        #region License
        /// <summary>
        /// Holds the raw Timeout value from the last license response. It starts at 1, the value
        /// treated as normal.
        /// </summary>
        public static int LicenseTime = 1;
        private const int LICENSE_DEADLINE = 1;
        private const int LICENSE_NORMAL = 0;
        /// <summary>
        /// Maps Timeout 1 to LICENSE_NORMAL (0) and any other value, including 0, to
        /// LICENSE_DEADLINE (1). Example: Timeout 2 sets LicenseTime to 2 and returns 1. A missing
        /// or non-numeric Timeout throws.
        /// </summary>
        public static int DataLayer_GetLicenseResponse(BIT bit)
        {
            int result = LICENSE_NORMAL;
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            if (xml != null)
            {
                LicenseTime = (int)xml.Element("Timeout");
                if (LicenseTime == 0)// deadline
                {
                    result = LICENSE_DEADLINE;
                }
                else if (LicenseTime == 1)// normal
                {
                    result = LICENSE_NORMAL;
                }
                else
                {
                    result = LICENSE_DEADLINE;
                }
            }
            return result;
        }
        #endregion License

        #region DevID
        public static String DeviceID = String.Empty;
        public static void DataLayer_GetDeviceIDResponse(BIT bit)
        {
            // Reset before validation, so a failed or empty response leaves an empty ID rather
            // than the previous one. A missing DevId element yields null.
            DeviceID = String.Empty;
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            if (xml != null)
            {
                DeviceID = (String)xml.Element("DevId");
            }
        }
        #endregion DevID

        #region WorkTime
        public static int WorkTime = 0;
        public static void DataLayer_GetWorkTimeResponse(BIT bit)
        {
            // Reset first, so WorkTime stays 0 if the body is empty or LifeTime is missing or not
            // numeric, since both of those throw.
            WorkTime = 0;
            if (String.IsNullOrEmpty(bit.Content))
                throw new Exception(System.Windows.Application.Current.FindResource("DataLayer_ResponseDataError").ToString());

            XElement xml = XElement.Parse(bit.Content);

            if (xml != null)
            {
                WorkTime = (int)xml.Element("LifeTime");
            }
        }
        #endregion EndWorkTime

        public static void Init()
        {
            
        }

        /// <summary>
        /// Resets login and session fields and restores the default realm. PreviewPort,
        /// PreviewTokenID, DeviceID, WorkTime and LicenseTime are not reset here. The per-area
        /// clear methods then run in the order listed.
        /// </summary>
        public static void Clear()
        {
            IsLogined = false;
            Username = String.Empty;
            Password = String.Empty;
            Host = String.Empty;
            Port = String.Empty;
            TokenID = String.Empty;
            Realm = "Athena2";
            Nonce = String.Empty;
            Uri = String.Empty;
            Priority = 0;

            BasicClear();
            UserClear();
            ScreenClear();
            InputCardClear();
            CameraClear();
            PreviewClear();
            Preview320Clear();
            ApolloClear();
        }
        public static void BasicClear()
        {

        }
    }
}
