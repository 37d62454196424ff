/*
 * View model for the camera node dialog. Init subscribes to AthenaIIService's add and edit
 * completion events and copies fields from the selected list item. AddNode, EditNode and
 * DeleteNode each build a new CameraInfo from the current properties and pass it to the service.
 * Results arrive later through the completion handlers, which queue work onto the UI dispatcher
 * and either close the dialog or show the error text. Clear must be called when the dialog closes
 * to remove the handlers.
 */
using System;
using EvdeVex.Common.LoggerManager;
using System.Reflection;
using System.Windows;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Models;
using EvdeVex.Core.Services;
using EvdeVex.Common.Utilitys;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_CameraNodeDetailDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string titleTxt = string.Empty;

        /// <summary>
        /// Default "new" is replaced in edit mode when the node is found in the tree. AddNode
        /// computes its own value, so this default reaches the service only through EditNode or
        /// DeleteNode when the lookup fails.
        /// </summary>
        private string namePY = "new";

        /// <summary>
        /// Init sets this to item.ParentID when editing, to item.ID when adding under an item, and
        /// to 0 when no item is given.
        /// </summary>
        private int parentID = -1;

        /// <summary>
        /// Init never sets the ID when adding, so AddNode sends 0 for a new node.
        /// </summary>
        private int id = 0;
        private string name = string.Empty;
        private AthenaII_CameraType type;
        private string ip = string.Empty;
        private string port = string.Empty;
        private string url = string.Empty;
        private bool isValid = false;
        private bool isRecord = false;
        private bool isAlarm = false;
        private bool isPtz = false;

        /// <summary>
        /// Init sets this to 1 for an edited camera node; otherwise it stays 0, matching the view's
        /// rule that index 0 means org.
        /// </summary>
        private int typeSelectedIndex = 0;

        /// <summary>
        /// Stays collapsed until the view's type selection handler chooses a camera type.
        /// </summary>
        private Visibility cameraVisible = Visibility.Collapsed;
        /// <summary>
        /// Set by Init; both completion handlers check it for null before using it.
        /// </summary>
        private ScreenPage_CameraNodeDetailDialog DialogView;
        private bool isEdit = false;

        public ScreenPage_CameraNodeDetailDialogViewModel()
        {

        }

        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        public string NamePY
        {
            get { return namePY; }
            set
            {
                namePY = value;
                OnPropertyChanged("NamePY");
            }
        }

        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        public int ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public AthenaII_CameraType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        public string IP
        {
            get { return ip; }
            set { ip = value; OnPropertyChanged("IP"); }
        }

        public string Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged("Port"); }
        }

        public string URL
        {
            get { return url; }
            set { url = value; OnPropertyChanged("URL"); }
        }

        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; OnPropertyChanged("IsValid"); }
        }

        public bool IsRecord
        {
            get { return isRecord; }
            set { isRecord = value; OnPropertyChanged("IsRecord"); }
        }

        public bool IsAlarm
        {
            get { return isAlarm; }
            set { isAlarm = value; OnPropertyChanged("IsAlarm"); }
        }

        public bool IsPtz
        {
            get { return isPtz; }
            set { isPtz = value; OnPropertyChanged("IsPtz"); }
        }

        public int TypeSelectedIndex
        {
            get { return typeSelectedIndex; }
            set
            {
                typeSelectedIndex = value;
                OnPropertyChanged("TypeSelectedIndex");
            }
        }

        public Visibility CameraVisible
        {
            get { return cameraVisible; }
            set { cameraVisible = value; OnPropertyChanged("CameraVisible"); }
        }

        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }

        /// <summary>
        /// Removes the two handlers Init added. Without this, a later completion event would still
        /// reach this view model and act on a dialog that is already closed.
        /// </summary>
        public void Clear()
        {
            AthenaIIService.OnAddCameraNodeComplete -= AthenaIIService_OnAddCameraNodeComplete;
            AthenaIIService.OnEditCameraNodeComplete -= AthenaIIService_OnEditCameraNodeComplete;
        }

        public void Init(ScreenPage_CameraNodeDetailDialog view, CameraListItem item, bool isEdit)
        {
            // Subscribed before any request can be sent, so a fast completion is not missed. Each
            // call to Init adds the handlers once more.
            AthenaIIService.OnAddCameraNodeComplete += AthenaIIService_OnAddCameraNodeComplete;
            AthenaIIService.OnEditCameraNodeComplete += AthenaIIService_OnEditCameraNodeComplete;
            IsEdit = isEdit;
            this.DialogView = view;
            // Three cases: editing copies the item; adding under an item makes that item the
            // parent; no item gives ParentID 0.
            if (item != null)
            {
                if (isEdit)
                {
                    ParentID = item.ParentID;
                    Type = item.Type;
                    Name = item.Name;
                    ID = item.ID;
                    // The list item carries no pinyin, so the node's stored one is looked up in
                    // the camera tree; EditNode sends it back.
                    foreach (CameraInfo root in AthenaIIData.CameraInfoList)
                    {
                        CameraInfo node = AthenaIIData.FindCurrentNode(root, item.ID);
                        if (node != null)
                        {
                            NamePY = node.Py;
                            break;
                        }
                    }
                    // IP, port, URL and the flags are copied only when the node is a camera; other
                    // node types keep the empty defaults.
                    if (Type == AthenaII_CameraType.cam)
                    {
                        TypeSelectedIndex = 1;
                        IP = item.IP;
                        Port = item.Port;
                        URL = item.URL;
                        IsValid = item.IsValid;
                        IsPtz = item.IsPtz;
                        IsRecord = item.IsRecord;
                        IsAlarm = item.IsAlarm;
                    }
                }
                else
                {
                    ParentID = item.ID;
                }
            }
            else
            {
                ParentID = 0;
            }
        }

        /// <summary>
        /// node.Py is derived from Name by NameHelper.GetStringSpellCode. Camera-only fields are
        /// filled only for the cam type.
        /// </summary>
        public void AddNode()
        {
            CameraInfo node = new CameraInfo();
            node.Type = Type;
            node.ParentID = ParentID;
            node.ID = ID;
            node.Name = Name;
            node.Py = NameHelper.GetStringSpellCode(node.Name);
            if (node.Type == AthenaII_CameraType.cam)
            {
                node.IP = IP;
                node.Port = Port;
                node.Url = URL;
                node.IsValid = IsValid;
                node.IsPtz = IsPtz;
            }
            // The result comes back through OnAddCameraNodeComplete, not as a return value.
            AthenaIIService.AddCameraNode(node);
        }

        public void EditNode()
        {
            CameraInfo node = new CameraInfo();
            node.Type = Type;
            node.ParentID = ParentID;
            node.ID = ID;
            node.Name = Name;
            // Reuses the NamePY loaded in Init instead of deriving it from Name as AddNode does.
            node.Py = NamePY;
            if (node.Type == AthenaII_CameraType.cam)
            {
                node.IP = IP;
                node.Port = Port;
                node.Url = URL;
                node.IsValid = IsValid;
                node.IsPtz = IsPtz;
            }
            AthenaIIService.EditCameraNode(node);
        }

        /// <summary>
        /// Builds the same CameraInfo as EditNode and sends it for deletion. This class handles no
        /// completion event for deletes.
        /// </summary>
        public void DeleteNode()
        {
            CameraInfo node = new CameraInfo();
            node.Type = Type;
            node.ParentID = ParentID;
            node.ID = ID;
            node.Name = Name;
            node.Py = NamePY;
            if (node.Type == AthenaII_CameraType.cam)
            {
                node.IP = IP;
                node.Port = Port;
                node.Url = URL;
                node.IsValid = IsValid;
                node.IsPtz = IsPtz;
            }
            AthenaIIService.DeleteCameraNode(node);
        }

        public void AthenaIIService_OnAddCameraNodeComplete(bool isSuccess, int screenID, string errMsg)
        {
            // The handler only queues its work on the UI dispatcher and returns, because the
            // dialog methods it calls operate on WPF windows.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (isSuccess)
                {
                    if (DialogView != null)
                    {
                        // Success closes the dialog with DialogResult true, which also runs Clear.
                        DialogView.SuccessCloseDialog();
                    }
                }
                else
                {
                    if (DialogView != null)
                    {
                        // Failure shows the service's error text and leaves the dialog open, so
                        // the user can retry.
                        DialogView.ShowMessageDialog(errMsg);
                    }
                }
            }), new object[0]);
        }

        /// <summary>
        /// Mirrors the add handler for edit results: success closes the dialog, failure shows
        /// errMsg.
        /// </summary>
        public void AthenaIIService_OnEditCameraNodeComplete(bool isSuccess, int screenID, string errMsg)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (isSuccess)
                {
                    if (DialogView != null)
                    {
                        DialogView.SuccessCloseDialog();
                    }
                }
                else
                {
                    if (DialogView != null)
                    {
                        DialogView.ShowMessageDialog(errMsg);
                    }
                }
            }), new object[0]);
        }
    }
}
