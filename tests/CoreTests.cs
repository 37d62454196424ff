/*
 * Tests the Core services against a fresh SQLite database for each test. The constructor creates a
 * uniquely named temp folder and points the static SQLiteSystem.DatabasePath at a file in it, and
 * Dispose removes the folder. Other tests reset the static AthenaIIData mappings before use,
 * detach static event handlers in finally blocks, or drive the card services against a loopback
 * listener. The command builders are checked byte for byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using EvdeVex.Connection.SQLite;
using EvdeVex.Connection.Utilitys;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The class shares the "Core" collection, so these tests run one at a time over the static
    /// database path and data mappings.
    /// </summary>
    [Collection("Core")]
    public class CoreTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CoreTests" + Guid.NewGuid().ToString("N"));

        public CoreTests()
        {
            Directory.CreateDirectory(folder);
            SQLiteSystem.DatabasePath = Path.Combine(folder, "test.db");
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database file open, which would make the
            // recursive delete fail, so the pools are cleared first.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LoginSettingsAreSavedPerUserAndReadBack()
        {
            // A new database yields an empty user list, and a last-login record whose UserName is
            // null rather than a null record.
            Assert.Empty(AthenaIIService.GetUserInfosFromDB());
            Assert.Null(AthenaIIService.GetLastLoginInfoFromDB().UserName);

            AthenaIIService.SaveUserInfosToDB("admin", "old", false, false);
            AthenaIIService.SaveUserInfosToDB("guest", "g", true, false);
            // Saving "admin" again replaces its row, so the list holds two users and admin has the
            // later password and flags. The asserted order is guest, then admin.
            AthenaIIService.SaveUserInfosToDB("admin", "new", true, true);
            AthenaIIService.SaveLastLoginInfo("admin", "127.0.0.1", "8000", 1);
            // SaveLastLanguageInfo overwrites the language 1 stored by SaveLastLoginInfo, so the
            // record reads back 0.
            AthenaIIService.SaveLastLanguageInfo(0);

            List<UserInfo> users = AthenaIIService.GetUserInfosFromDB();
            Assert.Equal(new[] { "guest", "admin" }, users.Select(u => u.UserName));
            UserInfo admin = users.Single(u => u.UserName == "admin");
            Assert.Equal("new", admin.Password);
            Assert.True(admin.IsRemeberPassword && admin.IsAutoLogin);

            LastLoginInfo last = AthenaIIService.GetLastLoginInfoFromDB();
            Assert.Equal(("admin", "127.0.0.1", "8000", 0), (last.UserName, last.Host, last.Port, last.Language));
        }

        [Fact]
        public void CentralStorageKeepsTemplatesApartAndEnumsIntact()
        {
            CentralDevicePort port = new CentralDevicePort() { ID = 3, PortID = 5, CMD = "AA", BaudRate = CentralBaudRateType.BaudRate115200, CheckType = CentralCheckType.Even, IsOpen = true };
            Assert.True(CentralCardService.SaveDevicePortInfo(port));
            // read carries only ID 3 and PortID 5; GetDevicePortInfo fills the rest in place, and
            // the enum values must survive the round trip.
            CentralDevicePort read = new CentralDevicePort() { ID = 3, PortID = 5 };
            CentralCardService.GetDevicePortInfo(read);
            Assert.Equal(("AA", CentralBaudRateType.BaudRate115200, CentralCheckType.Even, true), (read.CMD, read.BaudRate, read.CheckType, read.IsOpen));

            CentralCardService.SaveUITempleteItemList(1, new List<CentralUIItem>() { new CentralUIItem() { ID = 1, Type = CentralWidgetType.Slider } });
            CentralCardService.SaveUITempleteItemList(2, new List<CentralUIItem>() { new CentralUIItem() { ID = 2 }, new CentralUIItem() { ID = 3 } });
            // Saving template 2 again replaces its items 2 and 3 with item 4 and leaves template 1
            // alone, giving IDs 1 and 4.
            CentralCardService.SaveUITempleteItemList(2, new List<CentralUIItem>() { new CentralUIItem() { ID = 4 } });
            Assert.Equal(new[] { 1, 4 }, CentralCardService.GetUITempleteItemList().Select(i => i.ID));
            Assert.Equal(CentralWidgetType.Slider, CentralCardService.GetUITempleteItemList()[0].Type);
            CentralCardService.DeleteUITtempleteItem(1);
            Assert.Equal(new[] { 4 }, CentralCardService.GetUITempleteItemList().Select(i => i.ID));
        }

        [Fact]
        public void LogicalNameNoticeNamesPortsOfKnownScreensOnly()
        {
            // ScreenIDScreenInfoMapping is static and shared between tests, so it is cleared
            // before screen 1 is seeded.
            AthenaIIData.ScreenIDScreenInfoMapping.Clear();
            AthenaIIData.ScreenIDScreenInfoMapping.Add(1, new ScreenInfo() { ID = 1 });
            AthenaIIData.ScreenIDScreenInfoMapping[1].ScreenItemIDNameMapping[2] = "old";
            BIT bit = new BIT() { Content = "<Message><Screen id=\"1\"><LogicalPort id=\"2\" name=\"Left\"/><LogicalPort id=\"3\" name=\"Right\"/></Screen><Screen id=\"9\"><LogicalPort id=\"1\" name=\"X\"/></Screen></Message>" };

            // Port names are written only into screens already in the mapping: port 2's "old"
            // becomes "Left", port 3 is added, and screen 9 is skipped rather than created.
            AthenaIIData.DataLayer_NotifyLogicalNameResponse(bit);

            Assert.Equal("Left", AthenaIIData.ScreenIDScreenInfoMapping[1].ScreenItemIDNameMapping[2]);
            Assert.Equal("Right", AthenaIIData.ScreenIDScreenInfoMapping[1].ScreenItemIDNameMapping[3]);
            Assert.False(AthenaIIData.ScreenIDScreenInfoMapping.ContainsKey(9));
        }

        [Fact]
        public void RefusedAudioVolumeQueryIsReportedAsFailed()
        {
            List<bool> results = new List<bool>();
            GetAudioVolumeComplete handler = (isSuccess, errMsg, port, isEnable, value) => results.Add(isSuccess);
            AthenaIIService.OnGetAudioVolumeComplete += handler;
            try
            {
                // State code 500 is a refusal, so the completion event must be raised once, with
                // isSuccess false.
                AthenaIIService.AthenaIIService_GetAudioVolumeResponse(new RequestArgs(new BIT() { StateCode = 500 }, new SendParamInfo() { SlotID = 3 }));
            }
            finally
            {
                // The handler is detached from the static event even if the call throws, so later
                // tests don't add to this list.
                AthenaIIService.OnGetAudioVolumeComplete -= handler;
            }

            Assert.Equal(new[] { false }, results);
        }

        [Fact]
        public void DeviceTopologyListsEnabledScreensUnderTheDevice()
        {
            AthenaIIData.ScreenIDScreenInfoMapping.Clear();
            AthenaIIData.ScreenIDScreenInfoMapping.Add(1, new ScreenInfo() { ID = 1, Name = "Wall", URI = "20000001", IsEnabled = true });
            AthenaIIData.ScreenIDScreenInfoMapping.Add(2, new ScreenInfo() { ID = 2, Name = "Off", URI = "20000002", IsEnabled = false });

            // Only the enabled screen is listed: the Athena root holds its URI as its one child,
            // followed by one Screen entry for it.
            AthenaIIData.InitDeviceTopoData();

            Assert.Equal(new[] { DeviceType.Athena, DeviceType.Screen }, AthenaIIData.TopologyList.Select(t => t.Type));
            Assert.Equal(new[] { "20000001" }, AthenaIIData.TopologyList[0].Children.Select(c => c.Uri));
            Assert.Equal("Wall", AthenaIIData.TopologyList[1].ScreenName);
        }

        [Fact]
        public void CardConnectionsAreClosedOnDisconnectAndForgottenOnClear()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            try
            {
                // The listener never accepts, but the TCP handshake still completes through its
                // backlog, so Connect succeeds without a server loop.
                CentralCardService.SystemNet_Configuration.Connect("127.0.0.1", port, 0);
                CentralCardService.Disconnect_Configuration();
                Assert.False(CentralCardService.SystemNet_Configuration.IsConnected);

                CentralCardData.Port = port;
                CentralCardData.DeviceIDDeviceItemMapping[5] = new CentralDevice() { ID = 5, IP = "127.0.0.1" };
                // Connect(5) takes the IP from the device mapping and the port from
                // CentralCardData.Port.
                Assert.True(CentralCardService.Connect(5));
                // After Clear, device 5 no longer reports as connected.
                CentralCardService.Clear();
                Assert.False(CentralCardService.IsDeviceConnected(5));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void CardCommandsCarryTypePortAndParameters()
        {
            byte[] serial = CentralCardService.GetSerialCMD(2, CentralBaudRateType.BaudRate9600, CentralStopBitType.StopBit2, CentralDataLengthType.DataLength8, CentralCheckType.No, "01-0A");
            // The bytes are type 0x11, port 2, then two setting bytes, then "01-0A" parsed from
            // hex. The next assert shows the first setting byte follows the baud rate: 0x03 at
            // 9600 and 0x07 at 115200.
            Assert.Equal(new byte[] { 0x11, 2, 0x03, 0x07, 0x01, 0x0A }, serial);
            Assert.Equal(0x07, CentralCardService.GetSerialCMD(2, CentralBaudRateType.BaudRate115200, CentralStopBitType.StopBit2, CentralDataLengthType.DataLength8, CentralCheckType.No, "01")[2]);
            // Relay state 1 gives 0xBB and 0 gives 0xAA.
            Assert.Equal(new byte[] { 0x33, 1, 0xBB }, CentralCardService.GetRelayCMD(1, 1));
            Assert.Equal(new byte[] { 0x33, 1, 0xAA }, CentralCardService.GetRelayCMD(1, 0));
            // 300 is 0x012C, and only its low byte 0x2C is kept.
            Assert.Equal(new byte[] { 0x22, 4, 0x2C, 0xFF }, CentralCardService.GetInfraredCMD(4, 300, "FF"));

            // The output is lowercase hex separated by spaces. The 6-byte serial command follows
            // the leading bytes with sequence 00 and length 06, and fe ends it; Trim keeps
            // surrounding whitespace out of the comparison.
            Assert.Equal("fd ab cd 00 06 11 02 03 07 01 0a fe", CentralCardService.AddCmdHeader(CentralDeviceType.SerialType, serial).Trim());
            // A serial body over 255 bytes carries its length's high byte in the sequence byte.
            Assert.StartsWith("fd ab cd 01 2c 00", CentralCardService.AddCmdHeader(CentralDeviceType.SerialType, new byte[300]));
        }
    }
}
