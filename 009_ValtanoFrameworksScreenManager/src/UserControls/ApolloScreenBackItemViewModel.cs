/*
 * Holds the bindable state of one output tile. Every setter stores its value and raises
 * PropertyChanged with the property name, even when the value is unchanged. The LogicalID setter
 * drives most of the other properties: it derives ChannelID and ChannelName, shows or hides the
 * signal border, and drops the image when no signal is assigned. Init loads the initial state from
 * an ApolloOutputInfo; after that the tile control changes the properties one at a time.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using EvdeVex.Common.Models;
using EvdeVex.Common.MVVM;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    public class ApolloScreenBackItemViewModel : BindableBase
    {
        private string numText = string.Empty;
        public string NumText
        {
            get
            {
                return numText;
            }
            set
            {
                numText = value;
                OnPropertyChanged("NumText");
            }
        }

        private string pixText = string.Empty;

        public string PixText
        {
            get
            {
                return pixText;
            }
            set
            {
                pixText = value;
                OnPropertyChanged("PixText");
            }
        }


        private string channelID = string.Empty;

        public string ChannelID
        {
            get
            {
                return channelID;
            }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");
            }
        }

        private string channelName = string.Empty;

        public string ChannelName
        {
            get
            {
                return channelName;
            }
            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }

        /// <summary>
        /// Starts hidden until LogicalID is set to a non-negative value.
        /// </summary>
        private Visibility signalBorderVisible = Visibility.Collapsed;

        public Visibility SignalBorderVisible
        {
            get
            {
                return signalBorderVisible;
            }
            set
            {
                signalBorderVisible = value;
                OnPropertyChanged("SignalBorderVisible");
            }
        }

        private Visibility twoSplitVisible = Visibility.Collapsed;

        public Visibility TwoSplitVisible
        {
            get
            {
                return twoSplitVisible;
            }
            set
            {
                twoSplitVisible = value;
                OnPropertyChanged("TwoSplitVisible");
            }
        }

        /// <summary>
        /// Has no initializer, so it holds the default Visibility value, Visible, until
        /// UpdateSplitCount sets it. The same holds for fourSplitVisible.
        /// </summary>
        private Visibility threeSplitVisible;

        public Visibility ThreeSplitVisible
        {
            get
            {
                return threeSplitVisible;
            }
            set
            {
                threeSplitVisible = value;
                OnPropertyChanged("ThreeSplitVisible");
            }
        }
        private Visibility fourSplitVisible;

        public Visibility FourSplitVisible
        {
            get
            {
                return fourSplitVisible;
            }
            set
            {
                fourSplitVisible = value;
                OnPropertyChanged("FourSplitVisible");
            }
        }

        /// <summary>
        /// A colour string bound in XAML. "Transparent" means no drop highlight.
        /// </summary>
        private string dropEnterBorderBackColor = "Transparent";
        public string DropEnterBorderBackColor
        {
            get
            {
                return dropEnterBorderBackColor;
            }
            set
            {
                dropEnterBorderBackColor = value;
                OnPropertyChanged("DropEnterBorderBackColor");
            }
        }

        /// <summary>
        /// The output's index on the wall, set in Init. It raises no change notification, so later
        /// changes are not pushed to bindings.
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// -1 means no signal is assigned to the output.
        /// </summary>
        private int logicalID = -1;
        public int LogicalID
        {
            get
            {
                return logicalID;
            }
            set
            {
                logicalID = value;
                // Shown one-based: logical ID 0 displays "ID:1", and -1 displays "ID:0".
                ChannelID = string.Format("ID:{0}", logicalID + 1);

                // When no signal matches, ChannelName keeps its previous text rather than being
                // cleared.
                if (AthenaIIData.SignalInfoList.ContainsKey(logicalID))
                {
                    SignalInfo signal = AthenaIIData.SignalInfoList[logicalID];
                    // The prefix comes from the application's resources; WPF's FindResource throws
                    // when the key is missing.
                    ChannelName = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Dialog_Name").ToString(), signal.Name);
                }
                if (logicalID >= 0)
                {

                    SignalBorderVisible = Visibility.Visible;
                }
                else
                {
                    SignalBorderVisible = Visibility.Collapsed;
                    // Clearing the image keeps a released output from showing its last frame.
                    ImageData = null;
                }
            }
        }

        private WriteableBitmap imageData;
        public WriteableBitmap ImageData
        {
            get
            {
                return imageData;
            }
            set
            {
                imageData = value;
                OnPropertyChanged("ImageData");
            }
        }

        /// <summary>
        /// ID is set before LogicalID, so the whole record is filled before the tile is bound. With
        /// an empty name the text is the one-based output number; for example, ID 3 shows "4".
        /// PixText uses the same "HxV" format as UpdatePix.
        /// </summary>
        public void Init(ApolloOutputInfo info)
        {
            ID = info.ID;
            LogicalID = info.LogicalID;
            if (string.IsNullOrEmpty(info.Name))
            {
                NumText = (info.ID + 1).ToString();
            }
            else
            {
                NumText = info.Name;
            }
            PixText = string.Format("{0}x{1}", info.HorizontalPixel, info.VerticalPixel);
        }
    }
}
