/*
 * Lets the user pick an image as a new base map, previews it, and uploads it through
 * AthenaIIService. The view sets ImageData. UpdateImage then decodes it to fill Width, Height, the
 * thumbnail PreImageData and ImageSource. UploadImage picks a free ID, chooses a direct or a
 * converted upload depending on the image size, and shows the loading indicator. The reply comes
 * through the static OnUploadImageSourceComplate event, whose handler hides the indicator and then
 * either closes the view or shows the error. The constructor subscribes to that event and Clear
 * unsubscribes, so the static event keeps this instance alive and answering replies until Clear is
 * called.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;
using EvdeVex.Common.MVVM;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Views.Dialogs;
using EvdeVex.Core.Datas;
using EvdeVex.Common.Utilitys;

namespace Valtano.Frameworks.ScreenManager.ViewModels.Dialogs
{
    public class ScreenPage_BaseMapAddDialogViewModel : BindableBase
    {
        private static ValtanoLogger logger = new ValtanoLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ScreenPage_BaseMapAddDialogViewModel()
        {
            AthenaIIService.OnUploadImageSourceComplate += AthenaIIService_OnUploadImageSourceComplate;
        }

        /// <summary>
        /// Resolved from application resources when the instance is constructed; FindResource
        /// throws if the key is missing.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_Dialog_NewBasemap").ToString();
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; this.OnPropertyChanged("TitleTxt"); }
        }
        private int id = -1;
        public int ID
        {
            get { return id; }
            set { id = value; this.OnPropertyChanged("ID"); }
        }
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; this.OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Pixel size filled by UpdateImage; UploadImage compares it with the size limits and, on
        /// the converted path, trims it to even values.
        /// </summary>
        private double width;
        public double Width
        {
            get { return width; }
            set { width = value; this.OnPropertyChanged("Width"); }
        }
        private double height;
        public double Height
        {
            get { return height; }
            set { height = value; this.OnPropertyChanged("Height"); }
        }
        private string filePath = string.Empty;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; this.OnPropertyChanged("FilePath"); }
        }
        /// <summary>
        /// Encoded bytes of the chosen image; UpdateImage decodes them, and UploadImage either
        /// sends them as they are or converts them.
        /// </summary>
        private byte[] imageData;
        public byte[] ImageData
        {
            get { return imageData; }
            set { imageData = value; this.OnPropertyChanged("ImageData"); }
        }
        /// <summary>
        /// Thumbnail bytes made by UpdateImage and sent as the preview with every upload.
        /// </summary>
        private byte[] preImageData;
        public byte[] PreImageData
        {
            get { return preImageData; }
            set { preImageData = value; this.OnPropertyChanged("PreImageData"); }
        }
        /// <summary>
        /// The bytes actually sent: ImageData itself on the direct path, or the converted and
        /// packed data on the large-image path.
        /// </summary>
        private byte[] uploadImageData;
        public byte[] UploadImageData
        {
            get { return uploadImageData; }
            set { uploadImageData = value; this.OnPropertyChanged("UploadImageData"); }
        }
        /// <summary>
        /// 0 for a direct upload, 1 for the converted large-image path; sent as the upload's
        /// ImageType.
        /// </summary>
        private int ImageType = 0;
        private BitmapImage imageSource;

        public BitmapImage ImageSource
        {
            get { return imageSource; }
            set { imageSource = value; this.OnPropertyChanged("ImageSource"); }
        }

        private Visibility loadingVisibled = Visibility.Collapsed;
        public Visibility LoadingVisibled
        {
            get { return loadingVisibled; }
            set { loadingVisibled = value; this.OnPropertyChanged("LoadingVisibled"); }
        }
        /// <summary>
        /// Set by Init; UploadImage and the completion handler both call into it, so Init must run
        /// before either.
        /// </summary>
        public ScreenPage_BaseMapAddDialog BasemapView;

        public void Clear()
        {
            AthenaIIService.OnUploadImageSourceComplate -= AthenaIIService_OnUploadImageSourceComplate;
        }

        public void Init(ScreenPage_BaseMapAddDialog view)
        {
            this.BasemapView = view;
        }

        /// <summary>
        /// Decodes ImageData only to read its pixel size, then builds a thumbnail with
        /// ImageHelper.GetThumbnail at size 192 and binds a second BitmapImage decoded from that
        /// thumbnail. ImageData must already be set, because a null array makes the MemoryStream
        /// constructor throw. The returned string is always empty.
        /// </summary>
        public string UpdateImage()
        {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(ImageData);
                bitmap.EndInit();

                // PixelWidth and PixelHeight count image pixels regardless of DPI, so the limits
                // in UploadImage apply to the real pixel count.
                this.Width = bitmap.PixelWidth;
                this.Height = bitmap.PixelHeight;

                PreImageData = ImageHelper.GetThumbnail(bitmap, 192);
                var imgSource = new BitmapImage();
                imgSource.BeginInit();
                imgSource.StreamSource = new MemoryStream(PreImageData);
                imgSource.EndInit();
                ImageSource = imgSource;
            bitmap = null;
            return string.Empty;
        }
        /// <summary>
        /// Expects UpdateImage to have run: the branch reads Width and Height, and
        /// PreImageData.Length is read for the preview length.
        /// </summary>
        public void UploadImage()
        {
            if (ImageData == null)
            {
                BasemapView.ShowMessageDialog(Application.Current.FindResource("ScreenManager_Dialog_BasemapNotExist").ToString());
                return;
            }

            LoadingVisibled = Visibility.Visible;

            // Finds the lowest positive ID that is not yet a key in BasemapInfoList. Trying 1
            // through Count+1 always finds one, since Count keys cannot fill Count+1 slots: keys
            // {1, 2, 4} give 3, and keys {1, 2, 3} give 4.
            ushort id = 1;
            lock (AthenaIIData.BasemapInfoListLocker)
            {
                for (int i = 1; i <= AthenaIIData.BasemapInfoList.Count + 1; i++)
                {
                    if (!AthenaIIData.BasemapInfoList.ContainsKey(i))
                    {
                        id = (ushort)i;
                        break;
                    }
                }
            }

            // An image wider than 4096 or taller than 4080 pixels is converted and packed on a
            // background thread, which keeps the UI thread free. Smaller images send their
            // original bytes directly on the calling thread.
            if (this.Width > 4096.0 || this.Height > 4080.0)
            {
                ImageType = 1;
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        var ImageDataTmp = ImageHelper.JpegToYUV(ImageData);
                        ImageData = null;
                        UploadImageData =  ZipHelper.PackFile(ImageDataTmp);
                        // An odd size is reduced by one before sending, so 5001 by 3001 is sent as
                        // 5000 by 3000.
                        if (Width % 2 != 0) Width--;
                        if (Height % 2 != 0) Height--;
                        AthenaIIService.UploadBasemapSourceInfo(new EvdeVex.Common.Models.BasemapImage()
                        {
                            ID = id,
                            ImageType = (ushort)ImageType,
                            Width = (int)Width,
                            Height = (int)Height,
                            Data = UploadImageData,
                            Length = UploadImageData.Length,
                            PreviewData = PreImageData,
                            PreLength = PreImageData.Length
                        }, Name);
                    }
                    catch (Exception ex)
                    {
                        // If conversion or packing throws, UploadBasemapSourceInfo is never called
                        // for this attempt and the error is only logged.
                        logger.Error(ex.Message, ex);
                    }
                }) { IsBackground = true }.Start();
            }
            else
            {
                ImageType = 0;
                UploadImageData = ImageData;
                AthenaIIService.UploadBasemapSourceInfo(new EvdeVex.Common.Models.BasemapImage()
                {
                    ID = id,
                    ImageType = (ushort)ImageType,
                    Width = (int)Width,
                    Height = (int)Height,
                    Data = UploadImageData,
                    Length = UploadImageData.Length,
                    PreviewData = PreImageData,
                    PreLength = PreImageData.Length
                }, Name);
            }
        }

        /// <summary>
        /// Handles every upload completion that reaches this instance and does not check senderID.
        /// The large-image upload starts on a background thread, so the view and bound properties
        /// are touched through Dispatcher.BeginInvoke.
        /// </summary>
        private void AthenaIIService_OnUploadImageSourceComplate(bool isSuccess, int senderID, string errMsg)
        {
            if (isSuccess)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    this.BasemapView.SuccessCloseDialog();
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    LoadingVisibled = Visibility.Collapsed;
                    this.BasemapView.ShowMessageDialog(errMsg);
                }));
            }
        }
    }
}
