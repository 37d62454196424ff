/*
 * Tests two parts of the central configuration code. The first part is how CentralCommandHelper
 * builds slider and matrix command codes. The second is how
 * CentralConfigService.GetUIPageItemListConfigFile turns a client_central.xml file into panels of
 * widgets. WriteCentralFile puts the given text into a new temporary folder, and the parsing tests
 * hand that folder to the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvdeVex.Common.Models.CentralConfig;
using EvdeVex.Common.Utilitys;
using Valtano.Frameworks.CentralConfigurationManager.Controls;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Xunit;

namespace Tests
{
    public class CentralConfigTests
    {
        [Fact]
        public void SliderAndMatrixCodesPutTheirNumbersBetweenTheCommandPartsInDecimalOrWholeHexBytes()
        {
            // In string mode the value 50 is written in decimal between the prefix "VOL" and the
            // suffix ";".
            Assert.Equal("VOL50;", CentralCommandHelper.SliderValueToCode("VOL", ";", 50, (int)CommandType.StringType));
            // In hexadecimal mode 300 is 0x12C, which is padded to the whole bytes "012C" and then
            // wrapped as "AA" + "012C" + "FF".
            Assert.Equal("AA012CFF", CentralCommandHelper.SliderValueToCode("AA", "FF", 300, (int)CommandType.Hexadecimal));
            // A null prefix adds nothing, so the result is input 2, infix "V", output 3 and suffix
            // ".".
            Assert.Equal("2V3.", CentralCommandHelper.MatrixCommandToCode(null, "V", ".", 2, 3, (int)CommandType.StringType));
            // Each number becomes one hex byte, 10 as "0A" and 1 as "01", and the empty infix adds
            // nothing between them.
            Assert.Equal("BB0A01EE", CentralCommandHelper.MatrixCommandToCode("BB", "", "EE", 10, 1, (int)CommandType.Hexadecimal));
        }

        private static string WriteCentralFile(string content)
        {
            // A fresh GUID-named folder per call keeps tests from reading each other's files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The service joins folder and file name with a backslash, as on Windows.
            File.WriteAllText(string.Format("{0}\\client_central.xml", folder), content);
            return folder;
        }

        [Fact]
        public void ClientCentralFileBecomesPanelsOfWidgetsWithTheirCommands()
        {
            // The second PanelList repeats id 1, and the assertions below expect it to be dropped.
            // The Time panel has no Destination or Options element.
            string folder = WriteCentralFile(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Message>" +
                "<PanelList id=\"1\" name=\"Hall\" showheader=\"true\" backimage=\"b.png\">" +
                "<Panel id=\"1\" name=\"Vol\" posx=\"10\" posy=\"20\" width=\"200\" height=\"30\" type=\"Slider\" styleid=\"0\" minvalue=\"0\" maxvalue=\"100\" devicetype=\"Inner\">" +
                "<Destination slot=\"3\"/><Options type=\"1\"><Option id=\"1\" prefix=\"AA\" suffix=\"FF\"/></Options></Panel>" +
                "<Panel id=\"2\" name=\"Mx\" posx=\"0\" posy=\"0\" width=\"300\" height=\"300\" type=\"Marix\" styleid=\"1\" incount=\"2\" outcount=\"1\" devicetype=\"Outter\">" +
                "<Inputs><input id=\"1\" name=\"In1\"/><input id=\"2\" name=\"In2\"/></Inputs><Outputs><output id=\"1\" name=\"Out1\"/></Outputs>" +
                "<Destination host=\"127.0.0.1\" port=\"5000\"/><Options><Option id=\"1\" prefix=\"\" infix=\"V\" suffix=\".\"/></Options></Panel>" +
                "<Panel id=\"3\" name=\"Clock\" posx=\"0\" posy=\"0\" width=\"50\" height=\"20\" type=\"Time\"/>" +
                "</PanelList>" +
                "<PanelList id=\"1\" name=\"Repeat\" showheader=\"false\"/>" +
                "</Message>");

            List<PanelListInfo> panels = CentralConfigService.GetUIPageItemListConfigFile(folder);

            // Only the first panel list with id 1 survives, so "Repeat" is not loaded.
            PanelListInfo panel = Assert.Single(panels);
            Assert.Equal("Hall", panel.Name);
            Assert.True(panel.IsShowHeader);
            Assert.Equal(3, panel.ItemList.Count);

            CentralWidgetInfo slider = panel.ItemList[0];
            Assert.Equal(CentralWidgetType.Slider, slider.WidgetType);
            // PanelID is copied from the enclosing PanelList id, not from the Panel's own id.
            Assert.Equal(1, slider.PanelID);
            Assert.Equal(CentralConnectionType.Inner, slider.ConnectionType);
            // For an Inner connection the Destination slot attribute becomes Slot. The Options
            // type attribute becomes CommandType, and the Option prefix and suffix fill Command
            // and Command3.
            Assert.Equal("3", slider.Slot);
            Assert.Equal(1, slider.CommandType);
            Assert.Equal("AA", slider.Command);
            Assert.Equal("FF", slider.Command3);

            CentralWidgetInfo matrix = panel.ItemList[1];
            // For an Outter connection the Destination host is read instead of a slot. Inputs keep
            // their file order, and the Option infix goes to Command2.
            Assert.Equal(CentralConnectionType.Outter, matrix.ConnectionType);
            Assert.Equal("127.0.0.1", matrix.Host);
            Assert.Equal(new[] { "In1", "In2" }, matrix.InputList.ConvertAll(p => p.Name));
            Assert.Equal("Out1", Assert.Single(matrix.OutputList).Name);
            Assert.Equal("V", matrix.Command2);

            // A panel with no Destination or Options still becomes a widget of its type.
            Assert.Equal(CentralWidgetType.Time, panel.ItemList[2].WidgetType);
        }

        [Fact]
        public void MissingFileGivesNoPanelsAndEmptyFileThrows()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The folder here was never created, yet the call returns an empty list rather than
            // throwing.
            Assert.Empty(CentralConfigService.GetUIPageItemListConfigFile(folder));

            // An empty file is not valid XML, so some exception is expected; its type is not
            // pinned.
            Assert.ThrowsAny<Exception>(() => CentralConfigService.GetUIPageItemListConfigFile(WriteCentralFile("")));
        }
    }
}
