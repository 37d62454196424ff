/*
 * Holds the bindable header and background state of one panel tab, which Init fills from a
 * PanelListInfo. Init turns each image file name into a path under the Images folder of the
 * process's current directory. Each property setter raises a change notification that names its
 * property, so bound UI refreshes. The built-in defaults are resource paths that stay in place
 * until Init runs.
 */
using System;
using System.Windows;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls
{
    public class TabItemControlViewModel : BindableBase
    {
        //控件面板（TabItem）的信息
        public PanelListInfo Info;

        //控件面板ID
        private int panelID;
        //控件面板名
        private string panelName = "控件组1";
        //控件面板鼠标经过图片路径
        private string overPath = "/CentralConfigurationTool;component/Images/lightPanel2.png";
        //控件面板被选择图片路径
        private string selectedPath = "/CentralConfigurationTool;component/Images/lightPanel.png";
        //控件面板正常状态图片路径
        private string normalPath = "/CentralConfigurationTool;component/Images/lightPanel3.png";
        //控件面板背景图片路径
        private string contentPath = "/CentralConfigurationTool;component/Images/panellistback.png";
        //控件面板头部显示标志
        private Visibility headerVisile = Visibility.Visible;

        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="info"></param>
        public void Init(PanelListInfo info)
        {
            // The info object is kept as passed, so TabItemControl.GetPanelListInfo returns this
            // same object.
            Info = info;

            // Paths depend on the working directory at the time of the call. With directory C:\App
            // and NormalImagePath "a.png", the result is C:\App\Images\a.png.
            string currentPath = Environment.CurrentDirectory;

            PanelID = info.ID;
            // Setting the name also sets HeaderVisile from whether the name is empty. The
            // IsShowHeader check below runs afterwards, so it decides the final value within Init.
            PanelName = info.Name;
            NormalPath = string.Format(@"{0}\Images\{1}", currentPath, info.NormalImagePath);
            OverPath = string.Format(@"{0}\Images\{1}", currentPath, info.OverImagePath);
            SelectedPath = string.Format(@"{0}\Images\{1}", currentPath, info.SelectedImagePath);
            ContentPath = string.Format(@"{0}\Images\{1}", currentPath, info.ContentBackPath);

            if (info.IsShowHeader)
            {
                HeaderVisile = Visibility.Visible;
            }
            else
            {
                HeaderVisile = Visibility.Collapsed;
            }
        }

        //panelid
        public int PanelID
        {
            // Notification names are string literals, so renaming a property means updating its
            // string as well.
            set { panelID = value; OnPropertyChanged("PanelID"); }
            get { return panelID; }
        }

        //panelname
        public string PanelName
        {
            set
            {
                panelName = value;
                OnPropertyChanged("PanelName");

                // After Init, changing the name decides visibility on its own: a null or empty
                // name hides the header and any other name shows it, overriding IsShowHeader.
                if (string.IsNullOrEmpty(panelName))
                {
                    HeaderVisile = Visibility.Collapsed;
                }
                else
                {
                    HeaderVisile = Visibility.Visible;
                }
            }
            get { return panelName; }
        }


        //overpath
        public string OverPath
        {
            set { overPath = value; OnPropertyChanged("OverPath"); }
            get { return overPath; }
        }

        //selectedpath
        public string SelectedPath
        {
            set { selectedPath = value; OnPropertyChanged("SelectedPath"); }
            get { return selectedPath; }
        }

        //normalpath
        public string NormalPath
        {
            set { normalPath = value; OnPropertyChanged("NormalPath"); }
            get { return normalPath; }
        }

        //Content
        public string ContentPath
        {
            set { contentPath = value; OnPropertyChanged("ContentPath"); }
            get { return contentPath; }
        }

        //Header
        public Visibility HeaderVisile
        {
            set { headerVisile = value; OnPropertyChanged("HeaderVisile"); }
            get { return headerVisile; }
        }

    }
}
