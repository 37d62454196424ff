/*
 * Backs the dialog that saves a scene for one screen, either as a new scene or by overwriting an
 * existing one. Init sets the title and keeps the image bytes and the optional scene to overwrite.
 * SaveScene builds a SceneInfo and sends it through the save call that matches
 * AthenaIIService.CurrentApplicationType. The completion handler, subscribed in the constructor
 * and removed by Clear, passes the saved SceneInfo to the view when a save for this screen
 * succeeds.
 */
using System;
using System.Windows;

using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Utilitys;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using System.Reflection;

using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    /// <summary>
    /// 保存场景对话框视图模型类
    /// </summary>
    public class ScreenPage_SaveSceneDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 对话框标题
        /// </summary>
        private string titleTxt = string.Empty;
        /// <summary>
        /// 获取或设置对话框标题
        /// </summary>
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
        /// 场景名称
        /// </summary>
        private string name = "new";
        /// <summary>
        /// 获取或设置场景名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 覆盖场景名称
        /// </summary>
        private string oldName = "";
        /// <summary>
        /// 获取或设置覆盖场景名称
        /// </summary>
        public string OldName
        {
            get { return oldName; }
            set
            {
                oldName = value;
                OnPropertyChanged("OldName");
            }
        }

        /// <summary>
        /// 判断场景是否保存图像
        /// </summary>
        private bool isColor = true;
        /// <summary>
        /// 获取或设置场景是否保存图像
        /// </summary>
        public bool IsColor
        {
            get { return isColor; }
            set
            {
                isColor = value;
                OnPropertyChanged("IsColor");
            }
        }

        /// <summary>
        /// 判断场景是否保存OSD
        /// </summary>
        private bool isOSD = false;
        /// <summary>
        /// 获取或设置场景是否保存OSD
        /// </summary>
        public bool IsOSD
        {
            get { return isOSD; }
            set
            {
                isOSD = value;
                OnPropertyChanged("IsOSD");
            }
        }

        /// <summary>
        /// 判断场景是否保存输入信号
        /// </summary>
        private bool isInput = true;
        /// <summary>
        /// 获取或设置场景是否保存输入信号
        /// </summary>
        public bool IsInput
        {
            get { return isInput; }
            set
            {
                isInput = value;
                OnPropertyChanged("IsInput");
            }
        }

        /// <summary>
        /// 高级保存器件显示状态
        /// </summary>
        private Visibility advanVisible = Visibility.Collapsed;
        /// <summary>
        /// 获取或设置高级保存器件显示状态
        /// </summary>
        public Visibility AdvanVisible
        {
            get { return advanVisible; }
            set
            {
                advanVisible = value;
                OnPropertyChanged("AdvanVisible");
            }
        }

        /// <summary>
        /// 被覆盖场景
        /// </summary>
        private SceneListItem OldScene;

        public byte[] ImageDatas;

        /// <summary>
        /// 场景保存对话框视图
        /// </summary>
        private Views.Dialogs.ScreenPage_SaveSceneDialog DialogView;
    
        /// <summary>
        /// 屏幕唯一标识
        /// </summary>
        private int ScreenID = -1;

        /// <summary>
        /// Initializes a new instance of the ScreenPage_SaveSceneDialogViewModel class.
        /// </summary>
        public ScreenPage_SaveSceneDialogViewModel()
        {
            // This is a static event, so Clear must remove the handler or it keeps receiving save
            // results.
            AthenaIIService.OnSaveSceneInfoComplate += new OperateComplate(AthenaIIService_OnSaveSceneInfoComplete);
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnSaveSceneInfoComplate -= new OperateComplate(AthenaIIService_OnSaveSceneInfoComplete);
        }

        /// <summary>
        /// 显示用户界面
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="screenID">屏幕唯一标识</param>
        public void Init(ScreenPage_SaveSceneDialog view, int screenID,  byte[] imageDatas, SceneListItem item = null)
        {
            ScreenID = screenID;

            this.DialogView = view as ScreenPage_SaveSceneDialog;

            // IDs of 1000 and above get the plain create-scene title with no screen number. Below
            // 1000 the number is shown 1-based, so ScreenID 3 gives the Screen resource, 4, a
            // space and the create-scene resource.
            if (screenID >= 1000)
            {
                TitleTxt = System.Windows.Application.Current.FindResource("ScreenManager_ScreenPage_CreateScene").ToString();
            }
            else
            {
                TitleTxt = String.Format("{0}{1} {2}", System.Windows.Application.Current.FindResource("ScreenManager_Dialog_Screen").ToString(), (int)ScreenID + 1, System.Windows.Application.Current.FindResource("ScreenManager_ScreenPage_CreateScene").ToString());
            }

            ImageDatas = imageDatas;

            // A passed item is remembered as the scene that SaveScene(true) overwrites; OldName
            // only shows its name.
            if (item != null)
            {
                this.OldScene = item;
                this.OldName = item.Name;
            }
        }

        /// <summary>
        /// 保存场景信息
        /// </summary>
        /// <param name="iscover">是否是覆盖场景</param>
        public void SaveScene(bool iscover = false)
        {
            SceneInfo sscene = new SceneInfo();

            // A new scene gets ID -1 and group "Group", and takes its name and image and OSD flags
            // from the dialog.
            if (!iscover)
            {
                sscene.ID = -1;
                sscene.ScreenID = ScreenID;
                sscene.Name = this.Name;
                sscene.GroupName = "Group";
                sscene.IsColor = IsColor;
                sscene.IsOSD = IsOSD;
            }
            else
            {
                // When overwriting, ID, name, group and both flags come from the cached scene in
                // AthenaIIData.SceneIDSceneInfoMapping, which must hold OldScene.ID, and only
                // ScreenID is taken from the current screen. With no OldScene, those fields stay
                // as SceneInfo's constructor sets them.
                if (OldScene != null)
                {
                    SceneInfo sourceScene = AthenaIIData.SceneIDSceneInfoMapping[OldScene.ID];

                    sscene.ID = sourceScene.ID;
                    sscene.ScreenID = ScreenID;
                    sscene.Name = sourceScene.Name;
                    sscene.GroupName = sourceScene.GroupName;
                    sscene.IsColor = sourceScene.IsColor;
                    sscene.IsOSD = sourceScene.IsOSD;                   
                }            
            }

            // In both modes IsInput and the image bytes come from the dialog.
            sscene.IsInput = IsInput;
            sscene.ImageData = ImageDatas;
            // Any other application type sends nothing, so no completion arrives.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                AthenaIIService.SaveSceneInfo(sscene);
            }
            else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                AthenaIIService.SaveApolloSceneInfo(sscene, false);
            }
        }

        /// <summary>
        /// 保存场景返回
        /// </summary>
        /// <param name="isSuccess">成功状态</param>
        /// <param name="param">场景对象</param>
        private void AthenaIIService_OnSaveSceneInfoComplete(bool isSuccess, object param, string errMsg)
        {
            SceneInfo scene = param as SceneInfo;
            // Ignores replies whose param is not a SceneInfo or that belong to another screen.
            if (scene == null || ScreenID != scene.ScreenID) 
                return;

            // Only success is handled; on failure errMsg is not shown and the view is left
            // unchanged.
            if (isSuccess)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            if (DialogView != null)
                            {
                                // The returned scene is stored on the view before SaveSuccess
                                // runs.
                                DialogView.sceneInfo = scene;
                                DialogView.SaveSuccess();
                            }
                        }));
            }
        }
    }
}
