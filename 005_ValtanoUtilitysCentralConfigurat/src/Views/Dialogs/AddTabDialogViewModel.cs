/*
 * Holds the editable fields of a panel group for AddTabDialog, and each property raises
 * OnPropertyChanged with its own name. The fields start as new-group defaults: the new-group title
 * and name, default image file names for the normal, hover and selected states and the content
 * background, and the header shown. Init either keeps those defaults for a new group or loads an
 * existing group's values. The dialog then reads the properties back on OK. Init never loads
 * IsShowHeader; the dialog sets it from the name just before saving.
 */
using System;
using EvdeVex.Common.MVVM;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Utilitys.CentralConfigurationTool.Views.Dialogs
{
    public class AddTabDialogViewModel : BindableBase
    {
        private string titleTxt = "新建分组";
        public string TitleTxt
        {
            get
            {
                return titleTxt;
            }
            set
            {
                titleTxt = value;
                this.OnPropertyChanged("TitleTxt");
            }
        }

        /// <summary>
        /// Stays -1 for a new group. Init sets it only when it loads an existing group, and no
        /// property exposes it.
        /// </summary>
        private int ID = -1;
        private string name = "新建分组";
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// This and the next three image defaults are bare file names rather than full paths. They
        /// are kept whenever Init sees an empty name.
        /// </summary>
        private string normalImagePath = "lightPanel.png";
        public string NormalImagePath
        {
            get { return normalImagePath; }
            set
            {
                normalImagePath = value;
                this.OnPropertyChanged("NormalImagePath");
            }
        }

        private string overImagePath = "lightPanelOver.png";
        public string OverImagePath
        {
            get { return overImagePath; }
            set
            {
                overImagePath = value;
                this.OnPropertyChanged("OverImagePath");
            }
        }

        private string selectedImagePath = "lightPanelSelected.png";
        public string SelectedImagePath
        {
            get { return selectedImagePath; }
            set
            {
                selectedImagePath = value;
                this.OnPropertyChanged("SelectedImagePath");
            }
        }

        private string contentPath = "panellistback.png";
        public string ContentPath
        {
            get { return contentPath; }
            set
            {
                contentPath = value;
                this.OnPropertyChanged("ContentPath");
            }
        }

        /// <summary>
        /// Init never overwrites this flag, so it starts true on every dialog.
        /// </summary>
        private bool isShowHeader = true;
        public bool IsShowHeader
        {
            get { return isShowHeader; }
            set
            {
                isShowHeader = value;
                this.OnPropertyChanged("IsShowHeader");
            }
        }

        /// <summary>
        /// info must not be null. A null or empty Name means a new group: the title and name get
        /// the new-group text and the image paths keep their defaults. Otherwise the ID, name and
        /// four image paths are copied from info.
        /// </summary>
        public void Init(PanelListInfo info)
        {
            if (String.IsNullOrEmpty(info.Name))
            {
                TitleTxt = "新建分组";
                Name = "新建分组";
            }
            else
            {
                ID = info.ID;
                Name = info.Name;
                NormalImagePath = info.NormalImagePath;
                OverImagePath = info.OverImagePath;
                SelectedImagePath = info.SelectedImagePath;
                // PanelListInfo names this field ContentBackPath, and the dialog writes
                // ContentPath back to that same field on OK.
                ContentPath = info.ContentBackPath;
            }
        }


    }
}
