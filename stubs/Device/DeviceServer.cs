// Stand-in for the hardware controller, which is not here. It listens on 127.0.0.1 and speaks the
// BIT frame protocol of 006_EvdeVexConnection (24-byte big-endian header, XML body): digest login
// against the users it holds, heartbeat, user list/add/edit/delete and password change. Every
// other request gets request + 1, the same sequence and state 200. Like a licence server it
// always refuses a licence: licence-time queries answer expired and licence updates fail.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Device
{
    public class DeviceServer
    {
        private const string Realm = "device";
        private const string Uri = "/login";

        private readonly Dictionary<string, (string Password, int Type)> users = new Dictionary<string, (string, int)>
        {
            { "admin", ("admin", 0) }
        };
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, string> nonces = new Dictionary<string, string>();
        private readonly List<NetworkStream> clients = new List<NetworkStream>();
        private TcpListener listener;

        /// <summary>
        /// Starts listening on 127.0.0.1; port 0 picks a free port. Returns the port in use.
        /// </summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                clients.ForEach(c => c.Dispose());
                clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    NetworkStream stream = client.GetStream();
                    lock (clients)
                    {
                        clients.Add(stream);
                    }
                    new Thread(() => Serve(stream)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() closed the listener.
            }
        }

        private void Serve(NetworkStream stream)
        {
            try
            {
                byte[] header = new byte[24];
                while (true)
                {
                    stream.ReadExactly(header);
                    if (BinaryPrimitives.ReadUInt16BigEndian(header) != 0xFFFF || BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) != 1)
                    {
                        break;
                    }
                    uint protocol = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(4));
                    uint sequence = BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(8));
                    byte[] body = new byte[BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(16))];
                    stream.ReadExactly(body);
                    XElement request = body.Length > 0 ? XElement.Parse(Encoding.UTF8.GetString(body)) : new XElement("Message");
                    var (state, reply) = Answer(protocol, request, out XElement notice);
                    Send(stream, protocol + 1, sequence, state, reply);
                    if (notice != null)
                    {
                        Broadcast(20600, notice);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is System.Xml.XmlException)
            {
                // The client went away or sent a body that is not XML.
            }
            lock (clients)
            {
                clients.Remove(stream);
            }
            stream.Dispose();
        }

        private (uint, XElement) Answer(uint protocol, XElement request, out XElement notice)
        {
            notice = null;
            lock (users)
            {
                switch (protocol)
                {
                    case 20000:
                        return Login(request, out notice);
                    case 20002:
                        sessions.Remove((string)request.Element("UserID") ?? string.Empty);
                        return (200, new XElement("Message"));
                    case 20008:
                        return ModifyPassword(request);
                    case 20024:
                        return (200, new XElement("Message", new XElement("UserList",
                            users.Select(u => new XElement("User", new XAttribute("name", u.Key), new XAttribute("type", u.Value.Type))))));
                    case 20026:
                        return ModifyUser(request.Element("UserModify"));
                    case 20050:
                        return (500, new XElement("Message"));
                    case 20056:
                        // Timeout 0 would mean an unlimited licence, 1 an expired one.
                        return (200, new XElement("Message", new XElement("Timeout", 1)));
                    default:
                        return (200, new XElement("Message"));
                }
            }
        }

        /// <summary>
        /// First request: 401 with a challenge. Second: response must be
        /// MD5(MD5(user:realm:password):nonce:MD5("Login":uri)).
        /// </summary>
        private (uint, XElement) Login(XElement request, out XElement notice)
        {
            notice = null;
            string name = (string)request.Element("UserName") ?? string.Empty;
            XElement auth = request.Element("Authorization");
            if (auth != null && users.TryGetValue(name, out var user) && nonces.TryGetValue(name, out string nonce)
                && (string)auth.Element("nonce") == nonce)
            {
                string expected = MD5Hex(MD5Hex($"{name}:{Realm}:{user.Password}") + ":" + nonce + ":" + MD5Hex("Login:" + Uri));
                if ((string)auth.Element("response") == expected)
                {
                    nonces.Remove(name);
                    string token = Guid.NewGuid().ToString("N");
                    sessions[token] = name;
                    notice = new XElement("Message", new XElement("User", new XAttribute("name", name), new XAttribute("type", user.Type)));
                    return (200, new XElement("Message", new XElement("UserID", token), new XElement("Priority", user.Type)));
                }
            }
            nonces[name] = Guid.NewGuid().ToString("N");
            return (401, new XElement("Message", new XElement("UserName", name),
                new XElement("WWW-Authenticate", new XElement("realm", Realm), new XElement("nonce", nonces[name]), new XElement("uri", Uri))));
        }

        /// <summary>
        /// OldPwd comes as the MD5 of the current password, NewPwd as plain text.
        /// </summary>
        private (uint, XElement) ModifyPassword(XElement request)
        {
            if (sessions.TryGetValue((string)request.Element("UserID") ?? string.Empty, out string name)
                && MD5Hex(users[name].Password) == (string)request.Element("OldPwd"))
            {
                users[name] = ((string)request.Element("NewPwd"), users[name].Type);
                return (200, new XElement("Message"));
            }
            return (500, new XElement("Message"));
        }

        /// <summary>
        /// type "add" needs a new name, "modify" and "del" an existing one; modify keeps the
        /// password when none is sent.
        /// </summary>
        private (uint, XElement) ModifyUser(XElement modify)
        {
            string type = (string)modify?.Attribute("type");
            string name = (string)modify?.Element("UserName") ?? string.Empty;
            bool exists = users.TryGetValue(name, out var user);
            switch (type)
            {
                case "add" when !exists:
                    users[name] = ((string)modify.Element("PassWd") ?? string.Empty, (int)modify.Element("Type"));
                    return (200, new XElement("Message"));
                case "modify" when exists:
                    users[name] = ((string)modify.Element("PassWd") ?? user.Password, (int)modify.Element("Type"));
                    return (200, new XElement("Message"));
                case "del" when exists:
                    users.Remove(name);
                    return (200, new XElement("Message"));
                default:
                    return (500, new XElement("Message"));
            }
        }

        private void Broadcast(uint protocol, XElement body)
        {
            List<NetworkStream> all;
            lock (clients)
            {
                all = clients.ToList();
            }
            foreach (NetworkStream client in all)
            {
                try
                {
                    Send(client, protocol, 0, 200, body);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            }
        }

        private static void Send(NetworkStream stream, uint protocol, uint sequence, uint state, XElement body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body.ToString(SaveOptions.DisableFormatting));
            byte[] frame = new byte[24 + content.Length];
            BinaryPrimitives.WriteUInt16BigEndian(frame, 0xFFFF);
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(2), 1);
            BinaryPrimitives.WriteUInt32BigEndian(frame.AsSpan(4), protocol);
            BinaryPrimitives.WriteUInt32BigEndian(frame.AsSpan(8), sequence);
            BinaryPrimitives.WriteUInt32BigEndian(frame.AsSpan(12), state);
            BinaryPrimitives.WriteUInt32BigEndian(frame.AsSpan(16), (uint)content.Length);
            content.CopyTo(frame, 24);
            lock (stream)
            {
                stream.Write(frame);
            }
        }

        private static string MD5Hex(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
