/*
 * Holds the tool's shared panel configuration in static state. Init loads the panel list from a
 * configuration file in the current working directory, UpdateUIPanelData swaps in a new list and
 * notifies subscribers, and Clear empties it.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System.Reflection;

namespace Valtano.Utilitys.CentralConfigurationTool.Controls
{
    public static class CentralConfigData
    {
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void Init()
        {
            UIPanelInit();
        }

        public static void Clear()
        {
            UIPanelClear();
        }

        public static List<PanelListInfo> PannelListInfoList = new List<PanelListInfo>();

        public static Dictionary<int, List<int>> EditPannelListIDMapping = new Dictionary<int, List<int>>();

        public static Dictionary<int, List<CentralWidgetInfo>> TempleteIDUIIItemMapping = new Dictionary<int, List<CentralWidgetInfo>>();

        public delegate void NotifyUIPanelComplete();
        public static event NotifyUIPanelComplete OnNotifyUIPanelComplete;

        public static void UIPanelInit()
        {
            try
            {
                PannelListInfoList.Clear();

                // If loading throws, the error is only logged and the field keeps the already
                // cleared list, so callers see an empty list.
                PannelListInfoList = CentralConfigService.GetUIPageItemListConfigFile(Environment.CurrentDirectory);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        public static void UpdateUIPanelData(List<PanelListInfo> list)
        {
            // This empties the previous list object in place, so if the same list instance is
            // passed in, it ends up empty.
            PannelListInfoList.Clear();
            PannelListInfoList = list;
            // Handlers run synchronously, only when subscribed, and only after the new list is
            // assigned.
            if (OnNotifyUIPanelComplete != null)
                OnNotifyUIPanelComplete();
        }

        public static void UIPanelClear()
        {
            PannelListInfoList.Clear();
        }
    }
}
