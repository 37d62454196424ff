/*
 * Shows and edits the properties of one scene. Init copies the scene's fields into bindable
 * properties and asks AthenaIIService for fuller details, and RenameScene sends the edited Name.
 * Replies arrive through two static service events; they are filtered by scene ID and applied on
 * the UI thread. Both subscriptions are made in the constructor and are removed only by Clear.
 */
using System;
using System.Reflection;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using EvdeVex.Common.Models;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Common.DefineKeys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class ScreenPage_PropertySceneDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The scene passed to Init; both reply handlers compare incoming IDs with its ID, and the
        /// detail reply reads fresh values from it.
        /// </summary>
        public SceneInfo sceneInfo;
        public ScreenPage_PropertySceneDialogViewModel()
        {
            AthenaIIService.OnQuerySceneDetailInfoComplate += AthenaIIService_OnQuerySceneDetailInfoComplate;
            AthenaIIService.OnRenameSceneInfoComplate += AthenaIIService_OnRenameSceneInfoComplate;
        }
        private string titleTxt = string.Empty;
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; this.OnPropertyChanged("Name"); }
        }

        private int sceneID = -1;
        public int SceneID
        {
            get { return sceneID; }
            set { sceneID = value; this.OnPropertyChanged("SceneID"); }
        }
        private bool isColor;
        public bool IsColor
        {
            get { return isColor; }
            set { isColor = value; this.OnPropertyChanged("IsColor"); }
        }
        private bool isOSD = false;
        public bool IsOSD
        {
            get { return isOSD; }
            set { isOSD = value; this.OnPropertyChanged("IsOSD"); }
        }
        private bool isInput = false;
        public bool IsInput
        {
            get { return isInput; }
            set { isInput = value; this.OnPropertyChanged("IsInput"); }
        }
        /// <summary>
        /// Set by Init; the rename reply calls SaveSuccess on it.
        /// </summary>
        private ScreenPage_PropertySceneDialog DialogView;
        public void Clear()
        {
            AthenaIIService.OnQuerySceneDetailInfoComplate -= AthenaIIService_OnQuerySceneDetailInfoComplate;
            AthenaIIService.OnRenameSceneInfoComplate -= AthenaIIService_OnRenameSceneInfoComplate;
        }
        /// <summary>
        /// A null scene leaves the fields at defaults and sends no query; the completion handlers
        /// then ignore every reply.
        /// </summary>
        public void Init(ScreenPage_PropertySceneDialog view, SceneInfo scene)
        {
            DialogView = view;
            sceneInfo = scene;
            if (sceneInfo != null)
            {
                // The displayed number is the ID plus one, so scene ID 0 appears as 1.
                TitleTxt = string.Format("{0} {1} {2}",
                    Application.Current.FindResource("ScreenManager_Dialog_Scene").ToString(), 
                    sceneInfo.ID + 1, 
                    Application.Current.FindResource("ScreenManager_ScreenPage_Property").ToString());
                Name = sceneInfo.Name;
                SceneID = sceneInfo.ID;
                IsColor = sceneInfo.IsColor;
                IsOSD = sceneInfo.IsOSD;
                IsInput = sceneInfo.IsInput;
                // Which query is sent depends on the service's current application type; for any
                // other type no details are requested and the fields keep the values copied above.
                if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
                {
                    AthenaIIService.QuerySceneDetailInfo(scene);
                }
                else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
                {
                    AthenaIIService.QueryApolloSceneDetailInfo(sceneInfo);
                }
            }
        }
        /// <summary>
        /// Uses the same application-type switch as Init and sends Name as the new name. It relies
        /// on Init having set sceneInfo, and the result arrives later through the rename reply
        /// handler.
        /// </summary>
        public void RenameScene()
        {
            if (AthenaIIService.CurrentApplicationType == ApplicationType.AthenaIIApp)
            {
                AthenaIIService.EditSceneInfo(sceneInfo, EvdeVex.Common.Models.EditDeviceType.Rename, Name);
            }
            else if (AthenaIIService.CurrentApplicationType == ApplicationType.ApolloApp)
            {
                AthenaIIService.EditApolloSceneInfo(sceneInfo, EvdeVex.Common.Models.EditDeviceType.Rename, Name);
            }
        }

        /// <summary>
        /// Applies only a successful reply for this dialog's scene, refreshing the fields on the UI
        /// thread from sceneInfo itself, not from the event arguments. A failed reply leaves the
        /// fields unchanged.
        /// </summary>
        private void AthenaIIService_OnQuerySceneDetailInfoComplate(bool isSuccess, int sceneID, string errMsg)
        {
            if (sceneInfo != null && sceneID == sceneInfo.ID)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Name = sceneInfo.Name;
                        IsColor = sceneInfo.IsColor;
                        IsOSD = sceneInfo.IsOSD;
                        IsInput = sceneInfo.IsInput;
                    }));
                }
            }
        }

        /// <summary>
        /// The renamed scene comes back as an object. Anything that is not a SceneInfo with this
        /// dialog's scene ID is ignored, and a failed rename gives no feedback here, so the dialog
        /// stays open.
        /// </summary>
        private void AthenaIIService_OnRenameSceneInfoComplate(bool isSuccess, object obj, string errMsg)
        {
            SceneInfo scene = obj as SceneInfo;
            if (scene != null)
            {
                if (sceneInfo != null && sceneInfo.ID == scene.ID)
                {
                    if (isSuccess)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            DialogView.SaveSuccess();
                        }));
                    }
                }
            }
        }
    }
}
