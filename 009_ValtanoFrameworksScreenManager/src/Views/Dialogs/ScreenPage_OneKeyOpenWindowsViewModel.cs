/*
 * Holds the data for a dialog that opens a batch of windows on one screen, exposed through
 * property-change notifications for binding. Init copies a ScreenInfo's ID, grid counts and
 * per-cell pixel size into bindable properties, and fills SourceList from the signal table.
 * OnekeyOpenWindows then passes each window description to the service while a loading indicator
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_OneKeyOpenWindowsViewModel: BindableBase
    {
        /// <summary>
        /// Shared by every instance; the declaring type of the static initializer names this class
        /// in log output.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ScreenPage_OneKeyOpenWindowsViewModel()
        {
        }

        private string name = "new";
        public string Name
        {
            get { return name; }
            set { name = value; base.OnPropertyChanged("Name"); }
        }

        private int screenID;
        public int ScreenID
        {
            get { return screenID; }
            set { screenID = value; OnPropertyChanged("ScreenID"); }
        }

        private int horizontalNumber;

        public int HorizontalNumber
        {
            get { return horizontalNumber; }
            set { horizontalNumber = value; OnPropertyChanged("HorizontalNumber"); }
        }

        private int verticalNumber;

        public int VerticalNumber
        {
            get { return verticalNumber; }
            set { verticalNumber = value; OnPropertyChanged("VerticalNumber"); }
        }


        private double horizontalPix;

        public double HorizontalPix
        {
            get { return horizontalPix; }
            set { horizontalPix = value; OnPropertyChanged("HorizontalPix"); }
        }

        private double verticalPix;

        public double VerticalPix
        {
            get { return verticalPix; }
            set { verticalPix = value; OnPropertyChanged("VerticalPix"); }
        }


        /// <summary>
        /// Filled by Init with one-based signal numbers; Init appends without clearing, so a second
        /// call on the same instance adds the numbers again.
        /// </summary>
        private ObservableCollection<int> sourceList = new ObservableCollection<int>();
        public ObservableCollection<int> SourceList
        {
            get { return sourceList; }
            set { sourceList = value; OnPropertyChanged("SourceList"); }
        }

        /// <summary>
        /// Starts collapsed; OnekeyOpenWindows makes it visible only while its loop runs.
        /// </summary>
        private Visibility loadingVisibled = Visibility.Collapsed;

        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; OnPropertyChanged("LoadingVisibled"); }
        }

        public void Clear()
        {
            
        }

        public void Init(ScreenInfo screenInfo)
        {
            try
            {
                ScreenID = screenInfo.ID;
                // With VModeEnable the virtual grid counts replace the physical ones, and
                // whichever counts are chosen also feed the pixel division below.
                if (screenInfo.VModeEnable)
                {
                    HorizontalNumber = screenInfo.HorizontalVNumber;
                    VerticalNumber = screenInfo.VerticalVNumber;
                }
                else
                {
                    HorizontalNumber = screenInfo.HorizontalNumber;
                    VerticalNumber = screenInfo.VerticalNumber;
                }

                // With VPixEnable each cell size is the virtual extent split evenly over the
                // chosen count, e.g. a virtual width of 3840 over 2 columns gives 1920 per column;
                // otherwise the fixed per-screen pixel values are used.
                if (screenInfo.VPixEnable)
                {
                    HorizontalPix = screenInfo.VirtualWidth / HorizontalNumber;
                    VerticalPix = screenInfo.VirtualHeight / VerticalNumber;
                }
                else
                {
                    HorizontalPix = screenInfo.HorizontalPixel;
                    VerticalPix = screenInfo.VerticalPixel;
                }

                // Signal keys are shown one-based, so key 0 appears as 1.
                foreach (int  id in AthenaIIData.SignalInfoList.Keys)
                {
                    SourceList.Add(id + 1);
                }
            }
            catch (Exception err)
            {
                // Any exception is only logged, and the steps after the failing one are skipped,
                // so later properties and SourceList may be left unset or partly filled.
                logger.Error(err.Message, err);
            }

        }

        public void OnekeyOpenWindows(List<ScreenWinInfo> list)
        {
            // Windows are opened one after another in list order on the calling thread, with the
            // indicator visible for the whole loop.
            LoadingVisibled = Visibility.Visible;
            foreach (ScreenWinInfo screenWinInfo in list)
            {
                AthenaIIService.OpenScreenWindow(screenWinInfo);
            }
            LoadingVisibled = Visibility.Collapsed;
        }
    }
}
