/*
 * Code-behind for a dialog that creates or edits an on-screen-display text item from formatted
 * text typed into a RichTextBox. On load it fills the font list with system fonts, restores the
 * saved FlowDocument XAML of an existing item and selects the matching font size. On OK the
 * document is serialised to XAML and rendered to a bitmap at the size of DrawBorder. That bitmap
 * is turned into a two-colour buffer using the view model's colours and transparency flag, then
 * passed to the view model along with XAML rewritten by EditDoc. Toolbar handlers apply formatting
 * to the current selection, while the view model holds the default size, family and colours used
 * at render time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Xml.Linq;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.ScreenManager.Models;
using Valtano.Frameworks.ScreenManager.ViewModels.Dialogs;
using Valtano.Frameworks.Theme.Controls;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    /// <summary>
    /// ScreenPage_OSDAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenPage_OSDAddDialog : BaseDialog
    {
        private ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private ScreenPage_OSDAddDialogViewModel viewModel = new ScreenPage_OSDAddDialogViewModel();

        public int OSDID = -1;
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="screenID">屏幕ID</param>
        /// <param name="textItem">激活文字</param>
        public ScreenPage_OSDAddDialog(int screenID, OSDTextItem textItem)
        {
            // Init runs before InitializeComponent here, so named controls such as richTextBox are
            // still null while Init executes.
            viewModel.Init(this, screenID, textItem);
            InitializeComponent();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void BaseDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The first font family in the enumeration becomes the default for both the view
                // model and the editor.
                bool isFirst = true;
                //加载字体
                foreach (FontFamily _font in Fonts.SystemFontFamilies)
                {
                    //特殊字体处理
                    LanguageSpecificStringDictionary _fontFamilyMap = _font.FamilyNames;
                    string tmp = null;
                    if (isFirst)
                    {
                        isFirst = false;
                        viewModel.TextFontFamily = _font;
                        richTextBox.FontFamily = _font;
                    }
                    // If the family has a zh-cn name, the combo shows that name; otherwise it
                    // falls back to the family's ToString text.
                    _fontFamilyMap.TryGetValue(XmlLanguage.GetLanguage("zh-cn"), out tmp);
                    FontFamilyItem item = new FontFamilyItem();
                    item.Family = _font;
                    if (String.IsNullOrEmpty(tmp))
                    {
                        item.Name = _font.ToString();
                    }
                    else
                    {
                        item.Name = tmp;
                    }
                    fontsCombo.Items.Add(item);
                }
                // The item's saved XAML is parsed back into the editor. Text that does not parse
                // to a FlowDocument leaves the default document in place. A parse exception goes
                // to the outer catch, which logs it and skips the font-size sync below.
                if ((this.richTextBox != null) && (this.viewModel.TextItem != null) && !string.IsNullOrEmpty(this.viewModel.TextItem.ImageDescribe))
                {
                    FlowDocument fd = XamlReader.Parse(this.viewModel.TextItem.ImageDescribe) as FlowDocument;
                    if (fd != null)
                    {
                        this.richTextBox.Document = fd;
                    }
                }
                // Each size item carries its size as a numeric string in Tag. Setting SelectedItem
                // fires FontSize_SelectionChanged, which writes the same size back to the view
                // model while the editor selection is empty.
                if (viewModel.TextFontSize > 0)
                {
                    foreach (ComboBoxItem item in FontSizeCom.Items)
                    {
                        string temp = (string)(item.Tag);
                        int value = int.Parse(temp);
                        if (viewModel.TextFontSize == value)
                        {
                            FontSizeCom.SelectedItem = item;
                            break;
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
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件</param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // A binding validation error on width, height or name stops the whole save and shows
            // the input-error message instead.
            if (!Validation.GetHasError(widthTxt) && !Validation.GetHasError(heightTxt) && !Validation.GetHasError(nameTxt))
            {
                try
                {
                    richTextBox.ReleaseMouseCapture();
                    //通过FlowDocument获取richtextBox的完整xaml文本描述
                    int width = (int)this.DrawBorder.ActualWidth;
                    int height = (int)this.DrawBorder.ActualHeight;
                    StringBuilder builder = new StringBuilder();
                    StringWriter writer = new StringWriter(builder);
                    FlowDocument document = this.richTextBox.Document;
                    // XamlWriter writes the full FlowDocument, including the root element's
                    // attributes, which EditDoc later takes apart and restores.
                    XamlWriter.Save(document, writer);
                    string xamlStr = builder.ToString();
                    xamlStr = builder.ToString();
                    BitmapSource source3 = OSDFontStyleHelper.ConvertToBitmap3(width, height, width, xamlStr, viewModel.TextFontSize, viewModel.TextFontFamily.ToString());
                    // A null bitmap from the renderer is treated as invalid OSD input; nothing is
                    // saved and the dialog stays open.
                    if (source3 == null)
                    {
                        string message = Application.Current.FindResource("ScreenManager_Dialog_InputOSDError").ToString();
                        BaseMessageBox.Show(new BaseMessageConfig
                        {
                            TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                            ContentText = message,
                            MessageIconType = MessageIconType.Error,
                            MessageType = MessageType.OK
                        });
                    }
                    else
                    {
                        // The bitmap is rendered from the unmodified XAML, but the rewritten XAML
                        // is what gets stored with the item.
                        xamlStr = EditDoc(xamlStr);
                        byte[] buffer = null;
                        TwoBitImageHelper.ToTwoBinaryBitmap(source3, out buffer, viewModel.ForeColor, viewModel.BackColor, viewModel.IsTransBack);
                        // A non-null TextItem, supplied through the constructor, means an existing
                        // item is being edited rather than added.
                        if (viewModel.TextItem != null)
                        {
                            viewModel.EditOSDText(buffer, width, height, xamlStr);
                        }
                        else
                        {
                            viewModel.AddOSDText(buffer, width, height, xamlStr);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged, so the dialog stays open with nothing saved.
                    logger.Error(ex.Message, ex);
                }
            }
            else
            {
                string message = Application.Current.FindResource("ScreenManager_Dialog_InputError").ToString();
                BaseMessageBox.Show(new BaseMessageConfig
                {
                    TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                    ContentText = message,
                    MessageIconType = MessageIconType.Error,
                    MessageType = MessageType.OK
                });
            }
        }

        /// <summary>
        /// 处理字体大小属性
        /// </summary>
        /// <param name="proDoc">控件生成的描述文本</param>
        private string EditDoc(string proDoc)
        {
            // EditDoc relies on the root start tag beginning with the 14 characters "<FlowDocument
            // ". The root attributes are cut out as the text between those 14 characters and the
            // first '>', which gives a root with no xmlns. Child names then carry no namespace, so
            // Elements("Paragraph") can match them. The attributes are re-inserted after the
            // 13-character "<FlowDocument" at the end.
            string retStr = string.Empty;
            string contentStr = string.Empty;
            int temp = proDoc.IndexOf('>');
            string xmlHead = proDoc.Substring(0, 14);
            string xmlLast = proDoc.Substring(temp, proDoc.Length - temp);
            string proStr = xmlHead + xmlLast;
            string proAtt = proDoc.Substring(14, temp - 14);
            // This parse works only because the namespace declarations were removed together with
            // the other root attributes.
            XElement xe = XElement.Parse(proStr);
            if (xe != null)
            {
                string vleStr = string.Empty;
                // Only direct Paragraph children of the root are visited; other blocks such as
                // lists, tables or sections pass through unchanged.
                IEnumerable<XElement> paraChildren = from paras in xe.Elements("Paragraph") select paras;
                foreach (var ele in paraChildren)
                {
                    // A paragraph with no child elements keeps its plain text value.
                    if (!ele.HasElements)
                    {
                        vleStr = ele.Value;
                    }
                    else
                    {
                        // Casting an element to string yields the concatenated text of all its
                        // descendants, the same result as Value in the other branch.
                        vleStr = (string)ele;
                    }
                    var runChildren = from runs in ele.Elements("Run") select runs;
                    // A paragraph with no direct Run children is rebuilt as a single Run carrying
                    // the default size and xml:lang zh-cn. RemoveAll also drops the paragraph's
                    // own attributes and any nested formatting elements, keeping only their text.
                    if (runChildren.Count() == 0)
                    {
                        XElement tempEle = new XElement("Run", new XAttribute("FontSize", viewModel.TextFontSize), new XAttribute(XNamespace.Xml + "lang", "zh-cn"));
                        tempEle.SetValue(vleStr);
                        ele.RemoveAll();
                        ele.Add(tempEle);
                    }
                    else
                    {
                        // Runs with an explicit FontSize keep it, and runs without one get the
                        // dialog's default size. Runs nested inside spans are not visited.
                        foreach (var run in runChildren)
                        {
                            var att = run.Attribute("FontSize");
                            if (att == null)
                            {
                                //添加属性
                                run.SetAttributeValue("FontSize", viewModel.TextFontSize);
                            }
                        }
                    }
                }
            }
            retStr = xe.ToString();
            // Line breaks and whitespace between tags are removed, including whitespace-only text
            // that sits between two tags.
            retStr = retStr.Replace("\r\n", "");
            retStr = Regex.Replace(retStr, @">\s+<", "><");
            // Example: with "<FlowDocument a b>…" the root attributes text is "a b", and the
            // result becomes "<FlowDocument a b>" followed by the rewritten children.
            retStr = retStr.Substring(0, 13) + " " + proAtt + retStr.Substring(13);

            return retStr;
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender">按钮对象</param>
        /// <param name="e">事件</param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 关闭或退出窗体（虚方法 由继承BaseDialog实现）
        /// </summary>
        protected override void CloseButtonEvent()
        {
            viewModel.Clear();
            base.CloseButtonEvent();
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.Clear();
            base.OnClosed(e);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void SuccessCloseDialog()
        {
            // Setting DialogResult tells the ShowDialog caller that the save succeeded. WPF allows
            // this only on a window shown modally.
            viewModel.Clear();
            this.DialogResult = true;
            base.CloseButtonEvent();
            this.Close();
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="message">提示信息</param>
        public void ShowMessageDialog(string message)
        {
            BaseMessageBox.Show(new BaseMessageConfig
            {
                TitleText = Application.Current.FindResource("ScreenManager_Error").ToString(),
                ContentText = message,
                MessageIconType = MessageIconType.Error,
                MessageType = MessageType.OK
            });
        }

        #region 富文本
        /// <summary>
        /// The button's IsSelected flag, not the formatting of the current selection, decides
        /// whether bold is applied or removed on each click.
        /// </summary>
        private void fontBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (fontBoldBtn.IsSelected)
            {
                RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontWeightProperty, FontWeights.Normal);
                fontBoldBtn.IsSelected = false;
            }
            else
            {
                RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontWeightProperty, FontWeights.Bold);
                fontBoldBtn.IsSelected = true;
            }
        }

        private void fontItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (fontItalicBtn.IsSelected)
            {
                RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontStyleProperty, FontStyles.Normal);
                fontItalicBtn.IsSelected = false;
            }
            else
            {
                RichTextBoxHelper.ApplyToSelection(richTextBox, TextBlock.FontStyleProperty, FontStyles.Italic);
                fontItalicBtn.IsSelected = true;
            }
        }

        private void fontUnderlineBtn_Click(object sender, RoutedEventArgs e)
        {
            // Underline is removed by clearing every property of the selection and reapplying the
            // saved style, weight, family and size. Any colours, highlight and other formatting on
            // the selection are lost as a result.
            if (this.fontUnderlineBtn.IsSelected)
            {
                try
                {
                    // Here lastWeight holds the FontStyle and lastStyle holds the FontWeight; each
                    // is reapplied to its matching property.
                    FontStyle lastWeight = FontStyles.Normal;
                    object lastStyleobj = this.richTextBox.Selection.GetPropertyValue(TextBlock.FontStyleProperty);
                    if (lastStyleobj != null)
                    {
                        lastWeight = (FontStyle)this.richTextBox.Selection.GetPropertyValue(TextBlock.FontStyleProperty);
                    }
                    FontWeight lastStyle = FontWeights.Normal;
                    object lastWeightobj = this.richTextBox.Selection.GetPropertyValue(TextBlock.FontWeightProperty);
                    // A mixed selection returns DependencyProperty.UnsetValue, so weight and
                    // family fall back to Normal and null. Style and size are cast directly, so if
                    // that cast throws, the catch logs it and the button stays selected.
                    if (lastWeightobj is FontWeight)
                    {
                        lastStyle = (FontWeight)lastWeightobj;
                    }
                    FontFamily lastFamily = null;
                    object lastFamilyobj = this.richTextBox.Selection.GetPropertyValue(TextBlock.FontFamilyProperty);
                    if (lastFamilyobj is FontFamily)
                    {
                        lastFamily = (FontFamily)lastFamilyobj;
                    }
                    double size = (double)this.richTextBox.Selection.GetPropertyValue(TextBlock.FontSizeProperty);

                    this.richTextBox.Selection.ClearAllProperties();

                    RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontStyleProperty, lastWeight);

                    RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontWeightProperty, lastStyle);
                    if (lastFamily != null)
                    {
                        RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontFamilyProperty, lastFamily);
                    }
                    RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontSizeProperty, size);
                    fontUnderlineBtn.IsSelected = false;
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                }

            }
            else
            {
                RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.TextDecorationsProperty, TextDecorations.Underline);
                fontUnderlineBtn.IsSelected = true;
            }
        }

        private void transBackBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!transBackBtn.IsSelected)
            {
                // The flag is read only at OK time, when the two-colour buffer is built.
                viewModel.IsTransBack = true;
                transBackBtn.IsSelected = true;
            }
            else
            {
                viewModel.IsTransBack = false;
                transBackBtn.IsSelected = false;
            }
        }

        private void fontColorBtn_Click(object sender, RoutedEventArgs e)
        {
            // The colour stored by the picker's change event is applied to the selection only when
            // the button itself is clicked.
            RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString(viewModel.FontColor)));
        }

        private void fontColorBtn_SelectedColorChangedEvent(string color)
        {
            viewModel.FontColor = color;
        }

        private void fontHighlightBtn_Click(object sender, RoutedEventArgs e)
        {
            RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.BackgroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString(viewModel.HilightFontColor)));
        }

        private void fontHighlightBtn_SelectedColorChangedEvent(string color)
        {
            viewModel.HilightFontColor = color;
        }

        private void fontBackColorBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void fontBackColorBtn_SelectedColorChangedEvent(string color)
        {
            // Choosing a background colour only stores it in the view model; the button's click
            // handler does nothing.
            viewModel.BorderBackColor = color;
        }

        private void FontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The guard covers selection events raised before richTextBox has been assigned.
                if (this.richTextBox == null)
                {
                    return;
                }
                ComboBox box = sender as ComboBox;
                if (box != null)
                {
                    ComboBoxItem item = box.SelectedItem as ComboBoxItem;
                    if (item != null)
                    {
                        string tmp = (string)(item.Tag);
                        int idx = int.Parse(tmp);
                        // With no text selected, the size becomes the default that EditDoc and the
                        // renderer use; otherwise it changes only the selected text.
                        if (this.richTextBox.Selection.IsEmpty)
                        {
                            viewModel.TextFontSize = idx;
                        }
                        else
                        {
                            double value = idx;
                            RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontSizeProperty, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void FontFimaly_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.richTextBox == null)
                {
                    return;
                }

                ComboBox box = sender as ComboBox;
                if (box != null)
                {
                    FontFamilyItem item = box.SelectedItem as FontFamilyItem;
                    if (item != null)
                    {
                        // The family is applied to the selection only; unlike the size handler,
                        // this never changes viewModel.TextFontFamily, which the renderer uses.
                        RichTextBoxHelper.ApplyToSelection(this.richTextBox, TextBlock.FontFamilyProperty, item.Family);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
