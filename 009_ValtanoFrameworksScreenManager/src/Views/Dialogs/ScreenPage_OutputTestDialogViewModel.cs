/*
 * Keeps the settings of an output test for one channel and pushes them to the device with
 * AthenaIIService.SetOutputTestInfo. Init attaches the set-complete handler, sets the network
 * button visibility, stores the test type and channel, and shows and then hides the loading
 * indicator through InitViewModel. Clear removes the handler and, if the test is running, requests
 * output off. Enabling, grid steps and colour changes all funnel into SetOutputTest, where
 * CanSendMessage allows one pending request. The completion handler then resends only if the
 * colour changed, otherwise it reopens the gate. SetTestColor derives the colour from a slider
 * intensity and ColorType.
 */
using System.Windows.Controls;
using EvdeVex.Core.Services;
using Microsoft.Win32;

using Valtano.Frameworks.Theme.Controls;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.Models;
using EvdeVex.Common.Enums;
using Valtano.Frameworks.Theme;
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_OutputTestDialogViewModel : BindableBase
    {
        #region 公共实例属性定义
        /// <summary>
        /// 标题文本
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_OutputTest").ToString();

        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// 当前通道
        /// </summary>
        private int channelID = -1;
        /// <summary>
        /// Zero-based index sent as the channel of each request. Its setter keeps ShowChannelID one
        /// higher, so 0 is displayed as 1.
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");
                //设置展示通道
                ShowChannelID = channelID + 1;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        private int testType;

        /// <summary>
        /// Forwarded untouched as the type argument of SetOutputTestInfo.
        /// </summary>
        public int TestType
        {
            get { return testType; }
            set
            {
                testType = value;
                OnPropertyChanged("TestType");
            }
        }

        /// <summary>
        /// 当前模块显示的通道名称
        /// </summary>
        private int showChannelID = -1;
        public int ShowChannelID
        {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        /// <summary>
        /// 当前通道名称
        /// </summary>
        private string channelName = string.Empty;
        public string ChannelName
        {
            get { return channelName; }
            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }


        /// <summary>
        /// 颜色
        /// </summary>
        private int testcolor = ColorHelper.ConvertFromString("#FFFF0000");

        /// <summary>
        /// Packed colour from ColorHelper, initially opaque red from the field initializer. It is
        /// recomputed by SetTestColor and sent with every request.
        /// </summary>
        public int Testcolor
        {
            get { return testcolor; }
            set
            {
                testcolor = value;
                OnPropertyChanged("Testcolor");
            }
        }

        /// <summary>
        /// 选择颜色
        /// </summary>
        private string selectColor = "Red";

        /// <summary>
        /// Bound swatch name only; the transmitted colour comes from Testcolor.
        /// </summary>
        public string SelectColor
        {
            get { return selectColor; }
            set
            {
                selectColor = value;
                OnPropertyChanged("SelectColor");
            }
        }

        /// <summary>
        /// Colour carried by the last request sent, -1 until the first one. The completion handler
        /// checks it against Testcolor to detect a change made while the request was pending.
        /// </summary>
        private int CurrentSetTestColor = -1; 
        private SliderColorType colorType = SliderColorType.Red;

        /// <summary>
        /// Determines which RGB components SetTestColor keeps. The swatch handler sets it before
        /// reapplying the slider value.
        /// </summary>
        public SliderColorType ColorType
        {
            get { return colorType; }
            set
            {
                colorType = value;
                OnPropertyChanged("ColorType");
            }
        }

        /// <summary>
        /// 格线
        /// </summary>
        private int testgrid;

        /// <summary>
        /// Grid pattern index between 0 and 12, advanced by AddGrid and included in each request.
        /// </summary>
        public int Testgrid
        {
            get { return testgrid; }
            set
            {
                testgrid = value;
                OnPropertyChanged("Testgrid");
            }
        }

        /// <summary>
        /// 启动或者关闭
        /// </summary>
        private bool isOutTestEnabled;

        public bool IsOutTestEnabled
        {
            get { return isOutTestEnabled; }
            set
            {
                isOutTestEnabled = value;
                OnPropertyChanged("IsOutTestEnabled");
                // Each assignment requests output straight away, with enable 1 when on and 0 when
                // off. The request goes through SetOutputTest and its CanSendMessage gate.
                if (isOutTestEnabled)
                {
                    //直接设置
                    SetOutputTest(1);
                }
                else
                {
                    //设置输出为关
                    SetOutputTest(0);
                }
            }
        }

        #region 控制网口按钮是否显示
        /// <summary>
        /// 控制网口按钮是否显示
        /// </summary>
        private Visibility netBtnVisible = Visibility.Hidden;

        /// <summary>
        /// 控制网口按钮是否显示
        /// </summary>
        public Visibility NetBtnVisible
        {
            // Starts Hidden, which still reserves layout space, unlike Collapsed. It becomes
            // Visible only when Init is told to show the network button.
            get { return netBtnVisible; }
            set
            {
                netBtnVisible = value;
                OnPropertyChanged("NetBtnVisible");
            }
        }
        #endregion

        #region 控制加载显示效果
        /// <summary>
        /// 控制加载显示效果
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;

        /// <summary>
        /// 控制加载显示效果
        /// </summary>
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set
            {
                loadingVisibled = value;
                OnPropertyChanged("LoadingVisibled");
            }
        }
        #endregion
        #endregion


        #region 构造函数及内部函数
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int type, int id, bool isNetVisible)
        {
            //先注册事件
            AthenaIIService.OnSetOutputTestComplete += AthenaIIService_OnSetOutputTestComplete;
            //显示加载
            LoadingVisibled = Visibility.Visible;
            //是否显示网口按钮
            if (isNetVisible)
            {
                NetBtnVisible = Visibility.Visible;
            }
            //设置成员变量的值
            TestType = type;
            // Type and channel are stored before InitViewModel runs. Because InitViewModel only
            // hides the loading indicator, the indicator shown above is cleared within this call,
            // and no request has been sent yet.
            ChannelID = id;
            //绘制视图模块
            InitViewModel();
        }

        /// <summary>
        /// 绘制视图模块
        /// </summary>
        private void InitViewModel()
        {

            //隐藏加载
            LoadingVisibled = Visibility.Collapsed;
        }

        /// <summary>
        /// 解除绑定的操作
        /// </summary>
        public void Clear()
        {
            //解除事件
            AthenaIIService.OnSetOutputTestComplete -= AthenaIIService_OnSetOutputTestComplete;
            // The handler is removed before the off request goes out. That request still needs an
            // open CanSendMessage gate, and its completion no longer reaches this instance.
            if (IsOutTestEnabled)
            {
                //设置输出为关
                SetOutputTest(0);
            }
        }
        #endregion

        #region 控制界面样式
        public void AddGrid()
        {
            //切换格线
            Testgrid += 1;
            // The index cycles through 13 patterns: from 12 it steps to 13 and resets to 0. Each
            // step is sent with enable 1, regardless of IsOutTestEnabled.
            if (Testgrid > 12)
            {
                Testgrid = 0;
            }
            //发送设置
            SetOutputTest(1);
        }
        #endregion
        #region 控制颜色
        public void SetTestColor(int value)
        {
            //开始调色
            int goR = value;
            int goG = value;
            int goB = value;


            // Every component starts at the slider value, and the chosen family zeroes the rest.
            // For example, value 128 gives (0,128,0) for Lime, (128,0,128) for Magenta,
            // (0,128,128) for Cyan and (128,128,128) for White.
            switch (ColorType)
            {
                case SliderColorType.Black:
                    goR = 0;
                    goG = 0;
                    goB = 0;
                    break;
                case SliderColorType.Red:
                    goG = 0;
                    goB = 0;
                    break;
                case SliderColorType.Lime:
                    goR = 0;
                    goB = 0;
                    break;
                case SliderColorType.Blue:
                    goR = 0;
                    goG = 0;
                    break;
                case SliderColorType.Yellow:
                    goB = 0;
                    break;
                case SliderColorType.Magenta:
                    goG = 0;
                    break;
                case SliderColorType.Cyan:
                    goR = 0;
                    break;
                case SliderColorType.White:
                    break;
            }

            //颜色转换
            Testcolor = ColorHelper.ConvertFromRGB(goR, goG, goB);
        }
        #endregion
        #region 公共方法

        #region 控制指令发送
        /// <summary>
        /// 设置控制器输出
        /// </summary>
        public void SetOutputTest(int enable)
        {
            //是否可以发送
            if (CanSendMessage)
            {
                // The gate closes before sending, so further calls are ignored until completion.
                // The colour sent is remembered for comparison in the completion handler.
                CanSendMessage = false;
                //设置测试颜色
                CurrentSetTestColor = Testcolor;
                AthenaIIService.SetOutputTestInfo(enable, TestType, ChannelID, CurrentSetTestColor, Testgrid);
            }
        }

        /// <summary>
        /// True when no SetOutputTestInfo request is waiting for its completion event.
        /// </summary>
        public bool CanSendMessage = true;

        /// <summary>
        /// 设置输出信息完成
        /// </summary>
        /// <param name="isSuccess">成功:TRUE,失败:FALSE</param>
        /// <param name="port">当前窗口</param>
        /// <param name="errMsg">错误信息，若成功，该值为NULL</param>
        public void AthenaIIService_OnSetOutputTestComplete(bool isSuccess, int port, string errMsg)
        {
            //如果当前颜色和设置颜色不一致，进行下一次发送
            if (CurrentSetTestColor != Testcolor)
            {
                //设置测试颜色
                CurrentSetTestColor = Testcolor;
                // A colour change made while the request was pending is sent now with enable 1,
                // and the gate stays closed. For example, three slider moves during one request
                // send only the first and the last. The handler looks only at colour; isSuccess,
                // port and errMsg are not examined.
                AthenaIIService.SetOutputTestInfo(1, TestType, ChannelID, CurrentSetTestColor, Testgrid);
            }
            else
            {
                // The device already has the current colour, so the gate reopens.
                CanSendMessage = true;
            }
        }
        #endregion
        #endregion
    }
}
