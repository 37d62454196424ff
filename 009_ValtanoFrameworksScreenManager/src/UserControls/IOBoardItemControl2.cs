/*
 * Shows one board slot as a labelled panel with up to two sub-card positions, and passes the
 * slot's hardware state on to the child card controls named in the XAML. Each dependency property
 * has a static callback that calls an instance method. That method picks a target card by the
 * current BoardType: the central card for CTL, the echo cards for ECHO_OUT, and the sub cards for
 * all other types. Routing reads BoardType, and for the valid flags SubBoardOneType, at the moment
 * each value changes. Set those first, because values routed earlier are not sent again when the
 * type later changes. Double-clicks open modal board dialogs that depend on the board type and the
 * application type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;


using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.DefineKeys.AthenaII;
using EvdeVex.Core;
using EvdeVex.Core.Services;
using EvdeVex.Core.Datas;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// IOBoardItemControl2.xaml 的交互逻辑
    /// </summary>
    public partial class IOBoardItemControl2 : UserControl
    {
        #region Property SlotID

        /// <summary>
        /// SlotID: Banner 編號的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SlotIDProperty = DependencyProperty.Register(
          "SlotID", typeof(int),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(-1, new PropertyChangedCallback(OnPropertySlotIDChanged)));

        /// <summary>
        /// 板卡的 Slot ID
        /// </summary>
        public int SlotID
        {
            // The default is -1 until a slot is assigned. Any change runs SlotIDChanged, which
            // rewrites the slot label and the starting port IDs of every card.
            get { return (int)GetValue(IOBoardItemControl2.SlotIDProperty); }
            set { SetValue(IOBoardItemControl2.SlotIDProperty, value); }
        }

        #endregion

        #region Property SubBoardOneType

        /// <summary>
        /// SubBoardOneType: One Card Type的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardOneTypeProperty = DependencyProperty.Register(
          "SubBoardOneType",
          typeof(AthenaII_SubType),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(AthenaII_SubType.NO_CARD, new PropertyChangedCallback(OnPropertyTypeOneChanged)));

        /// <summary>
        ///  One Card Type
        /// </summary>
        public AthenaII_SubType SubBoardOneType
        {
            // The default is NO_CARD. WPF calls the change callback only when the value really
            // differs, so assigning NO_CARD to a fresh control does not run TypeOneChanged.
            get { return (AthenaII_SubType)GetValue(IOBoardItemControl2.SubBoardOneTypeProperty); }
            set { SetValue(IOBoardItemControl2.SubBoardOneTypeProperty, value); }
        }

        #endregion

        #region Property SubBoardTwoType

        /// <summary>
        /// SubBoardTwoType: Two Card Type的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardTwoTypeProperty = DependencyProperty.Register(
          "SubBoardTwoType",
          typeof(AthenaII_SubType),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(AthenaII_SubType.NO_CARD, new PropertyChangedCallback(OnPropertyTypeTwoChanged)));

        /// <summary>
        /// Two Card Type
        /// </summary>
        public AthenaII_SubType SubBoardTwoType
        {
            // The default is NO_CARD, so the first assignment of NO_CARD does not reach
            // TypeTwoChanged. Under a CTL board, changes here never reach any card.
            get { return (AthenaII_SubType)GetValue(IOBoardItemControl2.SubBoardTwoTypeProperty); }
            set { SetValue(IOBoardItemControl2.SubBoardTwoTypeProperty, value); }
        }

        #endregion

        #region Property SubBoardOneMapOneID

        /// <summary>
        /// SubBoardOneMapOneID: Input Signal Banner map to backplane band 0 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardOneMapOneIDProperty = DependencyProperty.Register(
          "SubBoardOneMapOneID",
          typeof(int),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardOneMapOneChanged)));


        /// <summary>
        /// 輸入訊號經由背板帶0(B0)通到MB或是ECHO
        /// </summary>
        public int SubBoardOneMapOneID
        {
            get
            {
                // The metadata gives no default, so the value starts at 0 for int. Assigning 0 on
                // a fresh control fires no callback, and the card keeps its own initial map ID for
                // band index 0.
                return (int)GetValue(IOBoardItemControl2.SubBoardOneMapOneIDProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardOneMapOneIDProperty, value);
            }
        }

        #endregion

        #region Property SubBoardOneMapTwoID

        /// <summary>
        /// SubBoardOneMapTwoID: Input Signal Banner map to backplane band 1 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardOneMapTwoIDProperty = DependencyProperty.Register(
          "SubBoardOneMapTwoID",
          typeof(int),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardOneMapTwoChanged)));

        /// <summary>
        /// 輸入訊號經由背板帶1(B1)通到MB或是ECHO
        /// </summary>
        public int SubBoardOneMapTwoID
        {
            get
            {
                // This also starts at 0. Only a different value reaches BoardOneMapTwoChanged,
                // which writes map index 1 of the position-one card.
                return (int)GetValue(IOBoardItemControl2.SubBoardOneMapTwoIDProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardOneMapTwoIDProperty, value);
            }
        }

        #endregion

        #region Property SubBoardTwoMapOneID

        /// <summary>
        /// SubBoardTwoMapOneID: Input Signal Banner map to backplane band 0 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardTwoMapOneIDProperty = DependencyProperty.Register(
          "SubBoardTwoMapOneID",
          typeof(int),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardTwoMapOneChanged)));


        /// <summary>
        /// 輸入訊號經由背板帶0(B0)通到MB或是ECHO
        /// </summary>
        public int SubBoardTwoMapOneID
        {
            get
            {
                // This starts at 0. Changes go to map index 0 of echoBoardTwo under ECHO_OUT, and
                // otherwise to subBoardTwo, including under CTL.
                return (int)GetValue(IOBoardItemControl2.SubBoardTwoMapOneIDProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardTwoMapOneIDProperty, value);
            }
        }

        #endregion

        #region Property SubBoardTwoMapTwoID

        /// <summary>
        /// SubBoardTwoMapTwoID: Input Signal Banner map to backplane band 1 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardTwoMapTwoIDProperty = DependencyProperty.Register(
          "SubBoardTwoMapTwoID",
          typeof(int),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardTwoMapTwoChanged)));

        /// <summary>
        /// 輸入訊號經由背板帶1(B1)通到MB或是ECHO
        /// </summary>
        public int SubBoardTwoMapTwoID
        {
            get
            {
                // This starts at 0. Changes go to map index 1 of the position-two card chosen by
                // BoardType at the time of the change.
                return (int)GetValue(IOBoardItemControl2.SubBoardTwoMapTwoIDProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardTwoMapTwoIDProperty, value);
            }
        }

        #endregion

        #region Property BoardType

        /// <summary>
        /// Type: Banner Type的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty BoardTypeProperty = DependencyProperty.Register(
          "BoardType",
          typeof(AthenaII_MotherType),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(AthenaII_MotherType.None, new PropertyChangedCallback(OnPropertyBoardTypeChanged)));

        /// <summary>
        /// Type
        /// </summary>
        public AthenaII_MotherType BoardType
        {
            // The default is None, so for routing a fresh control behaves like the sub-card case.
            // Set this before the sub types, map IDs and valid flags. TypeChanged only re-sends
            // the mother type and visibility, not values that earlier callbacks already sent to
            // other cards.
            get { return (AthenaII_MotherType)GetValue(IOBoardItemControl2.BoardTypeProperty); }
            set { SetValue(IOBoardItemControl2.BoardTypeProperty, value); }
        }

        #endregion

        #region Property SubBoardOneValidOne

        /// <summary>
        /// SubBoardOneValidOne: BoardOne 埠1輸入訊號是否存在 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardOneValidOneProperty = DependencyProperty.Register(
          "SubBoardOneValidOne",
          typeof(bool),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardOneValidOneChanged)));


        /// <summary>
        /// SubBoardOne 埠1輸入訊號是否存在
        /// </summary>
        public bool SubBoardOneValidOne
        {
            get
            {
                // Because the default is false, assigning false first causes no callback. The card
                // indicator stays at whatever the card itself starts with until a true arrives.
                return (bool)GetValue(IOBoardItemControl2.SubBoardOneValidOneProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardOneValidOneProperty, value);
            }
        }

        #endregion

        #region Property SubBoardOneValidTwo

        /// <summary>
        /// SubBoardOneValidTwo: BoardOne 埠2輸入訊號是否存在 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardOneValidTwoProperty = DependencyProperty.Register(
          "SubBoardOneValidTwo",
          typeof(bool),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardOneValidTwoChanged)));


        /// <summary>
        /// SubBoardOne 埠2輸入訊號是否存在
        /// </summary>
        public bool SubBoardOneValidTwo
        {
            get
            {
                // This starts false. A change is routed to indicator index 1 of the card chosen by
                // BoardType and SubBoardOneType.
                return (bool)GetValue(IOBoardItemControl2.SubBoardOneValidTwoProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardOneValidTwoProperty, value);
            }
        }

        #endregion

        #region Property SubBoardTwoValidOne

        /// <summary>
        /// SubBoardTwoValidOne: BoardTwo 埠1輸入訊號是否存在 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardTwoValidOneProperty = DependencyProperty.Register(
          "SubBoardTwoValidOne",
          typeof(bool),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardTwoValidOneChanged)));


        /// <summary>
        /// BoardTwo 埠1輸入訊號是否存在
        /// </summary>
        public bool SubBoardTwoValidOne
        {
            get
            {
                // This starts false. Under CTL a change reaches no card. When position one holds a
                // FALCON_DVI_OPTICAL card, it goes to subBoardTwo index 2 instead of 0.
                return (bool)GetValue(IOBoardItemControl2.SubBoardTwoValidOneProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardTwoValidOneProperty, value);
            }
        }

        #endregion

        #region Property SubBoardTwoValidTwo

        /// <summary>
        /// SubBoardTwoValidTwo: BoardTwo 埠2輸入訊號是否存在 的 Dependency Property
        /// </summary>
        public static readonly DependencyProperty SubBoardTwoValidTwoProperty = DependencyProperty.Register(
          "SubBoardTwoValidTwo",
          typeof(bool),
          typeof(IOBoardItemControl2),
          new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyBoardTwoValidTwoChanged)));


        /// <summary>
        /// SubBoardTwo 埠2輸入訊號是否存在
        /// </summary>
        public bool SubBoardTwoValidTwo
        {
            get
            {
                // This starts false. Under CTL a change reaches no card. With a FALCON_DVI_OPTICAL
                // card in position one, it lands on subBoardTwo index 3.
                return (bool)GetValue(IOBoardItemControl2.SubBoardTwoValidTwoProperty);
            }
            set
            {
                SetValue(IOBoardItemControl2.SubBoardTwoValidTwoProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// OnPropertySlotIDChanged: SlotID properety changed handler.
        /// </summary>
        /// <param name="obj">Dependency Object.</param>
        /// <param name="args">Dependency Property Changed Event Args.</param>
        private static void OnPropertySlotIDChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            // The property is registered with this class as owner, so the callback receives the
            // control whose value changed.
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // The old and new values in args are not used. SlotIDChanged reads the current SlotID
            // straight from the property.
            target.SlotIDChanged();
        }
        /// <summary>
        /// OnPropertyTypeOneChanged: Type Property Changed Handler.
        /// </summary>
        /// <param name="obj">Dependency Object.</param>
        /// <param name="args">Dependency Property Changed Event Args.</param>
        private static void OnPropertyTypeOneChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This runs only when SubBoardOneType actually changes. TypeOneChanged reads the new
            // value from the property.
            target.TypeOneChanged();
        }
        /// <summary>
        /// OnPropertyTypeTwoChanged: Type Property Changed Handler.
        /// </summary>
        /// <param name="obj">Dependency Object.</param>
        /// <param name="args">Dependency Property Changed Event Args.</param>
        private static void OnPropertyTypeTwoChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // TypeTwoChanged does nothing under a CTL board, so this change is then dropped.
            target.TypeTwoChanged();
        }
        /// <summary>
        /// OnPropertyBoardOneMapOneChanged: BoardOne Sig map to band zero properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardOneMapOneChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // The callback carries no value. BoardOneMapOneChanged reads SubBoardOneMapOneID and
            // chooses the card by BoardType.
            target.BoardOneMapOneChanged();

        }
        /// <summary>
        /// OnPropertyBoardOneMapTwoChanged: BoardOne Sig map to band 1 properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardOneMapTwoChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This forwards to BoardOneMapTwoChanged, which writes map index 1.
            target.BoardOneMapTwoChanged();
        }
        /// <summary>
        /// OnPropertyBoardTwoMapOneChanged: BoardTwo Sig map to band zero properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardTwoMapOneChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This forwards to BoardTwoMapOneChanged, which writes map index 0 of a position-two
            // card.
            target.BoardTwoMapOneChanged();
        }
        /// <summary>
        /// OnPropertyBoardTwoMapTwoChanged: BoardTwo Sig map to band 1 properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardTwoMapTwoChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This forwards to BoardTwoMapTwoChanged, which writes map index 1 of a position-two
            // card.
            target.BoardTwoMapTwoChanged();
        }
        /// <summary>
        /// OnPropertyBoardTypeChanged: Type Property Changed Handler.
        /// </summary>
        /// <param name="obj">Dependency Object.</param>
        /// <param name="args">Dependency Property Changed Event Args.</param>
        private static void OnPropertyBoardTypeChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // TypeChanged rebuilds the label, the optional background and the card visibility for
            // the new BoardType.
            target.TypeChanged();

        }
        /// <summary>
        /// OnPropertyBoardOneValidOneChanged: BoardOne Port 1 IsValid properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardOneValidOneChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // The handler routes by BoardType first and then by SubBoardOneType, so both should be
            // set before the flag.
            target.BoardOneValidOneChanged();
        }
        /// <summary>
        /// OnPropertyBoardOneValidTwoChanged: BoardOne Port 2 IsValid properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardOneValidTwoChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This forwards to BoardOneValidTwoChanged, which targets indicator index 1.
            target.BoardOneValidTwoChanged();
        }
        /// <summary>
        /// OnPropertyBoardTwoValidOneChanged: BoardTwo Port 1 IsValid properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardTwoValidOneChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // The target index depends on whether position one holds a FALCON_DVI_OPTICAL card.
            target.BoardTwoValidOneChanged();
        }
        /// <summary>
        /// OnPropertyBoardTwoValidTwoChanged: BoardTwo Port 2 IsValid properety changed handler.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The args.</param>
        private static void OnPropertyBoardTwoValidTwoChanged(DependencyObject obj,
                          DependencyPropertyChangedEventArgs args)
        {
            IOBoardItemControl2 target = obj as IOBoardItemControl2;

            // This forwards to BoardTwoValidTwoChanged, the last of the four valid-flag routes.
            target.BoardTwoValidTwoChanged();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOBoardItemControl2"/> class.
        /// </summary>
        public IOBoardItemControl2()
        {
            // InitializeComponent creates the named child elements that every change method uses,
            // such as slotTxt, subBoardOne and centralBoard.
            InitializeComponent();
        }

        /// <summary>
        /// SlotIDChanged: 更新畫面的Slot ID.
        /// </summary>
        private void SlotIDChanged()
        {
            // The label is the localized resource string followed by the 1-based slot number, so
            // SlotID 0 shows the resource text followed by 1. FindResource throws if the key
            // cannot be found.
            this.slotTxt.Text = string.Format("{0}{1}", Application.Current.FindResource("ScreenManager_Dialog_Slot").ToString(), SlotID + 1);
            // Each slot takes four consecutive port IDs. For example, SlotID 3 gives 12, so
            // position-one cards and the central card start at port 12.
            int num = this.SlotID * 4;
            this.subBoardOne.SetStartPortID(num);
            this.echoBoardOne.SetStartPortID(num);
            this.centralBoard.SetStartPortID(num);
            // The second sub position starts two ports after the first. SlotID 3 gives 14,
            // covering ports 14 and 15.
            this.subBoardTwo.SetStartPortID(num + 2);
            this.echoBoardTwo.SetStartPortID(num + 2);
        }
        /// <summary>
        /// TypeOne Changed handler.
        /// </summary>
        private void TypeOneChanged()
        {
            // The check uses the board type at this moment. If BoardType is still None, the sub
            // type goes to subBoardOne even when a later BoardType of CTL hides it.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
                // centralCard is the element shown or hidden, and centralBoard inside it receives
                // the sub type.
                this.centralCard.Visibility = Visibility.Visible;
                this.centralBoard.SetSubType(this.SubBoardOneType);
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                // The echo card is shown but is not given the sub type.
                this.echoBoardOne.Visibility = Visibility.Visible;
            }
            else
            {
                // Input, Output and None all arrive here. The card is made visible even when the
                // new type is NO_CARD, because this method never hides anything; hiding happens
                // only in TypeChanged.
                this.subBoardOne.Visibility = Visibility.Visible;
                this.subBoardOne.SetSubType(this.SubBoardOneType);
            }
        }
        /// <summary>
        /// TypeTwo Changed handler.
        /// </summary>
        private void TypeTwoChanged()
        {
            // Under CTL neither branch runs, so a change to the second sub type has no visible
            // effect.
            if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardTwo.Visibility = Visibility.Visible;
            }
            else if (this.BoardType != AthenaII_MotherType.CTL)
            {
                // As with position one, this only ever sets the card to visible and then passes
                // the sub type on.
                this.subBoardTwo.Visibility = Visibility.Visible;
                this.subBoardTwo.SetSubType(this.SubBoardTwoType);
            }
        }
        /// <summary>
        /// 應用程式八中BoardOne板卡Map帶一的Channel ID改變，通知各卡片做更新
        /// </summary>
        private void BoardOneMapOneChanged()
        {
            // Index 0 is band 0 of the card. ECHO_OUT writes to the echo card, and every other
            // BoardType, CTL included, writes to subBoardOne.
            if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardOne.SetMapID(0, this.SubBoardOneMapOneID);
            }
            else
            {
                this.subBoardOne.SetMapID(0, this.SubBoardOneMapOneID);
            }
        }
        /// <summary>
        /// 應用程式八中BoardOne板卡Map帶二的Channel ID改變，通知各卡片做更新
        /// </summary>
        private void BoardOneMapTwoChanged()
        {
            // This uses the same routing as BoardOneMapOneChanged, but with map index 1.
            if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardOne.SetMapID(1, this.SubBoardOneMapTwoID);
            }
            else
            {
                this.subBoardOne.SetMapID(1, this.SubBoardOneMapTwoID);
            }
        }
        /// <summary>
        /// 應用程式八中BoardTwo板卡Map帶一的Channel ID改變，通知各卡片做更新
        /// </summary>
        private void BoardTwoMapOneChanged()
        {
            // Index 0 of the position-two card. ECHO_OUT uses echoBoardTwo, and all other types
            // use subBoardTwo.
            if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardTwo.SetMapID(0, this.SubBoardTwoMapOneID);
            }
            else
            {
                this.subBoardTwo.SetMapID(0, this.SubBoardTwoMapOneID);
            }
        }
        /// <summary>
        /// 應用程式八中BoardTwo板卡Map帶二的Channel ID改變，通知各卡片做更新
        /// </summary>
        private void BoardTwoMapTwoChanged()
        {
            // Map index 1 of the position-two card, routed the same way as BoardTwoMapOneChanged.
            if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardTwo.SetMapID(1, this.SubBoardTwoMapTwoID);
            }
            else
            {
                this.subBoardTwo.SetMapID(1, this.SubBoardTwoMapTwoID);
            }
        }
        /// <summary>
        ///  應用程式八中BoardOne Slot Port 1輸入訊號是否存在變更，通知各卡片做更新
        /// </summary>
        private void BoardOneValidOneChanged()
        {
            // The flags are routed by BoardType first, then by the position-one sub type. A CTL
            // board sends these to the central card at indices 0 and 1. The central card has
            // only these two indicators, so the second position's flags are not sent to it.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
                this.centralBoard.SetValid(0, this.SubBoardOneValidOne);
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardOne.SetValid(0, this.SubBoardOneValidOne);
            }
            else if (this.SubBoardOneType == AthenaII_SubType.FALCON_DVI_OPTICAL)
            {
                // When position one holds a FALCON_DVI_OPTICAL card, its flags go to subBoardTwo
                // indices 0 and 1 instead of subBoardOne. The position-two flags then move to
                // indices 2 and 3, so subBoardTwo shows four indicators.
                this.subBoardTwo.SetValid(0, this.SubBoardOneValidOne);
            }
            else
            {
                // This branch is the normal sub-card case for Input, Output and None. The flag
                // goes to the card's own indicator 0.
                this.subBoardOne.SetValid(0, this.SubBoardOneValidOne);
            }
        }
        /// <summary>
        /// BoardOneValidTwoChanged: 應用程式八中BoardOne Slot Port 2輸入訊號是否存在變更，通知各卡片做更新
        /// </summary>
        private void BoardOneValidTwoChanged()
        {
            // This routing mirrors BoardOneValidOneChanged, writing index 1 instead of 0.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
                this.centralBoard.SetValid(1, this.SubBoardOneValidTwo);
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardOne.SetValid(1, this.SubBoardOneValidTwo);
            }
            else if (this.SubBoardOneType == AthenaII_SubType.FALCON_DVI_OPTICAL)
            {
                // FALCON_DVI_OPTICAL case: port 2 of position one becomes indicator 1 of
                // subBoardTwo.
                this.subBoardTwo.SetValid(1, this.SubBoardOneValidTwo);
            }
            else
            {
                this.subBoardOne.SetValid(1, this.SubBoardOneValidTwo);
            }
        }
        /// <summary>
        /// 應用程式八中BoardTwo Slot Port 1輸入訊號是否存在變更，通知各卡片做更新
        /// </summary>
        private void BoardTwoValidOneChanged()
        {
            // The CTL branch is empty, so the flag is kept in the property but no card is updated.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardTwo.SetValid(0, this.SubBoardTwoValidOne);
            }
            else if (this.SubBoardOneType == AthenaII_SubType.FALCON_DVI_OPTICAL)
            {
                // This test reads SubBoardOneType, not SubBoardTwoType. The shift to index 2
                // depends on the card in position one.
                this.subBoardTwo.SetValid(2, this.SubBoardTwoValidOne);
            }
            else
            {
                // In the normal case the position-two flags use the second card's own indices 0
                // and 1.
                this.subBoardTwo.SetValid(0, this.SubBoardTwoValidOne);
            }
        }
        /// <summary>
        /// 應用程式八中BoardTwo Slot Port 2輸入訊號是否存在變更，通知各卡片做更新
        /// </summary>
        private void BoardTwoValidTwoChanged()
        {
            // As with port 1, under CTL the value changes but no card is told.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardTwo.SetValid(1, this.SubBoardTwoValidTwo);
            }
            else if (this.SubBoardOneType == AthenaII_SubType.FALCON_DVI_OPTICAL)
            {
                // This is the fourth indicator on subBoardTwo when position one is
                // FALCON_DVI_OPTICAL. With BoardOneValidOne, BoardOneValidTwo and BoardTwoValidOne
                // it fills indices 0 through 3.
                this.subBoardTwo.SetValid(3, this.SubBoardTwoValidTwo);
            }
            else
            {
                this.subBoardTwo.SetValid(1, this.SubBoardTwoValidTwo);
            }
        }

        /// <summary>
        /// TypeChanged: 依板卡類型更新標籤、顏色與子卡顯示.
        /// </summary>
        private void TypeChanged()
        {
            // Only cards that can be visible for this board type receive the mother type. For
            // ECHO_OUT, both echo cards receive it.
            if (this.BoardType == AthenaII_MotherType.CTL)
            {
                // The else branch below also covers None, so the sub cards receive None as their
                // mother type.
                this.centralBoard.SetMotherType(this.BoardType);
            }
            else if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
            {
                this.echoBoardOne.SetMotherType(this.BoardType);
                this.echoBoardTwo.SetMotherType(this.BoardType);
            }
            else
            {
                this.subBoardOne.SetMotherType(this.BoardType);
                this.subBoardTwo.SetMotherType(this.BoardType);
            }
            // These defaults remain for any type without its own case: label "None" and a
            // transparent background.
            string text = string.Empty;
            string backgroundColor = "Transparent";
            switch (this.BoardType)
            {
                case AthenaII_MotherType.Input:
                    {
                        text = "IN";
                        // Only an Input board gets a slot color. Output, ECHO_OUT and CTL keep
                        // "Transparent".
                        backgroundColor = GetTypeColor();
                        // A sub card is shown only when its position has a card. If the type is
                        // NO_CARD, the card is not hidden here and keeps its previous visibility.
                        if (this.SubBoardOneType != AthenaII_SubType.NO_CARD)
                        {
                            this.subBoardOne.Visibility = Visibility.Visible;

                        }
                        if (this.SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        {
                            this.subBoardTwo.Visibility = Visibility.Visible;

                        }
                        // The echo and central cards are hidden explicitly, so switching from
                        // ECHO_OUT or CTL to Input clears them.
                        this.echoBoardOne.Visibility = Visibility.Hidden;
                        this.echoBoardTwo.Visibility = Visibility.Hidden;
                        this.centralCard.Visibility = Visibility.Hidden;
                        break;
                    }
                case AthenaII_MotherType.Output:
                    {
                        // Output sets the same visibility as Input but does not pick a slot color.
                        text = "OUT";
                        if (this.SubBoardOneType != AthenaII_SubType.NO_CARD)
                        {
                            this.subBoardOne.Visibility = Visibility.Visible;

                        }
                        if (this.SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        {
                            this.subBoardTwo.Visibility = Visibility.Visible;

                        }
                        this.echoBoardOne.Visibility = Visibility.Hidden;
                        this.echoBoardTwo.Visibility = Visibility.Hidden;
                        this.centralCard.Visibility = Visibility.Hidden;
                        break;
                    }
                case AthenaII_MotherType.ECHO_OUT:
                    {
                        text = "ECHO";
                        // ECHO_OUT is the one case that sets the visibility of both echo cards
                        // both ways, based on NO_CARD, after hiding the sub cards and the central
                        // card.
                        this.subBoardOne.Visibility = Visibility.Hidden;
                        this.subBoardTwo.Visibility = Visibility.Hidden;
                        this.centralCard.Visibility = Visibility.Hidden;
                        if (this.SubBoardOneType != AthenaII_SubType.NO_CARD)
                        {
                            this.echoBoardOne.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            this.echoBoardOne.Visibility = Visibility.Hidden;
                        }
                        if (this.SubBoardTwoType != AthenaII_SubType.NO_CARD)
                        {
                            this.echoBoardTwo.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            this.echoBoardTwo.Visibility = Visibility.Hidden;
                        }

                        break;
                    }
                case AthenaII_MotherType.CTL:
                    {
                        // For CTL only the central card is shown. The sub types have no effect on
                        // visibility here.
                        text = "CTL";
                        this.subBoardOne.Visibility = Visibility.Hidden;
                        this.subBoardTwo.Visibility = Visibility.Hidden;
                        this.echoBoardOne.Visibility = Visibility.Hidden;
                        this.echoBoardTwo.Visibility = Visibility.Hidden;
                        this.centralCard.Visibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        // For None and any other value, no visibility is changed, so cards shown
                        // under an earlier type stay visible.
                        text = "None";

                        break;
                    }
            }
            // This label is always written. The background below is applied only for one
            // application type.
            this.typeTxt.Text = text;

            if (AthenaIIService.CurrentApplicationType == ApplicationType.TextEditor)
            {
                // ColorConverter parses the string from GetTypeColor or the "Transparent" default
                // into a Color, and a new brush replaces the background each time.
                this.typeBack.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(backgroundColor));
            }
        }

        /// <summary>
        /// GetTypeColor: 取得OSD中顏色設定值.
        /// </summary>
        /// <returns>string represent OSD color setting.</returns>
        private string GetTypeColor()
        {
            // This covers SlotIDs outside 0 to 20, including the default -1, which keep a
            // transparent background.
            string result = "Transparent";
            switch (this.SlotID)
            {

                case 0:
                    // Each slot from 0 to 20 reads its color string from the matching
                    // AthenaIIInputCardColorDefineKeys member, one per slot.
                    result = AthenaIIInputCardColorDefineKeys.SlotZeroColor;
                    break;
                case 1:
                    result = AthenaIIInputCardColorDefineKeys.SlotOneColor;
                    break;
                case 2:
                    result = AthenaIIInputCardColorDefineKeys.SlotTwoColor;
                    break;
                case 3:
                    result = AthenaIIInputCardColorDefineKeys.SlotThreeColor;
                    break;
                case 4:
                    result = AthenaIIInputCardColorDefineKeys.SlotFourColor;
                    break;
                case 5:
                    result = AthenaIIInputCardColorDefineKeys.SlotFiveColor;
                    break;
                case 6:
                    result = AthenaIIInputCardColorDefineKeys.SlotSixColor;
                    break;
                case 7:
                    result = AthenaIIInputCardColorDefineKeys.SlotSevenColor;
                    break;
                case 8:
                    result = AthenaIIInputCardColorDefineKeys.SlotEightColor;
                    break;
                case 9:
                    result = AthenaIIInputCardColorDefineKeys.SlotNineColor;
                    break;
                case 10:
                    result = AthenaIIInputCardColorDefineKeys.SlotTenColor;
                    break;
                case 11:
                    result = AthenaIIInputCardColorDefineKeys.SlotEleColor;
                    break;
                case 12:
                    result = AthenaIIInputCardColorDefineKeys.SlotTwelColor;
                    break;
                case 13:
                    result = AthenaIIInputCardColorDefineKeys.SlotThireTeenColor;
                    break;
                case 14:
                    result = AthenaIIInputCardColorDefineKeys.SlotfourTeenColor;
                    break;
                case 15:
                    result = AthenaIIInputCardColorDefineKeys.SlotFifTeenColor;
                    break;
                case 16:
                    result = AthenaIIInputCardColorDefineKeys.SlotSixTeenColor;
                    break;
                case 17:
                    result = AthenaIIInputCardColorDefineKeys.SlotSevenTeenColor;
                    break;
                case 18:
                    result = AthenaIIInputCardColorDefineKeys.SlotEightTeenColor;
                    break;
                case 19:
                    result = AthenaIIInputCardColorDefineKeys.SlotNineTeenColor;
                    break;
                case 20:
                    result = AthenaIIInputCardColorDefineKeys.SlotTweltyColor;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the ioBoard control,開啟板卡資訊對話框，若是Input版面則再開啟設定對話框
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void ioBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount of 2 means a double-click. In the Simulator application type, no dialog
            // opens from this handler.
            if (e.ClickCount == 2 && AthenaIIService.CurrentApplicationType != ApplicationType.Simulator)
            {
                if (this.BoardType == AthenaII_MotherType.Input)
                {
                    // Marking the event handled stops it from bubbling further up the routed-event
                    // path.
                    e.Handled = true;
                    // The board info dialog gets the shared AthenaIIInfo, the constant 3 used for
                    // Input boards here, and the slot.
                    AthenaPage_BoardInfoDialog dialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 3, this.SlotID);
                    dialog.ShowInTaskbar = false;
                    dialog.Owner = Application.Current.MainWindow;
                    // ShowDialog blocks until the user closes the dialog. Owner keeps it in front
                    // of the main window.
                    dialog.ShowDialog();
                    // This is true only when DialogResult is true. A false or null result falls
                    // through to the checks below, which test other board types.
                    if (dialog.DialogResult.GetValueOrDefault() && dialog.DialogResult.HasValue)
                    {
                        // After a confirmed info dialog, the input setup dialog opens for the same
                        // slot. The return ends the handler.
                        new AthenaPage_IOBoardInputSetupDialog(this.SlotID) { Owner = Application.Current.MainWindow, ShowInTaskbar = false }.ShowDialog();

                        return;
                    }
                }
                if (this.BoardType == AthenaII_MotherType.Output)
                {
                    e.Handled = true;
                    // Output boards pass 4 and have no follow-up dialog.
                    AthenaPage_BoardInfoDialog dialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 4, this.SlotID);
                    dialog.ShowInTaskbar = false;
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowDialog();
                }

                if (this.BoardType == AthenaII_MotherType.ECHO_OUT)
                {
                    e.Handled = true;
                    // ECHO_OUT boards pass 5 and also open only the info dialog. CTL and None fall
                    // through with the event left unhandled.
                    AthenaPage_BoardInfoDialog dialog = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 5, this.SlotID);
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.ShowInTaskbar = false;
                    dialog.ShowDialog();

                }
            }
        }
        /// <summary>
        /// Handles the MouseLeftButtonDown event of the border control. 若是Text editor且視窗版面為Input則開啟設定對話框
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This path exists only in the TextEditor application type and skips the info dialog,
            // opening the input setup dialog directly for an Input board.
            if (e.ClickCount == 2 && AthenaIIService.CurrentApplicationType == ApplicationType.TextEditor && this.BoardType == AthenaII_MotherType.Input)
            {
                // The event is marked handled so no outer handler reacts to the same double-click.
                e.Handled = true;
                // The setup dialog is modal and owned by the main window, as in the confirmed path
                // of ioBoard_MouseLeftButtonDown.
                new AthenaPage_IOBoardInputSetupDialog(this.SlotID) { Owner = Application.Current.MainWindow, ShowInTaskbar = false }.ShowDialog();
            }

        }

    }
}
