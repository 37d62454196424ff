/*
 * Holds every editable setting of one panel widget as bindable properties: size, position, colors,
 * images for each look, connection target, up to five command strings, slider range and value, and
 * matrix input and output port lists. Each setter stores the new value and then raises
 * OnPropertyChanged with a name string, so WPF bindings refresh. No setter compares old and new
 * values, checks a range, or updates any other property, so related values such as position and
 * margin or slider value and range must be kept consistent by the caller. The field initializers
 * give a new widget a 100 by 40 box, font size 15, and a slider at 50 in a 0–100 range.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls.CentralWidget
{
    public class WidgetViewModel : BindableBase
    {
        #region Fields

        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts at -1, which nothing in this class replaces; a caller must assign the owning
        /// panel's ID.
        /// </summary>
        private int panelID = -1;
        private string name = string.Empty;
        /// <summary>
        /// Starts at -1, like panelID, until a caller assigns the widget's own ID.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Holds the enum's zero value until a caller sets the real type.
        /// </summary>
        private CentralWidgetType widgetType;
        /// <summary>
        /// Default box is 100 wide and 40 high; the setters accept any int, including zero or
        /// negative sizes.
        /// </summary>
        private int widthSize = 100;
        private int heightSize = 40;
        private int positionX;
        private int positionY;
        /// <summary>
        /// Default font size 15; FontSize accepts any int.
        /// </summary>
        private int fontSize = 15;
        /// <summary>
        /// Colors are stored as #AARRGGBB strings, a form WPF brush conversion reads; the leading
        /// FF makes both defaults fully opaque.
        /// </summary>
        private string foreColor = "#FFDA2509";
        private string backColor = "#FF000000";
        /// <summary>
        /// Kept as a string; WPF's CornerRadius conversion reads either one number for all corners
        /// or four comma-separated numbers.
        /// </summary>
        private string cornerRadius = "5";
        /// <summary>
        /// Zero until set; nothing here looks the ID up.
        /// </summary>
        private int styleID;
        /// <summary>
        /// Slider range defaults to 0–100; the setters never check that MinValue stays below
        /// MaxValue.
        /// </summary>
        private int minValue;
        private int maxValue = 100;

        /// <summary>
        /// Configured images for the normal, hover and pressed looks, each empty by default.
        /// </summary>
        private string backImage = string.Empty;
        private string overImage = string.Empty;
        private string clickImage = string.Empty;
        /// <summary>
        /// The current* image fields are separate from the configured ones above, and no setter
        /// here copies one into the other.
        /// </summary>
        private string currentStateImage = string.Empty;
        private string currentBackImage = string.Empty;
        private string currentOverImage = string.Empty;
        private string currentClickImage = string.Empty;
        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        private CentralStateEventType eventType;
        /// <summary>
        /// Set explicitly because CentralImageStateType starts at 1, so the field's zero default
        /// would match no named member.
        /// </summary>
        private CentralImageStateType stateType = CentralImageStateType.OneState;
        private CentralClickEventType clickType;
        /// <summary>
        /// Defaults to Inner, value 0.
        /// </summary>
        private CentralConnectionType connectionType;
        /// <summary>
        /// Host, port and slot are all kept as strings; nothing here parses or checks them.
        /// </summary>
        private string host = string.Empty;
        private string port = string.Empty;
        private string slot = string.Empty;
        /// <summary>
        /// Plain int defaulting to 0, with no range check in its setter.
        /// </summary>
        private int commandType;
        /// <summary>
        /// Up to five command strings, each empty by default; none is required by this class.
        /// </summary>
        private string command = string.Empty;
        private string command2 = string.Empty;
        private string command3 = string.Empty;
        private string command4 = string.Empty;
        private string command5 = string.Empty;
        /// <summary>
        /// Defaults to Visibility.Visible, the zero value of the Visibility enum.
        /// </summary>
        private Visibility nameVisible;
        /// <summary>
        /// Margin string in left,top,right,bottom order; it is stored apart from PositionX and
        /// PositionY, and no setter updates one from the other.
        /// </summary>
        private string positionMargin = "0,0,0,0";

        /// <summary>
        /// Background image used for the matrix look, empty by default.
        /// </summary>
        private string matrixBackImage = string.Empty;
        /// <summary>
        /// The horizontal slider's visibility defaults to Visible (zero) while the vertical one
        /// starts Collapsed, so by default only the horizontal slider is shown where these are
        /// bound.
        /// </summary>
        private Visibility sliderHorVisible;
        private Visibility sliderVerVisible = Visibility.Collapsed;
        /// <summary>
        /// Thickness string with a right margin of -10; a negative margin lets an element extend
        /// past its layout slot on that side.
        /// </summary>
        private string sliderDecrementMargin = "0,0,-10,0";
        /// <summary>
        /// Starts at 50, the midpoint of the default 0–100 range; nothing clamps it when the value
        /// or the range changes.
        /// </summary>
        private int currentValue = 50;


        /// <summary>
        /// Both port lists start as empty, non-null collections, so items can be added at once and
        /// bound lists update through CollectionChanged without a property change.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem> inputList = new System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem>();

        private System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem> outputList = new System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem>();

        #endregion

        #region Ctor

        public WidgetViewModel()
        {

        }

        #endregion

        #region Property

        /// <summary>
        /// Every property below follows one pattern: store the value in its field, then raise
        /// OnPropertyChanged with a name that bindings use to find what to refresh.
        /// </summary>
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

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;

                this.OnPropertyChanged("Name");
            }
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;

                this.OnPropertyChanged("ID");
            }
        }

        public CentralWidgetType WidgetType
        {
            get
            {
                return this.widgetType;
            }
            set
            {
                this.widgetType = value;

                this.OnPropertyChanged("widgetType");
            }
        }

        /// <summary>
        /// Any int is stored as is; range checks, if any, happen where the value is entered.
        /// </summary>
        public int WidthSize
        {
            get
            {
                return this.widthSize;
            }
            set
            {
                this.widthSize = value;

                this.OnPropertyChanged("WidthSize");
            }
        }

        public int HeightSize
        {
            get
            {
                return this.heightSize;
            }
            set
            {
                this.heightSize = value;

                this.OnPropertyChanged("HeightSize");
            }
        }

        /// <summary>
        /// Plain coordinates; setting them does not change PositionMargin.
        /// </summary>
        public int PositionX
        {
            get
            {
                return this.positionX;
            }
            set
            {
                this.positionX = value;

                this.OnPropertyChanged("PositionX");
            }
        }

        public int PositionY
        {
            get
            {
                return this.positionY;
            }
            set
            {
                this.positionY = value;

                this.OnPropertyChanged("PositionY");
            }
        }

        public int FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;

                this.OnPropertyChanged("FontSize");
            }
        }

        public string ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;

                this.OnPropertyChanged("ForeColor");
            }
        }

        public string BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;

                this.OnPropertyChanged("BackColor");
            }
        }

        public string CornerRadius
        {
            get
            {
                return this.cornerRadius;
            }
            set
            {
                this.cornerRadius = value;

                this.OnPropertyChanged("CornerRadius");
            }
        }

        public int StyleID
        {
            get
            {
                return this.styleID;
            }
            set
            {
                this.styleID = value;

                this.OnPropertyChanged("StyleID");
            }
        }

        /// <summary>
        /// Changing MinValue or MaxValue does not re-clamp CurrentValue or check the other bound.
        /// </summary>
        public int MinValue
        {
            get
            {
                return this.minValue;
            }
            set
            {
                this.minValue = value;

                this.OnPropertyChanged("MinValue");
            }
        }

        public int MaxValue
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                this.maxValue = value;

                this.OnPropertyChanged("MaxValue");
            }
        }

        public string BackImage
        {
            get
            {
                return this.backImage;
            }
            set
            {
                this.backImage = value;

                this.OnPropertyChanged("BackImage");
            }
        }

        public string OverImage
        {
            get
            {
                return this.overImage;
            }
            set
            {
                this.overImage = value;

                this.OnPropertyChanged("OverImage");
            }
        }

        public string ClickImage
        {
            get
            {
                return this.clickImage;
            }
            set
            {
                this.clickImage = value;

                this.OnPropertyChanged("ClickImage");
            }
        }

        /// <summary>
        /// Independent of BackImage, OverImage and ClickImage; setting those does not change any
        /// Current* image.
        /// </summary>
        public string CurrentStateImage
        {
            get
            {
                return this.currentStateImage;
            }
            set
            {
                this.currentStateImage = value;

                this.OnPropertyChanged("CurrentStateImage");
            }
        }

        public string CurrentBackImage
        {
            get
            {
                return this.currentBackImage;
            }
            set
            {
                this.currentBackImage = value;

                this.OnPropertyChanged("CurrentBackImage");
            }
        }

        public string CurrentOverImage
        {
            get
            {
                return this.currentOverImage;
            }
            set
            {
                this.currentOverImage = value;

                this.OnPropertyChanged("CurrentOverImage");
            }
        }

        public string CurrentClickImage
        {
            get
            {
                return this.currentClickImage;
            }
            set
            {
                this.currentClickImage = value;

                this.OnPropertyChanged("CurrentClickImage");
            }
        }

        public CentralStateEventType EventType
        {
            get
            {
                return this.eventType;
            }
            set
            {
                this.eventType = value;

                this.OnPropertyChanged("EventType");
            }
        }

        /// <summary>
        /// Any value cast to the enum, even outside 1–3, is stored without a check.
        /// </summary>
        public CentralImageStateType StateType
        {
            get
            {
                return this.stateType;
            }
            set
            {
                this.stateType = value;

                this.OnPropertyChanged("StateType");
            }
        }

        public CentralClickEventType ClickType
        {
            get
            {
                return this.clickType;
            }
            set
            {
                this.clickType = value;

                this.OnPropertyChanged("ClickType");
            }
        }

        public CentralConnectionType ConnectionType
        {
            get
            {
                return this.connectionType;
            }
            set
            {
                this.connectionType = value;

                this.OnPropertyChanged("ConnectionType");
            }
        }

        public string Host
        {
            get
            {
                return this.host;
            }
            set
            {
                this.host = value;

                this.OnPropertyChanged("Host");
            }
        }

        public string Port
        {
            get
            {
                return this.port;
            }
            set
            {
                this.port = value;

                this.OnPropertyChanged("Port");
            }
        }

        public string Slot
        {
            get
            {
                return this.slot;
            }
            set
            {
                this.slot = value;

                this.OnPropertyChanged("Slot");
            }
        }

        public int CommandType
        {
            get
            {
                return this.commandType;
            }
            set
            {
                this.commandType = value;

                this.OnPropertyChanged("CommandType");
            }
        }

        public string Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;

                this.OnPropertyChanged("Command");
            }
        }

        public string Command2
        {
            get
            {
                return this.command2;
            }
            set
            {
                this.command2 = value;

                this.OnPropertyChanged("Command2");
            }
        }

        public string Command3
        {
            get
            {
                return this.command3;
            }
            set
            {
                this.command3 = value;

                this.OnPropertyChanged("Command3");
            }
        }

        public string Command4
        {
            get
            {
                return this.command4;
            }
            set
            {
                this.command4 = value;

                this.OnPropertyChanged("Command4");
            }
        }

        public string Command5
        {
            get
            {
                return this.command5;
            }
            set
            {
                this.command5 = value;

                this.OnPropertyChanged("Command5");
            }
        }

        public Visibility NameVisible
        {
            get
            {
                return this.nameVisible;
            }
            set
            {
                this.nameVisible = value;

                this.OnPropertyChanged("NameVisible");
            }
        }
        /// <summary>
        /// Replacing the margin does not update PositionX or PositionY.
        /// </summary>
        public string PositionMargin
        {
            get
            {
                return this.positionMargin;
            }
            set
            {
                this.positionMargin = value;

                this.OnPropertyChanged("PositionMargin");
            }
        }

        public string MatrixBackImage
        {
            get
            {
                return this.matrixBackImage;
            }
            set
            {
                this.matrixBackImage = value;

                this.OnPropertyChanged("MatrixBackImage");
            }
        }

        public Visibility SliderHorVisible
        {
            get
            {
                return this.sliderHorVisible;
            }
            set
            {
                this.sliderHorVisible = value;

                this.OnPropertyChanged("SliderHorVisible");
            }
        }

        public Visibility SliderVerVisible
        {
            get
            {
                return this.sliderVerVisible;
            }
            set
            {
                this.sliderVerVisible = value;

                this.OnPropertyChanged("SliderVerVisible");
            }
        }

        public string SliderDecrementMargin
        {
            get
            {
                return this.sliderDecrementMargin;
            }
            set
            {
                this.sliderDecrementMargin = value;

                this.OnPropertyChanged("SliderDecrementMargin");
            }
        }

        /// <summary>
        /// Raw slider value; a value outside MinValue–MaxValue is stored as given.
        /// </summary>
        public int CurrentValue
        {
            get
            {
                return this.currentValue;
            }
            set
            {
                this.currentValue = value;

                this.OnPropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Replacing the whole collection raises InputList so bindings attach to the new one;
        /// changes inside a collection are reported by the collection itself. Null is not rejected.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem> InputList
        {
            get
            {
                return this.inputList;
            }
            set
            {
                this.inputList = value;

                this.OnPropertyChanged("InputList");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<CentralMatrixPortItem> OutputList
        {
            get
            {
                return this.outputList;
            }
            set
            {
                this.outputList = value;

                this.OnPropertyChanged("OutputList");
            }
        }

        #endregion

    }
}
