/*
 * Renders a rich-text markup string into a fixed-size image, reads its font settings, and encodes
 * a GDI bitmap as JPEG. Each parsing method rebuilds the root tag, parses the text with XElement,
 * and walks the direct Paragraph children and their Run children. From each Run it reads
 * FontFamily, FontSize, FontWeight, FontStyle and an underline TextDecoration. ConvertToBitmap and
 * ConvertToBitmap2 make two passes per paragraph: the first finds the tallest run, and the second
 * draws runs left to right with their bottoms on that height. ConvertToBitmap3 instead splits text
 * into TextDescribe segments no wider than a limit and draws one segment per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using EvdeVex.Common.LoggerManager;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows.Controls;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Keeps no fields: every call parses its document afresh and holds all style state in locals,
    /// so calls never affect one another.
    /// </summary>
    public static class OSDFontStyleHelper
    {
        /// <summary>
        /// 将文档文字转换为图片 GDI
        /// </summary>
        public static System.Drawing.Bitmap ConvertToBitmap(int width, int height, string document, int fontsize, string fontFimaly)
        {
            // The fontsize and fontFimaly parameters are the default style that each Run may
            // override. The working copies below are restored to them after a paragraph's
            // measuring pass and after every run in the drawing pass.
            int fontSize = fontsize;//默认模板字体大小

            string fontFimalyName = fontFimaly;//默认模板字体

            string fontString = string.Empty;

            //字体式
            System.Drawing.FontStyle txtFontWeight = System.Drawing.FontStyle.Regular;

            // The output size is fixed by the caller. Nothing here sizes the bitmap to the text,
            // so runs or rows placed beyond width or height do not appear in the result.
            System.Drawing.Bitmap drawBitmap = new System.Drawing.Bitmap(width, height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(drawBitmap);
            //定义一个起始位置的坐标
            float x = 0;
            float y = 0;
            // Height of the tallest non-empty run in the current paragraph. It is found in the
            // first pass, used by the second to align run bottoms, and reset to 0 per paragraph.
            float rowHeight = 0;


            // Rebuilds the root tag from the first 14 characters plus the text from the first '>'
            // onward, dropping whatever lies between them. The document must be at least 14
            // characters long and contain '>', or Substring throws ArgumentOutOfRangeException; if
            // the first '>' comes before index 14, the characters in between appear twice.
            // Example: with 40 characters and the first '>' at index 30, head is indices 0–13,
            // body is 30–39, and 14–29 are lost.
            int index = document.IndexOf('>');
            String head = document.Substring(0, 14);
            String body = document.Substring(index, document.Length - index);
            String entity = head + body;

            // XElement.Parse throws XmlException if the rebuilt text is not well-formed. The names
            // "Paragraph" and "Run" below are matched in no namespace, so elements that inherit a
            // default namespace from the kept text would not match.
            var p = XElement.Parse(entity);

            // Only direct Paragraph children of the root are read, and only direct Run children of
            // each paragraph. Text in any other element is ignored by this renderer.
            var paras = p.Elements("Paragraph").Select(element => element);
            foreach (var para in paras)
            {
                // The first pass measures each non-empty run to find rowHeight. In this pass the
                // style locals are reset only after the loop, so a family, size or
                // Bold/Italic/Underline flag set by one run is still in effect while later runs of
                // the same paragraph are measured.
                var runs = para.Elements("Run").Select(element => element);
                foreach (var run in runs)
                {
                    //获取内容
                    fontString = (string)run;
                    //获取字体样式
                    var fontimaly = run.Attribute("FontFamily");
                    if (fontimaly != null)
                    {
                        fontFimalyName = (string)fontimaly;
                    }
                    var fontsizes = run.Attribute("FontSize");
                    if (fontsizes != null)
                    {
                        // The explicit int conversion parses the attribute as an integer, so a
                        // fractional value such as "12.5" throws FormatException.
                        fontSize = (int)fontsizes;
                    }
                    //获取是否加粗
                    var fontweight = run.Attribute("FontWeight");
                    // Presence alone decides here: any FontWeight attribute, whatever its value,
                    // adds Bold. Any FontStyle attribute below likewise adds Italic.
                    if (fontweight != null)
                    {
                        txtFontWeight |= System.Drawing.FontStyle.Bold;
                    }
                    //获取是否斜体
                    var fontStyle = run.Attribute("FontStyle");
                    if (fontStyle != null)
                    {
                        txtFontWeight |= System.Drawing.FontStyle.Italic;
                    }
                    //获取修饰
                    var decorationCollection = run.Element("Run.TextDecorations");
                    // Underline is read only from the first TextDecoration inside a
                    // Run.TextDecorations child, and only when its Location is exactly
                    // "Underline".
                    if (decorationCollection != null)
                    {
                        var decoration = decorationCollection.Element("TextDecoration");
                        if (decoration != null)
                        {
                            var location = decoration.Attribute("Location");
                            if (location != null)
                            {
                                string loc = (string)location;

                                if (loc == "Underline")
                                {
                                    txtFontWeight |= System.Drawing.FontStyle.Underline;
                                }
                            }
                        }
                    }
                    // Empty runs are skipped here and in the drawing pass, so they neither raise
                    // the row height nor move x.
                    if (!string.IsNullOrEmpty(fontString))
                    {
                        System.Drawing.Font font = new System.Drawing.Font(fontFimalyName, fontSize, txtFontWeight);
                        System.Drawing.SizeF measureSize = g.MeasureString(fontString, font);

                        // Example: runs measuring 20 and 30 high leave rowHeight at 30 for the
                        // whole paragraph.
                        if (measureSize.Height > rowHeight)
                        {
                            rowHeight = measureSize.Height;
                        }
                    }
                }

                //防止样式互相影响
                fontSize = fontsize;
                // Restores the defaults so the drawing pass starts from the caller's style rather
                // than from whatever the last measured run set.
                fontFimalyName = fontFimaly;
                fontString = string.Empty;
                //字体式
                txtFontWeight = System.Drawing.FontStyle.Regular;

                //第二次遍历来除去最大文字和当前高度的差值
                var runs2 = para.Elements("Run").Select(element => element);
                // The second pass reapplies each run's attributes, draws the run at the current x,
                // and lowers it so that its bottom edge lines up with the row's tallest run.
                foreach (var run in runs2)
                {
                    //获取内容
                    fontString = (string)run;
                    //获取字体样式
                    var fontimaly = run.Attribute("FontFamily");
                    if (fontimaly != null)
                    {
                        fontFimalyName = (string)fontimaly;
                    }
                    var fontsizes = run.Attribute("FontSize");
                    if (fontsizes != null)
                    {
                        fontSize = (int)fontsizes;
                    }
                    //获取是否加粗
                    var fontweight = run.Attribute("FontWeight");
                    if (fontweight != null)
                    {
                        txtFontWeight |= System.Drawing.FontStyle.Bold;
                    }
                    //获取是否斜体
                    var fontStyle = run.Attribute("FontStyle");
                    if (fontStyle != null)
                    {
                        txtFontWeight |= System.Drawing.FontStyle.Italic;
                    }
                    //获取修饰
                    var decorationCollection = run.Element("Run.TextDecorations");
                    if (decorationCollection != null)
                    {
                        var decoration = decorationCollection.Element("TextDecoration");
                        if (decoration != null)
                        {
                            var location = decoration.Attribute("Location");
                            if (location != null)
                            {
                                string loc = (string)location;

                                if (loc == "Underline")
                                {
                                    txtFontWeight |= System.Drawing.FontStyle.Underline;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(fontString))
                    {
                        System.Drawing.Font font = new System.Drawing.Font(fontFimalyName, fontSize, txtFontWeight);
                        System.Drawing.SizeF measureSize = g.MeasureString(fontString, font);

                        //最大高度与自身高度的差值修补
                        float addWidth = rowHeight - measureSize.Height + y;

                        // addWidth holds a y coordinate: the row's top y plus the gap between
                        // rowHeight and this run's height. Example: with y = 0, rowHeight = 30 and
                        // a run 20 high, the run is drawn at y = 10, so its bottom lands at 30
                        // like the tallest run. Text is painted in red.
                        g.DrawString(fontString, font, new System.Drawing.SolidBrush(System.Drawing.Color.Red), new System.Drawing.PointF(x, addWidth));

                        // Runs follow one another by their measured width. Nothing wraps at the
                        // bitmap width.
                        x = x + measureSize.Width ;
                    }

                    //防止样式互相影响
                    fontSize = fontsize;
                    // In this pass the style is reset after every run, so each run is drawn with
                    // only its own attributes on top of the defaults.
                    fontFimalyName = fontFimaly;
                    fontString = string.Empty;
                    //字体式
                    txtFontWeight = System.Drawing.FontStyle.Regular;
                }

                // The next paragraph starts at the left edge, one rowHeight lower. A paragraph
                // with no non-empty run adds 0, so it takes no vertical space.
                x = 0;
                y = y + rowHeight;
                rowHeight = 0;
            }
            // The bitmap is created here and handed to the caller, which is responsible for
            // disposing it.
            return drawBitmap;
        }

        /// <summary>
        /// 将文档文字转换为图片 WPF
        /// </summary>
        public static BitmapSource ConvertToBitmap2(int width, int height, string document, int fontsize, string fontFimaly)
        {
            // This WPF version uses the same two-pass layout as ConvertToBitmap, with these
            // differences: both passes reset the style after every run, text is white, underline
            // is a TextDecoration, and rows are spaced one extra unit apart.
            int fontSize = fontsize;//默认模板字体大小

            string fontFimalyName = fontFimaly;//默认模板字体

            string fontString = string.Empty;

            // Despite the name, this holds the FontStyle (Normal or Italic), not a colour.
            FontStyle txtFontColor = FontStyles.Normal;//字体色

            FontWeight txtFontWeight = FontWeights.Normal;//字体式

            TextDecorationCollection txtTextDecoration = new TextDecorationCollection();//字体修饰

            // At 96 DPI, one device-independent unit equals one pixel. fontSize and every measured
            // width and height therefore map directly onto pixels of the width × height output.
            RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            DrawingVisual dv = new DrawingVisual();
            // Drawing goes into dv through this context. The context must be closed before
            // rtb.Render, because a DrawingVisual's content is only committed when its context
            // closes.
            DrawingContext drawingContext = dv.RenderOpen();
            //定义一个起始位置的坐标
            double x = 0;
            double y = 0;
            double rowHeight = 0;


            // Uses the same root-tag rebuild as ConvertToBitmap, with the same preconditions: at
            // least 14 characters and a '>' present.
            int index = document.IndexOf('>');
            String head = document.Substring(0, 14);
            String body = document.Substring(index, document.Length - index);
            String entity = head + body;

            var p = XElement.Parse(entity);

            var paras = p.Elements("Paragraph").Select(element => element);
            foreach (var para in paras)
            {
                //第一次遍历来统计最大文字的高度
                var runs = para.Elements("Run").Select(element => element);
                // The first pass keeps only the height of each non-empty run, so rowHeight ends as
                // the paragraph's tallest run.
                foreach (var run in runs)
                {
                    //获取内容
                    fontString = (string)run;
                    //获取字体样式
                    var fontimaly = run.Attribute("FontFamily");
                    if (fontimaly != null)
                    {
                        fontFimalyName = (string)fontimaly;
                    }
                    var fontsizes = run.Attribute("FontSize");
                    if (fontsizes != null)
                    {
                        fontSize = (int)fontsizes;
                    }
                    //获取是否加粗
                    var fontweight = run.Attribute("FontWeight");
                    if (fontweight != null)
                    {
                        txtFontWeight = FontWeights.Bold;
                    }
                    //获取是否斜体
                    var fontStyle = run.Attribute("FontStyle");
                    if (fontStyle != null)
                    {
                        txtFontColor = FontStyles.Italic;
                    }
                    //获取修饰
                    var decorationCollection = run.Element("Run.TextDecorations");
                    if (decorationCollection != null)
                    {
                        var decoration = decorationCollection.Element("TextDecoration");
                        if (decoration != null)
                        {
                            var location = decoration.Attribute("Location");
                            if (location != null)
                            {
                                string loc = (string)location;

                                if (loc == "Underline")
                                {
                                    // An underline in pixel units with offset 0 and no pen. It is
                                    // added to the shared collection, which is cleared after each
                                    // run so it does not carry into the next one.
                                    TextDecoration decorate = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);
                                    txtTextDecoration.Add(decorate);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(fontString))
                    {
                        // The Typeface starts from the system message font family, but
                        // SetFontFamily on the next line replaces the family for the whole text
                        // with fontFimalyName. Only the Typeface's style and weight therefore take
                        // effect.
                        FormattedText formattedTest = new FormattedText(fontString, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                            new Typeface(SystemFonts.MessageFontFamily, txtFontColor, txtFontWeight, FontStretches.Normal),
                            fontSize, Brushes.White);
                        formattedTest.SetFontFamily(fontFimalyName);
                        formattedTest.SetTextDecorations(txtTextDecoration);

                        
                        if (formattedTest.Height > rowHeight)
                        {
                            rowHeight = formattedTest.Height;
                        }
                    }

                    //防止样式互相影响
                    fontSize = fontsize;
                    fontFimalyName = fontFimaly;
                    fontString = string.Empty;
                    //字体式
                    txtFontWeight = FontWeights.Normal;//字体式
                    txtFontColor = FontStyles.Normal;//字体色
                    // Unlike the GDI renderer, the measuring pass here resets after every run, so
                    // each run is measured with only its own attributes.
                    txtTextDecoration.Clear();
                }

                //第二次遍历来除去最大文字和当前高度的差值
                var runs2 = para.Elements("Run").Select(element => element);
                // The second pass rebuilds each run's FormattedText with the same settings as the
                // first pass, so its height matches the value already folded into rowHeight.
                foreach (var run in runs2)
                {
                    //获取内容
                    fontString = (string)run;
                    //获取字体样式
                    var fontimaly = run.Attribute("FontFamily");
                    if (fontimaly != null)
                    {
                        fontFimalyName = (string)fontimaly;
                    }
                    var fontsizes = run.Attribute("FontSize");
                    if (fontsizes != null)
                    {
                        fontSize = (int)fontsizes;
                    }
                    //获取是否加粗
                    var fontweight = run.Attribute("FontWeight");
                    if (fontweight != null)
                    {
                        txtFontWeight = FontWeights.Bold;
                    }
                    //获取是否斜体
                    var fontStyle = run.Attribute("FontStyle");
                    if (fontStyle != null)
                    {
                        txtFontColor = FontStyles.Italic;
                    }
                    //获取修饰
                    var decorationCollection = run.Element("Run.TextDecorations");
                    if (decorationCollection != null)
                    {
                        var decoration = decorationCollection.Element("TextDecoration");
                        if (decoration != null)
                        {
                            var location = decoration.Attribute("Location");
                            if (location != null)
                            {
                                string loc = (string)location;

                                if (loc == "Underline")
                                {
                                    TextDecoration decorate = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);
                                    txtTextDecoration.Add(decorate);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(fontString))
                    {
                        FormattedText formattedTest = new FormattedText(fontString, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                            new Typeface(SystemFonts.MessageFontFamily, txtFontColor, txtFontWeight, FontStretches.Normal),
                            fontSize, Brushes.White);
                        formattedTest.SetFontFamily(fontFimalyName);
                        formattedTest.SetTextDecorations(txtTextDecoration);

                        //最大高度与自身高度的差值修补
                        double addWidth = rowHeight - formattedTest.Height + y;

                        // Bottom-aligns the run on the row. Example: y = 25, rowHeight = 30 and a
                        // run 20 high give a top of 35.
                        drawingContext.DrawText(formattedTest, new System.Windows.Point(x, addWidth));

                        // x advances by the run's measured width; no wrapping is applied at the
                        // bitmap width.
                        x = x + formattedTest.Width ;
                    }

                    //防止样式互相影响
                    fontSize = fontsize;
                    fontFimalyName = fontFimaly;
                    fontString = string.Empty;
                    //字体式
                    txtFontWeight = FontWeights.Normal;//字体式
                    txtFontColor = FontStyles.Normal;//字体色
                    txtTextDecoration.Clear();
                }

                x = 0;
                // The extra 1 leaves a one-unit gap between rows. Example: two rows 24 high start
                // at y = 0 and y = 25.
                y = y + rowHeight + 1;//一行一个换行符
                rowHeight = 0;
            }
            // Closing first commits the drawing to dv; only then does Render rasterise it into
            // rtb.
            drawingContext.Close();
            rtb.Render(dv);
            return rtb;
        }

        /// <summary>
        /// 将文档文字按最大宽度换行转换为图片 WPF
        /// </summary>
        public static BitmapSource ConvertToBitmap3(int width, int height, int maxW, string document, int fontsize, string fontFimaly)
        {
            // Works in two phases. It first turns the document into a flat list of TextDescribe
            // segments, each no wider than maxW when measured. It then draws every segment on its
            // own line at x = 0. Runs of one paragraph are not placed side by side: each run
            // begins at least one new line.
            int fontSize = fontsize;//默认模板字体大小

            string fontFimalyName = fontFimaly;//默认模板字体

            string fontString = string.Empty;

            FontStyle txtFontColor = FontStyles.Normal;//字体色

            FontWeight txtFontWeight = FontWeights.Normal;//字体式

            TextDecorationCollection txtTextDecoration = new TextDecorationCollection();//字体修饰

            // Holds segments in document order. Each segment becomes exactly one output line,
            // empty ones included.
            List<TextDescribe> textDescribeList = new List<TextDescribe>();
            RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            DrawingVisual dv = new DrawingVisual();
            DrawingContext drawingContext = dv.RenderOpen();
            //定义一个起始位置的坐标
            double x = 0;
            double y = 0;
            double rowHeight = 0;

            int index = document.IndexOf('>');
            String head = document.Substring(0, 14);
            String body = document.Substring(index, document.Length - index);
            String entity = head + body;

            var p = XElement.Parse(entity);

            var paras = p.Elements("Paragraph").Select(element => element);
            foreach (var para in paras)
            {
                // A paragraph that has child elements contributes its whole string value (all
                // descendant text joined). A paragraph holding only bare text and no elements
                // yields an empty string and produces nothing.
                if (!para.HasElements)
                {
                    fontString = string.Empty;
                }
                else
                {
                    fontString = (string)para;
                }
                
                var runs = para.Elements("Run").Select(element => element);
                // A paragraph with no Run children is wrapped as a single piece in the default
                // style, because no attributes are read on this path.
                if (runs.Count() == 0)
                {
                    if (!string.IsNullOrEmpty(fontString))
                    {
                        string cache = string.Empty;
                        string cacheName = string.Empty;
                        int start = 0;
                        // Grows the candidate one character at a time from start and measures it.
                        // While the candidate fits within maxW, cacheName remembers it as the last
                        // fitting text. On overflow, cacheName is stored as a finished segment and
                        // the next segment begins at the overflowing character. Example: with room
                        // for three characters and text "abcdef", "abc" fits and "abcd" overflows,
                        // so "abc" is stored and start = 3. Then "d", "de" and "def" fit, and
                        // "def" is stored after the loop.
                        for (int i = 1; i <= fontString.Length; i++)
                        {
                            cache = fontString.Substring(start, i - start);
                            FormattedText formattedCache = new FormattedText(cache, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                    new Typeface(SystemFonts.MessageFontFamily, txtFontColor, txtFontWeight, FontStretches.Normal),
                                    fontSize, Brushes.White);
                            formattedCache.SetFontFamily(fontFimalyName);
                            formattedCache.SetTextDecorations(txtTextDecoration);
                            // rowHeight is raised before the width test, so a stored segment's
                            // height also includes the overflowing candidate that ended it.
                            if (formattedCache.Height > rowHeight)
                            {
                                rowHeight = formattedCache.Height;
                            }

                            if (formattedCache.Width <= maxW)
                            {
                                cacheName = cache.Substring(0, cache.Length);
                            }
                            else
                            {
                                // If even the first character of a segment is wider than maxW,
                                // cacheName is still empty here. An empty segment is then stored;
                                // it draws nothing but still pushes later lines down.
                                TextDescribe describeCache = new TextDescribe();
                                describeCache.font_string = cacheName;
                                describeCache.font_size = fontSize;
                                describeCache.fimaly_name = fontFimalyName;
                                describeCache.font_style = txtFontColor;
                                describeCache.font_weight = txtFontWeight;
                                describeCache.font_decoration = txtTextDecoration;
                                describeCache.font_max_height = rowHeight;
                                textDescribeList.Add(describeCache);

                                cacheName = string.Empty;
                                rowHeight = formattedCache.Height;
                                // Backs up one position so the overflowing character opens the
                                // next segment rather than being lost. cache is set to that single
                                // character so it is what gets stored if the loop ends on this
                                // step.
                                start = i - 1;
                                cache = fontString.Substring(start, i - start);
                            }
                        }

                        // The remainder is taken from cache, not cacheName, because after the loop
                        // cache always holds the text from start to the end of the string.
                        TextDescribe describeLast = new TextDescribe();
                        describeLast.font_string = cache;
                        describeLast.font_size = fontSize;
                        describeLast.fimaly_name = fontFimalyName;
                        describeLast.font_style = txtFontColor;
                        describeLast.font_weight = txtFontWeight;
                        describeLast.font_decoration = txtTextDecoration;
                        describeLast.font_max_height = rowHeight;
                        textDescribeList.Add(describeLast);
                        cacheName = string.Empty;
                        // Clearing rowHeight lets the next paragraph's lines measure their own
                        // heights.
                        rowHeight = 0;
                    }
                    
                }
                else
                {
                    //第一次遍历来统计最大文字的高度,并储存每个Run的font对象
                    foreach (var run in runs)
                    {
                        
                        //获取内容
                        fontString = (string)run;
                        //获取字体样式
                        var fontimaly = run.Attribute("FontFamily");
                        if (fontimaly != null)
                        {
                            fontFimalyName = (string)fontimaly;
                        }
                        var fontsizes = run.Attribute("FontSize");
                        if (fontsizes != null)
                        {
                            fontSize = (int)fontsizes;
                        }
                        //获取是否加粗
                        var fontweight = run.Attribute("FontWeight");
                        if (fontweight != null)
                        {
                            txtFontWeight = FontWeights.Bold;
                        }
                        //获取是否斜体
                        var fontStyle = run.Attribute("FontStyle");
                        if (fontStyle != null)
                        {
                            txtFontColor = FontStyles.Italic;
                        }
                        //获取修饰
                        var decorationCollection = run.Element("Run.TextDecorations");
                        if (decorationCollection != null)
                        {
                            var decoration = decorationCollection.Element("TextDecoration");
                            if (decoration != null)
                            {
                                var location = decoration.Attribute("Location");
                                if (location != null)
                                {
                                    string loc = (string)location;

                                    if (loc == "Underline")
                                    {
                                        TextDecoration decorate = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);
                                        txtTextDecoration.Add(decorate);
                                    }
                                }
                            }
                        }
                        // Each non-empty run is wrapped exactly like a run-less paragraph, but
                        // with the run's own family, size, weight, style and underline. All
                        // segments of one run share those settings.
                        if (!string.IsNullOrEmpty(fontString))
                        {
                            string cache = string.Empty;
                            string cacheName = string.Empty;
                            int start = 0;
                            for (int i = 1; i <= fontString.Length; i++)
                            {
                                cache = fontString.Substring(start, i - start);
                                FormattedText formattedCache = new FormattedText(cache, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                        new Typeface(SystemFonts.MessageFontFamily, txtFontColor, txtFontWeight, FontStretches.Normal),
                                        fontSize, Brushes.White);
                                formattedCache.SetFontFamily(fontFimalyName);
                                formattedCache.SetTextDecorations(txtTextDecoration);
                                if (formattedCache.Height > rowHeight)
                                {
                                    rowHeight = formattedCache.Height;
                                }

                                if (formattedCache.Width <= maxW)
                                {
                                    cacheName = cache.Substring(0, cache.Length);
                                }
                                else
                                {
                                    // The segment keeps references to the current style objects,
                                    // including the txtTextDecoration collection itself.
                                    TextDescribe describeCache = new TextDescribe();
                                    describeCache.font_string = cacheName;
                                    describeCache.font_size = fontSize;
                                    describeCache.fimaly_name = fontFimalyName;
                                    describeCache.font_style = txtFontColor;
                                    describeCache.font_weight = txtFontWeight;
                                    describeCache.font_decoration = txtTextDecoration;
                                    describeCache.font_max_height = rowHeight;
                                    textDescribeList.Add(describeCache);

                                    cacheName = string.Empty;
                                    rowHeight = formattedCache.Height;
                                    start = i - 1;
                                    cache = fontString.Substring(start, i - start);
                                }
                            }

                            TextDescribe describeLast = new TextDescribe();
                            describeLast.font_string = cache;
                            describeLast.font_size = fontSize;
                            describeLast.fimaly_name = fontFimalyName;
                            describeLast.font_style = txtFontColor;
                            describeLast.font_weight = txtFontWeight;
                            describeLast.font_decoration = txtTextDecoration;
                            describeLast.font_max_height = rowHeight;
                            textDescribeList.Add(describeLast);
                            cacheName = string.Empty;
                            // rowHeight is reset after each run, so every run's lines start from
                            // their own heights.
                            rowHeight = 0;

                        }

                        //防止样式互相影响
                        fontSize = fontsize;
                        fontFimalyName = fontFimaly;
                        fontString = string.Empty;
                        //字体式
                        txtFontWeight = FontWeights.Normal;//字体式
                        txtFontColor = FontStyles.Normal;//字体色
                        // A new collection is assigned rather than cleared, because segments
                        // already stored for this run hold a reference to the old one. Clearing it
                        // would strip their underline before drawing.
                        txtTextDecoration = new TextDecorationCollection();
                    }
                }
            }

            // Returns null, not a blank bitmap, when no segment was produced, for example when no
            // paragraph holds text. Callers must handle null.
            if (textDescribeList == null || textDescribeList.Count == 0)
            {
                return null;
            }

            // The drawing phase places each segment at x = 0, bottom-aligns it to its stored
            // font_max_height, and then moves y down by that height plus 1.
            foreach (var item in textDescribeList)
            {
                if (!string.IsNullOrEmpty(item.font_string))
                {
                    FormattedText formattedTest = new FormattedText(item.font_string, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                            new Typeface(SystemFonts.MessageFontFamily, item.font_style, item.font_weight, FontStretches.Normal),
                            item.font_size, Brushes.White);
                    formattedTest.SetFontFamily(item.fimaly_name);
                    formattedTest.SetTextDecorations(item.font_decoration);

                    //最大高度与自身高度的差值修补
                    double addWidth = item.font_max_height - formattedTest.Height + y;

                    // Example: font_max_height = 30, a segment 24 high and y = 50 give a top of
                    // 56.
                    drawingContext.DrawText(formattedTest, new System.Windows.Point(x, addWidth));

                    x = x + formattedTest.Width ;
                }
                // x is reset after every segment, so each segment occupies a line of its own.
                x = 0;
                // y also advances for empty segments, which leaves a blank line of their stored
                // height.
                y = y + item.font_max_height + 1;//一行一个换行符
            }
            
            // The context must be closed before Render, or rtb receives none of the drawn
            // segments.
            drawingContext.Close();
            rtb.Render(dv);
            return rtb;
        }

        public static BitmapSource StringConvertToBitmap(int width, int height, string fontString, int fontsize, string fontFimaly)
        {
            // Draws one plain string at the top-left corner in white, with the given size and
            // family and no other styling, markup parsing or wrapping. A null or empty string
            // yields a blank width × height bitmap.
            int fontSize = fontsize;//默认模板字体大小

            string fontFimalyName = fontFimaly;//默认模板字体

            string strFontString = fontString;

            FontStyle txtFontColor = FontStyles.Normal;//字体色

            FontWeight txtFontWeight = FontWeights.Normal;//字体式

            RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            DrawingVisual dv = new DrawingVisual();
            DrawingContext drawingContext = dv.RenderOpen();

            if (!string.IsNullOrEmpty(strFontString))
            {
                FormattedText formattedTest = new FormattedText(strFontString, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface(SystemFonts.MessageFontFamily, txtFontColor, txtFontWeight, FontStretches.Normal),
                        fontSize, Brushes.White);
                formattedTest.SetFontFamily(fontFimalyName);

                drawingContext.DrawText(formattedTest, new System.Windows.Point(0, 0));

            }


            drawingContext.Close();
            rtb.Render(dv);
            return rtb;
        }

        /// <summary>
        /// 获取文档中设置的字体大小和字体名称
        /// </summary>
        public static int ConvertDescToFontSize(string document, out string fimaly_name)
        {
            // This is returned when no Run carries a FontSize.
            int fontSize = 18;//默认模板字体大小

            // Stays empty when no Run carries a FontFamily.
            fimaly_name = string.Empty;

            

            // Uses the same root-tag rebuild and preconditions as the renderers.
            int index = document.IndexOf('>');
            String head = document.Substring(0, 14);
            String body = document.Substring(index, document.Length - index);
            String entity = head + body;

            var p = XElement.Parse(entity);

            var paras = p.Elements("Paragraph").Select(element => element);
            foreach (var para in paras)
            {
                var runs = para.Elements("Run").Select(element => element);
                // Every run is visited and later values overwrite earlier ones. The size and
                // family are therefore those of the last run in document order that sets each,
                // found independently. Example: runs with FontSize 20 and then 30 return 30.
                foreach (var run in runs)
                {
                    //获取字体样式
                    var fontimaly = run.Attribute("FontFamily");
                    if (fontimaly != null)
                    {
                        fimaly_name = (string)fontimaly;
                    }
                    var fontsizes = run.Attribute("FontSize");
                    if (fontsizes != null)
                    {
                        // Integer parse: a fractional FontSize throws FormatException.
                        fontSize = (int)fontsizes;
                    }
                }
            }

            return fontSize;
        }

    }

    /// <summary>
    /// OSD字体识别类
    /// </summary>
    public class TextDescribe
    {
        /// <summary>
        /// 字体大小
        /// </summary>
        public int font_size
        {
            get;
            set;
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string fimaly_name
        {
            get;
            set;
        }

        /// <summary>
        /// 每一种字体格式的内容
        /// </summary>
        public string font_string
        {
            // The text of one output line in ConvertToBitmap3; it may be empty when a single
            // character was wider than the limit.
            get;
            set;
        }

        /// <summary>
        /// 彝文字体风格
        /// </summary>
        public FontStyle font_style
        {
            get;
            set;
        }

        /// <summary>
        /// 字体粗细
        /// </summary>
        public FontWeight font_weight
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty collection, so font_decoration is not null unless a caller sets it to
        /// null. ConvertToBitmap3 assigns the run's collection, which all segments of that run
        /// share.
        /// </summary>
        private TextDecorationCollection decoration = new TextDecorationCollection();
        /// <summary>
        /// 彝文格式修饰
        /// </summary>
        public TextDecorationCollection font_decoration
        {
            get
            {
                return decoration;
            }
            set
            {
                decoration = value;
            }
        }
 
        /// <summary>
        /// 彝文高度
        /// </summary>
        public double font_max_height
        {
            // The tallest measured height for this segment. ConvertToBitmap3 uses it both as the
            // line height and to bottom-align the segment's text.
            get;
            set;
        }
    }

    /// <summary>
    /// 位图转字节（JPEG 编码）
    /// </summary>
    public static class BitmapHelper
    {
        public static byte[] ToBytes(System.Drawing.Bitmap bitmap)
        {
            // Encodes with the JPEG encoder's default settings. ToArray copies only the bytes
            // written. The bitmap passed in is not disposed here.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
