/*
 * Static holder for the panel list read from the central configuration file in the current working
 * directory. Init loads the list, then subscribes to the download-complete event of
 * AthenaIIService. A successful download reloads the list through UpdateUIPanelData, which raises
 * OnNotifyUIPanelComplete so listeners can refresh. Clear empties the list without unsubscribing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Frameworks.CentralConfigurationManager.Controls
{
    public static class CentralConfigData
    {

        //存储站内信格式的所有面板信息
        public static List<PanelListInfo> PannelListInfoList = new List<PanelListInfo>();
        //存储当前正在编辑的界面
        public static Dictionary<int, List<int>> EditPannelListIDMapping = new Dictionary<int, List<int>>();
        //存储String字符串的页面和UIItem的对应关系
        public static Dictionary<int, List<CentralWidgetInfo>> TempleteIDUIIItemMapping = new Dictionary<int, List<CentralWidgetInfo>>();

        /// <summary>
        /// The declaring type found by reflection is CentralConfigData, so log entries carry this
        /// class name.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void NotifyUIPanelComplete();

        public static event NotifyUIPanelComplete OnNotifyUIPanelComplete;

        public static void Init()
        {
            // The list is loaded before subscribing, and the removal below leaves a single handler
            // even if Init runs more than once.
            UIPanelInit();
            // A finished download has unpacked a new client_central.xml into the working folder.
            AthenaIIService.OnSetDownloadCentralFileInfoComplete -= AthenaIIService_OnSetDownloadCentralFileInfoComplete;
            AthenaIIService.OnSetDownloadCentralFileInfoComplete += AthenaIIService_OnSetDownloadCentralFileInfoComplete;
        }

        public static void Clear()
        {
            UIPanelClear();
        }

        private static void AthenaIIService_OnSetDownloadCentralFileInfoComplete(bool isSuccess, int senderID, string errMsg)
        {
            // A failed download changes nothing and raises no event.
            if (isSuccess)
            {
                try
                {
                    UpdateUIPanelData(CentralConfigService.GetUIPageItemListConfigFile(System.Environment.CurrentDirectory));
                }
                catch (Exception e)
                {
                    // If reading the file throws, the list and the event stay untouched.
                    logger.Error(e.Message, e);
                }
            }
        }

        public static void UIPanelInit()
        {
            try
            {
                PannelListInfoList.Clear();
                // The old list is cleared first, so if reading throws here PannelListInfoList
                // stays empty.
                PannelListInfoList = CentralConfigService.GetUIPageItemListConfigFile(System.Environment.CurrentDirectory);
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }

        public static void UpdateUIPanelData(List<PanelListInfo> list)
        {
            PannelListInfoList.Clear();
            PannelListInfoList = list;

            // This check avoids a NullReferenceException when nothing has subscribed.
            if (OnNotifyUIPanelComplete != null)
            {
                OnNotifyUIPanelComplete();
            }
        }

        public static void UIPanelClear()
        {
            // This empties the current instance in place and keeps the event subscription.
            PannelListInfoList.Clear();
        }
        
    }
}
