/*
 * Supplies the bindable header text, header visibility and image paths for one panel tab. Init
 * copies the panel's ID and name, turns each image file name into a full path under an Images
 * folder in the process's current directory, and finally sets header visibility from IsShowHeader.
 * The PanelName setter also switches header visibility, so the order of assignments decides which
 * rule wins.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common.MVVM;
using System.Windows;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls
{
    public class TabItemViewControlViewModel : BindableBase
    {
        #region Fields

        /// <summary>
        /// These values hold only until Init replaces them; the image defaults are pack-style paths
        /// into an assembly's Images folder, while Init switches to file-system paths.
        /// </summary>
        private string panelName = "控件组1";
        private string overPath = @"/CentralConfigurationTool;component/Images/lightPanel2.png";
        private string selectedPath = @"/CentralConfigurationTool;component/Images/lightPanel.png";
        private string normalPath = @"/CentralConfigurationTool;component/Images/lightPanel3.png";
        private string contentPath = @"/CentralConfigurationTool;component/Images/panellistback.png";
        private int panelID;
        /// <summary>
        /// Defaults to Visible, the zero value of Visibility.
        /// </summary>
        private Visibility headerVisile;
        /// <summary>
        /// Keeps a reference to the info passed to Init; it stays null until Init runs.
        /// </summary>
        public PanelListInfo Info;

        #endregion

        #region Ctor

        public TabItemViewControlViewModel()
        { }

        #endregion

        #region Method

        public void Init(PanelListInfo info)
        {
            this.Info = info;
            // Uses the process's current directory, not the executable's folder. Example:
            // directory D:\Tool and NormalImagePath a.png give D:\Tool\Images\a.png; a null file
            // name gives the bare Images folder path.
            string runingPath = System.Environment.CurrentDirectory;
            this.PanelID = info.ID;
            this.PanelName = info.Name;
            this.NormalPath = string.Format(@"{0}\Images\{1}", runingPath, info.NormalImagePath);
            this.OverPath = string.Format(@"{0}\Images\{1}", runingPath, info.OverImagePath);
            this.SelectedPath = string.Format(@"{0}\Images\{1}", runingPath, info.SelectedImagePath);
            this.ContentPath = string.Format(@"{0}\Images\{1}", runingPath, info.ContentBackPath);

            // Runs after PanelName is set, so IsShowHeader overrides the setter's rule: an empty
            // name with IsShowHeader true still shows the header.
            if (info.IsShowHeader)
            {
                this.HeaderVisile = Visibility.Visible;
            }
            else
            {
                this.HeaderVisile = Visibility.Collapsed;
            }
        }

        #endregion

        #region Property

        public int PanelID
        {
            get
            {
                return this.panelID;
            }
            set
            {
                this.panelID = value;

                this.OnPropertyChanged("PanelID");
            }
        }

        public string PanelName
        {
            get
            {
                return this.panelName;
            }
            set
            {
                this.panelName = value;

                this.OnPropertyChanged("PanelName");

                // Any later PanelName change recomputes visibility from emptiness alone, replacing
                // the choice Init made from IsShowHeader.
                if (string.IsNullOrEmpty(this.panelName))
                {
                    this.HeaderVisile = Visibility.Collapsed;
                }
                else
                {
                    this.HeaderVisile = Visibility.Visible;
                }
            }
        }

        public string OverPath
        {
            get
            {
                return this.overPath;
            }
            set
            {
                this.overPath = value;

                this.OnPropertyChanged("OverPath");
            }
        }

        public string SelectedPath
        {
            get
            {
                return this.selectedPath;
            }
            set
            {
                this.selectedPath = value;

                this.OnPropertyChanged("SelectedPath");
            }
        }

        public string NormalPath
        {
            get
            {
                return this.normalPath;
            }
            set
            {
                this.normalPath = value;

                this.OnPropertyChanged("NormalPath");
            }
        }

        public string ContentPath
        {
            get
            {
                return this.contentPath;
            }
            set
            {
                this.contentPath = value;

                this.OnPropertyChanged("ContentPath");
            }
        }

        public Visibility HeaderVisile
        {
            get
            {
                return this.headerVisile;
            }
            set
            {
                this.headerVisile = value;

                this.OnPropertyChanged("HeaderVisile");
            }
        }

        #endregion

    }
}
