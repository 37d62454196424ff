/*
 * Drives the connection layer over loopback TCP. The static BITNetworkSystem and
 * BITNetworkPreviewSystem channels, and a CardBITNetworkSystem instance, connect to a DeviceServer
 * or a TcpListener on an ephemeral port. The tests read and write raw frames on the accepted
 * socket and collect what the layer raises in a BlockingCollection, which Take drains with a
 * timeout. A reply must come back as the very RequestArgs that was sent, while an unmatched frame
 * arrives as a new one. The ConfigFileSystem tests write resolution, INI and infrared files into
 * fresh temp folders and point its static Apollo paths there before reading.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Device;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Connection;
using EvdeVex.Connection.ConfigFile;
using EvdeVex.Connection.Utilitys;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BITNetworkSystem is static: tests that connect it share this collection so they run one at a time.
    /// </summary>
    [Collection("Device")]
    public class ConnectionTests
    {
        /// <summary>
        /// Waits at most 5 seconds for the next raised frame, so a frame that never arrives fails
        /// the test instead of blocking it forever.
        /// </summary>
        private static RequestArgs Take(BlockingCollection<RequestArgs> received)
        {
            Assert.True(received.TryTake(out RequestArgs args, 5000), "no frame arrived");
            return args;
        }

        /// <summary>
        /// Both handlers are attached before Connect, so a frame or a loss raised right after the
        /// socket opens is not missed. Only the receive handler is detached by the callers, in
        /// their finally blocks.
        /// </summary>
        private static ManualResetEventSlim ConnectControl(int port, BlockingCollection<RequestArgs> received)
        {
            ManualResetEventSlim lost = new ManualResetEventSlim();
            BITNetworkSystem.BITReceiveMsgEvent += received.Add;
            BITNetworkSystem.BITNetworkLostEvent += message => lost.Set();
            BITNetworkSystem.Connect("127.0.0.1", port.ToString(), BitContentType.XMLType);
            return lost;
        }

        [Fact]
        public void DigestLoginToTheStandInMatchesRepliesToTheirRequestsAndRaisesTheNotification()
        {
            DeviceServer device = new DeviceServer();
            BlockingCollection<RequestArgs> received = new BlockingCollection<RequestArgs>();
            ManualResetEventSlim lost = ConnectControl(device.Start(0), received);
            try
            {
                // The first login carries only the user name; the server answers it with state
                // code 401 and a WWW-Authenticate element holding realm, nonce and uri.
                RequestArgs challenge = new RequestArgs(BITBuildRequest.GetLoginRequest(1, "admin"), "first");
                BITNetworkSystem.SendMessage(challenge);
                RequestArgs reply = Take(received);
                // Assert.Same proves the reply was matched back to the sent object by its
                // sequence, keeping requestState 2000 and the caller's arg "first".
                Assert.Same(challenge, reply);
                Assert.Equal(2000u, reply.requestState);
                Assert.Equal("first", reply.arg);
                Assert.Equal(20001u, reply.bit.ProtocolNumber);
                Assert.Equal(401u, reply.bit.StateCode);

                XElement auth = XElement.Parse(reply.bit.Content).Element("WWW-Authenticate");
                string realm = (string)auth.Element("realm"), nonce = (string)auth.Element("nonce"), uri = (string)auth.Element("uri");
                // The response follows the HTTP digest shape: MD5 of user:realm:password, then MD5
                // of that hash, the nonce and MD5 of "Login:" plus the uri, with Login standing in
                // for the method.
                string a1 = EncryptedHelper.GetMD5("admin:" + realm + ":admin");
                string response = EncryptedHelper.GetMD5(a1 + ":" + nonce + ":" + EncryptedHelper.GetMD5("Login:" + uri));
                RequestArgs login = new RequestArgs(BITBuildRequest.GetLoginRequest(2, "admin", realm, nonce, uri, response), 1);
                BITNetworkSystem.SendMessage(login);
                reply = Take(received);
                Assert.Same(login, reply);
                Assert.Equal(200u, reply.bit.StateCode);
                Assert.False(string.IsNullOrEmpty((string)XElement.Parse(reply.bit.Content).Element("UserID")));

                // After a successful login the server also pushes notification 20600. It matches
                // no request, so it arrives as a new RequestArgs whose arg is null.
                RequestArgs notice = Take(received);
                Assert.Equal(20600u, notice.bit.ProtocolNumber);
                Assert.Null(notice.arg);
                Assert.Equal("admin", (string)XElement.Parse(notice.bit.Content).Element("User").Attribute("name"));
            }
            finally
            {
                // Stopping the server closes its socket, and the control channel must report that
                // through BITNetworkLostEvent within 5 seconds.
                device.Stop();
                Assert.True(lost.Wait(5000), "lost connection not reported");
                BITNetworkSystem.BITReceiveMsgEvent -= received.Add;
            }
        }

        [Fact]
        public void FramesSplitAcrossReadsOrSharingOneReadAreAllParsedAndAClosedSocketIsReportedLost()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            BlockingCollection<RequestArgs> received = new BlockingCollection<RequestArgs>();
            ManualResetEventSlim lost = ConnectControl(((IPEndPoint)listener.LocalEndpoint).Port, received);
            try
            {
                using (TcpClient device = listener.AcceptTcpClient())
                {
                    NetworkStream stream = device.GetStream();
                    // The first frame is split: its first 10 bytes are written, then, after a 200
                    // ms pause, the rest, so the reader gets a partial frame and must wait for the
                    // remainder before parsing.
                    byte[] text = Frame(new BIT { ProtocolNumber = 20603, Sequence = 9, StateCode = 200, Content = "<Message><Screen id=\"1\"/></Message>" });
                    stream.Write(text, 0, 10);
                    Thread.Sleep(200);
                    stream.Write(text, 10, text.Length - 10);
                    // The empty-content frame and the binary frame go out in a single write, so
                    // one read holds two frames that must be split by their Length fields.
                    byte[] empty = Frame(new BIT { ProtocolNumber = 20605, Content = string.Empty });
                    byte[] binary = Frame(new BIT { ProtocolNumber = 20607, Reserved = 1, BitContent = new byte[] { 1, 2, 3 } });
                    stream.Write(empty.Concat(binary).ToArray());

                    RequestArgs first = Take(received);
                    Assert.Equal(20603u, first.bit.ProtocolNumber);
                    Assert.Equal(9u, first.bit.Sequence);
                    Assert.Equal("<Message><Screen id=\"1\"/></Message>", first.bit.Content);
                    Assert.Equal(string.Empty, Take(received).bit.Content);
                    BIT last = Take(received).bit;
                    Assert.Equal(1u, last.Reserved);
                    // The binary frame was built with Reserved 1 and BitContent; it comes back
                    // typed as ByteType with the raw bytes rather than as text.
                    Assert.Equal(BitContentType.ByteType, last.ContentType);
                    Assert.Equal(new byte[] { 1, 2, 3 }, last.BitContent);
                }
                // Leaving the using block disposes the accepted client, which closes the socket;
                // the read loop must then raise the lost event.
                Assert.True(lost.Wait(5000), "closed connection not reported");
            }
            finally
            {
                BITNetworkSystem.BITReceiveMsgEvent -= received.Add;
                listener.Stop();
            }
        }

        [Fact]
        public void ConnectingAgainClosesTheEarlierSocketOfThePreviewAndTheControlChannel()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            BlockingCollection<RequestArgs> received = new BlockingCollection<RequestArgs>();
            try
            {
                // The preview channel connects to the same listener twice. The first accepted
                // socket then reading 0 bytes proves the second Connect closed the earlier socket.
                BITNetworkPreviewSystem.Connect("127.0.0.1", port.ToString(), BitContentType.Txt);
                using (TcpClient first = listener.AcceptTcpClient())
                {
                    BITNetworkPreviewSystem.Connect("127.0.0.1", port.ToString(), BitContentType.Txt);
                    // The 5-second receive timeout makes the read throw instead of hanging if the
                    // earlier socket was left open.
                    first.ReceiveTimeout = 5000;
                    Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
                }
                BITNetworkPreviewSystem.DisConnect();
                // The second preview connection is waiting in the listener's backlog; it is
                // accepted and disposed here so that the next Accept gets the control channel's
                // socket.
                listener.AcceptTcpClient().Dispose();

                ManualResetEventSlim lost = ConnectControl(port, received);
                using (TcpClient first = listener.AcceptTcpClient())
                {
                    // The control channel gets the same check: a second Connect must close the
                    // first socket. The second socket is accepted and disposed next, and the loss
                    // must then be reported.
                    BITNetworkSystem.Connect("127.0.0.1", port.ToString(), BitContentType.XMLType);
                    first.ReceiveTimeout = 5000;
                    Assert.Equal(0, first.GetStream().Read(new byte[1], 0, 1));
                }
                listener.AcceptTcpClient().Dispose();
                Assert.True(lost.Wait(5000), "closed connection not reported");
            }
            finally
            {
                BITNetworkSystem.BITReceiveMsgEvent -= received.Add;
                listener.Stop();
            }
        }

        /// <summary>
        /// Length is set from the payload before serialising. BitContent is used when present,
        /// otherwise the UTF-8 bytes of Content: the 35-character ASCII screen message gives 35,
        /// and string.Empty gives 0.
        /// </summary>
        private static byte[] Frame(BIT bit)
        {
            bit.Length = (uint)(bit.BitContent ?? Encoding.UTF8.GetBytes(bit.Content)).Length;
            return bit.ToBytes();
        }

        [Fact]
        public void CardRequestIsFramedAndItsSplitReplyIsMatchedWhileAnUnknownSequenceIsTaggedWithTheDevice()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            CardBITNetworkSystem card = new CardBITNetworkSystem();
            BlockingCollection<RequestArgs> received = new BlockingCollection<RequestArgs>();
            card.BITReceiveMsgEvent += received.Add;
            // The 3 passed to Connect comes back later as ParamInt on frames that match no
            // request.
            card.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString(), 3);
            try
            {
                using (TcpClient device = listener.AcceptTcpClient())
                {
                    NetworkStream stream = device.GetStream();
                    RequestArgs request = new RequestArgs(CardBITBuildRequest.GetSerialSendCommandRequest(7, new byte[] { 1, 2, 3 }), "serial");
                    card.SendMessage(request);
                    // FD AB CD 00 03 01 02 03 FE is the 3-byte body between three leading bytes
                    // plus the sequence and length bytes and one trailing byte. With a length
                    // under 256, the sequence byte holds 0.
                    byte[] sent = new byte[9];
                    stream.ReadExactly(sent);
                    Assert.Equal(new byte[] { 0xFD, 0xAB, 0xCD, 0, 3, 1, 2, 3, 0xFE }, sent);

                    // The reply is split after its three leading bytes. The rest of the write also
                    // holds a whole second frame, so both partial and shared reads are exercised.
                    stream.Write(new byte[] { 0xFD, 0xAB, 0xCD });
                    Thread.Sleep(200);
                    stream.Write(new byte[] { 0, 2, 0xAA, 0xBB, 0xFE, 0xFD, 0xAB, 0xCD, 5, 1, 0xCC, 0xFE });

                    RequestArgs reply = Take(received);
                    Assert.Same(request, reply);
                    Assert.Equal(2000u, reply.requestState);
                    Assert.Equal(new byte[] { 0xAA, 0xBB }, reply.cardbit.Content);
                    // The second frame has sequence byte 5, which no pending request used, so it
                    // arrives as a new RequestArgs tagged with a SendParamInfo for this device.
                    RequestArgs other = Take(received);
                    Assert.Equal(5, other.cardbit.Sequence);
                    Assert.Equal(new byte[] { 0xCC }, other.cardbit.Content);
                    Assert.Equal(3, ((SendParamInfo)other.arg).ParamInt);

                    // A body over 255 bytes carries its length's high byte in the sequence byte.
                    card.SendMessage(new RequestArgs(CardBITBuildRequest.GetInfraredSendCommandRequest(new byte[300]), "infrared"));
                    byte[] large = new byte[306];
                    stream.ReadExactly(large);
                    // 300 is 0x012C, so the sequence byte holds 0x01 and the length byte 0x2C. The
                    // 306 bytes are 5 before the body, 300 of body and 1 after.
                    Assert.Equal(new byte[] { 0xFD, 0xAB, 0xCD, 1, 0x2C, 0 }, large[..6]);
                    Assert.Equal(0xFE, large[305]);
                }
            }
            finally
            {
                // card is an instance rather than the static channel, so it is disconnected here
                // and has no handler to detach.
                card.DisConnect();
                listener.Stop();
            }
        }

        [Fact]
        public void ResolutionFileIsReadIntoNormalAndInterlacedModes()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string item = "<dis_tpix>2200</dis_tpix><dis_tline>1125</dis_tline><dis_hwidth>44</dis_hwidth><dis_vwidth>5</dis_vwidth>"
                + "<dis_act_hpos>192</dis_act_hpos><dis_act_vpos>41</dis_act_vpos><dis_hpol>true</dis_hpol><dis_vpol>false</dis_vpol>";
            File.WriteAllText(Path.Combine(folder, "resolution.xml"),
                "<PixelSettings><NormalPixMode><Pixel hPix=\"1920\" vPix=\"1080\"><item dis_freq=\"60\">" + item + "</item></Pixel></NormalPixMode>"
                + "<InterlacedPixMode><Pixel hPix=\"1920\" vPix=\"1080\">"
                + "<item dis_freq=\"50\">" + item + "<dis_f0_bsize>2</dis_f0_bsize><dis_f1_tsize>3</dis_f1_tsize></item>"
                + "<item dis_freq=\"60\">" + item + "<dis_f0_bsize>2</dis_f0_bsize><dis_f1_tsize>3</dis_f1_tsize></item>"
                + "</Pixel></InterlacedPixMode></PixelSettings>");
            // ApolloDirectoryPath and ApolloFilePath are static, so each test that reads through
            // them sets both first.
            ConfigFileSystem.ApolloDirectoryPath = folder;
            ConfigFileSystem.ApolloFilePath = Path.Combine(folder, "resolution.xml");

            LocalResolutionInfo info = ConfigFileSystem.GetScreenPixelInfos(ApplicationType.ApolloApp, 1);

            // The normal section has one 1920x1080 pixel with one 60 Hz item; its name is hPix and
            // vPix joined by "x".
            ScreenPixelInfo normal = Assert.Single(info.NomalPixelInfoList);
            Assert.Equal("1920x1080", normal.Name);
            ScreenPixelItemInfo first = Assert.Single(normal.PixelItemList);
            Assert.Equal(new[] { 60, 2200, 1125, 192, 41 }, new[] { first.Freq, first.TPix, first.TLine, first.ACT_HPos, first.ACT_VPos });
            Assert.True(first.HPol);
            Assert.False(first.VPol);
            // The file has no high mode section, so that list is empty rather than null.
            Assert.Empty(info.HighPixelInfoList);
            // The interlaced items' dis_freq values, 50 and 60, are gathered per resolution name
            // in file order. The second item also parses the dis_f1_tsize field that only
            // interlaced items carry.
            Assert.Equal(new[] { 50, 60 }, info.InterlacedRateMapping["1920x1080"]);
            Assert.Equal(3, info.InterlacedPixelInfoList[0].PixelItemList[1].F1_TSize);
        }

        [Fact]
        public void IniExchangeWritesOnePixelPerResolutionThatTheResolutionReaderTakes()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string ini = Path.Combine(folder, "modes.ini");
            string section = "DE_LENGTH=1920\r\nDE_HEIGHT=1080\r\nPIXELREATE=2200\r\nLINERATE=1125\r\nHSYNCWIDTH=44\r\nVSYNCWIDTH=5\r\n"
                + "DE_LEFT=192\r\nDE_TOP=41\r\nHPOLARITY=1\r\nVPOLARITY=0\r\n";
            // Sections 1 and 2 share 1920x1080 at 60 and 50 Hz, and section 3 is 1280x720 at 60
            // Hz. The converter must group them into one Pixel per resolution, in first-seen
            // order.
            File.WriteAllText(ini, "[PIXELREATE_SETTING]\r\n[1]\r\nREFRESHRATE=60\r\n" + section + "[2]\r\nREFRESHRATE=50\r\n" + section
                + "[3]\r\nREFRESHRATE=60\r\n" + section.Replace("1920", "1280").Replace("1080", "720"));
            string output = Path.Combine(folder, "out");

            Assert.True(ConfigFileSystem.ExchangedDocumentConfigFiles(ini, output));

            ConfigFileSystem.ApolloDirectoryPath = folder;
            ConfigFileSystem.ApolloFilePath = output + "\\resolution.xml";
            LocalResolutionInfo info = ConfigFileSystem.GetScreenPixelInfos(ApplicationType.ApolloApp, 1);
            Assert.Equal(new[] { "1920x1080", "1280x720" }, info.NomalPixelInfoList.Select(p => p.Name));
            ScreenPixelItemInfo[] items = info.NomalPixelInfoList[0].PixelItemList.ToArray();
            Assert.Equal(new[] { 60, 50 }, items.Select(i => i.Freq));
            // Each INI key lands in one item field: PIXELREATE in TPix, LINERATE in TLine, the
            // sync widths in HWidth and VWidth, DE_LEFT and DE_TOP in the active positions, and
            // polarity 1 and 0 in true and false.
            Assert.Equal((2200, 1125, 44, 5, 192, 41, true, false),
                (items[1].TPix, items[1].TLine, items[1].HWidth, items[1].VWidth, items[1].ACT_HPos, items[1].ACT_VPos, items[1].HPol, items[1].VPol));
            // A missing INI file gives false rather than an exception.
            Assert.False(ConfigFileSystem.ExchangedDocumentConfigFiles(Path.Combine(folder, "missing.ini"), output));
        }

        [Fact]
        public void InfraredFileGivesItsKeysAndAMissingOrForeignFileGivesNull()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // The built file is a 64-byte header, one 48-byte key record at offset 64 and 10 data
            // bytes at offset 112; the header name, and the record's frequency and name, are UTF-8
            // at fixed offsets.
            byte[] file = new byte[64 + 48 + 10];
            new byte[] { 0x44, 0x33, 0x22, 0x11 }.CopyTo(file, 0);
            BitConverter.GetBytes(1).CopyTo(file, 4);
            BitConverter.GetBytes(64).CopyTo(file, 8);
            BitConverter.GetBytes(112).CopyTo(file, 12);
            Encoding.UTF8.GetBytes("Maker").CopyTo(file, 16);
            Encoding.UTF8.GetBytes("38K").CopyTo(file, 64 + 4);
            BitConverter.GetBytes(0).CopyTo(file, 64 + 8);
            BitConverter.GetBytes(10).CopyTo(file, 64 + 12);
            Encoding.UTF8.GetBytes("Power").CopyTo(file, 64 + 16);
            Enumerable.Range(0, 10).Select(i => (byte)i).ToArray().CopyTo(file, 112);
            string path = Path.Combine(folder, "remote.ir");
            File.WriteAllBytes(path, file);

            CentralInfraredFile ir = ConfigFileSystem.ImportInfraredSmartFiles(path, 4);

            Assert.Equal("Maker", ir.ProductionName);
            InfraredFileKeyItem key = Assert.Single(ir.KeyIDKeyItemMapping.Values);
            // FileID is the 4 passed to ImportInfraredSmartFiles, and Data is the string the
            // reader builds from the file's data bytes.
            Assert.Equal(("Power", "38K", "07-08", 4), (key.Name, key.Freq, key.Data, key.FileID));

            Assert.Null(ConfigFileSystem.ImportInfraredSmartFiles(Path.Combine(folder, "missing.ir"), 5));
            string foreign = Path.Combine(folder, "foreign.ir");
            File.WriteAllBytes(foreign, new byte[64]);
            // A missing path and a 64-byte file without the leading four bytes both give null
            // rather than an exception.
            Assert.Null(ConfigFileSystem.ImportInfraredSmartFiles(foreign, 6));
        }
    }
}
