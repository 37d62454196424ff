/*
 * Turns replies from a device connection layer into shared static state. Binary preview packets
 * become ChannelImageInfo objects, which wait in a receive queue capped at 120 entries and guarded
 * by a lock until a consumer polls them out. XML replies rebuild the user list and a camera tree;
 * the tree is CameraInfoList as root nodes with nested Children, plus URL and ID lookup
 * dictionaries filled during a full query. Add, edit and delete replies patch that tree in place
 * through recursive searches. Zip payloads are extracted to disk, and a login notice is formatted
 * into a display string.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;

using EvdeVex.Common;
using EvdeVex.Common.Models;
using EvdeVex.Connection;
using ICSharpCode.SharpZipLib.Zip;
using EvdeVex.Common.LoggerManager;
using EvdeVex.Core.Utilitys;

namespace EvdeVex.Core.Datas
{
    public static partial class AthenaIIData
    {
        /// <summary>
        /// Clears the receive queue and the preview channel list directly without taking
        /// Receive320QueueLocker, unlike ClearReceive320Queue.
        /// </summary>
        public static void Preview320Clear()
        {
            AthenaIIData.Receive320Queue.Clear();
            AthenaIIData.Preview320ChannelIDList.Clear();
        }

        #region Event Handle
        /// <summary>
        /// Packet layout is two big-endian bytes of channel ID, two big-endian bytes of image type,
        /// then the image bytes. The channel ID is shifted by the port offset of the device that
        /// sent it.
        /// </summary>
        public static void DataLayer_QueryAthenaIIChannel320PreviewImageInfoResponse(BIT bit, string ip)
        {
            // Packets shorter than 8 bytes are dropped, so both 2-byte header fields can always be
            // read.
            if (bit.BitContent == null || bit.BitContent.Length < 8) return;

            if (string.IsNullOrEmpty(ip)) return;

            // Stays 0 when no mapping has this IP, or when the matching mapping's PortID + 1 is
            // not a key in EchoSignalInfoList.
            int portId = 0;
            foreach (var item in AthenaIIData.PortIDIPInfoMapping.Values)
            {
                if (item.IP == ip)
                {
                    // Only the first mapping whose IP matches is considered; the loop breaks
                    // whether or not the echo-signal key exists.
                    if (AthenaIIData.EchoSignalInfoList.ContainsKey(item.PortID + 1))
                    {
                        portId = item.PortID;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            ChannelImageInfo info = new ChannelImageInfo();
            byte[] source = new byte[2];
            Array.Copy(bit.BitContent, 0, source, 0, 2);
            // Reversing lets BitConverter, which reads in host order on little-endian machines,
            // read the big-endian wire bytes; for example 0x00 0x03 becomes channel 3.
            Array.Reverse(source);
            info.ChannelID = BitConverter.ToUInt16(source, 0);
            // Example: raw channel 3 received from a port whose PortID is 16 is stored as channel
            // 19.
            info.ChannelID += portId;
            Array.Copy(bit.BitContent, 2, source, 0, 2);
            Array.Reverse(source);
            info.ImageType = BitConverter.ToUInt16(source, 0);
            // The payload size comes from bit.Length rather than BitContent.Length. With Length
            // 1028, the 1024 bytes starting at offset 4 are copied as image data.
            var dataLength = bit.Length - 4;
            info.ImageDatas = new byte[dataLength];
            Array.Copy(bit.BitContent, 4, info.ImageDatas, 0, dataLength);

            Add320ReceiveQueue(info);
        }

        /// <summary>
        /// Adds under the queue lock. Once 120 items are waiting, new frames are discarded rather
        /// than blocking the receiving thread.
        /// </summary>
        private static void Add320ReceiveQueue(ChannelImageInfo info)
        {
            lock (Receive320QueueLocker)
            {
                try
                {
                    if (AthenaIIData.Receive320Queue.Count < 120)
                    {
                        AthenaIIData.Receive320Queue.Enqueue(info);
                    }
                }
                catch (Exception ex)
                {
                    AthenaIIData.logger.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is queued, so callers poll. The unlocked Count check avoids
        /// taking the lock when the queue is empty, and the second check inside the lock stops a
        /// concurrent pop from dequeuing the last item twice.
        /// </summary>
        public static ChannelImageInfo PopReceive320Queue()
        {
            ChannelImageInfo info = null;
            if (AthenaIIData.Receive320Queue.Count > 0)
            {
                lock (AthenaIIData.Receive320QueueLocker)
                {
                    if (AthenaIIData.Receive320Queue.Count > 0)
                    {
                        info = AthenaIIData.Receive320Queue.Dequeue();
                    }
                }
            }

            return info;
        }

        public static void ClearReceive320Queue()
        {
            try
            {
                lock (AthenaIIData.Receive320QueueLocker)
                {
                    // Null check inside the lock, so calling this before the queue exists does
                    // nothing instead of throwing.
                    if (AthenaIIData.Receive320Queue != null)
                    {
                        AthenaIIData.Receive320Queue.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                AthenaIIData.logger.Error(ex.Message, ex);
            }
        }

        public static void UserClear()
        {
            UserInfoList.Clear();
        }
        /// <summary>
        /// Expects a root element containing UserList with User children that carry name and type
        /// attributes. The list is emptied first, so a reply fully replaces earlier users. A
        /// missing UserList or type attribute throws after the list has already been cleared.
        /// </summary>
        public static void AthenaIIData_GetUserListResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                // The message is looked up from WPF application resources, so this path needs a
                // running Application that defines this key.
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            UserInfoList.Clear();

            XElement root = XElement.Parse(bit.Content);
            XElement element = root.Element("UserList");
            var users = from user in element.Elements("User")
                        select user;
            foreach (XElement user in users)
            {
                UserInfo info = new UserInfo();
                info.UserName = (string)user.Attribute("name");
                info.UserType = (int)user.Attribute("type");
                UserInfoList.Add(info);
            }
        }

        /// <summary>
        /// Payloads are extracted into the process's current working directory; a null payload is
        /// ignored.
        /// </summary>
        public static void DataLayer_CentralFileUpdateResponse(BIT bit)
        {
            if (bit.BitContent != null)
            {
                DataLayer_Unzip2(bit.BitContent, Environment.CurrentDirectory);
            }
        }

        /// <summary>
        /// Reads entries one after another from an in-memory stream. Any exception stops the
        /// remaining entries and is logged, not rethrown to the caller.
        /// </summary>
        private static void DataLayer_Unzip2(byte[] content, string destDire)
        {
            try
            {
                ZipInputStream inputStream = new ZipInputStream(new MemoryStream(content));
                ZipEntry zipEntry;
                while ((zipEntry = inputStream.GetNextEntry()) != null)
                {
                    string fullPath = string.Format(@"{0}\{1}", destDire, zipEntry.Name);
                    // Entries whose resolved path falls outside destDire, such as names beginning
                    // with "..\", are skipped.
                    if (!IsInsideFolder(destDire, fullPath))
                    {
                        continue;
                    }
                    // Directory entry names end with a separator, so their file name below is
                    // empty and the file branch does not also run for them.
                    if (zipEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(fullPath);
                    }
                    // File.Create does not create missing folders. A file whose folder has not
                    // been created by an earlier entry throws, which ends the whole extraction
                    // through the catch.
                    string fileName = Path.GetFileName(zipEntry.Name);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string filePath = string.Format(@"{0}\{1}", destDire, zipEntry.Name);
                        // Zip entry names use forward slashes; these are turned into backslashes
                        // for Windows paths.
                        filePath = filePath.Replace("/", @"\");
                        FileStream fileStream = File.Create(filePath);
                        int size = 2048;
                        byte[] data = new byte[size];

                        int readed = 0;
                        while (true)
                        {
                            // Read returns decompressed bytes of the current entry only, and 0 at
                            // that entry's end, which ends the copy loop.
                            readed = inputStream.Read(data, 0, data.Length);

                            if (readed > 0)
                            {
                                fileStream.Write(data, 0, readed);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fileStream.Close();
                    }
                }
                inputStream.Close();
            }
            catch (Exception ex)
            {
                AthenaIIData.logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Public entry point that extracts a zip file on disk into dir; errors are logged, not
        /// thrown.
        /// </summary>
        public static void DataLayer_Unzip(string zip, string dir)
        {
            Unzip(zip, dir);
        }

        /// <summary>
        /// The trailing separator on the base makes "C:\data2\x" fail the check for base "C:\data",
        /// which would otherwise match as a plain prefix. The comparison ignores case, as Windows
        /// paths do.
        /// </summary>
        private static bool IsInsideFolder(string destDire, string path)
        {
            string baseDir = Path.GetFullPath(string.Format(@"{0}\", (destDire ?? string.Empty).TrimEnd('\\', '/')));
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same extraction as DataLayer_Unzip2 but reading from a file. An error opening the file
        /// is caught and logged like any entry error.
        /// </summary>
        private static void Unzip(string zipFile, string destDire)
        {
            try
            {
                ZipInputStream inputStream = new ZipInputStream(File.OpenRead(zipFile));
                ZipEntry zipEntry;
                while ((zipEntry = inputStream.GetNextEntry()) != null)
                {
                    string fullPath = string.Format(@"{0}\{1}", destDire, zipEntry.Name);
                    if (!IsInsideFolder(destDire, fullPath))
                    {
                        continue;
                    }
                    if (zipEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(fullPath);
                    }
                    string fileName = Path.GetFileName(zipEntry.Name);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string filePath = string.Format(@"{0}\{1}", destDire, zipEntry.Name);
                        filePath = filePath.Replace("/", @"\");
                        FileStream fileStream = File.Create(filePath);
                        int size = 2048;
                        byte[] data = new byte[size];

                        int readed = 0;
                        while (true)
                        {
                            readed = inputStream.Read(data, 0, data.Length);

                            if (readed > 0)
                            {
                                fileStream.Write(data, 0, readed);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fileStream.Close();
                    }
                }
                inputStream.Close();
            }
            catch (Exception ex)
            {
                AthenaIIData.logger.Error(ex.Message, ex);
            }
        }


        #region

        /// <summary>
        /// Has an empty body, so no camera state is cleared here.
        /// </summary>
        public static void CameraClear()
        {
        }
        /// <summary>
        /// Empties the tree and both lookup dictionaries, then rebuilds them from the root's Node
        /// children, so a full query replaces all camera state.
        /// </summary>
        public static void DataLayer_QueryCameraListResponse(BIT bit)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            CameraURLAndCameraInfoMapping.Clear();
            CameraIDAndCameraInfoMapping.Clear();
            CameraInfoList.Clear();

            XElement root = XElement.Parse(bit.Content);
            PareseNodeElement(root, null);
        }

        /// <summary>
        /// Depth-first build. An org node recurses with itself as parent, so its Children fill
        /// before it is attached. Any other node reads camera connection attributes and is indexed.
        /// Each node is then attached to pInfo, or to CameraInfoList at the top level.
        /// </summary>
        private static void PareseNodeElement(XElement element, CameraInfo pInfo)
        {
            var informationElement = from res in element.Elements("Node")
                                     select res;

            foreach (XElement re in informationElement)
            {
                CameraInfo info = new CameraInfo();
                // The int and bool casts throw when the attribute is missing, while the string
                // casts yield null.
                info.ID = (int)re.Attribute("id");
                info.Name = (string)re.Attribute("name");
                info.Py = (string)re.Attribute("py");
                string type = (string)re.Attribute("type");
                switch (type)
	            {
                    case "org" :
                        info.Type = AthenaII_CameraType.org;
                        break;
                    case "cam" :
                        info.Type = AthenaII_CameraType.cam;
                        break;
	            }

                if (info.Type == AthenaII_CameraType.org)
                {
                    PareseNodeElement(re, info);
                }
                else
                {
                    info.IP = (string)re.Attribute("ip");
                    info.Port = (string)re.Attribute("port");
                    info.Url = (string)re.Attribute("url");
                    // Bool attributes are parsed with XML boolean rules, so "true", "false", "1"
                    // and "0" are accepted.
                    info.IsAlarm = (bool)re.Attribute("alarm");
                    info.IsRecord = (bool)re.Attribute("record");
                    info.IsValid = (bool)re.Attribute("status");
                    info.IsPtz = (bool)re.Attribute("ptz");

                    try
                    {
                        // Duplicate URLs or IDs keep the first node seen. Empty URLs and org nodes
                        // are never indexed.
                        if (!string.IsNullOrEmpty(info.Url) && !CameraURLAndCameraInfoMapping.ContainsKey(info.Url))
                        {
                            CameraURLAndCameraInfoMapping.Add(info.Url, info);
                        }

                        if (!CameraIDAndCameraInfoMapping.ContainsKey(info.ID))
                        {
                            CameraIDAndCameraInfoMapping.Add(info.ID, info);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex.Message);
                    }
                }

                if (pInfo != null)
                {
                    info.ParentID = pInfo.ID;
                    pInfo.Children.Add(info);
                }
                else
                {
                    CameraInfoList.Add(info);
                }
            }
        }

        /// <summary>
        /// The server reply supplies the new node's ID. ParentID 0 attaches it as a root; otherwise
        /// it goes under the first node in the tree with that ID. If no such node exists, it is
        /// attached nowhere. The lookup dictionaries are not updated.
        /// </summary>
        public static void DataLayer_AddCameraNodeResponse(BIT bit, CameraInfo info)
        {
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception(Application.Current.FindResource("DataLayer_ResponseDataError").ToString());
            }

            XElement root = XElement.Parse(bit.Content);
            XElement re = root.Element("Node");
            if (re != null)
            {
                info.ID = (int)re.Attribute("id");
            }
            if (info.ParentID == 0)
            {
                CameraInfoList.Add(info);
                return;
            }
            CameraInfo parent = null;
            foreach (CameraInfo cInfo in CameraInfoList)
            {
                // Lets the outer loop stop on the next pass once the inner search over children
                // has found the parent.
                if (parent != null)
                {
                    break;
                }
                if (cInfo.ID == info.ParentID)
                {
                    parent = cInfo;
                    break;
                }
                foreach (CameraInfo sInfo in cInfo.Children)
                {
                    parent = FindParentNode(sInfo, info.ParentID);
                    if (parent != null)
                    {
                        break;
                    }
                }
            }
            if (parent != null)
            {
                parent.Children.Add(info);
            }
        }


        /// <summary>
        /// With a null parentInfo it searches the whole forest; otherwise it searches only that
        /// subtree. The search is depth-first, returns the first node whose ID matches, and returns
        /// null if none does.
        /// </summary>
        public static CameraInfo FindParentNode(CameraInfo parentInfo, int parentID)
        {
            CameraInfo parent = null;
            if (parentInfo == null)
            {
                foreach (CameraInfo s in CameraInfoList)
                {

                    if (s.ID == parentID)
                    {
                        parent = s;
                        return parent;
                    }

                    foreach (CameraInfo b in s.Children)
                    {
                        parent = FindParentNode(b, parentID);
                        if (parent != null)
                        {
                            return parent;
                        }
                    }
                }
            }
            else
            {
                if (parentInfo.ID == parentID)
                {
                    return parentInfo;
                }
                foreach (var a in parentInfo.Children)
                {
                    parent = FindParentNode(a, parentID);
                    if (parent != null)
                    {
                        return parent;
                    }
                }
            }
            return parent;
        }

        /// <summary>
        /// Root nodes must match both ID and Type; nested nodes are found by ID alone through
        /// FindCurrentNode, which also checks each root. Only connection, name, validity and PTZ
        /// fields are copied. Type, alarm, record, parent and children stay as they were, and the
        /// lookup dictionaries are not updated.
        /// </summary>
        public static void DataLayer_EditCameraNodeResponse(BIT bit, CameraInfo info)
        {
            CameraInfo camera = null;

            if (info.ParentID == 0)
            {
                foreach (CameraInfo pInfo in CameraInfoList)
                {
                    if (pInfo.ID == info.ID && pInfo.Type == info.Type)
                    {
                        camera = pInfo;
                        break;
                    }
                }
            }
            else
            {
                foreach (CameraInfo pInfo in CameraInfoList)
                {
                    camera = FindCurrentNode(pInfo, info.ID);
                    if (camera != null)
                    {
                        break;
                    }
                }
            }

            if (camera != null)
            {
                camera.IP = info.IP;
                camera.Port = info.Port;
                camera.Url = info.Url;
                camera.Name = info.Name;
                camera.Py = info.Py;
                camera.IsValid = info.IsValid;
                camera.IsPtz = info.IsPtz;
            }
        }

        /// <summary>
        /// Depth-first search that returns the first node with this ID in the subtree, or null when
        /// info is null or nothing matches.
        /// </summary>
        public static CameraInfo FindCurrentNode(CameraInfo info, int id)
        {
            CameraInfo camera = null;
            if (info != null)
            {
                if (info.ID == id)
                {
                    return info;
                }
                else
                {
                    foreach (CameraInfo pInfo in info.Children)
                    {
                        camera = FindCurrentNode(pInfo, id);
                        if (camera != null)
                        {
                            return camera;
                        }
                    }
                }
            }
            return camera;
        }

        /// <summary>
        /// Root nodes are removed by ID. Nested nodes are removed by walking every root with
        /// DeleteNode using the parent ID from info. A root ID that is not found changes nothing.
        /// </summary>
        public static void DataLayer_DeleteCameraNodeResponse(BIT bit, CameraInfo info)
        {
            if (info.ParentID == 0)
            {
                CameraInfo camera = null;
                foreach (CameraInfo pInfo in CameraInfoList)
                {
                    if (pInfo.ID == info.ID)
                    {
                        camera = pInfo;
                        break;
                    }
                }
                if (camera != null)
                {
                    CameraInfoList.Remove(camera);
                    return;
                }
            }
            else
            {
                foreach (CameraInfo pInfo in CameraInfoList)
                {
                    DeleteNode(pInfo, info.ParentID, info.ID);
                }
            }
        }

        /// <summary>
        /// Only the tree is cleared; the URL and ID dictionaries keep their entries.
        /// </summary>
        public static void DataLayer_ClearCameraNodeResponse(BIT bit)
        {
            if (CameraInfoList != null)
            {
                CameraInfoList.Clear();
            }
        }

        /// <summary>
        /// At the node whose ID is pid, it removes the first child with matching id and does not
        /// descend further, even when no child matched. At any other node it recurses into every
        /// child.
        /// </summary>
        public static void DeleteNode(CameraInfo info, int pid, int id)
        {
            if (info.ID == pid)
            {
                CameraInfo camera = null;
                foreach (CameraInfo pInfo in info.Children)
                {
                    if (pInfo.ID == id)
                    {
                        camera = pInfo;
                        break;
                    }
                }
                if (camera != null)
                {
                    info.Children.Remove(camera);
                    return;
                }
            }
            else
            {
                foreach (CameraInfo pInfo in info.Children)
                {
                    DeleteNode(pInfo, pid, id);
                }
            }
        }

        #endregion

        #region
        /// <summary>
        /// Builds a notice such as "Operator 'op1' logined." for type 2. Types 0 and 1 map to
        /// Superuser and Administrator, and any other type uses "User". A reply without a User
        /// element gives an empty string.
        /// </summary>
        public static string DataLayer_NotifyUserLoginResponse(BIT bit)
        {
            string result = string.Empty;
            if (string.IsNullOrEmpty(bit.Content))
            {
                throw new Exception("Response data error");
            }
            XElement root = XElement.Parse(bit.Content);
            // XElement.Parse throws on bad XML rather than returning null, so this check always
            // passes.
            if (root != null)
            {
                XElement userElement = root.Element("User");
                if (userElement != null)
                {
                    string name = (string)userElement.Attribute("name");
                    int type = (int)userElement.Attribute("type");
                    string find = "User";
                    switch (type)
                    {
                        case 0:
                            find = "Superuser";
                            break;
                        case 1:
                            find = "Administrator";
                            break;
                        case 2:
                            find = "Operator";
                            break;
                    }
                    result = string.Format("{0} '{1}' logined.", find, name);
                }
            }
            return result;
        }
        #endregion
        #endregion

    }
}
