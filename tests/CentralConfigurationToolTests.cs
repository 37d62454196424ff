using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Valtano.Frameworks.CentralConfigurationManager.DefineKeys;
using Valtano.Frameworks.CentralConfigurationManager.Models;
using Valtano.Applications.CentralConfigTool;
using Valtano.Utilitys.CentralConfigurationTool.Controls;
using Xunit;

namespace Tests
{
    public class CentralConfigurationToolTests
    {
        [Fact]
        public void SavedPanelsLoadBackWithTheirWidgets()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The "tool" subfolder is not created here, so saving must produce it for the
            // XDocument.Load below to succeed.
            string folder = Path.Combine(root, "tool");
            try
            {
                // The panel ID 3 comes back on load as every widget's PanelID, as the click widget
                // check shows.
                PanelListInfo panel = new PanelListInfo { ID = 3, Name = "Room", NormalImagePath = "n.png", ContentBackPath = "c.png", IsShowHeader = true };
                panel.ItemList.Add(new CentralWidgetInfo
                {
                    ID = 0, Name = "Power", PositionX = 10, PositionY = 20, WidthSize = 50, HeightSize = 40,
                    WidgetType = CentralWidgetType.ImageClick, FontSize = 15, ForeColor = "#FFFF0000", BackImage = "state.png",
                    ClickType = CentralClickEventType.Double, ConnectionType = CentralConnectionType.Outter,
                    Host = "127.0.0.1", Port = "4001", CommandType = 1, Command = "AA-BB 01", Command2 = "CC"
                });
                // A slider on an Inner connection, so Slot is kept rather than Host and Port.
                panel.ItemList.Add(new CentralWidgetInfo
                {
                    ID = 1, Name = "Volume", WidthSize = 200, HeightSize = 20, WidgetType = CentralWidgetType.Slider,
                    MinValue = 0, MaxValue = 100, ConnectionType = CentralConnectionType.Inner, Slot = "2", Command = "V", Command3 = "E"
                });
                // A Border widget, which carries its look in BackColor and CornerRadius.
                panel.ItemList.Add(new CentralWidgetInfo
                {
                    ID = 2, Name = "Back", WidthSize = 200, HeightSize = 200, WidgetType = CentralWidgetType.Border,
                    BackColor = "#FF00FF00", CornerRadius = "5"
                });

                CentralConfigService.SaveToFile(new List<PanelListInfo> { panel }, folder);
                // The saved declaration must name the encoding the bytes are in, so a plain XML
                // reader loads the file too.
                Assert.Equal("Message", XDocument.Load(string.Format("{0}\\client_central.xml", folder)).Root.Name.LocalName);
                List<PanelListInfo> loaded = CentralConfigService.GetUIPageItemListConfigFile(folder);

                PanelListInfo back = Assert.Single(loaded);
                Assert.Equal(3, back.ID);
                Assert.Equal("Room", back.Name);
                Assert.Equal("c.png", back.ContentBackPath);
                Assert.True(back.IsShowHeader);
                Assert.Equal(3, back.ItemList.Count);

                CentralWidgetInfo click = back.ItemList[0];
                Assert.Equal(CentralWidgetType.ImageClick, click.WidgetType);
                // PanelID was never set on the saved widget; it is filled from the panel's ID
                // while loading.
                Assert.Equal(3, click.PanelID);
                // Position and size are compared as one array in the order x, y, width, height.
                Assert.Equal(new[] { 10, 20, 50, 40 }, new[] { click.PositionX, click.PositionY, click.WidthSize, click.HeightSize });
                Assert.Equal(CentralClickEventType.Double, click.ClickType);
                Assert.Equal(CentralConnectionType.Outter, click.ConnectionType);
                Assert.Equal("127.0.0.1", click.Host);
                Assert.Equal("4001", click.Port);
                Assert.Equal(1, click.CommandType);
                // Commands are stored without spaces and dashes.
                Assert.Equal("AABB01", click.Command);
                Assert.Equal("CC", click.Command2);

                CentralWidgetInfo slider = back.ItemList[1];
                Assert.Equal(CentralWidgetType.Slider, slider.WidgetType);
                Assert.Equal(100, slider.MaxValue);
                Assert.Equal("2", slider.Slot);
                Assert.Equal("V", slider.Command);
                Assert.Equal("E", slider.Command3);

                // The third widget checks that colour and corner radius strings come back
                // unchanged.
                CentralWidgetInfo border = back.ItemList[2];
                Assert.Equal("#FF00FF00", border.BackColor);
                Assert.Equal("5", border.CornerRadius);
            }
            finally
            {
                // Deleting root recursively also removes the "tool" folder and the saved file. The
                // check skips the delete when an assertion failed before anything was written.
                if (Directory.Exists(root))
                {
                    Directory.Delete(root, true);
                }
            }
        }

        [Fact]
        public void MissingFileLoadsNoPanelsAndRepeatedPanelIdKeepsTheFirst()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string folder = Path.Combine(root, "tool");
            try
            {
                // Loading before anything is saved yields no panels instead of an error.
                Assert.Empty(CentralConfigService.GetUIPageItemListConfigFile(folder));

                // Both panels share ID 1, so only one is expected on reload.
                CentralConfigService.SaveToFile(new List<PanelListInfo>
                {
                    new PanelListInfo { ID = 1, Name = "First" },
                    new PanelListInfo { ID = 1, Name = "Second" }
                }, folder);

                PanelListInfo panel = Assert.Single(CentralConfigService.GetUIPageItemListConfigFile(folder));
                // The first panel in list order is the one kept.
                Assert.Equal("First", panel.Name);
            }
            finally
            {
                if (Directory.Exists(root))
                {
                    Directory.Delete(root, true);
                }
            }
        }

        [Fact]
        public void AboutVersionIsReadFromTheToolAssembly()
        {
            // Version.ver is read as a static member, with no construction in the test.
            Version version = Version.ver;

            Assert.Equal("CentralConfigurationTool", version.Product);
            Assert.Equal("1.0.0.0", version.VersionInfo);
            Assert.False(string.IsNullOrEmpty(version.Copyright));
        }
    }
}
