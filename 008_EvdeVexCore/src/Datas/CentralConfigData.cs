/*
 * Holds the configuration tool's UI panel list and template groups in static state, with behaviour
 * chosen by ApplicationType. UIPanelInit records the type. For the config app it subscribes to
 * AthenaIIService's download event, whose handler later replaces the panel list from the received
 * string. For any other type it loads the list from a configuration file. Either path regroups
 * templates by PanelID, and each list replacement raises OnNotifyUIPanelComplete when a handler is
 * attached. UIPanelClear uses the stored type to decide whether to unsubscribe, so Init and Clear
 * are meant to be called as a pair.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.Models.CentralConfig;
using EvdeVex.Common.LoggerManager;

using EvdeVex.Connection;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// 配置用中控数据
    /// </summary>
    static public class CentralConfigData
    {
        #region 变量定义
        /// <summary>
        /// Logger bound to the declaring class, used by the catch blocks below.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// UI编辑的链表,用做循环赋值用
        /// </summary>
        static public List<PannelListInfo> PannelListInfoList = new List<PannelListInfo>();


        /// <summary>
        /// UI编辑的pannel映射,用做删除等一些功能操作
        /// </summary>
        static public Dictionary<int, List<int>> EditPannelListIDMapping = new Dictionary<int, List<int>>();

        /// <summary>
        /// UI模板界面映射
        /// </summary>
        static public Dictionary<int, List<CentralConfigUIItem>> TempleteIDUIIItemMapping = new Dictionary<int, List<CentralConfigUIItem>>();

        /// <summary>
        /// 当前应用的类型
        /// </summary>
        static public ApplicationType CurrentType = ApplicationType.Unknown;
        #endregion

        #region 公共事件处理
        /// <summary>
        /// UI信息更新
        /// </summary>
        static public event NotifyUIPanelComplete OnNotifyUIPanelComplete;
        #endregion

        #region UI界面
        /// <summary>
        /// UIPanel初始化
        /// </summary>
        static public void UIPanelInit(ApplicationType type)
        {
            try
            {
                // Stored before anything else, so UIPanelClear can later tell whether an event
                // subscription has to be removed.
                CurrentType = type;
                #region UI处理 
                if (type == ApplicationType.CentralConfigApp)
                {
                    // Each call adds one subscription, and UIPanelClear removes one. A new
                    // delegate to the same static method compares equal, so the removal matches.
                    AthenaIIService.OnSetDownloadCentralFileInfoComplete += new QueryComplete(AthenaIIService_OnSetDownloadCentralFileInfoComplete);
                }
                else
                {
                    //手机工具
                    PannelListInfoList.Clear();
                    // The old list object is emptied, then the field is pointed at the list
                    // returned by the service.
                    PannelListInfoList = CentralConfigService.GetUIPageItemListConfigFile(string.Format(@"C:\Valtano\CentralConfigTool", System.Environment.CurrentDirectory));
                }
                #endregion
                #region UI模板组处理
                // Templates are regrouped by PanelID on every init, whichever application type was
                // given.
                TempleteIDUIIItemMapping.Clear();
                List<CentralConfigUIItem> templeteList = CentralConfigService.GetUITempleteItemList();
                foreach (var item in templeteList)
                {
                    if (TempleteIDUIIItemMapping.ContainsKey(item.PanelID))
                    {
                        TempleteIDUIIItemMapping[item.PanelID].Add(item);
                    }
                    else
                    {
                        List<CentralConfigUIItem> newList = new List<CentralConfigUIItem>();
                        newList.Add(item);
                        TempleteIDUIIItemMapping.Add(item.PanelID, newList);
                    }
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Any failure while loading is logged and swallowed, so the lists may keep
                // whatever state they reached.
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// 更新UI界面信息
        /// </summary>
        /// <param name="list"></param>
        static public void UpdateUIPanelData(List<PannelListInfo> list)
        {
            // The previous list object is emptied and the caller's list is then kept by reference,
            // so later changes by the caller show up here.
            PannelListInfoList.Clear();
            PannelListInfoList = list;
            if (null != OnNotifyUIPanelComplete)
            {
                OnNotifyUIPanelComplete();
            }
        }


        /// <summary>
        /// UI菜单清除
        /// </summary>
        static public void UIPanelClear()
        {
            // Unsubscribes only when the last init was for the config app, matching where the
            // subscription was made.
            if (CurrentType == ApplicationType.CentralConfigApp)
            {
                AthenaIIService.OnSetDownloadCentralFileInfoComplete -= new Utilitys.QueryComplete(AthenaIIService_OnSetDownloadCentralFileInfoComplete);
            }
            PannelListInfoList.Clear();

        }

        /// <summary>
        /// 复制面板列表
        /// </summary>
        static public void CopyPanelListInfoList(List<PannelListInfo> source , List<PannelListInfo> destination)
        {
            if (source == null)
            {
                destination = null;
                return;
            }
            if (null == destination)
            {
                destination = new List<PannelListInfo>();
            }
            // Each panel becomes a new PannelListInfo with the same ID and Name, and each item is
            // copied through CopySelf into a fresh CentralConfigUIItem. The copies are appended,
            // so existing entries in destination are kept.
            foreach (var item in source)
            {
                PannelListInfo newitem = new PannelListInfo();
                newitem.ID = item.ID;
                newitem.Name = item.Name;
                foreach (var config in item.ItemList)
                {
                    CentralConfigUIItem newconfig = new CentralConfigUIItem();
                    CentralConfigUIItem.CopySelf(config , newconfig);
                    newitem.ItemList.Add(newconfig);
                }
                destination.Add(newitem);
            }
        }

        /// <summary>
        /// 有中控推过来的时候教研
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="senderID"></param>
        /// <param name="errMsg"></param>
        static public void AthenaIIService_OnSetDownloadCentralFileInfoComplete(bool isSuccess, int senderID, string errMsg)
        {
            try
            {
                if (isSuccess)
                {
                    // On success the string argument carries the pushed panel data and is parsed
                    // into a new list. On failure the current list and subscribers are left
                    // unchanged.
                    PannelListInfoList = CentralConfigService.GetUIPageItemListFromString(errMsg);

                    if (null != OnNotifyUIPanelComplete)
                    {
                        OnNotifyUIPanelComplete();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A parse error is logged, and neither the list is replaced nor the update event
                // raised.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        static public void Init(ApplicationType type)
        {
            // Only the UI panel data needs setting up for the configuration tool.
            UIPanelInit(type);
        }

        /// <summary>
        /// 清空
        /// </summary>
        static public void Clear()
        {
            // Clears UI state and drops the download subscription when it was made, undoing Init.
            UIPanelClear();
        }
        #endregion
    }
}
