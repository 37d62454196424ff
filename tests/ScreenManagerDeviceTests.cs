/*
 * Builds requests with BITBuildRequest and parses each BIT's Content as XML to check where each
 * model field ends up.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Device-level screen manager jobs (009 topology and device dialogs): the steps that read files
    /// and build the requests their view models send.
    /// </summary>
    public class ScreenManagerDeviceTests
    {
        [Fact]
        public void NewOsdTextGoesOutWithItsPositionStepAndBase64ImageAndDescription()
        {
            OSDTextInfo info = new OSDTextInfo() { Name = "Notice", StartRow = 100, StartCol = 100, Step = 2, PixelWidth = 16, PixelHeight = 2, BitPixels = new byte[] { 1, 2, 3 }, ImageDesc = "<FlowDocument/>" };

            // The third argument, 3, becomes the Move element's screenId attribute.
            BIT bit = BITBuildRequest.GetAthenaIIAddOSDTextRequest(5, "token", 3, info);

            XElement move = XElement.Parse(bit.Content).Descendants("Move").Single();
            Assert.Equal("3", (string)move.Attribute("screenId"));
            // The info's Step property is written as the MoveStep element.
            Assert.Equal(("Notice", "100", "100", "2"), ((string)move.Element("Name"), (string)move.Element("StartRow"), (string)move.Element("StartCol"), (string)move.Element("MoveStep")));
            XElement img = move.Element("Img");
            // PixelWidth and PixelHeight become the Img w and h attributes, and BitPixels is the
            // Base64 body.
            Assert.Equal(("16", "2"), ((string)img.Attribute("w"), (string)img.Attribute("h")));
            Assert.Equal(new byte[] { 1, 2, 3 }, Convert.FromBase64String(img.Value));
            // ImageDesc is encoded as UTF-8 and then Base64, so both steps are reversed here to
            // compare it.
            Assert.Equal("<FlowDocument/>", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(move.Element("ImgDesc").Value)));
        }

        [Fact]
        public void ScreenSettingsRequestCarriesTheWallLayoutAndEnabledFlag()
        {
            ScreenInfo screen = new ScreenInfo() { ID = 2, IsEnabled = false, HorizontalNumber = 3, VerticalNumber = 2, HorizontalGap = 4, VerticalGap = 5, HorizontalPixel = 1920, VerticalPixel = 1080 };

            XElement node = XElement.Parse(BITBuildRequest.GetAthenaIISetScreenInfoRequest(1, "token", screen).Content).Descendants("Screen").Single();

            Assert.Equal("2", (string)node.Attribute("id"));
            // The wall layout counts and gaps go to hnum, vnum, hgap and vgap, matched anywhere
            // below the Screen node.
            Assert.Equal(("3", "2", "4", "5"), ((string)node.Descendants("hnum").Single(), (string)node.Descendants("vnum").Single(), (string)node.Descendants("hgap").Single(), (string)node.Descendants("vgap").Single()));
            // HorizontalPixel and VerticalPixel are written as dis_act_hsize and dis_act_vsize.
            Assert.Equal(("1920", "1080"), ((string)node.Descendants("dis_act_hsize").Single(), (string)node.Descendants("dis_act_vsize").Single()));
            // IsEnabled false is written as "0".
            Assert.Equal("0", (string)node.Descendants("enable").Single());
        }
    }
}
