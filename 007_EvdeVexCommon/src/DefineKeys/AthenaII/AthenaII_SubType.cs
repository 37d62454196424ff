/*
 * Sub-type codes for AthenaII cards and central control ports, with explicit values in three
 * separate ranges: small card codes, a 0xFF00 block for central ports, and 0xFFFE/0xFFFF for file
 * and camera.
 */
namespace EvdeVex.Common.DefineKeys.AthenaII
{
    // 注意：这个值不能随便修改
    public enum AthenaII_SubType
    {
        UnKnown = 0,        // 0X0
		FILE = 65534,		// 0xFFFE
		CAMERA = 65535,		// 0xFFFF
        DVI = 1,            // 0x1
        HDMI = 2,           // 0x2
        SDI = 3,            // 0x3
        SFP = 4,            // 0x4
		/// <summary>
		/// Explicit values here are not listed in ascending order: SFP_4K is 20 though it follows
		/// SFP at 4, so a member's position in the list says nothing about its number.
		/// </summary>
		SFP_4K = 20,        // 0x14
        IP = 5,             // 0x5
		CVBS_1X2 = 6,		// 0x6
		CVBS_4X2 = 7,		// 0x7
		DUAL_LINK = 8,		// 0x8
		HDMI_H = 9,			// 0x9
		DP = 10,			// 0xa
		IP_S = 11,			// 0xb
		VGA = 12,			// 0xc
        HDBASE_T = 13,      // 0xd
        SFP_2_5G = 14,      // 指2.5G带宽的DP2.1-DP2.0转换光纤
        YPBPR = 15,         // 0xf
		SDI_G = 19,         // 0x13
		H265 = 21,			// 0x15
        HDBASE_T_4K = 29,   //0x1d
        KVM = 30,           //0x1e
        NO_CARD = 31,       // 0x1f

        //四个中控连接方式子类型
        CentralNone = 0xFF00,       // 表示不识别的串口
        Infrared = 0xFF01,          // 红外口
        Serial = 0xFF02,            // 232/485 口
        Relay = 0xFF03,             // 继电器口
        USB_Sender = 0xFF04,        // USB发送板
        USB_Receiver = 0xFF05,      // USB接收板
        /// <summary>
        /// From here on, values are implicit and continue from USB_Receiver = 0xFF05: POLY is
        /// 0xFF06 and each member adds one, so the last, NIXUS, is 0xFF06 + 77 = 0xFF53. Inserting
        /// or reordering members changes every value after them. Adding about 170 more would reach
        /// 0xFFFE, and C# would then silently give a duplicate of FILE.
        /// </summary>
        POLY,
        PIATTO,
        USB_CAMERA,
        NTSC,
        SUB_DVI_16M,
        SUB_DVI_WITH_BLUETOOTH,
        SUB_320,
        SUB_320_GB,
        SUB_320_16M,
        SUB_320_9488,
        SUB_320_DVI,
        SUB_320_HDBaseT,
        SUB_320_SNODE,
        SUB_320_VGA,
        SUB_TYPE_E910,
        SUB_FPC,
        SUB_8000_8PORT,
        SUB_2800,
        SUB_3280,
        SUB_GB,
        SUB_320_TSI,
        SUB_320_HDSDI,
        SUB_320_PREVIEW,
        NewGroup,
        DVI_88G,
        FALCON_DVI_OPTICAL,
        IN_CHX,
        GROUP,
        CVBS,
        EXT6K_90,
        IR_output_X2,
        IR_output_X4,
        Infrared_output,
        MATRIXIN,
        MATRIXIN44VGA,
        MATRIXOUT,
        SUBTYPE_CVBS,
        SUBTYPE_CVBS_ONLY,
        SUBTYPE_END2END_SDI,
        SUBTYPE_HDBT_BASIC,
        SUBTYPE_HDMI_VGA,
        SUBTYPE_HDMI_VIEW2,
        SUBTYPE_IDSP,
        SUBTYPE_NDEC2,
        SUBTYPE_NDEC_NG,
        SUBTYPE_NDRV,
        SUBTYPE_ODSP,
        SUBTYPE_SPECIAL,
        WALLINPUT1,
        WALLINPUT2,
        AineDVIO,
        CVBS_HD,
        CVBS_In,
        DVI2HDMI,
        DelaySwtich,
        ECHO,
        HD_SDI,
        IHD_BASE_T,
        IPM,
        IPS,
        IPS2,
        LAYER,
        MIX,
        NET,
        NET2LIVE,
        Net_5_Series,
        SDI3G_In,
        SD_SDI,
        SFP_G,
        SI_DVI_IP,
        SI_DVI_IQView,
        SI_DVI_PC_S,
        SV,
        ePC,
        ePip,
        eTouch,
        iLightSX40,
        NIXUS,
    }
}
