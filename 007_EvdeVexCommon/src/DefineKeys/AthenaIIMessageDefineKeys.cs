namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// Athena-II的Message定义
    /// </summary>
    public class AthenaIIMessageDefineKeys
    {
        #region Athena-II device

        /// <summary>
        /// Requests in this class use even codes and the matching response is always the next odd
        /// code. For example, login 20000 is answered by 20001. A new request/response pair should
        /// keep that parity so that code mapping a request to its reply by adding one stays
        /// correct. Values are uint to match the unsigned message-type field these codes are
        /// compared against.
        /// </summary>
        public const uint MSG_LOGIN = 20000;
        /// <summary>
        /// Response to MSG_LOGIN. It must stay exactly MSG_LOGIN + 1, following the
        /// even-request/odd-response rule used throughout this class.
        /// </summary>
        public const uint MSG_LOGIN_RESP = 20001;

        /// <summary>
        /// Logout request. It follows the login pair directly and keeps the even number for the
        /// request.
        /// </summary>
        public const uint MSG_LOGOUT = 20002;
        /// <summary>
        /// Response to MSG_LOGOUT, equal to MSG_LOGOUT + 1 (20002 + 1 = 20003).
        /// </summary>
        public const uint MSG_LOGOUT_RESP = 20003;

        /// <summary>
        /// Heartbeat request. It follows logout and keeps the even number for the request.
        /// </summary>
        public const uint MSG_HEART_BEAT = 20004;
        /// <summary>
        /// Response to MSG_HEART_BEAT, equal to MSG_HEART_BEAT + 1 (20004 + 1 = 20005).
        /// </summary>
        public const uint MSG_HEART_BEAT_RESP = 20005;

		/// <summary>
		/// 查询设备信息
		/// </summary>
        public const uint MSG_QUERY_DEVICE_INFO = 20006;

		/// <summary>
		/// 设备信息应答
		/// </summary>
        public const uint MSG_QUERY_DEVICE_INFO_RESP = 20007;

		/// <summary>
		/// 设置设备用户登录密码
		/// </summary>
        public const uint MSG_SET_USER_PASSWORD = 20008;
        /// <summary>
        /// Response to MSG_SET_USER_PASSWORD, equal to 20008 + 1.
        /// </summary>
        public const uint MSG_SET_USER_PASSWORD_RESP = 20009;

		/// <summary>
		/// 查询预览图
		/// </summary>
        public const uint MSG_QUERY_PREVIEW_IMAGE = 20010;
        /// <summary>
        /// Response to MSG_QUERY_PREVIEW_IMAGE, equal to 20010 + 1.
        /// </summary>
        public const uint MSG_QUERY_PREVIEW_IMAGE_RESP = 20011;

		/// <summary>
		/// 查询设备控制IP
		/// </summary>
        public const uint MSG_QUERY_CONTROL_IP = 20012;
        /// <summary>
        /// Response to MSG_QUERY_CONTROL_IP, equal to 20012 + 1. The next pair starts at 20014, so
        /// no spare code lies between them.
        /// </summary>
        public const uint MSG_QUERY_CONTROL_IP_RESP = 20013;

		/// <summary>
		/// 设置控制IP地址
		/// </summary>
        public const uint MSG_SET_CONTROL_IP = 20014;
        /// <summary>
        /// Response to MSG_SET_CONTROL_IP, equal to 20014 + 1. Codes 20016 to 20023 are not defined
        /// in this class, and the user-list pair starts at 20024. A new constant placed in that
        /// range must not reuse a value already defined elsewhere in this class.
        /// </summary>
        public const uint MSG_SET_CONTROL_IP_RESP = 20015;

		/// <summary>
		/// 获取用户列表
		/// </summary>
        public const uint MSG_GET_USER_LIST = 20024;
        
		/// <summary>
		/// 用户列表响应
		/// </summary>
		public const uint MSG_GET_USER_LIST_RESP = 20025;

		/// <summary>
		/// 添加用户信息
		/// </summary>
		public const uint MSG_SET_ADD_USER = 20026;
        
		/// <summary>
		/// 添加用户响应
		/// </summary>
		public const uint MSG_SET_ADD_USER_RESP = 20027;

		/// <summary>
		/// 设置预览图
		/// </summary>
        public const uint MSG_SET_PREVIEW_IMAGE = 20028;
        /// <summary>
        /// Response to MSG_SET_PREVIEW_IMAGE, equal to 20028 + 1.
        /// </summary>
        public const uint MSG_SET_PREVIEW_IMAGE_RESP = 20029;
        /// <summary>
        /// This code breaks the even-request/odd-response pattern. It is an even value sent as a
        /// notification carrying preview image data, and it has no _RESP partner. Code that derives
        /// a reply code by adding one must not be applied to it, because 20031 is not defined here.
        /// </summary>
        public const uint MSG_NOTIFY_PREVIEW_IMAGE_DATA = 20030;

		/// <summary>
		/// 设置网卡IP地址
		/// </summary>
        public const uint MSG_SET_NETCARD_IP = 20034;
        /// <summary>
        /// Response to MSG_SET_NETCARD_IP, equal to 20034 + 1.
        /// </summary>
        public const uint MSG_SET_NETCARD_IP_RESP = 20035;

		/// <summary>
		/// 查询网卡IP地址
		/// </summary>
        public const uint MSG_QUERY_NETCARD_IP = 20036;
        /// <summary>
        /// Response to MSG_QUERY_NETCARD_IP, equal to 20036 + 1. Codes from 20038 up to the
        /// camera-list pair at 20044 are not defined in this class.
        /// </summary>
        public const uint MSG_QUERY_NETCARD_IP_RESP = 20037;



		/// <summary>
		/// 查询摄像头列表
		/// </summary>
        public const uint MSG_QUERY_CAMERA_LIST = 20044;
        /// <summary>
        /// Response to MSG_QUERY_CAMERA_LIST, equal to 20044 + 1.
        /// </summary>
        public const uint MSG_QUERY_CAMERA_LIST_RESP = 20045;

        /// <summary>
        /// 更新授权文件
        /// </summary>
        public const uint MSG_UPDATE_LICENSE = 20050;

        /// <summary>
        /// 授权文件更新响应
        /// </summary>
        public const uint MSG_UPDATE_LICENSE_RESP = 20051;

        /// <summary>
        /// 查询设备ID
        /// </summary>
        public const uint MSG_QUERY_DEVICE_ID = 20052;

        /// <summary>
        /// 查询设备ID响应
        /// </summary>
        public const uint MSG_QUERY_DEVICE_ID_RESP = 20053;

        /// <summary>
        /// 查询设备工作时间
        /// </summary>
        public const uint MSG_QUERY_DEVICE_WORKTIME = 20054;

        /// <summary>
        /// 查询设备工作时间响应
        /// </summary>
        public const uint MSG_QUERY_DEVICE_WORKTIME_RESP = 20055;

        /// <summary>
        /// 查询设备功能有效期
        /// </summary>
        public const uint MSG_QUERY_DEVICE_LICENSETIME = 20056;

        /// <summary>
        /// 查询设备功能有效期响应
        /// </summary>
        public const uint MSG_QUERY_DEVICE_LICENSETIME_RESP = 20057;

        /// <summary>
        /// 设置所有源预览
        /// </summary>
        public const uint MSG_SET_ALL_PREVIEW = 20060;

        /// <summary>
        /// 设置所有源预览响应
        /// </summary>
        public const uint MSG_SET_ALL_PREVIEW_RESP = 20061;

		/// <summary>
		/// 查询所有源预览响应
		/// </summary>
        public const uint MSG_QUERY_ALL_PREVIEW_RESP = 20062;

		/// <summary>
		/// 查询单个预览信息
		/// </summary>
        public const uint MSG_QUERY_SIGNAL_PREVIEW_INFO = 20064;
        
		/// <summary>
		/// 单个预览图查询响应
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_PREVIEW_INFO_RESP = 20065;


        #endregion

        #region Athena-II screen manage
		
		/// <summary>
		/// 查询大屏基本信息
		/// </summary>
        public const uint MSG_QUERY_SCREEN_DETAIL = 20100;
        
		/// <summary>
		/// 大屏信息查询响应
		/// </summary>
		public const uint MSG_QUERY_SCREEN_DETAIL_RESP = 20101;

        
		/// <summary>
		/// 设置大屏基本信息
		/// </summary>
		public const uint MSG_SET_SCREEN_DETAIL = 20102;
	
		/// <summary>
		/// 大屏信息设置响应
		/// </summary>
		public const uint MSG_SET_SCREEN_DETAIL_RESP = 20103;
        
		/// <summary>
		/// 逻辑信号设置
		/// </summary>
		public const uint MSG_SET_SCREEN_INFO = 20104;
        
		/// <summary>
		/// 设置应答
		/// </summary>
		public const uint MSG_SET_SCREEN_INFO_RESP = 20105;
        
		/// <summary>
		/// 查询大屏基本信息
		/// </summary>
		public const uint MSG_QUERY_SCREEN_INFO = 20106;

		/// <summary>
		/// 查询信息响应
		/// </summary>
		public const uint MSG_QUERY_SCREEN_INFO_RESP = 20107;

		/// <summary>
		/// 大屏信号显示设置
		/// </summary>
		public const uint MSG_SET_SCREEN_DISPLAY = 20108;
        
		/// <summary>
		/// 信号显示设置回复
		/// </summary>
		public const uint MSG_SET_SCREEN_DISPLAY_RESP = 20109;
        
		/// <summary>
		/// 查询大屏信号显示设置
		/// </summary>
		public const uint MSG_QUERY_SCREEN_DISPLAY = 20110;
        
		/// <summary>
		/// 查询信号显示回复
		/// </summary>
		public const uint MSG_QUERY_SCREEN_DISPLAY_RESP = 20111;

		/// <summary>
		/// 大屏信号颜色设置
		/// </summary>
		public const uint MSG_SET_SCREEN_COLOR = 20112;
        
		/// <summary>
		/// 设置信号颜色响应
		/// </summary>
		public const uint MSG_SET_SCREEN_COLOR_RESP = 20113;
        
		/// <summary>
		/// 查询大屏信号颜色设置
		/// </summary>
		public const uint MSG_QUERY_SCREEN_COLOR = 20114;
        
		/// <summary>
		/// 查询信号颜色响应
		/// </summary>
		public const uint MSG_QUERY_SCREEN_COLOR_RESP = 20115;
        
		/// <summary>
		/// 设置大屏使能状态
		/// </summary>
		public const uint MSG_SET_SCREEN_ENABLE = 20116;
        
		/// <summary>
		/// 设置使能状态响应
		/// </summary>
		public const uint MSG_SET_SCREEN_ENABLE_RESP = 20117;
        
		/// <summary>
		/// 查询大屏使能状态
		/// </summary>
		public const uint MSG_QUERY_SCREEN_ENABLE = 20118;
        
		/// <summary>
		/// 查询大屏显示状态响应
		/// </summary>
		public const uint MSG_QUERY_SCREEN_ENABLE_RESP = 20119;
        
		/// <summary>
		/// 设置大屏物理逻辑映射
		/// </summary>
		public const uint MSG_SET_PHYSICAL_LOGICAL_MAPPING = 20120;
        
		/// <summary>
		/// 设置物理逻辑映射响应
		/// </summary>
		public const uint MSG_SET_PHYSICAL_LOGICAL_MAPPING_RESP = 20121;
        
		/// <summary>
		/// 查询物理逻辑映射
		/// </summary>
		public const uint MSG_QUERY_PHYSICAL_LOGICAL_MAPPING = 20122;
        
		/// <summary>
		/// 查询物理逻辑映射响应
		/// </summary>
		public const uint MSG_QUERY_PHYSICAL_LOGICAL_MAPPING_RESP = 20123;
        
		/// <summary>
		/// 设置逻辑命名
		/// </summary>
		public const uint MSG_SET_LOGICAL_NAME = 20126;
        
		/// <summary>
		/// 设置逻辑命名响应
		/// </summary>
		public const uint MSG_SET_LOGICAL_NAME_RESP = 20127;
	
		/// <summary>
		/// 查询逻辑命名
		/// </summary>
		public const uint MSG_QUERY_LOGICAL_NAME = 20128;
        
		/// <summary>
		/// 查询逻辑命名响应
		/// </summary>
		public const uint MSG_QUERY_LOGICAL_NAME_RESP = 20129;
        
		/// <summary>
		/// 查询窗口
		/// </summary>
		public const uint MSG_QUERY_WINDOWS_OF_SCREEN = 20200;
        
		/// <summary>
		/// 查询响应
		/// </summary>
		public const uint MSG_QUERY_WINDOWS_OF_SCREEN_RESP = 20201;


		/// <summary>
		/// 关闭大屏所有窗口
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_WINDOWS_OF_SCREEN = 20202;
        
		/// <summary>
		/// 操作关闭大屏所有窗口响应
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_WINDOWS_OF_SCREEN_RESP = 20203;
        
		/// <summary>
		/// 打开窗口
		/// </summary>
		public const uint MSG_OPERATE_OPEN_WINDOW = 20204;
        
		/// <summary>
		/// 打开窗口响应
		/// </summary>
		public const uint MSG_OPERATE_OPEN_WINDOW_RESP = 20205;
        
		/// <summary>
		/// 关闭窗口
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_WINDOW = 20206;
        
		/// <summary>
		/// 关闭窗口响应
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_WINDOW_RESP = 20207;
        
		/// <summary>
		/// 窗口移层
		/// </summary>
		public const uint MSG_OPERATE_SHIFT_WINDOW_LAYER = 20208;
        
		/// <summary>
		/// 移层响应
		/// </summary>
		public const uint MSG_OPERATE_SHIFT_WINDOW_LAYER_RESP = 20209;
        
		/// <summary>
		/// 修改窗口参数
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_WINDOW_PARAM = 20210;
        
		/// <summary>
		/// 修改窗口参数响应
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_WINDOW_PARAM_RESP = 20211;
        
		/// <summary>
		/// 查询窗口参数
		/// </summary>
		public const uint MSG_QUERY_WINDOW_PARAM = 20212;
        
		/// <summary>
		/// 查询窗口参数响应
		/// </summary>
		public const uint MSG_QUERY_WINDOW_PARAM_RESP = 20213;
        
		/// <summary>
		/// 修改窗口显示信号
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_WINDOW_SIGNAL = 20214;

		/// <summary>
		/// 修改窗口显示信号响应
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_WINDOW_SIGNAL_RESP = 20215;
        
		/// <summary>
		/// 输出测试设置
		/// </summary>
		public const uint MSG_SET_OUTPUT_TEST = 20218;
        
		/// <summary>
		/// 输出测试回复
		/// </summary>
		public const uint MSG_SET_OUTPUT_TEST_RESP = 20219;
        
		/// <summary>
		/// 设置背景图
		/// </summary>
		public const uint MSG_SET_BASE_IMAGE = 20224;
       
		/// <summary>
		/// 设置背景图响应
		/// </summary>
		public const uint MSG_SET_BASE_IMAGE_RESP = 20225;

		/// <summary>
		/// 查询背景图
		/// </summary>
		public const uint MSG_QUERY_BASE_IMAGE = 20226;
        
		/// <summary>
		/// 查询背景图响应
		/// </summary>
		public const uint MSG_QUERY_BASE_IMAGE_RESP = 20227;
        
		/// <summary>
		/// 操作背景数据下载
		/// </summary>
		public const uint MSG_OPERATE_DOWNLOAD_BASE_IMAGE = 20228;
        
		/// <summary>
		/// 操作背景数据下载响应
		/// </summary>
		public const uint MSG_OPERATE_DOWNLOAD_BASE_IMAGE_RESP = 20229;
        
		/// <summary>
		/// 操作背景数据上传
		/// </summary>
		public const uint MSG_OPERATE_UPLOAD_BASE_IMAGE = 20230;
        
		/// <summary>
		/// 操作背景图上传响应
		/// </summary>
		public const uint MSG_OPERATE_UPLOAD_BASE_IMAGE_RESP = 20231;
        
		/// <summary>
		/// 设置大屏背景图
		/// </summary>
		public const uint MSG_SET_SCREEN_BASE_IMAGE = 20232;
        
		/// <summary>
		/// 设置大屏背景图响应
		/// </summary>
		public const uint MSG_SET_SCREEN_BASE_IMAGE_RESP = 20233;
        
		/// <summary>
		/// 查询大屏背景图
		/// </summary>
		public const uint MSG_QUERY_SCREEN_BASE_IMAGE = 20234;
        
		/// <summary>
		/// 查询大屏背景图响应
		/// </summary>
		public const uint MSG_QUERY_SCREEN_BASE_IMAGE_RESP = 20235;
        
		/// <summary>
		/// 设置OSD参数
		/// </summary>
		public const uint MSG_SET_OSD_PARAM = 20236;
        
		/// <summary>
		/// 设置OSD参数响应
		/// </summary>
		public const uint MSG_SET_OSD_PARAM_RESP = 20237;
        
		/// <summary>
		/// 查询OSD参数
		/// </summary>
		public const uint MSG_QUERY_OSD_PARAM = 20238;
        
		/// <summary>
		/// 查询OSD响应
		/// </summary>
		public const uint MSG_QUERY_OSD_PARAM_RESP = 20239;
        
		/// <summary>
		/// 增加OSD文本
		/// </summary>
		public const uint MSG_SET_ADD_OSD_TEXT = 20240;

		/// <summary>
		/// 增加OSD文本响应
		/// </summary>
		public const uint MSG_SET_ADD_OSD_TEXT_RESP = 20241;
        
		/// <summary>
		/// 修改OSD文本
		/// </summary>
		public const uint MSG_SET_EDIT_OSD_TEXT = 20242;
        
		/// <summary>
		/// 修改OSD响应
		/// </summary>
		public const uint MSG_SET_EDIT_OSD_TEXT_RESP = 20243;
        
		/// <summary>
		/// 删除OSD文本
		/// </summary>
		public const uint MSG_MODIFY_OSD_TEXT_DELETE = 20244;
        
		/// <summary>
		/// 删除OSD文本响应
		/// </summary>
		public const uint MSG_MODIFY_OSD_TEXT_DELETE_RESP = 20245;
        
		/// <summary>
		/// 设置OSD颜色
		/// </summary>
		public const uint MSG_SET_OSD_COLOR = 20246;
        
		/// <summary>
		/// 设置OSD颜色响应
		/// </summary>
		public const uint MSG_SET_OSD_COLOR_RESP = 20247;
        
		/// <summary>
		/// 查询OSD颜色
		/// </summary>
		public const uint MSG_QUERY_OSD_COLOR = 20248;
        
		/// <summary>
		/// 查询OSD颜色响应
		/// </summary>
		public const uint MSG_QUERY_OSD_COLOR_RESP = 20249;

		/// <summary>
		/// 操作背景数据上传(新)
		/// </summary>
		public const uint MSG_OPERATE_UPLOAD_BASE_IMAGE_NEW = 20252;
       
		/// <summary>
		/// 操作背景图上传响应(新)
		/// </summary>
		public const uint MSG_OPERATE_UPLOAD_BASE_IMAGE_NEW_RESP = 20253;

        /// <summary>
        /// 操作背景图预览(下载)
        /// </summary>
        public const uint MSG_OPERATE_DOWNLOAD_BASE_IMAGE_PREVIEW = 20256;

        /// <summary>
        /// 操作背景图预览(下载)响应
        /// </summary>
        public const uint MSG_OPERATE_DOWNLOAD_BASE_IMAGE_PREVIEW_RESP = 20257;

        /// <summary>
        /// 操作 -设置 预演
        /// </summary>
        public const uint MSG_OPERATE_SET_PRE_OPERATE = 20258;

        /// <summary>
        /// 操作 -设置 预演响应
        /// </summary>
        public const uint MSG_OPERATE_SET_PRE_OPERATE_RESP = 20259;

        /// <summary>
        /// 操作 -获取 预演
        /// </summary>
        public const uint MSG_OPERATE_GET_PRE_OPERATE = 20260;

        /// <summary>
        /// 操作 -获取 预演响应
        /// </summary>
        public const uint MSG_OPERATE_GET_PRE_OPERATE_RESP = 20261;

        #endregion

        #region Athena-II input card manage
		
		/// <summary>
		/// 查询输入板卡端口信息
		/// </summary>
        public const uint MSG_QUERY_INPUTCARD_PORT_INFO = 20300;
        
		/// <summary>
		/// 查询输入板卡端口信息响应
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_PORT_INFO_RESP = 20301;
        
		/// <summary>
		/// 查询输入板卡VGA参数信息
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_VGA_INFO = 20302;
        
		/// <summary>
		/// 查询输入板卡VGA参数信息响应
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_VGA_INFO_RESP = 20303;
        
		/// <summary>
		/// 设置输入板卡VGA参数信息
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_INFO = 20304;
        
		/// <summary>
		/// 设置输入板卡VGA参数信息响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_INFO_RESP = 20305;
        
		/// <summary>
		/// 板卡开窗
		/// </summary>
		public const uint MSG_OPERATE_OPEN_INPUTCARD_WINDOW = 20306;
        
		/// <summary>
		/// 板卡开窗响应
		/// </summary>
		public const uint MSG_OPERATE_OPEN_INPUTCARD_WINDOW_RESP = 20307;
        
		/// <summary>
		/// 板卡关窗
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_INPUTCARD_WINDOW = 20308;
        
		/// <summary>
		/// 板卡关窗响应
		/// </summary>
		public const uint MSG_OPERATE_CLOSE_INPUTCARD_WINDOW_RESP = 20309;
        
		/// <summary>
		/// 板卡移层
		/// </summary>
		public const uint MSG_OPERATE_SHIFT_INPUTCARD_WINDOW_LAYER = 20310;
        
		/// <summary>
		/// 板卡移层响应
		/// </summary>
		public const uint MSG_OPERATE_SHIFT_INPUTCARD_WINDOW_LAYER_RESP = 20311;
        
		/// <summary>
		/// 修改板卡窗口参数
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_INPUTCARD_WINDOW_PARAM = 20312;

		/// <summary>
		/// 修改板卡窗口参数响应
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_INPUTCARD_WINDOW_PARAM_RESP = 20313;

        /// <summary>
        /// 板卡查询窗口参数
        /// </summary>
        public const uint MSG_QUERY_WINDOWS_OF_INPUTCARD = 20314;

        /// <summary>
        /// 板卡查询窗口参数 响应
        /// </summary>
        public const uint MSG_QUERY_WINDOWS_OF_INPUTCARD_RESP = 20315;

        /// <summary>
        /// 查询输入板卡分割模式
        /// </summary>
        public const uint MSG_QUERY_INPUTCARD_SPLITMODE = 20316;

        /// <summary>
        /// 查询输入板卡分割模式 响应
        /// </summary>
        public const uint MSG_QUERY_INPUTCARD_SPLITMODE_RESP = 20317;

        /// <summary>
        /// 设置输入板卡分割模式
        /// </summary>
        public const uint MSG_SET_INPUTCARD_SPLITMODE = 20318;

        /// <summary>
        /// 设置输入板卡分割模式响应
        /// </summary>
        public const uint MSG_SET_INPUTCARD_SPLITMODE_RESP = 20319;
        
		/// <summary>
		/// 板卡信号列表设置
		/// </summary>
		public const uint MSG_SET_SIGNAL_LIST = 20320;
        
		/// <summary>
		/// 板卡信号列表设置响应
		/// </summary>
		public const uint MSG_SET_SIGNAL_LIST_RESP = 20321;
        
		/// <summary>
		/// 查询板卡信号列表
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_LIST = 20322;
        
		/// <summary>
		/// 查询板卡列表响应
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_LIST_RESP = 20323;
        
		/// <summary>
		/// 信号截取配置
		/// </summary>
		public const uint MSG_SET_SIGNAL_CLIP = 20324;
        
		/// <summary>
		/// 设置信号截取响应
		/// </summary>
		public const uint MSG_SET_SIGNAL_CLIP_RESP = 20325;
        
		/// <summary>
		/// 查询截取设置
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_CLIP = 20326;
        
		/// <summary>
		/// 查询截取设置响应
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_CLIP_RESP = 20327;
       
		/// <summary>
		/// 设置鼠标键盘
		/// </summary>
		public const uint MSG_SET_SIGNAL_MOUSEKEYBOARD = 20328;
        
		/// <summary>
		/// 设置鼠标键盘响应
		/// </summary>
		public const uint MSG_SET_SIGNAL_MOUSEKEYBOARD_RESP = 20329;
        
		/// <summary>
		/// 查询鼠标键盘
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_MOUSEKEYBOARD = 20330;
        
		/// <summary>
		/// 查询鼠标键盘响应
		/// </summary>
		public const uint MSG_QUERY_SIGNAL_MOUSEKEYBOARD_RESP = 20331;
        
		/// <summary>
		/// 设置板卡EDID
		/// </summary>
		public const uint MSG_SET_INPUTCARD_EDID = 20332;

		/// <summary>
		/// 设置板卡EDID响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_EDID_RESP = 20333;
        
		/// <summary>
		/// 设置板卡OSD
		/// </summary>
		public const uint MSG_SET_INPUTCARD_OSD = 20334;
        
		/// <summary>
		/// 设置OSD响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_OSD_RESP = 20335;
        
		/// <summary>
		/// 查询板卡OSD
		/// </summary>
		public const uint MSG_GET_INPUTCARD_OSD = 20336;
        
		/// <summary>
		/// 查询OSD响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_OSD_RESP = 20337;
        
		/// <summary>
		/// 设置板卡音频使能
		/// </summary>
		public const uint MSG_SET_INPUTCARD_AUDIO_ENABLE = 20338;
        
		/// <summary>
		/// 设置板卡音频使能回复
		/// </summary>
		public const uint MSG_SET_INPUTCARD_AUDIO_ENABLERESP = 20339;
        
		/// <summary>
		/// 查询板卡音频使能
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_AUDIO_ENABLE = 20340;
        
		/// <summary>
		/// 查询板卡音频使能响应
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_AUDIO_ENABLE_RESP = 20341;

		/// <summary>
		/// 请求板卡模式查询
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_MODE = 20344;
		
		/// <summary>
		/// 板卡模式查询响应
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_MODE_RESP = 20345;
        
		/// <summary>
		/// 设置输入板卡模式
		/// </summary>
		public const uint MSG_SET_INPUTCARD_MODE = 20348;
        
		/// <summary>
		/// 设置输入板卡模式响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_MODE_RESP = 20349;
        
		/// <summary>
		/// 询问输入板卡组播URL信息
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_URL = 20350;
        
		/// <summary>
		/// 输入板卡组播URL信息
		/// </summary>
		public const uint MSG_QUERY_INPUTCARD_URL_RESP = 20351;
        
		/// <summary>
		/// 设置输入板卡组播URL信息
		/// </summary>
		public const uint MSG_SET_INPUTCARD_URL = 20352;
        
		/// <summary>
		/// 设置输入板卡组播URL信息响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_URL_RESP = 20353;

		/// <summary>
		/// 重置输入板卡VGA
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_RESET_INFO = 20374;
        
		/// <summary>
		/// 重置输入板卡VGA响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_RESET_INFO_RESP = 20375;
        
		/// <summary>
		/// 自动输入板卡VGA
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_AUTO_INFO = 20376;
        
		/// <summary>
		/// 自动输入板卡VGA响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_VGA_AUTO_INFO_RESP = 20377;
        
		/// <summary>
		/// 设置输入板卡级联
		/// </summary>
		public const uint MSG_SET_INPUTCARD_CASCADE = 20378;
        
		/// <summary>
		/// 设置输入板卡级联响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_CASCADE_RESP = 20379;
       
		/// <summary>
		/// 查询输入板卡级联
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE = 20380;
        
		/// <summary>
		/// 查询输入板卡级联响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_RESP = 20381;
        
		/// <summary>
		/// 查询输入板卡信号列表
		/// </summary>
		public const uint MSG_GET_INPUTCARD_SIGNALLIST = 20382;
        
		/// <summary>
		/// 查询输入板卡信号列表响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_SIGNALLIST_RESP = 20383;
        
		/// <summary>
		/// 输入板卡级联开窗
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_OPEN_WIN = 20384;
        
		/// <summary>
		/// 输入板卡级联开窗响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_OPEN_WIN_RESP = 20385;
        
		/// <summary>
		/// 输入板卡级联关窗
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_CLOSE_WIN = 20386;
        
		/// <summary>
		/// 输入板卡级联关窗响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_CLOSE_WIN_RESP = 20387;
        
		/// <summary>
		/// 修改输入板卡级联窗口属性
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_MODIFY_WIN = 20388;
        
		/// <summary>
		/// 修改输入板卡级联窗口属性响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_MODIFY_WIN_RESP = 20389;
        
		/// <summary>
		/// 输入板卡级联图层模式切换
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_LAYER_WIN = 20390;
        
		/// <summary>
		/// 输入板卡级联图层模式切换响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_LAYER_WIN_RESP = 20391;
        
		/// <summary>
		/// 查询输入板卡级联窗口属性
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_QUERY_WIN = 20392;
        
		/// <summary>
		/// 查询输入板卡级联窗口属性响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_CASCADE_QUERY_WIN_RESP = 20393;
        
		/// <summary>
		/// 获取输入板卡信号亮度
		/// </summary>
		public const uint MSG_GET_INPUTCARD_BRIGHTNESS = 20394;
        
		/// <summary>
		/// 获取输入板卡信号亮度响应
		/// </summary>
		public const uint MSG_GET_INPUTCARD_BRIGHTNESS_RESP = 20395;
        
		/// <summary>
		/// 设置输入板卡亮度
		/// </summary>
		public const uint MSG_SET_INPUTCARD_BRIGHTNESS = 20396;
        
		/// <summary>
		/// 设置输入板卡亮度响应
		/// </summary>
		public const uint MSG_SET_INPUTCARD_BRIGHTNESS_RESP = 20397;

        #endregion

        #region Athena-II scene manage
		
		/// <summary>
		/// 保存场景
		/// </summary>
        public const uint MSG_OPERATE_SAVE_SCENE = 20400;
        
		/// <summary>
		/// 保存场景响应
		/// </summary>
		public const uint MSG_OPERATE_SAVE_SCENE_RESP = 20401;

		/// <summary>
		/// 应用场景
		/// </summary>
        public const uint MSG_OPERATE_APPLY_SCENE = 20402;
        
		/// <summary>
		/// 应用场景响应
		/// </summary>
		public const uint MSG_OPERATE_APPLY_SCENE_RESP = 20403;
        
		/// <summary>
		/// 编辑场景
		/// </summary>
		public const uint MSG_OPERATE_EDIT_SCENE = 20404;
        
		/// <summary>
		/// 场景编辑响应
		/// </summary>
		public const uint MSG_OPERATE_EDIT_SCENE_RESP = 20405;
        
		/// <summary>
		/// 查询场景列表
		/// </summary>
		public const uint MSG_QUERY_SCENE_LIST = 20406;
        
		/// <summary>
		/// 查询场景列表响应
		/// </summary>
		public const uint MSG_QUERY_SCENE_LIST_RESP = 20407;
        
		/// <summary>
		/// 查询场景详细信息
		/// </summary>
		public const uint MSG_QUERY_SCENE_DETAIL = 20408;
        
		/// <summary>
		/// 场景详细信息响应
		/// </summary>
		public const uint MSG_QUERY_SCENE_DETAIL_RESP = 20409;

		/// <summary>
		/// 保存巡航
		/// </summary>
        public const uint MSG_OPERATE_SAVE_CRUISE = 20418;
        
		/// <summary>
		/// 保存巡航响应
		/// </summary>
		public const uint MSG_OPERATE_SAVE_CRUISE_RESP = 20419;


		/// <summary>
		/// 查询巡航详细信息
		/// </summary>
        public const uint MSG_QUERY_CRUISE_DETAIL = 20420;
        
		/// <summary>
		/// 巡航详细信息响应
		/// </summary>
		public const uint MSG_QUERY_CRUISE_DETAIL_RESP = 20421;

        
		/// <summary>
		/// 查询巡航列表
		/// </summary>
		public const uint MSG_QUERY_CRUISE_LIST = 20422;
        
		/// <summary>
		/// 巡航列表响应
		/// </summary>
		public const uint MSG_QUERY_CRUISE_LIST_RESP = 20423;

		/// <summary>
		/// 应用巡航
		/// </summary>
        public const uint MSG_OPERATE_APPLY_CRUISE = 20426;
        
		/// <summary>
		/// 应用巡航响应
		/// </summary>
		public const uint MSG_OPERATE_APPLY_CRUISE_RESP = 20427;
        
		/// <summary>
		/// 停止巡航
		/// </summary>
		public const uint MSG_OPERATE_STOP_CRUISE = 20428;
        
		/// <summary>
		/// 停止巡航响应
		/// </summary>
		public const uint MSG_OPERATE_STOP_CRUISE_RESP = 20429;
        
		/// <summary>
		/// 修改巡航
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_CRUISE = 20430;
        
		/// <summary>
		/// 修改巡航响应
		/// </summary>
		public const uint MSG_OPERATE_MODIFY_CRUISE_RESP = 20431;
        
		/// <summary>
		/// 删除巡航
		/// </summary>
		public const uint MSG_OPERATE_DELETE_CRUISE = 20432;
        
		/// <summary>
		/// 删除巡航响应
		/// </summary>
		public const uint MSG_OPERATE_DELETE_CRUISE_RESP = 20433;

		/// <summary>
		/// 巡航添加
		/// </summary>
        public const uint MSG_OSD_ADD_CRUISE = 20434;
        
		/// <summary>
		/// 巡航添加响应
		/// </summary>
		public const uint MSG_OSD_ADD_CRUISE_RESP = 20435;
        
		/// <summary>
		/// 巡航删除
		/// </summary>
		public const uint MSG_OSD_DELETE_CRUISE = 20436;
        
		/// <summary>
		/// 巡航删除响应
		/// </summary>
		public const uint MSG_OSD_DELETE_CRUISE_RESP = 20437;
        
		/// <summary>
		/// 巡航编辑
		/// </summary>
		public const uint MSG_OSD_EDIT_CRUISE = 20438;
        
		/// <summary>
		/// 巡航编辑响应
		/// </summary>
		public const uint MSG_OSD_EDIT_CRUISE_RESP = 20439;
        
		/// <summary>
		/// 巡航查询
		/// </summary>
		public const uint MSG_OSD_QUERY_CRUISE = 20440;
        
		/// <summary>
		/// 巡航查询响应
		/// </summary>
		public const uint MSG_OSD_QUERY_CRUISE_RESP = 20441;
        
		/// <summary>
		/// 巡航应用
		/// </summary>
		public const uint MSG_OSD_APPLY_CRUISE = 20442;
        
		/// <summary>
		/// 巡航应用响应
		/// </summary>
		public const uint MSG_OSD_APPLY_CRUISE_RESP = 20443;

        #endregion

        #region Athena-II share

        /// <summary>
        /// 查询电源状态
        /// </summary>
        public const uint MSG_QUERY_ECHO = 20500;

        /// <summary>
        /// 查询电源状态响应
        /// </summary>
        public const uint MSG_QUERY_ECHO_RESP = 20501;

        /// <summary>
        /// 设置电源状态
        /// </summary>
        public const uint MSG_SET_ECHO = 20502;

        /// <summary>
        /// 设置电源状态响应
        /// </summary>
        public const uint MSG_SET_ECHO_RESP = 20503;

        /// <summary>
        /// 集控文件上传
        /// </summary>
        public const uint MSG_SET_CENTRAL_UPLOAD = 20504;

        /// <summary>
        /// 集控文件上传响应
        /// </summary>
        public const uint MSG_SET_CENTRAL_UPLOAD_RESP = 20505;

        /// <summary>
        /// 集控文件下载
        /// </summary>
        public const uint MSG_SET_CENTRAL_DOWNLOAD = 20506;

        /// <summary>
        /// 集控文件下载响应
        /// </summary>
        public const uint MSG_SET_CENTRAL_DOWNLOAD_RESP = 20507;

        /// <summary>
        /// 如果集控文件下载后需执行脚本, 可使用该命令
        /// </summary>
        public const uint MSG_SET_CENTRAL_COMMAND = 20508;

        /// <summary>
        /// 如果集控文件下载后需执行脚本, 可使用该命令响应
        /// </summary>
        public const uint MSG_SET_CENTRAL_COMMAND_RESP = 20509;

        #endregion

        #region Athena-II notify

		/// <summary>
		/// 通知，此命令类型包括设备的上线，下线和状态更新
		/// </summary>
        public const uint MSG_NOTIFY_USER_LOGIN = 20600;

		/// <summary>
		/// 通知，屏切换状态
		/// </summary>
        public const uint MSG_NOTIFY_SCREEN_INFO = 20601;

		/// <summary>
		/// 通知，屏显示状态切换
		/// </summary>
        public const uint MSG_NOTIFY_SCREEN_PORT_MAPPING = 20602;

		/// <summary>
		/// 通知，窗口状态切换
		/// </summary>
        public const uint MSG_NOTIFY_SCREEN_WINDOWS = 20603;

		/// <summary>
		/// 通知，板卡状态切换
		/// </summary>
        public const uint MSG_NOTIFY_INPUTCARD_STATE = 20604;

		/// <summary>
		/// 通知，板卡窗口状态切换
		/// </summary>
        public const uint MSG_NOTIFY_INPUTCARD_WINDOWS = 20605;

		 /// <summary>
		 /// 通知，逻辑名称响应
		 /// </summary>
        public const uint MSG_NOTIFY_LOGICAL_NAME_RESP = 20606;

		/// <summary>
		/// 通知，板卡信号切换
		/// </summary>
        public const uint MSG_NOTIFY_INPUTCARD_SIGNAL = 20607;

		/// <summary>
		/// 通知,预演主题切换
		/// </summary>
        public const uint MSG_NOTIFY_SCREEN_PREOPERATION = 20608;

        /// <summary>
        /// 通知，摄像头状态切换
        /// </summary>
        public const uint MSG_NOTIFY_CAMERA_INFO = 20609;

        #endregion

        #region Athena-II upgrade

        ///<summary>
        /// I/O板升级
        /// </summary>
        public const uint MSG_UPGRADE_IOBOARD = 20706;

        ///<summary>
        /// I/O板升级响应
        /// </summary>
        public const uint MSG_UPGRADE_IOBOARD_RESP = 20707;

        #endregion

        #region Athena-II Camera Manage

        /// <summary>
        /// 添加摄像头
        /// </summary>
        public const uint MSG_ADD_CAMERA_NODE = 20800;

        /// <summary>
        /// 添加摄像头响应
        /// </summary>
        public const uint MSG_ADD_CAMERA_NODE_RESP = 20801;

        /// <summary>
        /// 获取摄像头列表
        /// </summary>
        public const uint MSG_GET_CAMERA_LIST = 20802;

        /// <summary>
        /// 获取摄像头列表响应
        /// </summary>
        public const uint MSG_GET_CAMERA_LIST_RESP = 20803;

        /// <summary>
        /// 编辑摄像头节点
        /// </summary>
        public const uint MSG_EDIT_CAMERA_NODE = 20804;

        /// <summary>
        /// 编辑摄像头节点响应
        /// </summary>
        public const uint MSG_EDIT_CAMERA_NODE_RESP = 20805;

        /// <summary>
        /// 删除摄像头节点
        /// </summary>
        public const uint MSG_DELETE_CAMERA_NODE = 20806;

        /// <summary>
        /// 删除摄像头节点响应
        /// </summary>
        public const uint MSG_DELETE_CAMERA_NODE_RESP = 20807;

        /// <summary>
        /// 控制摄像头
        /// </summary>
        public const uint MSG_CONTRAL_CAMERA_NODE = 20808;

        /// <summary>
        /// 控制摄像头响应
        /// </summary>
        public const uint MSG_CONTRAL_CAMERA_NODE_RESP = 20809;


        /// <summary>
        /// 导入摄像头列表
        /// </summary>
        public const uint MSG_IMPORT_CAMERA_LIST = 20810;

        /// <summary>
        /// 导入摄像头列表响应
        /// </summary>
        public const uint MSG_IMPORT_CAMERA_LIST_RESP = 20811;

        /// <summary>
        /// 导入摄像头列表2
        /// </summary>
        public const uint MSG_IMPORT_CAMERA_LIST2 = 20812;

        /// <summary>
        /// 导入摄像头列表2响应
        /// </summary>
        public const uint MSG_IMPORT_CAMERA_LIST2_RESP = 20813;

        /// <summary>
        /// 删除摄像头列表
        /// </summary>
        public const uint MSG_CLEAR_CAMERA_NODE = 20814;

        /// <summary>
        /// 删除摄像头列表响应
        /// </summary>
        public const uint MSG_CLEAR_CAMERA_NODE_RESP = 20815;
        #endregion
        #region 相机预览(320盒子协议)

        /// <summary>
        /// 相机协议 心跳
        /// </summary>
        public const uint MSG_320_PREVIEW_HEART_BEAT = 40000;

        /// <summary>
        /// 相机协议 心跳响应
        /// </summary>
        public const uint MSG_320_PREVIEW_HEART_BEAT_RESP = 40001;

        /// <summary>
        /// 相机协议 抓一张图片
        /// </summary>
        public const uint MSG_320_PREVIEW_GET_ONE_IMAGE = 40002;

        /// <summary>
        /// 相机协议 抓一张图片响应
        /// </summary>
        public const uint MSG_320_PREVIEW_GET_ONE_IMAGE_RESP = 40003;

        /// <summary>
        /// 相机协议 预览图片状态设置
        /// </summary>
        public const uint MSG_320_PREVIEW_SET_STATE = 40004;

        /// <summary>
        /// 相机协议 预览图片状态设置响应
        /// </summary>
        public const uint MSG_320_PREVIEW_SET_STATE_RESP = 40005;

        /// <summary>
        /// 相机协议 预览图片状态查询
        /// </summary>
        public const uint MSG_320_PREVIEW_GET_STATE = 40006;

        /// <summary>
        /// 相机协议 预览图片状态查询响应
        /// </summary>
        public const uint MSG_320_PREVIEW_GET_STATE_RESP = 40007;

        /// <summary>
        /// 相机协议 预览图片获取
        /// </summary>
        public const uint MSG_320_PREVIEW_GET_IMAGE = 40008;

        #endregion

        # region Apollo Message

        /// <summary>
        /// 查询设备分辨率
        /// </summary>
        public const uint MSG_QUERY_SCREEN_RESOLUTION = 60100;

        /// <summary>
        /// 查询设备分辨率响应
        /// </summary>
        public const uint MSG_QUERY_SCREEN_RESOLUTION_RESP = 60101;

        /// <summary>
        /// 操作设备分辨率
        /// </summary>
        public const uint MSG_OPERATE_SCREEN_RESOLUTION = 60102;

        /// <summary>
        /// 设置设备分辨率响应
        /// </summary>
        public const uint MSG_OPERATE_SCREEN_RESOLUTION_RESP = 60103;


        /// <summary>
        /// 获取输入板卡信息
        /// </summary>
        public const uint MSG_QUERY_INPUTCARD_INFO = 60300;

        /// <summary>
        /// 获取输入板卡信息响应
        /// </summary>
        public const uint MSG_QUERY_INPUTCARD_INFO_RESP = 60301;

        /// <summary>
        /// 添加输入板卡信息
        /// </summary>
        public const uint MSG_LOGICALPORT_ADD = 60302;

        /// <summary>
        /// 添加输入板卡信息响应
        /// </summary>
        public const uint MSG_LOGICALPORT_ADD_RESP = 60303;

        /// <summary>
        /// 修改输入板卡信息
        /// </summary>
        public const uint MSG_LOGICALPORT_EDIT = 60304;

        /// <summary>
        /// 修改输入板卡信息响应
        /// </summary>
        public const uint MSG_LOGICALPORT_EDIT_RESP = 60305;

        /// <summary>
        /// 删除输入板卡信息
        /// </summary>
        public const uint MSG_LOGICALPORT_DELETE = 60306;

        /// <summary>
        /// 删除输入板卡信息响应
        /// </summary>
        public const uint MSG_LOGICALPORT_DELETE_RESP = 60307;

        /// <summary>
        /// 查询输出板卡信息
        /// </summary>
        public const uint MSG_QUERY_SCREENTOLOGICAL_MAP = 60308;

        /// <summary>
        /// 查询输出板卡信息响应
        /// </summary>
        public const uint MSG_QUERY_SCREENTOLOGICAL_MAP_RESP = 60309;

        /// <summary>
        /// 设置输出板卡信息
        /// </summary>
        public const uint MSG_SET_SCREENTOLOGICAL_MAP = 60310;

        /// <summary>
        /// 设置输出板卡信息响应
        /// </summary>
        public const uint MSG_SET_SCREENTOLOGICAL_MAP_RESP = 60311;

        /// <summary>
        /// 保存场景
        /// </summary>
        public const uint MSG_SCENE_SAVE = 60312;

        /// <summary>
        /// 保存场景响应
        /// </summary>
        public const uint MSG_SCENE_SAVE_RESP = 60313;

        /// <summary>
        /// 调用场景
        /// </summary>
        public const uint MSG_SCENE_APPLY = 60314;

        /// <summary>
        /// 调用场景响应
        /// </summary>
        public const uint MSG_SCENE_APPLY_RESP = 60315;

        /// <summary>
        /// 查询场景
        /// </summary>
        public const uint MSG_SCENE_QUERY = 60316;

        /// <summary>
        /// 查询场景响应
        /// </summary>
        public const uint MSG_SCENE_QUERY_RESP = 60317;

        /// <summary>
        /// 删除场景
        /// </summary>
        public const uint MSG_SCENE_DELETE = 60318;

        /// <summary>
        /// 删除场景响应
        /// </summary>
        public const uint MSG_SCENE_DELETE_RESP = 60319;

        /// <summary>
        /// 查询场景详细信息
        /// </summary>
        public const uint MSG_QUERY_APOLLO_SCENE_DETAIL = 60324;
     
        /// <summary>
        /// 场景详细信息响应
        /// </summary>
        public const uint MSG_QUERY_APOLLO_SCENE_DETAIL_RESP = 60325;

        /// <summary>
        /// 通知，板卡状态更改
        /// </summary>
        public const uint MSG_NOTIFY_INPUTCARD_STATE_APOLLO = 60326;

        /// <summary>
        /// 重置信号表
        /// </summary>
        public const uint MSG_RESET_APOLLO_SIGNAL_LIST = 60328;

        /// <summary>
        /// 重置信号表响应
        /// </summary>
        public const uint MSG_RESET_APOLLO_SIGNAL_LIST_RESP = 60329;

        /// <summary>
        /// 设置信号表
        /// </summary>
        public const uint MSG_SET_APOLLO_SIGNAL_LIST = 60330;

        /// <summary>
        /// 设置信号表响应
        /// </summary>
        public const uint MSG_SET_APOLLO_SIGNAL_LIST_RESP = 60331;

        /// <summary>
        /// 通知物理转逻辑
        /// </summary>
        public const uint MSG_NOTYFY_APOLLO_LOGICAL_PHYSICAL_MAPPING = 60332;

        /// <summary>
        /// 通知场景
        /// </summary>
        public const uint MSG_NOTYFY_APOLLO_SCENE = 60334;

        /// <summary>
        /// 通知输入端口
        /// </summary>
        public const uint MSG_NOTYFY_APOLLO_SIGNALINFO =60336;

        /// <summary>
        /// 通知通道名称
        /// </summary>
        public const uint MSG_NOTYFY_APOLLO_CHANNEL_NAME = 60338;

        /// <summary>
        /// 设置通道名称
        /// </summary>
        public const uint MSG_SET_APOLLO_CHANNEL_NAME = 60340;

        /// <summary>
        /// 设置通道名称响应
        /// </summary>
        public const uint MSG_SET_APOLLO_CHANNEL_NAME_RESP = 60341;

        /// <summary>
        /// 设置静帧
        /// </summary>
        public const uint MSG_SET_APOLLO_STILL_PIC = 60342;

        /// <summary>
        /// 设置静帧响应
        /// </summary>
        public const uint MSG_SET_APOLLO_STILL_PIC_RESP = 60343;


        /// <summary>
        /// Apollo获取逻辑物理映射
        /// </summary>
        public const uint MSG_GET_APOLLO_LOGICAL_PHYSICAL_MAPPING = 60344;  // 逻辑通道拼成物理通道

        /// <summary>
        /// Apollo获取逻辑物理映射响应
        /// </summary>
        public const uint MSG_GET_APOLLO_LOGICAL_PHYSICAL_MAPPING_RESP = 60345; // 逻辑通道拼成物理通道

        /// <summary>
        /// Apollo设置逻辑物理映射
        /// </summary>
        public const uint MSG_SET_APOLLO_LOGICAL_PHYSICAL_MAPPING = 60346;     // 物理通道转成逻辑通道

        /// <summary>
        /// Apollo设置逻辑物理映射响应
        /// </summary>
        public const uint MSG_SET_APOLLO_LOGICAL_PHYSICAL_MAPPING_RESP = 60347; // 物理通道转成逻辑通道

        #endregion
    }
}
