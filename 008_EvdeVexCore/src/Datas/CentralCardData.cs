/*
 * Keeps the central-control card data in static, process-wide collections and turns device replies
 * into updates and events. The collections are devices keyed by ID, infrared key items grouped by
 * file ID, and UI panel and template items grouped by panel ID. Init fills the UI maps and then
 * the infrared map from CentralCardService, and Clear empties them again. The reply handlers take
 * a CardBIT and the SendParamInfo of the request it answers. The IP reply is decoded into the
 * matching CentralDevice and raises OnNotifyDeviceIPComplete. The MAC reply reports success or
 * failure through OnNotifyDeviceMacComplete.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EvdeVex.Common;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.LoggerManager;

using EvdeVex.Connection;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Datas
{
    /// <summary>
    /// 强电中控数据层
    /// </summary>
    static public class CentralCardData
    {
        #region 变量定义
        /// <summary>
        /// Logger bound to the declaring class; every catch block in this class writes to it, and
        /// none of them rethrows.
        /// </summary>
        static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 红外ID和文件项的映射表
        /// </summary>
        static public Dictionary<int, List<InfraredFileKeyItem>> InfraredFileIDItemMapping = new Dictionary<int, List<InfraredFileKeyItem>>();
        /// <summary>
        /// UI编辑的链表,用做循环赋值用
        /// </summary>
        static public Dictionary<int, List<CentralUIItem>> PanelIDUIItemMapping = new Dictionary<int, List<CentralUIItem>>();
        /// <summary>
        /// UI编辑的Btn映射,用做删除等一些功能操作
        /// </summary>
        static public Dictionary<int, List<int>> EditPanelIDUIItemMapping = new Dictionary<int, List<int>>();
        /// <summary>
        /// UI模板界面映射
        /// </summary>
        static public Dictionary<int, List<CentralUIItem>> TempleteIDUIIItemMapping = new Dictionary<int, List<CentralUIItem>>();
        #endregion

        static public string Host = "172.21.102.241";

        /// <summary>
        /// Kept as a string like Host, but Clear resets only Host and leaves Port as it is.
        /// </summary>
        static public string Port = "1024";

        /// <summary>
        /// 所有设备ID和设备项的映射表 with the port item
        /// </summary>
        static public Dictionary<int, CentralDevice> DeviceIDDeviceItemMapping = new Dictionary<int, CentralDevice>();

        #region 公共事件处理
        /// <summary>
        /// 获取设备IP信息回复后处理
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param">key:device id</param>
        static public void DataLayer_GetDeviceIPResponse(CardBIT bit, SendParamInfo param)
        {
            // A reply without request parameters or without content is dropped here, so no
            // completion event is raised for it.
            if (param == null || null == bit.Content || bit.Content.Length == 0)
            {
                return;
            }
            try
            {
                // ParamInt holds the device ID the request was sent for; a reply for an ID not in
                // the device map is ignored.
                int deviceid = param.ParamInt;//
                if (DeviceIDDeviceItemMapping.ContainsKey(deviceid))
                {
                    CentralDevice device = DeviceIDDeviceItemMapping[deviceid];
                    // A valid reply is exactly 26 bytes starting 0x53 0x00 0xAA. Bytes 3-6 hold
                    // the IP, 7-12 the MAC, 13-16 the mask, 17-20 the gateway, 21-22 and 23-24 the
                    // two ports, and byte 25 is not read. Any other shape returns before the
                    // device is touched and without raising the event.
                    byte[] content = bit.Content;
                    //判断长度是否正确
                    if (content.Length != 26 || content[0] != 0x53
                        || content[1] != 0x00 || content[2] != 0xAA)
                    {
                        return;
                    }
                    device.IP = string.Format("{0}.{1}.{2}.{3}", content[3], content[4], content[5], content[6]);

                    // Each MAC byte is printed as two upper-case hex digits, so 0x0A becomes "0A"
                    // and the result looks like "00-1A-2B-3C-4D-5E".
                    device.MAC = String.Format("{0}-{1}-{2}-{3}-{4}-{5}", content[7].ToString("X2"), content[8].ToString("X2"), content[9].ToString("X2"),
                        content[10].ToString("X2"), content[11].ToString("X2"), content[12].ToString("X2"));

                    device.Submask = string.Format("{0}.{1}.{2}.{3}", content[13], content[14], content[15], content[16]);
                    device.Getway = string.Format("{0}.{1}.{2}.{3}", content[17], content[18], content[19], content[20]);
                    // The port is big-endian, with the high byte first. For bytes 0x04,0x00 this
                    // gives (0x04<<8)|0x00 = 1024, and the masks keep the result in 0..65535.
                    device.Port1 = ((((int)(content[22]) & 0x00ff)) | (((int)(content[21])<<8)& 0xff00)).ToString();
                    device.Port2 = ((((int)(content[24]) & 0x00ff)) | (((int)(content[23])<<8)& 0xff00)).ToString();
                    // The event fires only after every field is written, so handlers reading the
                    // device by ID see the complete new values.
                    if (null != OnNotifyDeviceIPComplete)
                    {
                        OnNotifyDeviceIPComplete(device.ID);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A parse failure is logged and swallowed; the device may then be partly updated
                // and no event is raised.
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 设置设备IP信息回复后处理
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param"></param>
        static public void DataLayer_SetDeviceIPResponse(CardBIT bit, SendParamInfo param)
        {
            // Uses the same early-return guard as the other reply handlers; this reply changes no
            // stored data and raises no event.
            if (param == null || null == bit.Content || bit.Content.Length == 0)
            {
                return;
            }
            try
            {
                byte[] content = bit.Content;
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// 发送设备操作指令后回复(仅仅针对于红外灌制成功)
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param"></param>
        static public void DataLayer_SendDeviceCMDResponse(CardBIT bit, SendParamInfo param)
        {
            if (param == null || null == bit.Content || bit.Content.Length == 0)
            {
                return;
            }
            try
            {
                byte[] content = bit.Content;
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// UDP设置设备Mac后的冋调
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="param"></param>
        static public void DataLayer_SetDeviceMACIPResponse(CardBIT bit, SendParamInfo param)
        {
            // Unlike the other handlers, an empty reply still reports failure, so the caller
            // waiting on the MAC event always gets an answer.
            if (param == null || null == bit.Content || bit.Content.Length == 0)
            {
                if (null != OnNotifyDeviceMacComplete)
                {
                    OnNotifyDeviceMacComplete(false, null);
                }
                return;
            }
            try
            {
                byte[] content = bit.Content;
                //判断长度是否正确
                if (content.Length == 2 && content[0] == 0x52/*字符R*/)
                {
                    // The request's ObjectParam is passed back to listeners; if it is not a
                    // DeviceMacInfo, the cast yields null but success is still reported.
                    DeviceMacInfo macInfo = param.ObjectParam as DeviceMacInfo;

                    if (null != OnNotifyDeviceMacComplete)
                    {
                        OnNotifyDeviceMacComplete(true, macInfo);
                    }
                }
                else
                {
                    if (null != OnNotifyDeviceMacComplete)
                    {
                        OnNotifyDeviceMacComplete(false, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception is also turned into a failure notice after logging, so every path
                // through this handler notifies.
                logger.Error(ex.Message, ex);
                if (null != OnNotifyDeviceMacComplete)
                {
                    OnNotifyDeviceMacComplete(false, null);
                }
            }
        }

        /// <summary>
        /// IP和Mac设置完成后触发
        /// </summary>
        static public event NotifyDeviceIPComplete OnNotifyDeviceIPComplete;
        /// <summary>
        /// Mac设置完成后触发
        /// </summary>
        static public event NotifyDeviceMacComplete OnNotifyDeviceMacComplete;
        #endregion

        /// <summary>
        /// 基础菜单清除
        /// </summary>
        static public void BasicClear()
        {
        }

        #region 红外
        /// <summary>
        /// 红外初始化
        /// </summary>
        static public void InfraredInit()
        {
            // The map is rebuilt from scratch, so calling this again does not append duplicate
            // items.
            InfraredFileIDItemMapping.Clear();

            // Items are grouped by FileID in service order; for example, file IDs 3,3,5 give
            // {3:[first,second], 5:[third]}.
            List<InfraredFileKeyItem> itemList = Services.CentralCardService.GetInfraredKeyItemList();
            foreach (var item in itemList)
            {
                if (InfraredFileIDItemMapping.ContainsKey(item.FileID))
                {
                    InfraredFileIDItemMapping[item.FileID].Add(item);
                }
                else
                {
                    List<InfraredFileKeyItem> newList = new List<InfraredFileKeyItem>();
                    newList.Add(item);
                    InfraredFileIDItemMapping.Add(item.FileID, newList);
                }
            }
        }

        /// <summary>
        /// 红外菜单清除
        /// </summary>
        static public void InfraredClear()
        {
            InfraredFileIDItemMapping.Clear();
        }
        #endregion

        #region UI界面
        /// <summary>
        /// UI信息更新
        /// </summary>
        static public event NotifyUIPanelComplete OnNotifyUIPanelComplete;


        /// <summary>
        /// UI菜单初始化
        /// </summary>
        static public void UIPanelInit()
        {
            #region UI处理 
            // Panel items are grouped by PanelID in the same way as the infrared items, replacing
            // any earlier content.
            PanelIDUIItemMapping.Clear();

            List<CentralUIItem> panelList = Services.CentralCardService.GetUIPageItemList();
            foreach (var item in panelList)
            {
                if (PanelIDUIItemMapping.ContainsKey(item.PanelID))
                {
                    PanelIDUIItemMapping[item.PanelID].Add(item);
                }
                else
                {
                    List<CentralUIItem> newList = new List<CentralUIItem>();
                    newList.Add(item);
                    PanelIDUIItemMapping.Add(item.PanelID, newList);
                }
            }
            #endregion
            #region UI模板组处理
            // Templates use their own map, also keyed by PanelID, so a template group and a panel
            // can share an ID without clashing.
            TempleteIDUIIItemMapping.Clear();
            List<CentralUIItem> templeteList = Services.CentralCardService.GetUITempleteItemList();
            foreach (var item in templeteList)
            {
                if (TempleteIDUIIItemMapping.ContainsKey(item.PanelID))
                {
                    TempleteIDUIIItemMapping[item.PanelID].Add(item);
                }
                else
                {
                    List<CentralUIItem> newList = new List<CentralUIItem>();
                    newList.Add(item);
                    TempleteIDUIIItemMapping.Add(item.PanelID, newList);
                }
            }
            #endregion
        }


        /// <summary>
        /// 更新UI界面信息
        /// </summary>
        /// <param name="list"></param>
        static public void UpdateUIPanelData(List<CentralUIItem> list)
        {
            // Replaces the panel grouping with the caller's list instead of the service data; the
            // template map is left untouched.
            PanelIDUIItemMapping.Clear();
            foreach (var item in list)
            {
                if (PanelIDUIItemMapping.ContainsKey(item.PanelID))
                {
                    PanelIDUIItemMapping[item.PanelID].Add(item);
                }
                else
                {
                    List<CentralUIItem> newList = new List<CentralUIItem>();
                    newList.Add(item);
                    PanelIDUIItemMapping.Add(item.PanelID, newList);
                }
            }
            // Raised after the rebuild, so subscribers read the new grouping; with no subscriber
            // the update is silent.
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
            // Only the panel map is emptied; the template, infrared and edit maps keep their
            // content.
            PanelIDUIItemMapping.Clear();

        }
        #endregion

        #region  串口   
        static public void SerialClear()
        {
        }


        #region 发送设备串口属性
        static public void DataLayer_SetSerialDevicePropertyResponse(CardBIT bit, SendParamInfo param)
        {
        }
        #endregion
        #endregion
        #region 中控初始化控制
        /// <summary>
        /// 初始化初始化相关的
        /// </summary>
        static public void Init()
        {
            // Loads UI data before infrared data; the device map and Host are not touched here.
            UIPanelInit();
            InfraredInit();
        }

        /// <summary>
        /// 清除
        /// </summary>
        static public void Clear()
        {
            // Host goes to an empty string and the device map is emptied before each section clear
            // runs; Port is kept.
            Host = string.Empty;
            DeviceIDDeviceItemMapping.Clear();
            SerialClear();
            UIPanelClear();
            BasicClear();
            InfraredClear();
        }

        /// <summary>
        /// 增加设备信息
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        static public bool AddCentralDevice(CentralDevice device)
        {
            bool ret = false;
            try
            {
                // A duplicate ID returns false, keeps the existing device and saves none of the
                // new device's ports.
                if (!DeviceIDDeviceItemMapping.ContainsKey(device.ID))
                {
                    DeviceIDDeviceItemMapping.Add(device.ID, device);
                    ret = true;

                    // Ports are saved only after the device is in the map. If a save throws, the
                    // device stays registered even though the method returns false.
                    foreach (var port in device.PortIDPortItemMapping.Values)
                    {
                        Services.CentralCardService.SaveDevicePortInfo(port);
                    }
                }
            }
            catch (System.Exception ex)
            {
                logger.Error(ex.Message, ex);
                ret = false;
            }
            return ret;
        }
        #endregion
    }
}
