/*
 * Holds the editable settings of one widget placed on a panel as bindable state: layout, colors,
 * images, slider range, connection target, up to five command strings and matrix port lists. Every
 * property follows one pattern: the setter writes its backing field and then calls
 * OnPropertyChanged with the property's own name, so bound views refresh. Setters do no
 * validation, no equality check and no cross-property updates, so each value changes independently
 * of the others. Field initializers supply the state a freshly created widget shows before
 * anything is assigned.
 */
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

namespace Valtano.Utilitys.CentralConfigurationTool.UserControls.CentralWidget
{
    /// <summary>
    /// 集控widget属性对象
    /// </summary>
    public class WidgetViewModel : BindableBase
    {
        #region -- Fields --

        /// <summary>
        /// The logger is static, so one instance is shared by every WidgetViewModel; its category
        /// comes from the declaring type, found through reflection when the type is initialized.
        /// </summary>
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts at -1 and stays there until a caller assigns the owning panel's ID.
        /// </summary>
        private int panelID = -1;

        private string name = string.Empty;

        /// <summary>
        /// Like panelID, this is -1 until assigned; nothing here generates IDs or checks that they
        /// are unique.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// Not initialized, so it holds the enum's zero value until set; the same holds for
        /// eventType, clickType and connectionType.
        /// </summary>
        private CentralWidgetType widgetType;

        /// <summary>
        /// A new widget defaults to 100 by 40; no lower bound is enforced, so zero or negative
        /// sizes are stored as given.
        /// </summary>
        private int widthSize = 100;

        private int heightSize = 40;

        private int positionX;

        private int positionY;

        private int fontSize = 15;

        /// <summary>
        /// Colors are kept as hex text in #AARRGGBB form rather than as brushes; any string is
        /// accepted, and conversion is left to whatever binds it.
        /// </summary>
        private string foreColor = "#FFDA2509";

        private string backColor = "#FF000000";

        /// <summary>
        /// Stored as text rather than as a number, and passed through unchanged to whatever binds
        /// it.
        /// </summary>
        private string cornerRadius = "5";

        private int styleID;

        /// <summary>
        /// The slider range defaults to 0..100 with currentValue 50 in the middle; nothing here
        /// keeps minValue below maxValue.
        /// </summary>
        private int minValue;

        private int maxValue = 100;

        private string backImage = string.Empty;

        private string overImage = string.Empty;

        private string clickImage = string.Empty;

        /// <summary>
        /// The Current* image fields are separate from BackImage, OverImage and ClickImage; setting
        /// one group never copies values into the other.
        /// </summary>
        private string currentStateImage = string.Empty;

        private string currentBackImage = string.Empty;

        private string currentOverImage = string.Empty;

        private string currentClickImage = string.Empty;

        private CentralStateEventType eventType;

        /// <summary>
        /// Unlike the other enum fields, this one has an explicit default of OneState.
        /// </summary>
        private CentralImageStateType stateType = CentralImageStateType.OneState;

        private CentralClickEventType clickType;

        private CentralConnectionType connectionType;

        private string host = string.Empty;

        /// <summary>
        /// Host, port and slot are kept as strings and never parsed here, so a non-numeric port is
        /// stored as is.
        /// </summary>
        private string port = string.Empty;

        private string slot = string.Empty;

        /// <summary>
        /// One commandType integer is shared by all five command strings.
        /// </summary>
        private int commandType;

        private string command = string.Empty;

        private string command2 = string.Empty;

        private string command3 = string.Empty;

        private string command4 = string.Empty;

        private string command5 = string.Empty;

        /// <summary>
        /// Left uninitialized, so it defaults to Visibility.Visible, the enum's zero value, while
        /// both slider visibilities start Collapsed.
        /// </summary>
        private Visibility nameVisible;

        /// <summary>
        /// A margin string in WPF Thickness order (left, top, right, bottom); it is not derived
        /// from positionX and positionY, so the two can disagree.
        /// </summary>
        private string positionMargin = "0,0,0,0";

        private string matrixBackImage = string.Empty;

        private Visibility sliderHorVisible = Visibility.Collapsed;

        private Visibility sliderVerVisible = Visibility.Collapsed;

        /// <summary>
        /// The default uses a negative right margin to pull the right edge 10 units outward.
        /// </summary>
        private string sliderDecrementMargin = "0,0,-10,0";

        private int currentValue = 50;

        /// <summary>
        /// Both port lists start empty but non-null, so bindings and Add calls work on a new
        /// instance without further setup.
        /// </summary>
        private ObservableCollection<CentralMatrixPortItem> inputList = new ObservableCollection<CentralMatrixPortItem>();


        private ObservableCollection<CentralMatrixPortItem> outputList = new ObservableCollection<CentralMatrixPortItem>();

        #endregion -- Fields --

        #region -- Attributes --

        /// <summary>
        /// 具体页面的ID序号
        /// </summary>
        public int PanelID
        {
            get { return panelID; }
            set
            {
                // This is the pattern for every property below: store first, then notify, so a
                // PropertyChanged handler that reads PanelID already sees the new value.
                panelID = value;
                // The name is a string literal, so renaming the property without changing this
                // text leaves bindings unaware of updates.
                OnPropertyChanged("PanelID");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // There is no equality check, so assigning the same name again still raises
                // PropertyChanged.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 当前widget的ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// widget类型
        /// </summary>
        public CentralWidgetType WidgetType
        {
            get { return widgetType; }
            set
            {
                widgetType = value;
                OnPropertyChanged("WidgetType");
            }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public int WidthSize
        {
            get { return widthSize; }
            set
            {
                // Width and height are independent; setting one does not rescale the other or
                // touch PositionMargin.
                widthSize = value;
                OnPropertyChanged("WidthSize");
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int HeightSize
        {
            get { return heightSize; }
            set
            {
                heightSize = value;
                OnPropertyChanged("HeightSize");
            }
        }

        /// <summary>
        /// X方向上的位置
        /// </summary>
        public int PositionX
        {
            get { return positionX; }
            set
            {
                // PositionX and PositionY change only their own values; PositionMargin must be set
                // separately for the placement string to follow.
                positionX = value;
                OnPropertyChanged("PositionX");
            }
        }

        /// <summary>
        /// Y方向上的位置
        /// </summary>
        public int PositionY
        {
            get { return positionY; }
            set
            {
                positionY = value;
                OnPropertyChanged("PositionY");
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set
            {
                fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// 前景色
        /// </summary>
        public string ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                OnPropertyChanged("ForeColor");
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                OnPropertyChanged("BackColor");
            }
        }

        /// <summary>
        /// 圆角
        /// </summary>
        public string CornerRadius
        {
            get { return cornerRadius; }
            set
            {
                cornerRadius = value;
                OnPropertyChanged("CornerRadius");
            }
        }

        /// <summary>
        /// 样式序号
        /// </summary>
        public int StyleID
        {
            get { return styleID; }
            set
            {
                styleID = value;
                OnPropertyChanged("StyleID");
            }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public int MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                // There is no clamping against MinValue or CurrentValue. For example, with the
                // defaults, setting MaxValue to 40 leaves CurrentValue at 50, above the new
                // maximum.
                maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// 默认的图片
        /// </summary>
        public string BackImage
        {
            get { return backImage; }
            set
            {
                backImage = value;
                OnPropertyChanged("BackImage");
            }
        }

        /// <summary>
        /// 进入时的图片
        /// </summary>
        public string OverImage
        {
            get { return overImage; }
            set
            {
                overImage = value;
                OnPropertyChanged("OverImage");
            }
        }

        /// <summary>
        /// 鼠标按下时的图片
        /// </summary>
        public string ClickImage
        {
            get { return clickImage; }
            set
            {
                clickImage = value;
                OnPropertyChanged("ClickImage");
            }
        }

        /// <summary>
        /// 当前模式下的图片（状态）
        /// </summary>
        public string CurrentStateImage
        {
            get { return currentStateImage; }
            set
            {
                // CurrentStateImage is not recomputed from StateType or the base images here;
                // callers decide which image to store.
                currentStateImage = value;
                OnPropertyChanged("CurrentStateImage");
            }
        }

        /// <summary>
        /// 当前模式下的图片（按钮）
        /// </summary>
        public string CurrentBackImage
        {
            get { return currentBackImage; }
            set
            {
                currentBackImage = value;
                OnPropertyChanged("CurrentBackImage");
            }
        }

        /// <summary>
        /// 当前模式下的图片（按钮）
        /// </summary>
        public string CurrentOverImage
        {
            get { return currentOverImage; }
            set
            {
                currentOverImage = value;
                OnPropertyChanged("CurrentOverImage");
            }
        }

        /// <summary>
        /// 当前模式下的图片（按钮）
        /// </summary>
        public string CurrentClickImage
        {
            get { return currentClickImage; }
            set
            {
                currentClickImage = value;
                OnPropertyChanged("CurrentClickImage");
            }
        }

        /// <summary>
        /// 状态事件类型
        /// </summary>
        public CentralStateEventType EventType
        {
            get { return eventType; }
            set
            {
                eventType = value;
                OnPropertyChanged("EventType");
            }
        }

        /// <summary>
        /// 图片状态类型
        /// </summary>
        public CentralImageStateType StateType
        {
            get { return stateType; }
            set
            {
                stateType = value;
                // Changing StateType does not reset or fill any of the image properties.
                OnPropertyChanged("StateType");
            }
        }

        /// <summary>
        /// 点击事件类型
        /// </summary>
        public CentralClickEventType ClickType
        {
            get { return clickType; }
            set
            {
                clickType = value;
                OnPropertyChanged("ClickType");
            }
        }

        /// <summary>
        /// 连接类型
        /// </summary>
        public CentralConnectionType ConnectionType
        {
            get { return connectionType; }
            set
            {
                connectionType = value;
                OnPropertyChanged("ConnectionType");
            }
        }

        /// <summary>
        /// 主机的IP
        /// </summary>
        public string Host
        {
            get { return host; }
            set
            {
                host = value;
                OnPropertyChanged("Host");
            }
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public string Port
        {
            get { return port; }
            set
            {
                // Accepts any text, including the empty string, which is also the default.
                port = value;
                OnPropertyChanged("Port");
            }
        }

        /// <summary>
        /// 卡槽号
        /// </summary>
        public string Slot
        {
            get { return slot; }
            set
            {
                slot = value;
                OnPropertyChanged("Slot");
            }
        }

        /// <summary>
        /// 命令类型
        /// </summary>
        public int CommandType
        {
            get { return commandType; }
            set
            {
                commandType = value;
                OnPropertyChanged("CommandType");
            }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public string Command
        {
            get { return command; }
            set
            {
                // Each Command slot raises its own notification; setting Command does not clear
                // Command2 through Command5.
                command = value;
                OnPropertyChanged("Command");
            }
        }

        /// <summary>
        /// 命令2
        /// </summary>
        public string Command2
        {
            get { return command2; }
            set
            {
                command2 = value;
                OnPropertyChanged("Command2");
            }
        }

        /// <summary>
        /// 命令3
        /// </summary>
        public string Command3
        {
            get { return command3; }
            set
            {
                command3 = value;
                OnPropertyChanged("Command3");
            }
        }

        /// <summary>
        /// 命令4
        /// </summary>
        public string Command4
        {
            get { return command4; }
            set
            {
                command4 = value;
                OnPropertyChanged("Command4");
            }
        }

        /// <summary>
        /// 命令5
        /// </summary>
        public string Command5
        {
            get { return command5; }
            set
            {
                command5 = value;
                OnPropertyChanged("Command5");
            }
        }

        /// <summary>
        /// 显示Widget的名字
        /// </summary>
        public Visibility NameVisible
        {
            get { return nameVisible; }
            set
            {
                // Only the visibility is stored; Name itself is unchanged when hidden.
                nameVisible = value;
                OnPropertyChanged("NameVisible");
            }
        }

        /// <summary>
        /// 设置控件的位置
        /// </summary>
        public string PositionMargin
        {
            get { return positionMargin; }
            set
            {
                positionMargin = value;
                OnPropertyChanged("PositionMargin");
            }
        }

        /// <summary>
        /// 交换矩阵的背景画面
        /// </summary>
        public string MatrixBackImage
        {
            get { return matrixBackImage; }
            set
            {
                matrixBackImage = value;
                OnPropertyChanged("MatrixBackImage");
            }
        }

        /// <summary>
        /// 水平滑动时可见
        /// </summary>
        public Visibility SliderHorVisible
        {
            get { return sliderHorVisible; }
            set
            {
                // The two slider visibilities are not kept mutually exclusive here; both can be
                // Visible, or both Collapsed, at the same time.
                sliderHorVisible = value;
                OnPropertyChanged("SliderHorVisible");
            }
        }

        /// <summary>
        /// 垂直滑动时可见
        /// </summary>
        public Visibility SliderVerVisible
        {
            get { return sliderVerVisible; }
            set
            {
                sliderVerVisible = value;
                OnPropertyChanged("SliderVerVisible");
            }
        }

        /// <summary>
        /// Slider的偏离程度
        /// </summary>
        public string SliderDecrementMargin
        {
            get { return sliderDecrementMargin; }
            set
            {
                sliderDecrementMargin = value;
                OnPropertyChanged("SliderDecrementMargin");
            }
        }

        /// <summary>
        /// 滑竿的初始值
        /// </summary>
        public int CurrentValue
        {
            get { return currentValue; }
            set
            {
                // The value is stored even when it falls outside MinValue..MaxValue, because the
                // setter does no range check.
                currentValue = value;
                OnPropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Input端口列表
        /// </summary>
        public ObservableCollection<CentralMatrixPortItem> InputList
        {
            get { return inputList; }
            set
            {
                // Replacing the list raises PropertyChanged for InputList. Adding or removing
                // items in the existing list raises only the collection's own CollectionChanged,
                // not this notification. Null is also accepted.
                inputList = value;
                OnPropertyChanged("InputList");
            }
        }

        /// <summary>
        /// Output端口列表
        /// </summary>
        public ObservableCollection<CentralMatrixPortItem> OutputList
        {
            get { return outputList; }
            set
            {
                // Follows the same replacement rule as InputList; the two lists are independent
                // objects.
                outputList = value;
                OnPropertyChanged("OutputList");
            }
        }


        #endregion -- Attributes --
    }
}
