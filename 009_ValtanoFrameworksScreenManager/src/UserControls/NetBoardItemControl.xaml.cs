using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.UserControls
{
    /// <summary>
    /// NetBoardItemControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NetBoardItemControl : UserControl
    {
        /// <summary>
        /// BoardID 의존성 프로퍼티에 대한 유틸리티 함수입니다.(Get/Set)
        /// </summary>
        public int BoardID
        {
            get { return (int)GetValue(BoardIDProperty); }
            set { SetValue(BoardIDProperty, value); }
        }

        /// <summary>
        /// BoardIDProperty 의존성 프로퍼티에 대한 데이터
        /// Default 15
        /// </summary>
        public static readonly DependencyProperty BoardIDProperty =
            DependencyProperty.Register("BoardID", typeof(int), typeof(NetBoardItemControl),
                new FrameworkPropertyMetadata(15, OnPropertyChanged));

        /// <summary>
        /// BoardIDProperty 의존성 프로퍼티의 바인딩 값 변경되면 호출됨
        /// </summary>
        /// <param name="obj">값이 변경된 컨트롤</param>
        /// <param name="args">변경 정보</param>
        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as NetBoardItemControl).EnabledChanged();
        }

        #region WPF UserControl 이벤트 목록(생성자)
        /// <summary>
        /// NetBoardItemControl 생성자 : XAML과 바인딩
        /// </summary>
        public NetBoardItemControl()
        {
            // The callback fires only on a change, never for the default 15, so head and body keep
            // their XAML visibility until BoardID changes.
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// NetBoardItemControl에 대해서 BoardID 속성 값에 따라 head/body 표시 여부 결정
        /// </summary>
        public void EnabledChanged()
        {
            // 웹 애플리케이션이라면
            if (AthenaIIService.CurrentApplicationType == ApplicationType.WEB_ATHENA)
            {
                // 항목 선택 안되게 함.
                this.baseBoard.IsHitTestVisible = false;
                // Head and body stay as they were; with hit testing off, the double-click dialog
                // never opens in the web edition.
                return;
            }

            // 마스킹 처리
            var value = this.BoardID & 15;
            // Only the low four bits count: all set collapses, any bit clear shows. E.g. 31 & 15 =
            // 15 collapses; 22 & 15 = 6 shows.
            if (value < 15)
            {
                this.head.Visibility = Visibility.Visible;
                this.body.Visibility = Visibility.Visible;
            }
            else
            {
                this.head.Visibility = Visibility.Collapsed;
                this.body.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 네트를 더블클릭 했을경우 보드 정보 대화상자를 표시함
        /// </summary>
        private void netBoard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 더블 클릭한 마우스인지 체크
            if (e.ClickCount == 2)
            {
                // Stops ancestors from also acting on the double-click.
                e.Handled = true;

                AthenaPage_BoardInfoDialog boardInfoDlg = new AthenaPage_BoardInfoDialog(AthenaIIData.AthenaIIInfo, 1, 0);
                Window win = boardInfoDlg as Window;
                win.ShowInTaskbar = false;
                // Owner keeps the dialog above the main window; ShowDialog blocks until it closes.
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
        }
    }
}
