/*
 * Loads and saves the straight and overlay modes of one input card slot. Init keeps the view and
 * queries the cascade info for SlotID. The query handler copies the port and mode flags into
 * properties and asks the view to select that port, or shows the error and closes the view.
 * SetCascadeInfoRequest sends the current port and flags. Its completion closes the dialog on
 * success, or hides the loading indicator and shows the error. Clear detaches both service
 * handlers.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Utilitys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class AthenaPage_IOBoardSetModeDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region === 变量定义 ===
        private AthenaPage_IOBoardSetMode ViewDialog = null;

        /// <summary>
        /// Defaults give a 1x1 grid of 1920x1080, and only the property setters change them.
        /// </summary>
        private int horizontalNumber = 1;
        private int verticalNumber = 1;
        private double horizontalPixel = 1920;
        private double verticalPixel = 1080;
        
        private bool isStraightMode = false;
        private bool isOverlyMode = false;

        private bool maskBorderVisible = false;
        private Visibility loadingVisibled = Visibility.Collapsed;
        /// <summary>
        /// Plain public fields with no change notification. SlotID must be set before Init, because
        /// Init queries with it. PortID is overwritten by the query result.
        /// </summary>
        public int SlotID = -1;
        public int PortID = -1;
        #endregion

        #region === 构造函数 ===
        public AthenaPage_IOBoardSetModeDialogViewModel()
        {
            // Both events are shared by all subscribers, but only the query handler filters by
            // slot.
            AthenaIIService.OnSetInputCardCascadeComplete += new SetInputCardCascadeComplete(AthenaIIService_OnSetInputCardModeComplete);
            AthenaIIService.OnQueryInputCardCascadeInfoComplete += new QueryCascadeComplete(AthenaIIService_OnQueryInputCardCascadeInfoComplete);
        }
        #endregion

        #region === 属性定义 ===

        /// <summary>
        /// 级联横向个数
        /// </summary>
        public int HorizontalNumber
        {
            get { return horizontalNumber; }
            set
            {
                horizontalNumber = value;
                OnPropertyChanged("HorizontalNumber");
            }
        }
        /// <summary>
        /// 级联纵向个数
        /// </summary>
        public int VerticalNumber
        {
            get { return verticalNumber; }
            set
            {
                verticalNumber = value;
                OnPropertyChanged("VerticalNumber");
            }
        }
        /// <summary>
        /// 级联横向像素
        /// </summary>
        public double HorizontalPixel
        {
            get { return horizontalPixel; }
            set
            {
                horizontalPixel = value;
                OnPropertyChanged("HorizontalPixel");
            }
        }
        /// <summary>
        /// 级联纵向像素
        /// </summary>
        public double VerticalPixel
        {
            get { return verticalPixel; }
            set
            {
                verticalPixel = value;
                OnPropertyChanged("VerticalPixel");
            }
        }

        /// <summary>
        /// 是否直出输入
        /// </summary>
        public bool IsStraightMode
        {
            get { return isStraightMode; }
            set
            {
                isStraightMode = value;
                OnPropertyChanged("IsStraightMode");

                // Leaving straight mode shows the border mask and forces IsOverlyMode off.
                MaskBorderVisible = !isStraightMode;

                if (!isStraightMode)
                {
                    IsOverlyMode = false;
                }
            }
        }
        /// <summary>
        /// 是否使用混合叠加显示
        /// </summary>
        public bool IsOverlyMode
        {
            get { return isOverlyMode; }
            set
            {
                isOverlyMode = value;
                OnPropertyChanged("IsOverlyMode");
            }
        }


        public bool MaskBorderVisible
        {
            get { return maskBorderVisible; }
            set
            {
                maskBorderVisible = value;
                OnPropertyChanged("MaskBorderVisible");
            }
        }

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

        #region === 公开函数 ===
        /// <summary>
        /// Results that arrive before the view is passed in skip every view call, because the
        /// handlers check for null.
        /// </summary>
        public void Init(AthenaPage_IOBoardSetMode dialog)
        {
            ViewDialog = dialog;

            GetCascadeRequest();
        }

        /// <summary>
        /// Call when the dialog closes, so that the shared service stops calling into this
        /// instance.
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnSetInputCardCascadeComplete -= new SetInputCardCascadeComplete(AthenaIIService_OnSetInputCardModeComplete);
            AthenaIIService.OnQueryInputCardCascadeInfoComplete -= new QueryCascadeComplete(AthenaIIService_OnQueryInputCardCascadeInfoComplete);
        }
        #endregion

        #region === 内部函数 ===
        private void GetCascadeRequest()
        {
            LoadingVisibled = Visibility.Visible;

            AthenaIIService.GetInputCardCascadeInfo(SlotID);
        }

        /// <summary>
        /// Sends the currently bound values. Success closes the dialog, and failure hides the
        /// loading indicator.
        /// </summary>
        public void SetCascadeInfoRequest()
        {
            LoadingVisibled = Visibility.Visible;

            AthenaIIService.SetInputCardCascadeInfo(SlotID, PortID, IsStraightMode, IsOverlyMode);
        }
        #endregion

        #region === 返回消息 ===
        /// <summary>
        /// IsStraightMode is set before IsOverlyMode because its setter clears overlay when
        /// straight mode is off. In this order, a reply of isSwitch false with isCascade true keeps
        /// overlay true; in the reverse order, overlay would be cleared.
        /// </summary>
        private void AthenaIIService_OnQueryInputCardCascadeInfoComplete(bool isSuccess, int slot, string errMsg, int portID, bool isSwitch, bool isCascade)
        {
            if (SlotID == slot)
            {
                if (isSuccess)
                {
                    PortID = portID;
                    IsStraightMode = isSwitch;
                    IsOverlyMode = isCascade;

                    LoadingVisibled = Visibility.Collapsed;

                    // Collapses the indicator again on the UI thread, together with selecting the
                    // reported port in the view.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        if (ViewDialog != null)
                        {
                            ViewDialog.SelectedPort(portID);
                        }
                    }));
                }
                else
                {
                    // On a failed query, the view shows the error and then closes.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewDialog != null)
                        {
                            ViewDialog.ShowMessageDialog(errMsg);
                            ViewDialog.Close();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Does not check the slot, so any cascade-set completion raised while subscribed reaches
        /// this dialog. On failure the dialog stays open with the error shown, so the user can send
        /// again.
        /// </summary>
        private void AthenaIIService_OnSetInputCardModeComplete(bool isSuccess, int slot, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ViewDialog != null)
                    {
                        ViewDialog.CloseDialog();
                    }
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    if (ViewDialog != null)
                    {
                        ViewDialog.ShowMessageDialog(errMsg);
                    }
                }));
            }
        }
        #endregion
    }
}
