/*
 * Code-behind for three WPF dialogs built on BaseDialog. Each dialog creates its own view model,
 * sets it as DataContext and forwards button actions to it. The input-port dialog does the most
 * work: it fills a font list on load and lets the user style rich text for an on-screen display.
 * It renders that text to a fixed-size bitmap, reduces it to bytes using the chosen fore and back
 * colours, and passes the bytes and the serialized document markup to the view model. It can also
 * restore stored markup, font size and family, and it forwards EDID, network address and network
 * mode actions. The stay-time dialog validates one field and returns its value through a public
 * field, and every dialog clears its view model in OnClosed.
 */
using System;
using System.Reflection;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using System.Windows;
using Valtano.Frameworks.Theme.Controls;
using System.Text;
using System.IO;
using System.Windows.Markup;
using EvdeVex.Common.Utilitys;
using EvdeVex.Common.LoggerManager;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using EvdeVex.Core.Services;
using Valtano.Frameworks.ScreenManager.Models;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// AthenaPage_InputPortSetupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_InputPortSetupDialog : BaseDialog
    {
        #region Private Properties
        /// <summary>
        /// The logger is tagged with the type that declares this field initializer, so its entries
        /// are attributed to this dialog class.
        /// </summary>
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created together with the dialog, so it exists before the constructor calls Init and
        /// then sets it as DataContext.
        /// </summary>
        private AthenaPage_InputPortSetupDialogViewModel viewModel = new AthenaPage_InputPortSetupDialogViewModel();
        /// <summary>
        /// Port passed to the constructor. The sub-card selector queries this port for the first
        /// entry and the next port number for any other entry.
        /// </summary>
        private int StartPortID = 0;
        #endregion
        #region Public Function  
        public AthenaPage_InputPortSetupDialog(int portID, bool isIP, bool isCVBS4X2)
        {
            InitializeComponent();
            this.StartPortID = portID;
            // Init receives the dialog itself together with the port and the two flags, so it runs
            // before DataContext is assigned and before any binding reads the view model.
            viewModel.Init(this,portID, isIP, isCVBS4X2);
            this.DataContext = viewModel;
        }


        /// <summary>
        /// Adds one FontFamilyItem for every installed system font. The first font enumerated also
        /// becomes the view model's default TextFontFamily, and that default is later used in
        /// setOSDBtn_Click whenever no font has been picked.
        /// </summary>
        void BaseDialog_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isFirst = true;
            LanguageSpecificStringDictionary languages;
            string familyName;
            FontFamilyItem item;
            foreach (var font in Fonts.SystemFontFamilies)
            {
                languages = font.FamilyNames;
                familyName = null;
                if (isFirst)
                {
                    isFirst = false;
                    viewModel.TextFontFamily = font;
                }
                // Looks up the simplified Chinese display name. TryGetValue leaves familyName null
                // when the font has no such name, which the check below handles.
                languages.TryGetValue(XmlLanguage.GetLanguage("zh-cn"), out familyName);
                item = new FontFamilyItem();
                item.Family = font;
                // En_Name is always the font's ToString() form. InitOsdString matches the stored
                // family name against this value, not against the display name.
                item.En_Name = font.ToString();
                // Fonts without a zh-cn name are shown under their default name, so every entry
                // has a non-empty label.
                if (string.IsNullOrEmpty(familyName))
                {
                    item.Name = font.ToString();
                }
                else
                {
                    item.Name = familyName;
                }
                this.fontsCombo.Items.Add(item);
            }
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clears the view model and closes. OnClosed clears it again once the window has
            // closed, so Clear runs twice on this path.
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Handles the title-bar close in the same way as Cancel: clear the view model, run the
        /// base close logic, then close the window.
        /// </summary>
        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// Runs on every close, including Close() calls from the handlers above, so the view model
        /// is cleared however the window ends.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }


        /// <summary>
        /// Opens a WinForms file picker limited to .dat files. Only a confirmed choice changes
        /// FilePath; cancelling leaves the earlier path unchanged.
        /// </summary>
        private void edidScanBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog OPNDialog = new System.Windows.Forms.OpenFileDialog();
            OPNDialog.InitialDirectory = @"C:\";
            OPNDialog.Filter = "edid files (*.dat)|*.dat";
            OPNDialog.FilterIndex = 1;
            OPNDialog.RestoreDirectory = true;
            if (OPNDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.viewModel.FilePath = OPNDialog.FileName; 
            }
        }

        private void setEdidBtn_Click(object sender, RoutedEventArgs e)
        {
            // Sending the EDID is delegated to the view model, which works from the FilePath
            // chosen above.
            this.viewModel.SetEdid();
        }


        private void resetEdidBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.ResetEdid();
        }

        /// <summary>
        /// Sends a query only after the view model reports IsInit, so selection changes made while
        /// the dialog is being set up do not query the device. With portID 4, index 0 queries port
        /// 4 and any other index queries port 5.
        /// </summary>
        private void ComboBox_SubCardSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox selectComboBox = sender as ComboBox;
            if (null == selectComboBox)
            {
                return;
            }
            if (this.viewModel.IsInit == true)
            {
                int index = selectComboBox.SelectedIndex;
                if (index == 0)
                {
                    AthenaIIService.QueryInputCardOSDBytes(StartPortID);
                }
                else
                {
                    AthenaIIService.QueryInputCardOSDBytes(StartPortID + 1);
                }
            }
        }

        /// <summary>
        /// The Border's Tag picks the target: "1" edits the foreground, "2" edits the background,
        /// and any other tag opens the picker at Transparent and stores nothing. The background
        /// cannot be edited while IsTransformBack is true.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (null != border)
            {
                string defColor = "Transparent";
                String tag = (String)border.Tag;
                switch (tag)
                {
                    case "1":
                        defColor = this.viewModel.ForeColor;
                        break;
                    case "2":
                        if (viewModel.IsTransformBack == true)
                        {
                            return;
                        }
                        defColor = this.viewModel.BackColor;
                        break;
                    default:
                        break;
                }
                var dlg = new ColorPickerDialog();
                dlg.ShowInTaskbar = false;
                dlg.Owner = this;
                // defColor is either a colour string from the view model or "Transparent".
                // ColorConverter must be able to parse it, otherwise this line throws.
                dlg.InitialColor = (Color)ColorConverter.ConvertFromString((String)defColor);
                if (dlg.ShowDialog() == true)
                {
                    Color color = dlg.SelectedColor;
                    // Color.ToString() gives the #AARRGGBB form, which is the same string form
                    // later passed to ColorConverter and the bitmap conversion.
                    defColor = color.ToString();
                    switch (tag)
                    {
                        case "1":
                            this.viewModel.ForeColor = defColor;
                            // The new foreground is applied to the whole document, not just the
                            // user's selection, because SelectAll runs first. An empty document
                            // only gets the view model value.
                            richTextBox.SelectAll();
                            if (!richTextBox.Selection.IsEmpty)
                            {
                                RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.ForegroundProperty, this.viewModel.ForeColor);
                            }
                            break;
                        case "2":
                            this.viewModel.BackColor = defColor;
                            break;
                        default:
                            break;
                    }
                    dlg.Close();
                }
            }
        }

        /// <summary>
        /// Parses the selected item's Tag as a size. When the document is empty only the view model
        /// size is set; otherwise the size is applied to all of the text. A Tag that is not numeric
        /// throws FormatException, which is logged here.
        /// </summary>
        private void FontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection events can run while richTextBox is still null; in that case the
                // handler returns without doing anything.
                if (null == this.richTextBox)
                {
                    return;
                }
                ComboBox combox = sender as ComboBox;
                if (null != combox)
                {
                    ComboBoxItem item = combox.SelectedItem as ComboBoxItem;
                    if (null != item)
                    {
                        String tag = (String)item.Tag;
                        richTextBox.SelectAll();
                        if (richTextBox.Selection.IsEmpty == true)
                        {
                            this.viewModel.TextFontSize = Int32.Parse(tag);
                        }
                        else
                        {
                            double size = Int32.Parse(tag);
                            RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontSizeProperty, size);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Both branches store the chosen family in the view model. When the document has text, the
        /// family is also applied to all of it, because SelectAll is called first.
        /// </summary>
        private void FontFimaly_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (null == this.richTextBox)
                {
                    return;
                }
                ComboBox combox = sender as ComboBox;
                if (null != combox)
                {
                    richTextBox.SelectAll();
                    if (richTextBox.Selection.IsEmpty)
                    {
                        FontFamilyItem item = combox.SelectedItem as FontFamilyItem;
                        if (null != item)
                        {
                            this.viewModel.TextFontFamily = item.Family;
                        }
                    }
                    else
                    {
                        FontFamilyItem item = combox.SelectedItem as FontFamilyItem;
                        if (null != item)
                        {
                            this.viewModel.TextFontFamily = item.Family;
                            RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontFamilyProperty, item.Family);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// All six text boxes must be free of binding validation errors before anything is
        /// rendered. Otherwise an input-error message is shown and nothing is sent.
        /// </summary>
        private void setOSDBtn_Click(object sender, RoutedEventArgs e)
        {
            if (Validation.GetHasError(this.startRowTxt) == false &&
                Validation.GetHasError(this.startColTxt) == false &&
                Validation.GetHasError(this.fontWidTxt) == false &&
                Validation.GetHasError(this.fontHeiTxt) == false &&
                Validation.GetHasError(this.fontWid2Txt) == false &&
                Validation.GetHasError(this.fontHei2Txt) == false)
            {
                // Releases any mouse capture held by the editor before its document is serialized.
                richTextBox.ReleaseMouseCapture();
                int width = (int)this.DrawBorder.ActualWidth;
                int height = (int)this.DrawBorder.ActualHeight;
                // The bitmap size depends only on IsSmallFontSize: 256x32 for small fonts and
                // 512x64 otherwise. The DrawBorder sizes read just above are replaced here.
                if (this.viewModel.IsSmallFontSize)
                {
                    width = 256;
                    height = 32;
                }
                else
                {
                    width = 512;
                    height = 64;
                }
                StringBuilder stringBuilder = new StringBuilder();
                TextWriter xmlTW = new StringWriter(stringBuilder);
                var doc = this.richTextBox.Document;
                // Serializes the FlowDocument to XAML markup. This single string is both rendered
                // into the bitmap and passed to SetOSD as the stored description.
                XamlWriter.Save(doc, xmlTW);
                // Beyond the fixed target size, the current on-screen width of DrawBorder is also
                // passed, along with the view model's font size and family. A null result means
                // the text could not be rendered, and an error message is shown.
                var bmp = OSDFontStyleHelper.ConvertToBitmap3(width, height, (int)this.DrawBorder.ActualWidth, stringBuilder.ToString(), this.viewModel.TextFontSize, this.viewModel.TextFontFamily.ToString());
                if (null == bmp)
                {
                    var message = new BaseMessageConfig()
                    {
                        TitleText = (string)Application.Current.FindResource("ScreenManager_Error").ToString(),
                        ContentText = (string)Application.Current.FindResource("ScreenManager_Dialog_InputOSDError").ToString(),
                        MessageIconType = MessageIconType.Error,
                        MessageType = MessageType.OK
                    };
                    BaseMessageBox.Show(message);
                    return;
                }
                byte[] indexOSDByts = null;
                // Reduces the bitmap to bytes using the chosen fore and back colours. The array is
                // filled through the ref parameter, and SetOSD is called only if it ends up
                // non-null.
                TwoBitImageHelper.ToOneBinaryBitmap(bmp, ref indexOSDByts, this.viewModel.ForeColor, this.viewModel.BackColor,true);
                if (null != indexOSDByts)
                {
                    this.viewModel.SetOSD(indexOSDByts, stringBuilder.ToString());
                }
            }
            else
            {
                var message = new BaseMessageConfig()
                {
                    TitleText = (string)Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = (string)Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                };
                BaseMessageBox.Show(message);
            }
        }

        /// <summary>
        /// Restores the editor from a stored description. It sets the foreground from the view
        /// model, loads the markup only when IsOsdDocumentMarkup accepts it, and then sets the size
        /// and font selectors. Any exception, such as malformed XML in the check, is logged rather
        /// than thrown.
        /// </summary>
        public void InitOsdString(string desc)
        {
            try
            {
                if (null != this.richTextBox)
                {
                    this.richTextBox.Foreground =
                        new SolidColorBrush(
                            (Color)ColorConverter.ConvertFromString(this.viewModel.ForeColor));
                    if (String.IsNullOrEmpty(desc) == false)
                    {

                        if (IsOsdDocumentMarkup(desc))
                        {
                            // The as-cast leaves the current document unchanged when the markup's
                            // root is not a FlowDocument.
                            var doc = XamlReader.Parse(desc) as FlowDocument;
                            if (null != doc)
                            {
                                this.richTextBox.Document = doc;
                            }
                        }
                        else
                        {
                            logger.Error("OSD description contains unsupported element types.", null);
                        }
                          
                        // This is passed as out, and whatever it holds afterwards is what the font
                        // list is matched against below.
                        var familyName = this.viewModel.TextFontFamily.ToString();
                        // Reads the font size and family name from the description. The size picks
                        // the selector index below.
                        var fontSize = OSDFontStyleHelper.ConvertDescToFontSize(desc, out familyName);
                        // Sizes are grouped in pairs on one index each: 14–15 map to 0 and so on
                        // up to 26–27 on 6. After that, 28, 36 and 45 map to 7, 8 and 9. For
                        // example, 21 selects index 3. Any other size leaves the selector as it
                        // was.
                        switch (fontSize)
                        {
                            case 14:
                                this.fontsize_combo.SelectedIndex = 0;
                                break;
                            case 15:
                                this.fontsize_combo.SelectedIndex = 0;
                                break;
                            case 16:
                                this.fontsize_combo.SelectedIndex = 1;
                                break;
                            case 17:
                                this.fontsize_combo.SelectedIndex = 1;
                                break;
                            case 18:
                                this.fontsize_combo.SelectedIndex = 2;
                                break;
                            case 19:
                                this.fontsize_combo.SelectedIndex = 2;
                                break;
                            case 20:
                                this.fontsize_combo.SelectedIndex = 3;
                                break;
                            case 21:
                                this.fontsize_combo.SelectedIndex = 3;
                                break;
                            case 22:
                                this.fontsize_combo.SelectedIndex = 4;
                                break;
                            case 23:
                                this.fontsize_combo.SelectedIndex = 4;
                                break;
                            case 24:
                                this.fontsize_combo.SelectedIndex = 5;
                                break;
                            case 25:
                                this.fontsize_combo.SelectedIndex = 5;
                                break;
                            case 26:
                                this.fontsize_combo.SelectedIndex = 6;
                                break;
                            case 27:
                                this.fontsize_combo.SelectedIndex = 6;
                                break;
                            case 28:
                                this.fontsize_combo.SelectedIndex = 7;
                                break;
                            case 36:
                                this.fontsize_combo.SelectedIndex = 8;
                                break;
                            case 45:
                                this.fontsize_combo.SelectedIndex = 9;
                                break;
                        }

                        FontFamilyItem select = null;
                        // Looks for the first font entry whose En_Name equals familyName. If no
                        // entry matches, the current font selection stays. Changing SelectedItem
                        // raises FontFimaly_SelectionChanged, which applies the family to the
                        // loaded text.
                        foreach (var item in this.fontsCombo.Items)
                        {
                            if ((item as FontFamilyItem).En_Name == familyName)
                            {
                                select = item as FontFamilyItem;
                                break;
                            }
                        }
                        if (null != select)
                        {
                            this.fontsCombo.SelectedItem = select;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Walks the XAML node stream without building any objects and returns false at the first
        /// node outside the allowed set. It returns true only when every node passes.
        /// </summary>
        private static bool IsOsdDocumentMarkup(string desc)
        {
            // The allowed assemblies are the ones that define FlowDocument, Brush and
            // DependencyObject.
            var wpfAssemblies = new[] { typeof(FlowDocument).Assembly, typeof(Brush).Assembly, typeof(DependencyObject).Assembly };
            using (var xml = System.Xml.XmlReader.Create(new StringReader(desc)))
            using (var reader = new System.Xaml.XamlXmlReader(xml, XamlReader.GetWpfSchemaContext()))
            {
                while (reader.Read())
                {
                    // A new object must come from one of those assemblies and must be a document
                    // type, a media type, or a Freezable in System.Windows. For example,
                    // Paragraph, Run and SolidColorBrush pass, while a type from
                    // System.Windows.Controls causes false.
                    if (reader.NodeType == System.Xaml.XamlNodeType.StartObject)
                    {
                        Type type = reader.Type == null ? null : reader.Type.UnderlyingType;
                        // x:Null markup is skipped, so null property values are allowed.
                        if (type == typeof(NullExtension))
                        {
                            continue;
                        }
                        // A type the schema cannot resolve gives a null UnderlyingType and is
                        // rejected.
                        if (type == null || Array.IndexOf(wpfAssemblies, type.Assembly) < 0)
                        {
                            return false;
                        }
                        bool allowed = type.Namespace == "System.Windows.Documents"
                            || type.Namespace == "System.Windows.Media"
                            || (type.Namespace == "System.Windows" && typeof(Freezable).IsAssignableFrom(type));
                        if (!allowed)
                        {
                            return false;
                        }
                    }
                    else if (reader.NodeType == System.Xaml.XamlNodeType.StartMember && reader.Member.IsAttachable)
                    {
                        Type owner = reader.Member.DeclaringType == null ? null : reader.Member.DeclaringType.UnderlyingType;
                        if (owner == null || Array.IndexOf(wpfAssemblies, owner.Assembly) < 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        private void netTab_Loaded(object sender, RoutedEventArgs e)
        {
            // The network tab loads the current address settings into the view model each time it
            // raises Loaded.
            this.viewModel.InitNetIP();
        }



        private void setNetBtn_Click(object sender, RoutedEventArgs e)
        {
            // The IP, mask, gateway and MAC boxes must all pass validation; otherwise the same
            // input-error message as the OSD page is shown.
            if (Validation.GetHasError(this.ipTxt) == false
                && Validation.GetHasError(this.maskTxt) == false
                && Validation.GetHasError(this.gateTxt) == false
                && Validation.GetHasError(this.macTxt) == false)
            {
                this.viewModel.SetNetIP();
            }
            else
            {
                var message = new BaseMessageConfig()
                {
                    TitleText = (string)Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = (string)Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString(),
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                };
                BaseMessageBox.Show(message);
            }
        }

             /// <summary>
             /// Loads the network mode only when the URL tab is the selected one at the moment it
             /// raises Loaded.
             /// </summary>
             public void urlTab_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.urlTab.IsSelected)
            {
                this.viewModel.InitNetMode();
            }
        }

        private void setModeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.SetNetMode();
        }
    

        #endregion
    }


    /// <summary>
    /// AthenaPage_OutputPortSetupDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AthenaPage_OutputPortSetupDialog : BaseDialog
    {
        #region Private Properties
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private AthenaPage_OutputPortSetupDialogViewModel viewModel = new AthenaPage_OutputPortSetupDialogViewModel();
        #endregion
        #region Public Function  
        /// <summary>
        /// Follows the same order as the input dialog: InitializeComponent, then Init with the
        /// dialog and port, then DataContext.
        /// </summary>
        public AthenaPage_OutputPortSetupDialog(int portID)
        {
            InitializeComponent();
            viewModel.Init(this,portID);
            this.DataContext = viewModel;
        }


        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            // Clears the view model before the base close logic runs, and OnClosed clears it again
            // once the window is gone.
            this.viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        #endregion
    }


    /// <summary>
    /// ScreenPage_SaveCruiseStayTimeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_SaveCruiseStayTimeDialog : BaseDialog
    {
        #region Private Properties
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private ScreenPage_SaveCruiseDialogViewModel viewModel = new ScreenPage_SaveCruiseDialogViewModel();
        /// <summary>
        /// Holds the accepted stay time for the caller to read. It is set only when OK passes
        /// validation and stays 0 otherwise.
        /// </summary>
        public int StayTime = 0;
        #endregion
        #region Public Function  

        /// <summary>
        /// The view model is filled before InitializeComponent, so StayTime and the title are
        /// already set when DataContext is assigned. The title is two resource strings with the
        /// scene name placed between them.
        /// </summary>
        public ScreenPage_SaveCruiseStayTimeDialog(string name, int staytime)
        {

            this.viewModel.StayTime = staytime;
            this.viewModel.TitleTxt
                        = (string)Application.Current.FindResource("ScreenManager_Scene_ModityTitle1").ToString()
                        + name + (string)Application.Current.FindResource("ScreenManager_Scene_ModityTitle3").ToString(); ;

            InitializeComponent();
            this.DataContext = viewModel;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Releases mouse capture before the validation check on stayTxt is read.
            ReleaseMouseCapture();
            // When stayTxt has a validation error nothing happens and the dialog stays open, with
            // no message shown.
            if (Validation.GetHasError(this.stayTxt) == false)

            {
                // The value is copied out before the dialog closes, so the caller can still read
                // it after ShowDialog returns true.
                this.StayTime = this.viewModel.StayTime;
                this.DialogResult = true;
                base.CloseButtonEvent(); 
                this.Close();
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.Clear();
            // DialogResult false tells the caller the stay time was not accepted, so StayTime
            // keeps its earlier value.
            this.DialogResult = false;
            base.CloseButtonEvent(); 
            this.Close();
        }

        protected override void CloseButtonEvent()
        {
            this.viewModel.Clear();
            // The title-bar close is treated as a cancel: the view model is cleared and
            // DialogResult is set to false.
            this.DialogResult = false;
            base.CloseButtonEvent(); 
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            this.viewModel.Clear();
            base.OnClosed(e);
        }

        #endregion
    }
}
