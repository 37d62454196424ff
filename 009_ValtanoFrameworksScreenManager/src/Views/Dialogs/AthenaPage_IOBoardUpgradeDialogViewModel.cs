/*
 * Backs the dialog that loads a firmware file for an IO board and sends it to AthenaIIService.
 * Init subscribes to the upgrade completion event, stores the view, the 1-based slot and the
 * upgrade type, and picks the title. Clear must follow to remove that subscription. OpenFile
 * checks the 164-byte header of the chosen file, takes the version and time strings from it, and
 * stores the whole file as Base64 in Content. It enables the OK button only when all of that
 * succeeds. Upgrade shows the overlay and sends the 0-based slot, the type and Content; the
 * completion handler acts only on replies for that slot.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Services;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_IOBoardUpgradeDialog ViewModel
    /// </summary>
    public class AthenaPage_IOBoardUpgradeDialogViewModel : BindableBase
    {
        #region 成员变量
        private string titleTxt = string.Empty;
        /// <summary>
        /// Stays at -1 until Init; Upgrade and the completion handler both work with SlotID - 1.
        /// </summary>
        private int slotID = -1;
        private int type = -1;

        private string fileName = string.Empty;
        private string fileVersion = string.Empty;
        private string fileTime = string.Empty;
        private string content = string.Empty;

        /// <summary>
        /// The OK button starts disabled, and only a successful OpenFile enables it.
        /// </summary>
        private bool okBtnEnable = false;
        private Visibility loadingVisibled = Visibility.Collapsed;
        #endregion

        #region 外部访问
        /// <summary>
        /// 标题文本
        /// </summary>
        public string TitleTxt { get => titleTxt; set { titleTxt = value; OnPropertyChanged("TitleTxt"); } }
        /// <summary>
        /// 板子由1开始
        /// </summary>
        public int SlotID { get => slotID; set { slotID = value; OnPropertyChanged("SlotID"); } }
        /// <summary>
        /// 1输入板FPGA，2输入板MCU，3输出板FPGA，4输出板MCU
        /// </summary>
        public int Type { get => type; set { type = value; OnPropertyChanged("Type"); } }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get => fileName; set { fileName = value; OnPropertyChanged("FileName"); } }
        /// <summary>
        /// 版本号
        /// </summary>
        public string FileVersion { get => fileVersion; set { fileVersion = value; OnPropertyChanged("FileVersion"); } }
        /// <summary>
        /// 时间
        /// </summary>
        public string FileTime { get => fileTime; set { fileTime = value; OnPropertyChanged("FileTime"); } }
        /// <summary>
        /// 文件内容
        /// </summary>
        public string Content { get => content; set { content = value; OnPropertyChanged("Content"); } }
        /// <summary>
        /// 按钮可用性
        /// </summary>
        public bool OkBtnEnable { get => okBtnEnable; set { okBtnEnable = value; OnPropertyChanged("OkBtnEnable"); } }
        /// <summary>
        /// 加载界面显示
        /// </summary>
        public Visibility LoadingVisibled { get => loadingVisibled; set { loadingVisibled = value; OnPropertyChanged("LoadingVisibled"); } }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view">当前对象</param>
        /// <param name="slot">板子ID</param>
        /// <param name="t">升级类型</param>
        public void Init(AthenaPage_IOBoardUpgradeDialog view, int slot, int t)
        {
            // Every Init call adds another subscription, so each call must be paired with one
            // Clear call.
            AthenaIIService.OnUpgradeIOBoardComplete += AthenaIIService_OnUpgradeIOBoardComplete;

            ViewDilaog = view;
            SlotID = slot;
            Type = t;
            // A type outside 1–4 leaves TitleTxt at its initial empty string.
            switch (t)
            {
                case 1:
                    TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_InputFPGAUpgrade").ToString();
                    break;
                case 2:
                    TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_InputMCUUpgrade").ToString();
                    break;
                case 3:
                    TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_OutputFPGAUpgrade").ToString();
                    break;
                case 4:
                    TitleTxt = Application.Current.FindResource("ScreenManager_Dialog_OutputCardMCUUpgrade").ToString();
                    break;
            }
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Removes the handler that Init added; until this runs, the service's event holds a
            // reference to this instance and keeps invoking it for matching slots.
            AthenaIIService.OnUpgradeIOBoardComplete -= AthenaIIService_OnUpgradeIOBoardComplete;
        }
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void OpenFile(string filePath)
        {
            // The finally block sets OkBtnEnable from this flag, so every exit path updates the
            // button, including the early return on a bad header.
            bool isopen = false;
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                // Reads the header into a buffer. If the file is shorter than 164 bytes, the end
                // of the buffer stays zero and the marker check below fails.
                byte[] temp = new byte[164]; ;
                fileStream.Read(temp, 0, 164);
                // Bytes 160–163 of the header must hold the four fixed marker bytes; otherwise an
                // error box is shown and the button ends up disabled.
                if (temp[160] != 0xAA ||
                    temp[161] != 0x99 ||
                    temp[162] != 0x55 ||
                    temp[163] != 0x66)
                {
                    //类型不正确
                    BaseMessageBox.Show(new BaseMessageConfig()
                    {
                        TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                        ContentText = Application.Current.FindResource("ScreenManager_Dialog_FileError").ToString(),
                        MessageIconType = MessageIconType.Error,
                        MessageType = MessageType.OK
                    });
                    return;
                }

                // Takes the text between the last backslash and the last dot. For example,
                // "C:\fw\board_v2.bin" gives Substring(6, 14 - 5 - 1 = 8), which is "board_v2".
                // With no dot after the last backslash the length is negative, Substring throws,
                // and the catch shows the file error.
                FileName = filePath.Substring(filePath.LastIndexOf("\\") + 1, filePath.LastIndexOf(".") - filePath.LastIndexOf("\\") - 1);
                byte[] field = new byte[6];
                // The version is the 6 bytes at header offset 59, decoded as UTF-8 with NUL
                // padding removed.
                Array.Copy(temp, 59, field, 0, 6);
                FileVersion = Encoding.UTF8.GetString(field).Replace("\0", "");
                field = new byte[10];
                // The time is the 10 bytes at header offset 84, handled the same way as the
                // version.
                Array.Copy(temp, 84, field, 0, 10);
                FileTime = Encoding.UTF8.GetString(field).Replace("\0", "");
                // The file length is cast to int, and the body is everything after the first 164
                // bytes.
                int size = (int)fileStream.Length;
                byte[] datab = new byte[size - 164];
                fileStream.Read(datab, 0, size - 164);
                // The header and body are joined again, so Content encodes the complete file,
                // header included.
                byte[] data = new byte[size];
                Array.Copy(temp, 0, data, 0, 164);
                Array.Copy(datab, 0, data, 164, size - 164);
                // Content is the payload that Upgrade passes to the service.
                Content = EncryptedHelper.GetBase64(data);//把Stream转换为Base64

                isopen = true;
            }
            catch (Exception)
            {
                // Any exception from opening, reading, slicing or encoding ends up here with the
                // same file-error message.
                isopen = false;
                BaseMessageBox.Show(new BaseMessageConfig()
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = Application.Current.FindResource("ScreenManager_Dialog_FileError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
            finally
            {
                if (fileStream != null)
                {
                    // The stream is closed in finally, so the file handle is released on success,
                    // on the early return and on an exception.
                    fileStream.Close();
                }
                if (isopen)
                {
                    OkBtnEnable = true;
                }
                else
                {
                    OkBtnEnable = false;
                }
            }
        }
        /// <summary>
        /// 升级
        /// </summary>
        public void Upgrade()
        {
            // The overlay stays up until the completion handler receives a reply for this slot.
            LoadingVisibled = Visibility.Visible;
            // SlotID is converted to the service's 0-based numbering; for example, slot 3 is sent
            // as 2.
            AthenaIIService.UpgradeIOBoard(SlotID - 1, Type, Content);
        }

        #region 事件和回调
        /// <summary>
        /// 当前对象
        /// </summary>
        private AthenaPage_IOBoardUpgradeDialog ViewDilaog;
        /// <summary>
        /// 升级回调
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        /// <param name="slotID">板子ID</param>
        /// <param name="errMsg">错误信息</param>
        private void AthenaIIService_OnUpgradeIOBoardComplete(bool isSuccess, int slotID, string errMsg)
        {
            // The service reports a 0-based slot, so the check compares against SlotID - 1.
            // Replies for other slots are ignored and leave the overlay as it is.
            if (slotID == SlotID - 1)
            {
                if (isSuccess)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        if (ViewDilaog != null)
                        {
                            // On success the dialog is closed by calling the view's cancel-button
                            // handler with null sender and arguments.
                            ViewDilaog.CancelBtn_Click(null, null);
                        }
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LoadingVisibled = Visibility.Collapsed;
                        if (ViewDilaog != null)
                        {
                            // On failure the overlay is hidden first, and then the view shows the
                            // service's errMsg.
                            ViewDilaog.ShowMessageDialog(errMsg);
                        }
                    }));
                }
            }
        }
        #endregion
    }
}
