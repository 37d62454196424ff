/*
 * Builds and sends requests that configure or query input-card signal settings (VGA timing, reset
 * and auto adjust, clipping, brightness and colour, mouse and keyboard, input audio), IO board
 * upgrades, output tests and central-control files, and handles the replies to input-card and VGA
 * requests. Every sender increments the shared Sequence under SequenceLocker and builds a BIT
 * through BITBuildRequest with that number and AthenaIIData.TokenID. Outside the lock, it wraps
 * the BIT and an optional SendParamInfo in RequestArgs and passes them to Request. The
 * SendParamInfo carries selected caller arguments, which the response handlers read back from
 * args.arg to tell which port or slot a reply belongs to. Each handler, tagged with
 * EventResponseBehaviorAttribute, checks requestState and the BIT state code, then raises a
 * completion event with a success flag, the port or slot, and a message.
 */
using System;
using System.Windows;
using EvdeVex.Common.DataParameters;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Connection;
using EvdeVex.Connection.Utilitys;
using DefineKeys = EvdeVex.Common.DefineKeys;

namespace EvdeVex.Core.Services
{
    /// <summary>
    /// AthenaII服务类。
    /// </summary>
    public static partial class AthenaIIService
    {
        #region Set VGA detail info

        /// <summary>
        /// 发送：设置VGA信号参数请求。
        /// </summary>
        /// <param name="port">端口。</param>
        /// <param name="hstart">信号位置HStart。</param>
        /// <param name="vstart">信号位置VStart。</param>
        /// <param name="hsize">信号位置HSize。</param>
        /// <param name="vsize">信号位置VSize。</param>
        /// <param name="type">信号类型。</param>
        /// <param name="total">行总号数。</param>
        /// <param name="interlace">隔行扫描标记。</param>
        /// <param name="phase">相位。</param>
        public static void SetVGASignalDetailInfo(int port, int hstart, int vstart, int hsize, int vsize, int type, int total, int interlace, int phase, bool isModifyType)
        {
            BIT bit;
            // The increment and the build share one lock so the number passed to the builder is
            // the one this call produced. Without it, two threads could both increment before
            // either builds, and both requests would carry the same sequence.
            lock (SequenceLocker)
            {
                Sequence++;
                // isNeedANdResult is 1 only when CurrentApplicationType is AthenaIIIPlus or
                // SmartLinkBoxPlus, and 0 for every other type. For example, running as
                // AthenaIIApp the builder receives 0. The value is passed through unchanged as the
                // builder's last argument.
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // isModifyType goes into the BIT but is not copied into sendParam, so nothing
                // downstream of args.arg can see it.
                bit = BITBuildRequest.SetVGAInputCardInfoRequest(Sequence, AthenaIIData.TokenID, port, hstart, vstart, hsize, vsize, type, total, interlace, phase, isModifyType, isNeedANdResult);
            }

            // sendParam mirrors the caller's values in ParamInt to ParamInt9, in argument order:
            // port, hstart, vstart, hsize, vsize, type, total, interlace, phase. The VGA response
            // handlers in this class read back only ParamInt, as the port.
            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ParamInt2 = hstart;
            sendParam.ParamInt3 = vstart;
            sendParam.ParamInt4 = hsize;
            sendParam.ParamInt5 = vsize;
            sendParam.ParamInt6 = type;
            sendParam.ParamInt7 = total;
            sendParam.ParamInt8 = interlace;
            sendParam.ParamInt9 = phase;
            // ScreenID is -1 here and in the other input-card senders. Of the handlers below, only
            // the input-card query handler passes ScreenID on to its event.
            sendParam.ScreenID = -1;

            RequestArgs args = new RequestArgs(bit, sendParam);
            // Request is called after the lock is released, so a slow send does not block other
            // callers waiting for a sequence number. Because of this, two threads can reach
            // Request in the opposite order to their sequence numbers.
            Request(args);
            // The log line comes after Request returns, so it is not written if Request throws.
            logger.Info("Set vga signal detail informations request.");
        }

        /// <summary>
        /// 发送：设置VGA信号重置请求。
        /// </summary>
        /// <param name="port">端口。</param>
        public static void SetVGAResetInfo(int port)
        {
            BIT bit;
            // Same locking rule as the detail-info sender: the reset request must be built with
            // the Sequence value this call just produced.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                   CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // Only the port and the flag go into the reset request; sendParam keeps just the
                // port in ParamInt so the reply can be tied back to it.
                bit = BITBuildRequest.SetVGAInputCardResetInfoRequest(Sequence, AthenaIIData.TokenID, port, isNeedANdResult);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set vga signal informations reset request.");
        }

        /// <summary>
        /// 发送：设置VGA信号自动调节请求。
        /// </summary>
        /// <param name="port">端口。</param>
        public static void SetVGAAutoInfo(int port)
        {
            BIT bit;
            // Auto adjust follows the same sequence and flag pattern as reset, differing only in
            // the builder called.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                   CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // Like reset, the auto request carries no signal values; the device is given only
                // the port.
                bit = BITBuildRequest.SetVGAInputCardAutoInfoRequest(Sequence, AthenaIIData.TokenID, port, isNeedANdResult);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set vga signal informations auto request.");
        }

        #endregion


        #region query set signal clip info

        /// <summary>
        /// 发送：查询信号剪裁请求
        /// </summary>
        public static void QuerySignalClipInfo(int port)
        {
            BIT bit;
            // Queries use the same numbering as sets, so queries and sets share one sequence
            // counter.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // The clip query sends only the port; the clip values come back in the reply,
                // which is not handled in this class.
                bit = BITBuildRequest.GetQuerySignalClipInfoRequest(Sequence, AthenaIIData.TokenID, port, isNeedANdResult);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Query signal clip informations request.");
        }

        /// <summary>
        /// 发送：设置信号剪裁请求
        /// </summary>
        /// <param name="port">端口</param>
        public static void SetSignalClipInfo(int port, int Left, int Right, int Top, int Bottom, int HGapStart,
           int HGapWidth, int VGapStart, int VGapWidth, bool IsCvbs)
        {
            BIT bit;
            // isNeedANdResult is again chosen from CurrentApplicationType inside the lock, before
            // the clip values are packed.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // The four edges, the four gap values and IsCvbs go only into the BIT. sendParam
                // below keeps just the port, so a reply handler cannot read back which clip values
                // were asked for.
                bit = BITBuildRequest.GetSetSignalClipInfoRequest(Sequence, AthenaIIData.TokenID, port, Left, Right, Top, Bottom, HGapStart, HGapWidth, VGapStart, VGapWidth, IsCvbs, isNeedANdResult);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set signal clip informations request.");
        }

        #endregion

        #region query set Brightness info

        /// <summary>
        /// 发送：查询亮度
        /// </summary>
        public static void QueryBrightnessInfo(int port)
        {
            BIT bit;
            // The brightness query uses the same flag rule as the other input-card requests: 1 for
            // AthenaIIIPlus or SmartLinkBoxPlus, else 0.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // Only the port is sent; the current colour values come back in the reply.
                bit = BITBuildRequest.GetBrightInfoRequest(Sequence, AthenaIIData.TokenID, port, isNeedANdResult);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Query bright informations request.");
        }

        /// <summary>
        /// 发送：设置亮度请求。
        /// </summary>
        /// <param name="type">ID号0:通用,1:VGA,2:HDMI,3:Displey,4:Composite1,5:Composite2,6:Composite3,7:Sdi1,8:Sdi2,9:Dvi,10:YUV1,11:YUV2,12:YUV3,13:Svideo1,14:Svideo2</param>
        /// <param name="option">0:手动；255:自动</param>
        /// <param name="red">红色 (范围:-128~128)</param>
        /// <param name="green">绿色 (范围:-128~128)</param>
        /// <param name="blue">蓝色 (范围:-128~128)</param>
        /// <param name="bright">亮度(范围:-128~128)</param>
        /// <param name="contrast">对比度 (范围:-128~128)</param>
        /// <param name="hue">色调 (范围:-128~128)</param>
        /// <param name="saturation">饱和度 (范围:-128~128)</param>
        public static void SetBrightnessInfo(int port, int type, int option, int red, int green, int blue, int bright, int contrast, int hue, int saturation)
        {
            BIT bit;
            // port is not described in the parameter list above but is sent first, ahead of type.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // All colour values reach the builder as given. Nothing here clamps them to the
                // documented ranges or checks option against its two listed values.
                bit = BITBuildRequest.SetBrightInfoRequest(Sequence, AthenaIIData.TokenID, port, type, option, red, green, blue, bright, contrast, hue, saturation, isNeedANdResult);
            }

            // Only the port is kept for the reply; the colour values live only in the BIT.
            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set bright informations request.");
        }

        #endregion
 
        #region Set Signal MouseKeyboard DetailInfo

        /// <summary>
        /// 发送：查询信号输入卡鼠标键盘详细信息请求。
        /// </summary>
        /// <param name="port">端口。</param>
        public static void QuerySignalMouseKeyboardDetailInfo(int port)
        {
            BIT bit;
            // Unlike the VGA, clip, brightness and audio senders, the mouse/keyboard requests take
            // no isNeedANdResult flag, so the builder is called the same way for every application
            // type.
            lock (SequenceLocker)
            {
                Sequence++;
                // The query needs only the port; the mouse and keyboard settings come back in the
                // reply.
                bit = BITBuildRequest.GetInputCardMouseKeyboardInfoRequest(Sequence, AthenaIIData.TokenID, port);
            }

            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ScreenID = -1;

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Query signal mouse keyboard detail informations request.");
        }

        /// <summary>
        /// 发送：设置信号输入卡鼠标键盘信息请求。
        /// </summary>
        /// <param name="slot">插槽位</param>
        /// <param name="devtype">设备类型</param>
        /// <param name="devport">设备端口</param>
        public static void SetSignalMouseKeyboardDetailInfo(int port, string mouseip, string mouseport, int slot, int devtype, int devport)
        {
            BIT bit;
            // The mouse address and port are passed as strings straight to the builder; their
            // format is not checked here.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.SetInputCardMouseKeyboardInfoRequest(Sequence, AthenaIIData.TokenID, port, mouseip, mouseport, slot, devtype, devport);
            }

            // mouseip and mouseport go to ParamString and ParamString2, while slot, devtype and
            // devport go to ParamInt4 to ParamInt6. ParamInt2 and ParamInt3 are not assigned here.
            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = port;
            sendParam.ParamString = mouseip;
            sendParam.ParamString2 = mouseport;
            sendParam.ParamInt4 = slot;
            sendParam.ParamInt5 = devtype;
            sendParam.ParamInt6 = devport;
            sendParam.ScreenID = -1;

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set signal mouse keyboard detail informations request.");
        }

        #endregion

        #region IO升级

        /// <summary>
        /// 发送：升级IOBoard请求。
        /// </summary>
        /// <param name="slotID">插槽ID。</param>
        /// <param name="type">升级类型。</param>
        /// <param name="content">升级内容。</param>
        public static void UpgradeIOBoard(int slotID, int type, string content)
        {
            BIT bit;
            // The upgrade request is addressed by slotID rather than by port, and content is
            // handed to the builder as a string.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.SetAthenaIIUpgradeIOBoardRequest(Sequence, AthenaIIData.TokenID, slotID, type, content);
            }

            // Only SlotID is set; ScreenID is not assigned, unlike in the input-card senders.
            SendParamInfo sendParam = new SendParamInfo();
            sendParam.SlotID = slotID;

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Upgrade IOBoard request.");
        }


        /// <summary>
        /// 发送：设置输出测试请求。
        /// </summary>
        /// <param name="enable">启用标记。</param>
        /// <param name="type">输出类型[0:channel; 1:window]。</param>
        /// <param name="id">channel或window编号。</param>
        /// <param name="color">颜色。</param>
        /// <param name="grid">Grid。</param>
        public static void SetOutputTestInfo(int enable, int type, int id, int color, int grid)
        {
            BIT bit;
            // enable, type, id, color and grid go to the builder in that order, matching the
            // method's parameters.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.SetOutputTestInfoRequest(Sequence, AthenaIIData.TokenID, enable, type, id, color, grid);
            }

            // sendParam stores them in a different order: type, id, color and grid in ParamInt to
            // ParamInt4, and enable last in ParamInt5. Anything reading these fields must use this
            // layout.
            SendParamInfo sendParam = new SendParamInfo();
            sendParam.ParamInt = type;
            sendParam.ParamInt2 = id;
            sendParam.ParamInt3 = color;
            sendParam.ParamInt4 = grid;
            sendParam.ParamInt5 = enable;

            logger.Error(string.Format("Set Output test value: {0}", color));

            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set output test informations request.");
        }
        #endregion

        #region 集控功能
        /// <summary>
        /// 发送：设置集控文件发送请求
        /// </summary>
        public static void UploadCentralPageInfo2(string content)
        {
            BIT bit;
            // The string overload of the central upload builds its BIT with
            // SetUploadCentralInfoRequest2; the byte-array overload below uses a different
            // builder.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.SetUploadCentralInfoRequest2(Sequence, AthenaIIData.TokenID, content);
            }
            SendParamInfo sendParam = new SendParamInfo();
            // This overload keeps the full content in sendParam.ParamString as well as in the BIT.
            sendParam.ParamString = content;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Set upload central file informations request.");
        }

        /// <summary>
        /// 发送：设置集控文件发送请求
        /// </summary>
        public static void UploadCentralPageInfo(byte[] content)
        {
            BIT bit;
            // The byte-array overload builds its BIT from the raw bytes.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.SetUploadCentralInfoRequest(Sequence, AthenaIIData.TokenID, content);
            }
            // No SendParamInfo is attached, so args.arg is null for this request and a handler
            // casting it to SendParamInfo gets null.
            RequestArgs args = new RequestArgs(bit, null);
            Request(args);
            logger.Info("Set upload central file informations request.");
        }

        /// <summary>
        /// 发送：设置集控文件下载请求
        /// </summary>
        public static void DownloadCentralPageInfo()
        {
            BIT bit;
            // The download request carries only the sequence and token; the file content is
            // expected in the reply.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetDownloadCentralFileInfoRequest(Sequence, AthenaIIData.TokenID);
            }
            // As with the byte-array upload, no argument object travels with the request.
            RequestArgs args = new RequestArgs(bit, null);
            Request(args);
            logger.Info("Set download central file informations request.");
        }

        /// <summary>
        /// 发送：发送命令请求
        /// </summary>
        public static void SendCentralCommand(string code, int codetype, string host, string port, string slot, bool isinner)
        {
            BIT bit;
            // code, codetype, host, port, slot and isinner are all passed straight to the builder.
            // port and slot are strings here, not ints as in the input-card senders.
            lock (SequenceLocker)
            {
                Sequence++;
                bit = BITBuildRequest.GetSendCentralCommandInfoRequest(Sequence, AthenaIIData.TokenID,
                    code, codetype, host, port, slot, isinner);
            }
            // No SendParamInfo is attached, so nothing about the command or its target is
            // available from args.arg.
            RequestArgs args = new RequestArgs(bit, null);
            Request(args);
            logger.Info("Set Send central command informations request.");
        }

        #endregion

        #region 输入音频
        /// <summary>
        /// 设置输入端口音频信息
        /// </summary>
        public static void SetInputAudioEnable(int port, bool isEnable, bool isvalue, int value)
        {
            BIT bit;
            // The audio set request uses the same isNeedANdResult rule as the other input-card
            // senders.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                // isvalue and value are passed alongside isEnable; this method does not check
                // whether value is used when isvalue is false.
                bit = BITBuildRequest.GetSetInputAudioEnableRequest(Sequence, AthenaIIData.TokenID, port, isEnable, isvalue, value, isNeedANdResult);
            }
            // RequestArgs gets a null argument here, so no port is attached for a reply handler.
            RequestArgs args = new RequestArgs(bit, null);
            Request(args);
            logger.Info("Set intput card audio enable request.");
        }

        /// <summary>
        /// 查询输入端口音频信息
        /// </summary>
        public static void QueryInputAudioEnable(int port)
        {
            BIT bit;
            // The audio query takes the same flag as the audio set, chosen from
            // CurrentApplicationType.
            lock (SequenceLocker)
            {
                Sequence++;
                int isNeedANdResult = 0;
                if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIIPlus ||
                    CurrentApplicationType == DefineKeys.ApplicationType.SmartLinkBoxPlus)
                {
                    isNeedANdResult = 1;
                }
                bit = BITBuildRequest.GetQueryInputAudioEnableRequest(Sequence, AthenaIIData.TokenID, port, isNeedANdResult);
            }
            SendParamInfo sendParam = new SendParamInfo();
            // The port is stored in SlotID rather than ParamInt, unlike the other port-based
            // senders in this class.
            sendParam.SlotID = port;
            RequestArgs args = new RequestArgs(bit, sendParam);
            Request(args);
            logger.Info("Get intput card audio enable request.");
        }

        #endregion

        #region Process response method

        /// <summary>
        /// 处理接收：查询输入信号卡详细信息请求返回值。
        /// </summary>
        [EventResponseBehaviorAttribute("AthenaIIService_QueryInputCardInfoResponse")]
        public static void AthenaIIService_QueryInputCardInfoResponse(RequestArgs args)
        {
            try
            {
                // A reply with a null args or a null bit is dropped without any event being
                // raised.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query input card informations response, state:{0}", args.bit.StateCode));

                    // A requestState of 2001 is treated as a failure before the BIT state code is
                    // examined. The message then carries 2001 itself: "Operation failed.", a line
                    // break, the DataLayer_ErrorCode resource text, then "2001".
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnQueryInputCardInfoCompleteEvent(false, sendParam.SlotID, sendParam.ScreenID, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.requestState));
                        }

                        // Returning here keeps the state-code branches below from raising a second
                        // event for the same reply.
                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The reply payload is stored in AthenaIIData only when running as
                        // AthenaIIApp. For other application types the success event still fires,
                        // but nothing is stored here.
                        if (CurrentApplicationType == DefineKeys.ApplicationType.AthenaIIApp)
                        {
                            AthenaIIData.DataLayer_QueryInputCardInfoResponse(args.bit);
                        }
                        // This handler reports by SlotID and ScreenID, not by ParamInt as the VGA
                        // handlers do.
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnQueryInputCardInfoCompleteEvent(true, sendParam.SlotID, sendParam.ScreenID, string.Empty);
                        }
                        else
                        {
                            // A Command_OK reply whose arg is not a SendParamInfo throws with the
                            // DataLayer_UnknownError text, which goes to the catch below.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        // Any other state code raises the failure event with that state code
                        // appended after the DataLayer_ErrorCode text. If arg is not a
                        // SendParamInfo, no event is raised at all.
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnQueryInputCardInfoCompleteEvent(false, sendParam.SlotID, sendParam.ScreenID, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from the branches above, including the unknown-error throw, is
                // logged here with its message and stack.
                logger.Error(ex.Message, ex);
                OnLoginCompleteEvent(false, false, ex.Message);
            }
        }

        /// <summary>
        /// 处理接收：查询VGA输入信号卡详细信息请求返回值。
        /// </summary>
        [EventResponseBehaviorAttribute("AthenaIIService_QueryVGAInputCardInfoResponse")]
        public static void AthenaIIService_QueryVGAInputCardInfoResponse(RequestArgs args)
        {
            try
            {
                // Null args or a null bit are ignored here too, so no VGA event is raised for
                // them.
                if (args != null && args.bit != null)
                {
                    logger.Info(string.Format("Query vga input card informations response, state:{0}", args.bit.StateCode));

                    // 2001 is checked first, exactly as in the generic input-card handler, and its
                    // value becomes the error code in the message.
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnQueryVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.requestState));
                        }

                        return;
                    }

                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        // The VGA data is stored before the completion event fires, so a listener
                        // reacting to success can read it. Unlike the generic input-card handler,
                        // this happens for every application type.
                        AthenaIIData.DataLayer_QueryVGAInputCardInfoResponse(args.bit);
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnQueryVGAInputCardInfoCompleteEvent(true, sendParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            // A missing SendParamInfo on success throws, and the catch below tries
                            // the cast again.
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // A non-OK state code reports failure for the port in ParamInt, with
                            // the state code as the error number.
                            OnQueryVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // The catch raises the failure event only if args.arg is still a SendParamInfo.
                // When the throw came from a missing SendParamInfo, the cast yields null again and
                // no event is raised.
                SendParamInfo sendParam = args.arg as SendParamInfo;
                if (sendParam != null)
                {
                    OnQueryVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                        "Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                }
            }
        }

        /// <summary>
        /// 处理接收：设置VGA输入信号卡详细信息请求返回值。
        /// </summary>
        [EventResponseBehaviorAttribute("AthenaIIService_SetVGAInputCardInfoResponse")]
        public static void AthenaIIService_SetVGAInputCardInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // The state code is logged before any checks, so every non-null reply leaves a
                    // log line whatever its outcome.
                    logger.Info(string.Format("Set vga input card informations response, state:{0}", args.bit.StateCode));

                    // A requestState of 2001 ends handling with a failure event carrying 2001,
                    // without looking at the BIT state code.
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.requestState));
                        }

                        return;
                    }

                    // A successful set only raises the event; no data is written to AthenaIIData,
                    // unlike the VGA query handler.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardInfoCompleteEvent(true, sendParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // Failure reports the port from ParamInt and the BIT state code, so
                            // listeners can tell which VGA port was rejected.
                            OnSetVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // As in the query handler, the catch reports failure only when args.arg is a
                // SendParamInfo; the message uses the BIT state code.
                SendParamInfo sendParam = args.arg as SendParamInfo;
                if (sendParam != null)
                {
                    OnSetVGAInputCardInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                        "Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                }
            }
        }

        /// <summary>
        /// 处理接收：VGA输入信号卡重置详细信息请求返回值。
        /// </summary>
        [EventResponseBehaviorAttribute("AthenaIIService_SetVGAInputCardResetInfoResponse")]
        public static void AthenaIIService_SetVGAInputCardResetInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // Reset replies carry no data to store; only the outcome is reported.
                    logger.Info(string.Format("Set vga input card reset informations response, state:{0}", args.bit.StateCode));

                    // The 2001 check again comes first and returns after reporting, so at most one
                    // reset event is raised per reply.
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.requestState));
                        }

                        return;
                    }

                    // On Command_OK the reset event gets success, the port from ParamInt and an
                    // empty message.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardResetInfoCompleteEvent(true, sendParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // Any other state code becomes the error number in the failure message
                            // for that port.
                            OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // The catch mirrors the other VGA handlers: no event is raised if args.arg is not
                // a SendParamInfo.
                SendParamInfo sendParam = args.arg as SendParamInfo;
                if (sendParam != null)
                {
                    OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                        "Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                }
            }
        }

        /// <summary>
        /// 处理接收：VGA输入信号卡自动调节详细信息请求返回值。
        /// </summary>
        [EventResponseBehaviorAttribute("AthenaIIService_SetVGAInputCardAutoInfoResponse")]
        public static void AthenaIIService_SetVGAInputCardAutoInfoResponse(RequestArgs args)
        {
            try
            {
                if (args != null && args.bit != null)
                {
                    // Auto-adjust replies are logged with their state code before any checks.
                    logger.Info(string.Format("Set vga input card auto informations response, state:{0}", args.bit.StateCode));

                    // requestState 2001 is handled first and returns, as in the handlers above.
                    if (args.requestState == 2001)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.requestState));
                        }

                        return;
                    }

                    // Success carries the port from ParamInt and an empty message; no card data is
                    // stored from this reply.
                    if (args.bit.StateCode == BITStateCode.Command_OK)
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            OnSetVGAInputCardResetInfoCompleteEvent(true, sendParam.ParamInt, string.Empty);
                        }
                        else
                        {
                            throw new Exception(Application.Current.FindResource("DataLayer_UnknownError").ToString());
                        }
                    }
                    else
                    {
                        SendParamInfo sendParam = args.arg as SendParamInfo;
                        if (sendParam != null)
                        {
                            // A non-OK state code is reported as failure with that code after the
                            // DataLayer_ErrorCode text.
                            OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                                "Operation failed.\r\n{0}{1}",
                                Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // As in the other VGA handlers, the catch reports failure for the port only while
                // args.arg is still a SendParamInfo.
                SendParamInfo sendParam = args.arg as SendParamInfo;
                if (sendParam != null)
                {
                    OnSetVGAInputCardResetInfoCompleteEvent(false, sendParam.ParamInt, string.Format(
                        "Operation failed.\r\n{0}{1}",
                        Application.Current.FindResource("DataLayer_ErrorCode"), args.bit.StateCode));
                }
            }
        }

        #endregion
    }
}
