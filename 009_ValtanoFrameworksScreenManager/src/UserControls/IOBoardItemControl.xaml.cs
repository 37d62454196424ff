/*
 * Shows one I/O board slot as a WPF user control, with a slot caption, a type caption and
 * background, and child board views that the markup names subBoardOne, subBoardTwo, echoBoardOne,
 * echoBoardTwo and centralBoard inside centralCard. Each dependency property has a static change
 * callback that hands off to an instance method, and that method pushes the new value into one
 * child view. BoardType decides which child view gets the value, and for the valid flags
 * SubBoardOneType also counts, so the result depends on which properties were set earlier.
 * TypeChanged resets visibility and mother types but does not send map IDs or valid flags again.
 * Double-clicks open board dialogs, depending on the application type and board type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// IOBoardItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class IOBoardItemControl : UserControl
    {
        /// <summary>
        /// SlotID 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SlotIDProperty =
            DependencyProperty.Register("SlotID", typeof(Int32), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata((Int32)(-1),
                new PropertyChangedCallback(OnPropertySlotIDChanged)));

        /// <summary>
        /// SubBoardOneType 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardOneTypeProperty =
            DependencyProperty.Register("SubBoardOneType", typeof(AthenaII_SubType), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata((AthenaII_SubType)AthenaII_SubType.NO_CARD,
                new PropertyChangedCallback(OnPropertyTypeOneChanged)));

        /// <summary>
        /// SubBoardTwoType 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardTwoTypeProperty =
            DependencyProperty.Register("SubBoardTwoType", typeof(AthenaII_SubType), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata((AthenaII_SubType)AthenaII_SubType.NO_CARD,
                new PropertyChangedCallback(OnPropertyTypeTwoChanged)));

        /// <summary>
        /// SubBoardOneMapOneID 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardOneMapOneIDProperty =
            DependencyProperty.Register("SubBoardOneMapOneID", typeof(Int32), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardOneMapOneChanged)));

        /// <summary>
        /// SubBoardOneMapTwoID 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardOneMapTwoIDProperty =
            DependencyProperty.Register("SubBoardOneMapTwoID", typeof(Int32), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardOneMapTwoChanged)));

        /// <summary>
        /// SubBoardTwoMapOneID 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardTwoMapOneIDProperty =
            DependencyProperty.Register("SubBoardTwoMapOneID", typeof(Int32), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardTwoMapOneChanged)));

        /// <summary>
        /// SubBoardTwoMapTwoID 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardTwoMapTwoIDProperty =
            DependencyProperty.Register("SubBoardTwoMapTwoID", typeof(Int32), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardTwoMapTwoChanged)));

        /// <summary>
        /// BoardTypeProperty 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty BoardTypeProperty =
            DependencyProperty.Register("BoardType", typeof(AthenaII_MotherType), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata((AthenaII_MotherType)AthenaII_MotherType.None,
                new PropertyChangedCallback(OnPropertyBoardTypeChanged)));

        /// <summary>
        /// SubBoardOneValidOne 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardOneValidOneProperty =
            DependencyProperty.Register("SubBoardOneValidOne", typeof(bool), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardOneValidOneChanged)));

        /// <summary>
        /// SubBoardOneValidTwo 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardOneValidTwoProperty =
            DependencyProperty.Register("SubBoardOneValidTwo", typeof(bool), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardOneValidTwoChanged)));

        /// <summary>
        /// SubBoardTwoValidOne 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardTwoValidOneProperty =
            DependencyProperty.Register("SubBoardTwoValidOne", typeof(bool), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardTwoValidOneChanged)));

        /// <summary>
        /// SubBoardTwoValidTwo 依赖属性。
        /// </summary>
        /// <remarks>这里注册的依赖属性并没有包含属性的安全封装。</remakrs>
        public static readonly DependencyProperty SubBoardTwoValidTwoProperty =
            DependencyProperty.Register("SubBoardTwoValidTwo", typeof(bool), typeof(IOBoardItemControl),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(OnPropertyBoardTwoValidTwoChanged)));

        /// <summary>
        /// SlotID CLR 属性包装器。
        /// </summary>
        public int SlotID
        {
            // The registered default is -1, and WPF raises the change callback only when the value
            // really differs. Assigning -1 therefore does nothing, and the first real slot number
            // fills in the caption and port IDs. GetTypeColor returns Transparent for -1.
            get { return (int)GetValue(SlotIDProperty); }
            set { SetValue(SlotIDProperty, value); }
        }

        /// <summary>
        /// SubBoardOneType CLR 属性包装器。
        /// </summary>
        public AthenaII_SubType SubBoardOneType
        {
            // The default is NO_CARD, so a sub board whose type is never set stays in the no-card
            // state, and TypeChanged will not make its Input, Output or Echo view visible.
            get { return (AthenaII_SubType)GetValue(SubBoardOneTypeProperty); }
            set { SetValue(SubBoardOneTypeProperty, value); }
        }

        /// <summary>
        /// SubBoardTwoType CLR 属性包装器。
        /// </summary>
        public AthenaII_SubType SubBoardTwoType
        {
            // TypeTwoChanged reads this value, and TypeChanged reads it again when the board type
            // changes. Unlike SubBoardOneType, it never decides where valid flags are routed.
            get { return (AthenaII_SubType)GetValue(SubBoardTwoTypeProperty); }
            set { SetValue(SubBoardTwoTypeProperty, value); }
        }

        /// <summary>
        /// SubBoardOneMapOneID CLR 属性包装器。
        /// </summary>
        public int SubBoardOneMapOneID
        {
            // This is registered without an explicit default, so it starts at 0. Setting it to 0
            // raises no callback, and map index 0 of the child view keeps whatever it already
            // showed.
            get { return (int)GetValue(SubBoardOneMapOneIDProperty); }
            set { SetValue(SubBoardOneMapOneIDProperty, value); }
        }

        /// <summary>
        /// SubBoardOneMapTwoID CLR 属性包装器。
        /// </summary>
        public int SubBoardOneMapTwoID
        {
            // Sent to map index 1 of sub board one's view, or of echo board one's view on an Echo
            // board.
            get { return (int)GetValue(SubBoardOneMapTwoIDProperty); }
            set { SetValue(SubBoardOneMapTwoIDProperty, value); }
        }

        /// <summary>
        /// SubBoardTwoMapOneID CLR 属性包装器。
        /// </summary>
        public int SubBoardTwoMapOneID
        {
            // Sent to map index 0 of the second view, either subBoardTwo or echoBoardTwo.
            get { return (int)GetValue(SubBoardTwoMapOneIDProperty); }
            set { SetValue(SubBoardTwoMapOneIDProperty, value); }
        }

        /// <summary>
        /// SubBoardTwoMapTwoID CLR 属性包装器。
        /// </summary>
        public int SubBoardTwoMapTwoID
        {
            // Sent to map index 1 of the second view, either subBoardTwo or echoBoardTwo.
            get { return (int)GetValue(SubBoardTwoMapTwoIDProperty); }
            set { SetValue(SubBoardTwoMapTwoIDProperty, value); }
        }

        /// <summary>
        /// Board Type CLR 属性包装器。
        /// </summary>
        public AthenaII_MotherType BoardType
        {
            // The default is None. Most other change handlers read this property at the moment
            // they fire. A value set while the board is still None goes through the plain sub
            // board branch, and changing BoardType later does not route it again. Set BoardType
            // first.
            get { return (AthenaII_MotherType)GetValue(BoardTypeProperty); }
            set { SetValue(BoardTypeProperty, value); }
        }

        /// <summary>
        /// SubBoardOneValidOne CLR 属性包装器。
        /// </summary>
        public bool SubBoardOneValidOne
        {
            // Booleans default to false, so the first false assignment raises no callback, and the
            // indicator keeps the child view's own initial state.
            get { return (bool)GetValue(SubBoardOneValidOneProperty); }
            set { SetValue(SubBoardOneValidOneProperty, value); }
        }

        /// <summary>
        /// SubBoardOneValidTwo CLR 属性包装器。
        /// </summary>
        public bool SubBoardOneValidTwo
        {
            // Goes to index 1 of the central board, echo board one or the sub board views. IN_CHX
            // routing is described in its handler.
            get { return (bool)GetValue(SubBoardOneValidTwoProperty); }
            set { SetValue(SubBoardOneValidTwoProperty, value); }
        }

        /// <summary>
        /// SubBoardTwoValidOne CLR 属性包装器。
        /// </summary>
        public bool SubBoardTwoValidOne
        {
            // This flag is dropped on CTL boards. In the sub board branch its target index depends
            // on SubBoardOneType.
            get { return (bool)GetValue(SubBoardTwoValidOneProperty); }
            set { SetValue(SubBoardTwoValidOneProperty, value); }
        }

        /// <summary>
        /// SubBoardTwoValidTwo CLR 属性包装器。
        /// </summary>
        public bool SubBoardTwoValidTwo
        {
            // Like SubBoardTwoValidOne, it is ignored for CTL and moves to index 3 when sub board
            // one is IN_CHX.
            get { return (bool)GetValue(SubBoardTwoValidTwoProperty); }
            set { SetValue(SubBoardTwoValidTwoProperty, value); }
        }
        
        /// <summary>
        /// SlotID 变化时所引发的回调。
        /// </summary>
        private static void OnPropertySlotIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).SlotIDChanged();
        }

        /// <summary>
        /// SubBoardOneType 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyTypeOneChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).TypeOneChanged();
        }

        /// <summary>
        /// SubBoardTwoType 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyTypeTwoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).TypeTwoChanged();
        }

        /// <summary>
        /// SubBoardOneMapOneID 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardOneMapOneChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardOneMapOneChanged();
        }

        /// <summary>
        /// SubBoardOneMapTwoID 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardOneMapTwoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardOneMapTwoChanged();
        }

        /// <summary>
        /// SubBoardTwoMapOneID 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardTwoMapOneChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardTwoMapOneChanged();
        }

        /// <summary>
        /// SubBoardTwoMapTwoID 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardTwoMapTwoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardTwoMapTwoChanged();
        }

        /// <summary>
        /// Board Type 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).TypeChanged();
        }

        /// <summary>
        /// SubBoardOneValidOne 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardOneValidOneChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardOneValidOneChanged();
        }

        /// <summary>
        /// SubBoardOneValidTwo 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardOneValidTwoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardOneValidTwoChanged();
        }

        /// <summary>
        /// SubBoardTwoValidOne 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardTwoValidOneChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardTwoValidOneChanged();
        }

        /// <summary>
        /// SubBoardTwoValidTwo 变化时所引发的回调。
        /// </summary>
        private static void OnPropertyBoardTwoValidTwoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as IOBoardItemControl).BoardTwoValidTwoChanged();
        }

        /// <summary>
        /// user control instance
        /// </summary>
        public IOBoardItemControl()
        {
            // Builds the named child elements from the markup. Every change handler below writes
            // to those fields.
            InitializeComponent();
        }
        
        /// <summary>
        /// SlotID 变化时进行的更动
        /// </summary>
        private void SlotIDChanged()
        {
            // The caption shows the slot one-based: a resource text followed by SlotID + 1, so
            // SlotID 2 reads as that text followed by 3. FindResource throws if the key is missing
            // from application resources.
            this.slotTxt.Text = String.Format("{0}{1}",
                Application.Current.FindResource("ScreenManager_Dialog_Slot").ToString(),
                SlotID + 1);

            // Each slot owns four consecutive port IDs. For SlotID 2, iStart is 8, so the
            // first-position views (subBoardOne, echoBoardOne, centralBoard) start at port 8.
            Int32 iStart = SlotID * 4;
            this.subBoardOne.SetStartPortID(iStart);
            this.echoBoardOne.SetStartPortID(iStart);
            this.centralBoard.SetStartPortID(iStart);
            // The second sub board and echo board take the upper two of the slot's four ports. For
            // SlotID 2 they start at port 10, which leaves two ports per sub board.
            this.subBoardTwo.SetStartPortID(iStart + 2);
            this.echoBoardTwo.SetStartPortID(iStart + 2);
        }

        /// <summary>
        /// TypeOne 变化时进行的动作
        /// </summary>
        private void TypeOneChanged()
        {
            // On a CTL board, sub board one's type goes to the central board inside centralCard,
            // and that card is made visible.
            if (BoardType == AthenaII_MotherType.CTL)
            {
                this.centralCard.Visibility = Visibility.Visible;
                this.centralBoard.SetSubType(SubBoardOneType);
            }
            else if (BoardType == AthenaII_MotherType.Echo)
            {
                // The Echo branch only shows the first echo view. The echo views never receive a
                // sub type here, even when the type is NO_CARD.
                this.echoBoardOne.Visibility = Visibility.Visible;
            }
            else
            {
                // Every board type other than CTL and Echo lands here, including None, and the
                // view is made visible whatever the new type is, even NO_CARD.
                this.subBoardOne.Visibility = Visibility.Visible;
                // 读取数据库的SubBoard类型需要在这里面显示出来。
                this.subBoardOne.SetSubType(SubBoardOneType);
            }
        }

        /// <summary>
        /// TypeTwo 变化时进行的动作
        /// </summary>
        private void TypeTwoChanged()
        {
            // There is no CTL branch for the second sub board: on a CTL board a change of
            // SubBoardTwoType is ignored.
            if (BoardType == AthenaII_MotherType.Echo)
            {
                this.echoBoardTwo.Visibility = Visibility.Visible;
            }
            else if (BoardType != AthenaII_MotherType.CTL)
            {
                this.subBoardTwo.Visibility = Visibility.Visible;
                // 读取数据库的SubBoard类型需要在这里面显示出来。
                this.subBoardTwo.SetSubType(SubBoardTwoType);
            }
        }

        /// <summary>
        /// 标记数值一变化时
        /// </summary>
        private void BoardOneMapOneChanged()
        {
            // There is no CTL branch here, so on a CTL board map IDs are written to the hidden
            // subBoardOne view and the central board never receives them.
            if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardOne.SetMapID(0, SubBoardOneMapOneID);
            else
                this.subBoardOne.SetMapID(0, SubBoardOneMapOneID);
        }

        /// <summary>
        /// 标记数值二变化时
        /// </summary>
        private void BoardOneMapTwoChanged()
        {
            // This routes like the handler above but targets index 1. None, Input and Output all
            // write to subBoardOne.
            if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardOne.SetMapID(1, SubBoardOneMapTwoID);
            else
                this.subBoardOne.SetMapID(1, SubBoardOneMapTwoID);
        }

        /// <summary>
        /// 标记数值三变化时
        /// </summary>
        private void BoardTwoMapOneChanged()
        {
            // The second view's map index 0 is the counterpart of SubBoardOneMapOneID, for the
            // ports starting at iStart + 2.
            if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardTwo.SetMapID(0, SubBoardTwoMapOneID);
            else
                this.subBoardTwo.SetMapID(0, SubBoardTwoMapOneID);
        }

        /// <summary>
        /// 标记数值四变化时
        /// </summary>
        private void BoardTwoMapTwoChanged()
        {
            // On an Echo board this goes to echoBoardTwo index 1, and in every other case to
            // subBoardTwo index 1, including CTL.
            if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardTwo.SetMapID(1, SubBoardTwoMapTwoID);
            else
                this.subBoardTwo.SetMapID(1, SubBoardTwoMapTwoID);
        }
        
        /// <summary>
        /// BoardOneValidOne有效性变化时
        /// </summary>
        private void BoardOneValidOneChanged()
        {
            // On a CTL board, sub-board one's pair writes central indices 0 and 1, the central
            // card's only indicators; sub-board two's flags are not sent to it.
            if (BoardType == AthenaII_MotherType.CTL)
                this.centralBoard.SetValid(0, SubBoardOneValidOne);
            else if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardOne.SetValid(0, SubBoardOneValidOne);
            else
            {
                // When sub board one is IN_CHX, its indicators are drawn on subBoardTwo. Sub board
                // one's flags take indices 0 and 1 there, and sub board two's flags take 2 and 3.
                // For example, SubBoardOneValidOne goes to subBoardTwo.SetValid(0). Changing
                // SubBoardOneType later does not move flags already set.
                if (SubBoardOneType == AthenaII_SubType.IN_CHX)
                    this.subBoardTwo.SetValid(0, SubBoardOneValidOne);
                else
                    this.subBoardOne.SetValid(0, SubBoardOneValidOne);
            }
        }

        /// <summary>
        /// BoardOneValidTwo有效性变化时
        /// </summary>
        private void BoardOneValidTwoChanged()
        {
            // On CTL, index 1 is the central card's second indicator, which pairs with index 0 set
            // by the handler above.
            if (BoardType == AthenaII_MotherType.CTL)
                this.centralBoard.SetValid(1, SubBoardOneValidTwo);
            else if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardOne.SetValid(1, SubBoardOneValidTwo);
            else
            {
                // In the IN_CHX case this goes to subBoardTwo index 1, and otherwise to
                // subBoardOne index 1, the same split as for ValidOne.
                if (SubBoardOneType == AthenaII_SubType.IN_CHX)
                    this.subBoardTwo.SetValid(1, SubBoardOneValidTwo);
                else
                    this.subBoardOne.SetValid(1, SubBoardOneValidTwo);
            }        
        }

        /// <summary>
        /// BoardTwoValidOne有效性变化时
        /// </summary>
        private void BoardTwoValidOneChanged()
        {
            // On a CTL board the central card only takes sub board one's flags, so this flag is
            // discarded and not stored anywhere visible.
            if (BoardType == AthenaII_MotherType.CTL)
                return;
            else if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardTwo.SetValid(0, SubBoardTwoValidOne);
            else
            {
                // The check is on SubBoardOneType, not SubBoardTwoType. With sub board one set to
                // IN_CHX, this flag moves past sub board one's two indices to index 2 of
                // subBoardTwo. Otherwise it uses index 0.
                if (SubBoardOneType == AthenaII_SubType.IN_CHX)
                    this.subBoardTwo.SetValid(2, SubBoardTwoValidOne);
                else
                this.subBoardTwo.SetValid(0, SubBoardTwoValidOne);
            }        
        }

        /// <summary>
        /// BoardTwoValidTwo有效性变化时
        /// </summary>
        private void BoardTwoValidTwoChanged()
        {
            // Ignored on CTL, for the same reason as BoardTwoValidOne.
            if (BoardType == AthenaII_MotherType.CTL)
                return;
            else if (BoardType == AthenaII_MotherType.Echo)
                this.echoBoardTwo.SetValid(1, SubBoardTwoValidTwo);
            else
            {
                // In the IN_CHX case this is the fourth indicator on subBoardTwo, at index 3.
                // Otherwise it is index 1.
                if (SubBoardOneType == AthenaII_SubType.IN_CHX)
                    this.subBoardTwo.SetValid(3, SubBoardTwoValidTwo);
                else
                    this.subBoardTwo.SetValid(1, SubBoardTwoValidTwo);
            } 
        }

        /// <summary>
        /// AthenaII类别变化时
        /// </summary>
        private void TypeChanged()
        {
            // 根据Type来改变二个SUBBOARD的类型
            if (BoardType == AthenaII_MotherType.CTL)
                this.centralBoard.SetMotherType(BoardType);
            else if (BoardType == AthenaII_MotherType.Echo)
            {
                // On Echo, only the two echo views learn the mother type. The sub board views and
                // the central board keep whatever mother type they had before.
                this.echoBoardOne.SetMotherType(BoardType);
                this.echoBoardTwo.SetMotherType(BoardType);
            }
            else
            {
                // None, Input and Output all land here, so switching back to None still passes
                // None to both sub board views.
                this.subBoardOne.SetMotherType(BoardType);
                this.subBoardTwo.SetMotherType(BoardType);
            }

            // The caption and colour are computed from scratch on each change. The colour stays
            // Transparent unless the Input case replaces it.
            String type = String.Empty;
            String boardColor = "Transparent";

            // Any value not listed shares the None case: the caption reads "None" and no
            // visibility changes are made, so the views keep their previous state.
            switch (BoardType)
            {
                case AthenaII_MotherType.None:
                default:
                    type = "None";
                    break;

                case AthenaII_MotherType.Input:
                    type = "IN";

                    // Only Input boards get a per-slot colour, taken from GetTypeColor. Output,
                    // Echo and CTL keep Transparent.
                    boardColor = GetTypeColor();
                    // A sub board is shown only when it has a card. Views are never hidden here,
                    // so a view made visible earlier stays visible after its type turns NO_CARD.
                    if (SubBoardOneType != AthenaII_SubType.NO_CARD)
                        this.subBoardOne.Visibility = Visibility.Visible;

                    if (SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        this.subBoardTwo.Visibility = Visibility.Visible;
                    this.echoBoardOne.Visibility = Visibility.Hidden;
                    this.echoBoardTwo.Visibility = Visibility.Hidden;
                    this.centralCard.Visibility = Visibility.Hidden;
                    break;

                // Output shows the same views as Input but skips the slot colour, so its
                // background stays Transparent.
                case AthenaII_MotherType.Output:
                    type = "OUT";

                    if (SubBoardOneType != AthenaII_SubType.NO_CARD)
                        this.subBoardOne.Visibility = Visibility.Visible;

                    if (SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        this.subBoardTwo.Visibility = Visibility.Visible;
                    this.echoBoardOne.Visibility = Visibility.Hidden;
                    this.echoBoardTwo.Visibility = Visibility.Hidden;
                    this.centralCard.Visibility = Visibility.Hidden;
                    break;

                // Echo boards hide the sub board and central views. Unlike Input and Output, each
                // echo view is shown or hidden explicitly by whether its sub board has a card.
                case AthenaII_MotherType.Echo:
                    type = "ECHO";
                    this.subBoardOne.Visibility = Visibility.Hidden;
                    this.subBoardTwo.Visibility = Visibility.Hidden;
                    this.centralCard.Visibility = Visibility.Hidden;

                    if (SubBoardOneType != AthenaII_SubType.NO_CARD)
                        this.echoBoardOne.Visibility = Visibility.Visible;
                    else
                        this.echoBoardOne.Visibility = Visibility.Hidden;

                    if (SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        this.echoBoardTwo.Visibility = Visibility.Visible;
                    else
                        this.echoBoardTwo.Visibility = Visibility.Hidden;

                    break;

                // CTL shows only the central card, whatever the sub board types are.
                case AthenaII_MotherType.CTL:
                    type = "CTL";
                    this.subBoardOne.Visibility = Visibility.Hidden;
                    this.subBoardTwo.Visibility = Visibility.Hidden;
                    this.echoBoardOne.Visibility = Visibility.Hidden;
                    this.echoBoardTwo.Visibility = Visibility.Hidden;
                    this.centralCard.Visibility = Visibility.Visible;
                    break;
            }

            // The caption is refreshed for every board type, but the background is applied only in
            // the SCM application type, so in other application types typeBack keeps its previous
            // brush.
            typeTxt.Text = type;

            // ConvertFromString turns the colour text into a Color for a solid brush. A string it
            // cannot parse would throw here.
            if (AthenaIIService.CurrentApplicationType == ApplicationType.SCM)
            {
                this.typeBack.Background =
                new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)
                System.Windows.Media.ColorConverter.ConvertFromString(boardColor));
            }
        }

        /// <summary>
        /// 获取类别颜色
        /// </summary>
        private String GetTypeColor()
        {
            // Transparent is the fallback for any SlotID outside 0 to 20, including the default
            // -1.
            String color = "Transparent";

            // Each slot from 0 to 20 has its own colour key, so Input boards in different slots
            // can be told apart.
            switch (SlotID)
            {
                case 0:
                    color = AthenaIIInputCardColorDefineKeys.SlotZeroColor;
                    break;

                case 1:
                    color = AthenaIIInputCardColorDefineKeys.SlotOneColor;
                    break;

                case 2:
                    color = AthenaIIInputCardColorDefineKeys.SlotTwoColor;
                    break;

                case 3:
                    color = AthenaIIInputCardColorDefineKeys.SlotThreeColor;
                    break;

                case 4:
                    color = AthenaIIInputCardColorDefineKeys.SlotFourColor;
                    break;

                case 5:
                    color = AthenaIIInputCardColorDefineKeys.SlotFiveColor;
                    break;

                case 6:
                    color = AthenaIIInputCardColorDefineKeys.SlotSixColor;
                    break;

                case 7:
                    color = AthenaIIInputCardColorDefineKeys.SlotSevenColor;
                    break;

                case 8:
                    color = AthenaIIInputCardColorDefineKeys.SlotEightColor;
                    break;

                case 9:
                    color = AthenaIIInputCardColorDefineKeys.SlotNineColor;
                    break;

                case 10:
                    color = AthenaIIInputCardColorDefineKeys.SlotTenColor;
                    break;

                case 11:
                    color = AthenaIIInputCardColorDefineKeys.SlotEleColor;
                    break;

                case 12:
                    color = AthenaIIInputCardColorDefineKeys.SlotTwelColor;
                    break;

                case 13:
                    color = AthenaIIInputCardColorDefineKeys.SlotThireTeenColor;
                    break;

                case 14:
                    color = AthenaIIInputCardColorDefineKeys.SlotfourTeenColor;
                    break;

                case 15:
                    color = AthenaIIInputCardColorDefineKeys.SlotFifTeenColor;
                    break;

                case 16:
                    color = AthenaIIInputCardColorDefineKeys.SlotSixTeenColor;
                    break;

                case 17:
                    color = AthenaIIInputCardColorDefineKeys.SlotSevenTeenColor;
                    break;

                case 18:
                    color = AthenaIIInputCardColorDefineKeys.SlotEightTeenColor;
                    break;

                case 19:
                    color = AthenaIIInputCardColorDefineKeys.SlotNineTeenColor;
                    break;

                case 20:
                    color = AthenaIIInputCardColorDefineKeys.SlotTweltyColor;
                    break;
            }

            return color;
        }

        /// <summary>
        /// 鼠标左键被按下时
        /// </summary>
        private void ioBoard_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a double-click (ClickCount 2) reacts, and never in the VIEWER application type.
            // For None or CTL boards nothing happens and the event is left unhandled.
            if (e.ClickCount == 2 && AthenaIIService.CurrentApplicationType != ApplicationType.VIEWER)
            {
                if (BoardType == AthenaII_MotherType.Input)
                {
                    // Marking the event handled stops it from reaching parent elements once a
                    // dialog is opened for this board.
                    e.Handled = true;
                    // The info dialog gets the shared board data, a per-board-type argument (3
                    // here, 4 for Output, 5 for Echo) and the slot. Setting Owner before
                    // ShowDialog makes it modal over the main window.
                    Views.Dialogs.AthenaPage_BoardInfoDialog dia = new Views.Dialogs.AthenaPage_BoardInfoDialog(
                        AthenaIIData.AthenaIIInfo, 3, SlotID);
                    dia.ShowInTaskbar = false;
                    dia.Owner = Application.Current.MainWindow;
                    dia.ShowDialog();
                    // DialogResult is a nullable bool, so closing the dialog without a result
                    // (null) or with false skips the input setup dialog. Only an accepted info
                    // dialog leads to it.
                    if (dia.DialogResult == true)
                    {
                        Views.Dialogs.AthenaPage_IOBoardInputSetupDialog dia2 = new Views.Dialogs.AthenaPage_IOBoardInputSetupDialog(SlotID);
                        dia2.Owner = Application.Current.MainWindow;
                        dia2.ShowInTaskbar = false;
                        dia2.ShowDialog();
                    }
                }
                else if (BoardType == AthenaII_MotherType.Output)
                {
                    e.Handled = true;
                    // Output boards open only the info dialog, with 4 as the second argument. The
                    // dialog's result is not read.
                    Views.Dialogs.AthenaPage_BoardInfoDialog dia = new Views.Dialogs.AthenaPage_BoardInfoDialog(
                        AthenaIIData.AthenaIIInfo, 4, SlotID);
                    dia.ShowInTaskbar = false;
                    dia.Owner = Application.Current.MainWindow;
                    dia.ShowDialog();
                }
                else if (BoardType == AthenaII_MotherType.Echo)
                {
                    e.Handled = true;
                    // Echo boards also open only the info dialog, with 5 as the second argument.
                    Views.Dialogs.AthenaPage_BoardInfoDialog dia = new Views.Dialogs.AthenaPage_BoardInfoDialog(
                        AthenaIIData.AthenaIIInfo, 5, SlotID);
                    dia.Owner = Application.Current.MainWindow;
                    dia.ShowInTaskbar = false;
                    dia.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 鼠标左键被按下时
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This is a second entry point to input setup. It needs the SCM application type,
            // which is stricter than the non-VIEWER check above.
            if (e.ClickCount == 2 && AthenaIIService.CurrentApplicationType == ApplicationType.SCM)
            {
                if (BoardType == AthenaII_MotherType.Input)
                {
                    e.Handled = true;
                    // Unlike the other handler, this opens the input setup dialog directly,
                    // without the info dialog first. Other board types do nothing here.
                    Views.Dialogs.AthenaPage_IOBoardInputSetupDialog dia = new Views.Dialogs.AthenaPage_IOBoardInputSetupDialog(SlotID);
                    dia.Owner = Application.Current.MainWindow;
                    dia.ShowInTaskbar = false;
                    dia.ShowDialog();
                }
            }
        }
    }
}
