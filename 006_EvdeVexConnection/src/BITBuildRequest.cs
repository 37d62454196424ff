/*
 * Turns each device operation into a BIT request packet. Most builders start a dictionary with a
 * UserID entry carrying the caller's token, add one or more top-level entries, and pass the
 * dictionary, a protocol number and the caller's sequence number to a BuildBIT overload at the end
 * of the class. Simple bodies use string-to-string dictionaries. Structured ones build
 * XmlNodeElement trees, where a child's element name goes in KeyString, attributes in Propertys
 * and text in Content. BuildBIT passes the dictionary to BuildXMLConnString.GetRequestXML with
 * "Message" as the root name, stamps StateCode 200 and Reserved 0, and sets Length to the UTF-8
 * byte count of the text. A byte-array overload carries raw bodies instead, and the class keeps no
 * state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EvdeVex.Connection
{
    using EvdeVex.Common;
    using EvdeVex.Common.Utilitys;
    using EvdeVex.Connection.Utilitys;
    using EvdeVex.Common.Models;

    /// <summary>
    /// BIT请求包构建类
    /// </summary>
    public static class BITBuildRequest
    {
        /// <summary>
        /// 获取登录BIT请求包
        /// </summary>
        /// <param name="username">用户名</param>
        public static EvdeVex.Connection.BIT GetLoginRequest(uint seq, string username)
        {
            // First login step: only the user name is sent, with no UserID, because no token
            // exists yet; the six-argument overload below adds the digest fields. Dictionary.Add
            // throws on a repeated key, but every key in this class's builders is a fixed literal
            // added once, so a single call can't collide.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserName", username);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Login, seq);
            return bit;
        }

        /// <summary>
        /// 获取登录BIT请求包
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="realm">领域字符串</param>
        /// <param name="nonce">数字签名，每次登录随机生成</param>
        /// <param name="uri">uri路径</param>
        /// <param name="response">登录状态响应值</param>
        public static EvdeVex.Connection.BIT GetLoginRequest(uint seq, string username, string realm, string nonce, string uri, string response)
        {
            // Second login overload: UserName is a plain text node, while Authorization is a node
            // with no text of its own, a method attribute set to Digest, and four children named
            // realm, nonce, uri and response, appended in that order. All values are copied as
            // given; nothing here derives response from realm, nonce or uri.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement userNamenode = new XmlNodeElement();
            userNamenode.Content = username;
            dic.Add("UserName", userNamenode);

            XmlNodeElement authNode = new XmlNodeElement();

            XmlNodeElement realmNode = new XmlNodeElement();
            realmNode.KeyString = "realm";
            realmNode.Content = realm;
            authNode.ChildNodes.Add(realmNode);

            XmlNodeElement nonceNode = new XmlNodeElement();
            nonceNode.KeyString = "nonce";
            nonceNode.Content = nonce;
            authNode.ChildNodes.Add(nonceNode);

            XmlNodeElement uriNode = new XmlNodeElement();
            uriNode.KeyString = "uri";
            uriNode.Content = uri;
            authNode.ChildNodes.Add(uriNode);

            XmlNodeElement responseNode = new XmlNodeElement();
            responseNode.KeyString = "response";
            responseNode.Content = response;
            authNode.ChildNodes.Add(responseNode);

            // The attribute is set after the children, but attributes live in Propertys and
            // children in ChildNodes, so this order has no effect on either collection.
            authNode.Propertys.Add("method", "Digest");

            dic.Add("Authorization", authNode);

            // Uses the same Login protocol number as the one-argument overload, so the two packets
            // differ only in whether the Authorization entry is present.
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Login, seq);
            return bit;
        }

        /// <summary>
        /// 获取证书信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetLicenseTimeRequest(uint seq, string tokenID)
        {
            // Token-only query: the single UserID entry is the whole body, and the protocol number
            // alone selects what is asked. The device-ID, work-time, logout and heartbeat builders
            // below produce the same one-entry body and differ only in that number, plus the
            // heartbeat's state code.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.GetLicenseTime, seq);
            return bit;
        }

        /// <summary>
        /// 获取设备唯一标识请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetDeviceIDRequest(uint seq, string tokenID)
        {
            // Same one-entry body as the license-time query; only the GetDeviceID protocol number
            // differs.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.GetDeviceID, seq);
            return bit;
        }

        /// <summary>
        /// 获取设备工作时间请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetDeviceWorkTimeRequest(uint seq, string tokenID)
        {
            // Same one-entry body again, sent under GetDeviceWorkTime.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.GetDeviceWorkTime, seq);
            return bit;
        }

        /// <summary>
        /// 获取更新授权请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetUpdateLicenseRequest(uint seq, string tokenID, string license)
        {
            // The license text is a second string entry. Dictionary.Add rejects only null keys,
            // not null values, so a null license still produces a packet; how it is rendered is up
            // to GetRequestXML.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);
            dic.Add("License", license);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.UpdateLicense, seq);
            return bit;
        }

        /// <summary>
        /// 获取登出BIT请求包
        /// </summary>
        /// <param name="tokenID">用户标识</param>
        public static EvdeVex.Connection.BIT GetLogoutRequest(uint seq, string tokenID)
        {
            // The token goes out as UserID. Nothing in this method clears or changes any stored
            // token, so the caller decides when to stop using it after logout.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Logout, seq);
            return bit;
        }

        /// <summary>
        /// 获取心跳BIT请求包
        /// StateCode设置为2001
        /// </summary>
        public static EvdeVex.Connection.BIT GetHeartBeatRequest(uint seq, string tokenID)
        {
            // Same one-entry body as logout; it differs in protocol number and in the state code
            // set after building.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.HeartBeat, seq);
            // Must come after BuildBIT, which always sets StateCode to 200; assigning it before
            // the call would be overwritten. This heartbeat is the only packet in the class that
            // leaves with a code other than 200.
            bit.StateCode = 2001;

            return bit;
        }
        
        /// <summary>
        /// 获取修改登录密码请求包
        /// </summary>
        /// <param name="seq">序列号</param>
        /// <param name="tokenID">ID</param>
        public static EvdeVex.Connection.BIT GetModifyPassRequest(uint seq, string tokenID, string password, string newpass)
        {
            // Old and new passwords travel as plain string entries, OldPwd then NewPwd. This
            // builder applies no hashing, length or equality check, and since Dictionary accepts
            // null values, a null password still produces a packet.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);
            dic.Add("OldPwd", password);
            dic.Add("NewPwd", newpass);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.ModifyPassword, seq);
            return bit;
        }

        /// <summary>
        /// 获取增加登录用户名="" 密码="" type="admin"列
        /// </summary>
        /// <param name="seq">序列号</param>
        /// <param name="tokenID">ID</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="type">类型</param>
        public static EvdeVex.Connection.BIT GetAddUserRequest(uint seq, string tokenID, string username, string password, int type)
        {
            // Adding a user sends a UserModify node with type=add and three children: UserName,
            // PassWd and Type. The edit and delete builders reuse the same UserModify shape and
            // protocol number and differ only in the type attribute and which children they
            // include.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement usermodifynode = new XmlNodeElement();
            usermodifynode.Propertys.Add("type", "add");

            XmlNodeElement usernamenode = new XmlNodeElement();
            usernamenode.KeyString = "UserName";
            usernamenode.Content = username;
            usermodifynode.ChildNodes.Add(usernamenode);

            XmlNodeElement passwdnode = new XmlNodeElement();
            passwdnode.KeyString = "PassWd";
            passwdnode.Content = password;
            usermodifynode.ChildNodes.Add(passwdnode);

            XmlNodeElement typenode = new XmlNodeElement();
            typenode.KeyString = "Type";
            // The integer type is written with ToString, so type 2 becomes the text "2". No range
            // check is made here.
            typenode.Content = type.ToString();
            usermodifynode.ChildNodes.Add(typenode);

            dic.Add("UserModify", usermodifynode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.UserModify, seq);

            return bit;
        }

        /// <summary>
        /// 获取修改用户密码和权限请求
        /// </summary>
        /// <param name="seq">序列号</param>
        /// <param name="tokenID">ID</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="type">类型</param>
        public static EvdeVex.Connection.BIT GetEditUserRequest(uint seq, string tokenID, string username, string password, int type)
        {
            // Same layout as the add request, but with type=modify. UserName always identifies the
            // account being changed.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement usermodifynode = new XmlNodeElement();
            usermodifynode.Propertys.Add("type", "modify");

            XmlNodeElement usernamenode = new XmlNodeElement();
            usernamenode.KeyString = "UserName";
            usernamenode.Content = username;
            usermodifynode.ChildNodes.Add(usernamenode);

            // A null or empty password leaves out the PassWd child entirely, so the packet carries
            // only UserName and Type. This method therefore can't send an empty string as a new
            // password.
            if (!string.IsNullOrEmpty(password))
            {
                XmlNodeElement passwdnode = new XmlNodeElement();
                passwdnode.KeyString = "PassWd";
                passwdnode.Content = password;
                usermodifynode.ChildNodes.Add(passwdnode);
            }

            XmlNodeElement typenode = new XmlNodeElement();
            typenode.KeyString = "Type";
            typenode.Content = type.ToString();
            usermodifynode.ChildNodes.Add(typenode);

            dic.Add("UserModify", usermodifynode);

         
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.UserModify, seq);

            return bit;
        }

        /// <summary>
        /// 获取删除用户请求
        /// </summary>
        /// <param name="seq">序列号</param>
        /// <param name="tokenID">ID</param>
        /// <param name="username">用户名</param>
        public static EvdeVex.Connection.BIT GetDeleteUserRequest(uint seq, string tokenID, string username)
        {
            // The delete request uses type=del and sends only the UserName child; no PassWd or
            // Type is included.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement usermodifynode = new XmlNodeElement();
            usermodifynode.Propertys.Add("type", "del");

            XmlNodeElement usernamenode = new XmlNodeElement();
            usernamenode.KeyString = "UserName";
            usernamenode.Content = username;
            usermodifynode.ChildNodes.Add(usernamenode);

            dic.Add("UserModify", usermodifynode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.UserModify, seq);

            return bit;
        }

        /// <summary>
        /// 获取用户列表请求
        /// </summary>
        /// <param name="seq">序列号</param>
        /// <param name="tokenID">ID</param>
        public static EvdeVex.Connection.BIT GetUserListRequest(uint seq, string tokenID, int type)
        {
            // The query type is an attribute on a UserQuery node that has no children. The int is
            // written with ToString, so 0 becomes "0".
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement query = new XmlNodeElement();
            query.Propertys.Add("type",type.ToString());

            dic.Add("UserQuery", query);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.UserQuery, seq);
            return bit;
        }

        /// <summary>
        /// 获取Athena II处理机信息(Query IP,MAC,版本号等)请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInfoRequest(uint seq, string tokenID)
        {
            // Token-only body under the Athena_II_QueryAthenaInfo number, built from the simple
            // string-dictionary overload.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryAthenaInfo, seq);
            return bit;
        }

        /// <summary>
        /// 获取Athena II信号列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISignalListRequest(uint seq, string tokenID)
        {
            // InPorts carries a fixed type=all attribute, so the whole signal list is requested;
            // this method has no parameter to filter it.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement inportnode = new XmlNodeElement();
            inportnode.Propertys.Add("type", "all");
            dic.Add("InPorts", inportnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QuerySignalList, seq);
            return bit;
        }

        /// <summary>
        /// 设置Athena II信号列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT SetAthenaIISignalListRequest(uint seq, string tokenID, List<SignalInfo> signalInfoList)
        {
            // Rebuilds InPorts from signalInfoList. Each signal becomes a Port with id, name and
            // group attributes. A signal that has sub-channels also gets a Chns child holding one
            // Chn per sub, each with id, name and a rectangle.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement inportnode = new XmlNodeElement();

            // These three variables are only reused holders. Each loop pass assigns a fresh
            // XmlNodeElement before filling it, so no node object is shared between ports or
            // channels.
            XmlNodeElement inportitemnode = default(XmlNodeElement);
            XmlNodeElement subnodes = default(XmlNodeElement);
            XmlNodeElement subitemnode = default(XmlNodeElement);
            // Ports are appended in list order. An empty list yields an InPorts node with no
            // children, which is still sent.
            foreach (SignalInfo signalInfo in signalInfoList)
            {
                inportitemnode = new XmlNodeElement();
                inportitemnode.KeyString = "Port";
                inportitemnode.Propertys.Add("id", signalInfo.ID.ToString());
                inportitemnode.Propertys.Add("name", signalInfo.Name);
                inportitemnode.Propertys.Add("group", signalInfo.GroupName);

                // A signal with no subs gets no Chns element at all, rather than an empty one.
                // Subs is read through Count, so it must not be null.
                if (signalInfo.Subs.Count > 0)
                {
                    subnodes = new XmlNodeElement();
                    subnodes.KeyString = "Chns";
                    foreach (SubSignalInfo subInfo in signalInfo.Subs)
                    {
                        subitemnode = new XmlNodeElement();
                        subitemnode.KeyString = "Chn";
                        subitemnode.Propertys.Add("id", subInfo.ID.ToString());
                        subitemnode.Propertys.Add("name", subInfo.Name);
                        // HStart, VStart, HSize and VSize map to x, y, w and h. For example, a sub
                        // at HStart 0, VStart 540, HSize 960, VSize 540 is sent as x="0" y="540"
                        // w="960" h="540".
                        subitemnode.Propertys.Add("x", subInfo.HStart.ToString());
                        subitemnode.Propertys.Add("y", subInfo.VStart.ToString());
                        subitemnode.Propertys.Add("w", subInfo.HSize.ToString());
                        subitemnode.Propertys.Add("h", subInfo.VSize.ToString());
                        subnodes.ChildNodes.Add(subitemnode);
                    }
                    inportitemnode.ChildNodes.Add(subnodes);
                }
                inportnode.ChildNodes.Add(inportitemnode);
            }
            dic.Add("InPorts", inportnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetSignalList, seq);
            return bit;
        }

        /// <summary>
        /// 获取Athena II 所有屏幕信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenInfoRequest(uint seq, string tokenID, int screenCount)
        {
            // Screens are named by index rather than taken from a list: ids run from 0 to
            // screenCount-1. So screenCount 3 yields Screen elements with ids 0, 1 and 2, and a
            // count of 0 or less yields an empty Screens node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screeninfo = new XmlNodeElement();
            XmlNodeElement screennode = null;
            // Each pass creates its own Screen node, so reusing the screennode variable doesn't
            // make the children share one object.
            for (int i = 0; i < screenCount; i++)
            {
                screennode = new XmlNodeElement();
                screennode.KeyString = "Screen";
                screennode.Propertys.Add("id", i.ToString());
                screeninfo.ChildNodes.Add(screennode);   
            }
            dic.Add("Screens", screeninfo);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenAll, seq);
            return bit;
        }

        /// <summary>
        /// 获取Athena II屏幕启用状态请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenEnabledRequest(uint seq, string tokenID, int screenCount)
        {
            // Same index-generated Screens list as the all-screens query, sent under the
            // Athena_II_QueryScreenEnable number instead.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenEnabledInfo = new XmlNodeElement();
            XmlNodeElement screennode = null;
            for (int i = 0; i < screenCount; i++)
            {
                screennode = new XmlNodeElement();
                screennode.KeyString = "Screen";
                screennode.Propertys.Add("id", i.ToString());
                screenEnabledInfo.ChildNodes.Add(screennode);
            }
            dic.Add("Screens", screenEnabledInfo);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenEnable, seq);
            return bit;
        }

        /// <summary>
        /// 获取特定屏幕详细信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenDetailInfoRequest(uint seq, string tokenID, int screenID)
        {
            // Single-screen variant: the Screens wrapper holds exactly one Screen with the given
            // id. The window-list, close-all, pixel and logical-name queries reuse this wrapper
            // shape with their own protocol numbers.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenInfo, seq);
            return bit;
        }

        /// <summary>
        /// 获取窗口列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetScreenWindowsRequest(uint seq, string tokenID, int screenID)
        {
            // Body identical to the screen-detail query; only Athena_II_QueryWindowList tells the
            // packets apart.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryWindowList, seq);
            return bit;
        }

        /// <summary>
        /// 屏幕打开窗口请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenOpenWindowRequest(uint seq, string tokenID, ScreenWinInfo winInfo)
        {
            // Opening a window sends a top-level Screen node with the screen id and two children.
            // Src describes the source: input id, subId, and the hstart, hsize, vstart, vsize
            // crop. Win gives the window id, the x0, y0, x1, y1 values, and the border colour and
            // width. winInfo.SourceInfo must be set, because every Src attribute reads from it.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winInfo.ScreenID.ToString());

            XmlNodeElement srcNode = new XmlNodeElement();
            srcNode.Propertys.Add("id", winInfo.SourceInfo.ID.ToString());
            srcNode.Propertys.Add("subId", winInfo.SourceInfo.SubID.ToString());
            srcNode.Propertys.Add("hstart", winInfo.SourceInfo.HStart.ToString());
            srcNode.Propertys.Add("hsize", winInfo.SourceInfo.HSize.ToString());
            srcNode.Propertys.Add("vstart", winInfo.SourceInfo.VStart.ToString());
            srcNode.Propertys.Add("vsize", winInfo.SourceInfo.VSize.ToString());
            // KeyString is assigned after the attributes. Nothing reads the node before BuildBIT
            // runs, so the assignment order makes no difference.
            srcNode.KeyString = "Src";
            screenNode.ChildNodes.Add(srcNode);

            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("id", winInfo.ID.ToString());
            winNode.Propertys.Add("x0", winInfo.X0.ToString());
            winNode.Propertys.Add("y0", winInfo.Y0.ToString());
            winNode.Propertys.Add("x1", winInfo.X1.ToString());
            winNode.Propertys.Add("y1", winInfo.Y1.ToString());
            // BColor and BWidth are written with ToString as given; no colour format conversion
            // happens here.
            winNode.Propertys.Add("bcolor", winInfo.BColor.ToString());
            winNode.Propertys.Add("bwidth", winInfo.BWidth.ToString());
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_OpenWindow, seq);
            return bit;
        }

        /// <summary>
        /// 关闭窗口请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenCloseWindowRequest(uint seq, string tokenID, int screenID, int winID)
        {
            // Closing a window needs only the screen id on Screen and the window id on its single
            // Win child.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("id", winID.ToString());
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_CloseWindow, seq);
            return bit;
        }

        /// <summary>
        /// 关闭全部窗口请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenCloseAllWindowsRequest(uint seq, string tokenID, int screenID)
        {
            // Unlike the single-window close, this uses the Screens/Screen wrapper and sends no
            // window id at all.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_CloseAllWindow, seq);
            return bit;
        }

        /// <summary>
        /// 修改窗口参数请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenModifyWindowParamRequest(uint seq, string tokenID, ScreenWinInfo winInfo)
        {
            // Same Src-then-Win tree as the open-window request, sent under the modify number.
            // Every source and geometry field is resent, even if only one of them changed.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winInfo.ScreenID.ToString());

            XmlNodeElement srcNode = new XmlNodeElement();
            srcNode.Propertys.Add("id", winInfo.SourceInfo.ID.ToString());
            srcNode.Propertys.Add("subId", winInfo.SourceInfo.SubID.ToString());
            srcNode.Propertys.Add("hstart", winInfo.SourceInfo.HStart.ToString());
            srcNode.Propertys.Add("hsize", winInfo.SourceInfo.HSize.ToString());
            srcNode.Propertys.Add("vstart", winInfo.SourceInfo.VStart.ToString());
            srcNode.Propertys.Add("vsize", winInfo.SourceInfo.VSize.ToString());
            srcNode.KeyString = "Src";
            screenNode.ChildNodes.Add(srcNode);

            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("id", winInfo.ID.ToString());
            winNode.Propertys.Add("x0", winInfo.X0.ToString());
            winNode.Propertys.Add("y0", winInfo.Y0.ToString());
            winNode.Propertys.Add("x1", winInfo.X1.ToString());
            winNode.Propertys.Add("y1", winInfo.Y1.ToString());
            winNode.Propertys.Add("bcolor", winInfo.BColor.ToString());
            winNode.Propertys.Add("bwidth", winInfo.BWidth.ToString());
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_ModifyWindow, seq);
            return bit;
        }

        /// <summary>
        /// 修改窗口信号请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenModifyWindowSignalRequest(uint seq, string tokenID, ScreenWinInfo winInfo)
        {
            // Changes only the window's source. Win carries just its id, while Src carries the
            // full source description. Win is appended before Src here, the reverse of the open
            // and modify-parameter requests.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winInfo.ScreenID.ToString());

            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("id", winInfo.ID.ToString());
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            XmlNodeElement srcNode = new XmlNodeElement();
            srcNode.Propertys.Add("id", winInfo.SourceInfo.ID.ToString());
            srcNode.Propertys.Add("subId", winInfo.SourceInfo.SubID.ToString());
            srcNode.Propertys.Add("hstart", winInfo.SourceInfo.HStart.ToString());
            srcNode.Propertys.Add("hsize", winInfo.SourceInfo.HSize.ToString());
            srcNode.Propertys.Add("vstart", winInfo.SourceInfo.VStart.ToString());
            srcNode.Propertys.Add("vsize", winInfo.SourceInfo.VSize.ToString());
            srcNode.KeyString = "Src";
            screenNode.ChildNodes.Add(srcNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_ModifyWindowSignal, seq);
            return bit;
        }

        /// <summary>
        /// 修改窗口Z-Index
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIScreenModifyWinZIndexRequest(uint seq, string tokenID, int screenID, int winID, string indexCmd)
        {
            // indexCmd goes into the z attribute unchanged; this method doesn't check it against
            // any fixed set of commands.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("id", winID.ToString());
            winNode.Propertys.Add("z", indexCmd);
            // The value attribute is always "1" whatever indexCmd is; no parameter controls it.
            winNode.Propertys.Add("value", "1");
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_ModifyWindowZIndex, seq);
            return bit;
        }

        /// <summary>
        /// 设置指定屏幕信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetScreenInfoRequest(uint seq, string tokenID, ScreenInfo info)
        {
            // Builds this tree under the Screens key: an unnamed wrapper holding one Screen
            // element, keyed by id, with children enable, smod (tiling counts and gaps), display
            // (timing and active area), scol (two colours) and ext (vmod and vpixel). The variable
            // names run opposite to the elements: screenNode is the wrapper and screensNode is the
            // Screen element.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();

            XmlNodeElement screensNode = new XmlNodeElement();
            screensNode.KeyString = "Screen";
            screensNode.Propertys.Add("id", info.ID.ToString());

            XmlNodeElement enableNode = new XmlNodeElement();
            enableNode.KeyString = "enable";
            // Booleans throughout this method go out as "1" for true and "0" for false. This
            // covers enable, dis_hpol, dis_vpol, dis_hpix_mode, dis_iscan and the two enable
            // attributes under ext.
            string enableTag = "0";
            if (info.IsEnabled)
            {
                enableTag = "1";
            }
            enableNode.Content = enableTag;
            screensNode.ChildNodes.Add(enableNode);

            XmlNodeElement smodeNode = new XmlNodeElement();
            smodeNode.KeyString = "smod";

            XmlNodeElement hnumNode = new XmlNodeElement();
            hnumNode.KeyString = "hnum";
            // Counts and gaps are written with ToString. For example, HorizontalNumber 3,
            // VerticalNumber 2 and both gaps 10 give hnum "3", vnum "2", hgap "10" and vgap "10".
            hnumNode.Content = info.HorizontalNumber.ToString();
            smodeNode.ChildNodes.Add(hnumNode);

            XmlNodeElement vnumNode = new XmlNodeElement();
            vnumNode.KeyString = "vnum";
            vnumNode.Content = info.VerticalNumber.ToString();
            smodeNode.ChildNodes.Add(vnumNode);

            XmlNodeElement hgapNode = new XmlNodeElement();
            hgapNode.KeyString = "hgap";
            hgapNode.Content = info.HorizontalGap.ToString();
            smodeNode.ChildNodes.Add(hgapNode);

            XmlNodeElement vgapNode = new XmlNodeElement();
            vgapNode.KeyString = "vgap";
            vgapNode.Content = info.VerticalGap.ToString();
            smodeNode.ChildNodes.Add(vgapNode);

            screensNode.ChildNodes.Add(smodeNode);

            XmlNodeElement displayNode = new XmlNodeElement();
            displayNode.KeyString = "display";

            XmlNodeElement dis_tpixNode = new XmlNodeElement();
            dis_tpixNode.KeyString = "dis_tpix";
            dis_tpixNode.Content = info.TPix.ToString();
            displayNode.ChildNodes.Add(dis_tpixNode);

            XmlNodeElement dis_tlineNode = new XmlNodeElement();
            dis_tlineNode.KeyString = "dis_tline";
            dis_tlineNode.Content = info.TLine.ToString();
            displayNode.ChildNodes.Add(dis_tlineNode);

            XmlNodeElement dis_hwidthNode = new XmlNodeElement();
            dis_hwidthNode.KeyString = "dis_hwidth";
            dis_hwidthNode.Content = info.HWidth.ToString();
            displayNode.ChildNodes.Add(dis_hwidthNode);

            XmlNodeElement dis_vwidthNode = new XmlNodeElement();
            dis_vwidthNode.KeyString = "dis_vwidth";
            dis_vwidthNode.Content = info.VWidth.ToString();
            displayNode.ChildNodes.Add(dis_vwidthNode);


            XmlNodeElement dis_act_hposNode = new XmlNodeElement();
            dis_act_hposNode.KeyString = "dis_act_hpos";
            dis_act_hposNode.Content = info.ACT_HPos.ToString();
            displayNode.ChildNodes.Add(dis_act_hposNode);

            XmlNodeElement dis_act_vposNode = new XmlNodeElement();
            dis_act_vposNode.KeyString = "dis_act_vpos";
            dis_act_vposNode.Content = info.ACT_VPos.ToString();
            displayNode.ChildNodes.Add(dis_act_vposNode);

            XmlNodeElement dis_act_hsizeNode = new XmlNodeElement();
            dis_act_hsizeNode.KeyString = "dis_act_hsize";
            // dis_act_hsize and dis_act_vsize come from HorizontalPixel and VerticalPixel. HWidth
            // and VWidth feed dis_hwidth and dis_vwidth instead, so keep the two pairs apart when
            // editing.
            dis_act_hsizeNode.Content = info.HorizontalPixel.ToString();
            displayNode.ChildNodes.Add(dis_act_hsizeNode);

            XmlNodeElement dis_act_vsizeNode = new XmlNodeElement();
            dis_act_vsizeNode.KeyString = "dis_act_vsize";
            dis_act_vsizeNode.Content = info.VerticalPixel.ToString();
            displayNode.ChildNodes.Add(dis_act_vsizeNode);

            XmlNodeElement dis_freqNode = new XmlNodeElement();
            dis_freqNode.KeyString = "dis_freq";
            dis_freqNode.Content = info.Freq.ToString();
            displayNode.ChildNodes.Add(dis_freqNode);

            XmlNodeElement dis_hpolNode = new XmlNodeElement();
            dis_hpolNode.KeyString = "dis_hpol";
            string dis_hpolTag = "0";
            if (info.HPol)
            {
                dis_hpolTag = "1";
            }
            dis_hpolNode.Content = dis_hpolTag;
            displayNode.ChildNodes.Add(dis_hpolNode);

            XmlNodeElement dis_vpolNode = new XmlNodeElement();
            dis_vpolNode.KeyString = "dis_vpol";
            string dis_vpolTag = "0";
            if (info.VPol)
            {
                dis_vpolTag = "1";
            }
            dis_vpolNode.Content = dis_vpolTag;
            displayNode.ChildNodes.Add(dis_vpolNode);

            XmlNodeElement dis_hpix_modeNode = new XmlNodeElement();
            dis_hpix_modeNode.KeyString = "dis_hpix_mode";
            string dis_hpix_modeTag = "0";
            if (info.IsHPixMode)
            {
                dis_hpix_modeTag = "1";
            }
            dis_hpix_modeNode.Content = dis_hpix_modeTag;
            displayNode.ChildNodes.Add(dis_hpix_modeNode);

            XmlNodeElement dis_iscanNode = new XmlNodeElement();
            dis_iscanNode.KeyString = "dis_iscan";
            string dis_iscanTag = "0";
            if (info.IsCan)
            {
                dis_iscanTag = "1";
            }
            dis_iscanNode.Content = dis_iscanTag;
            displayNode.ChildNodes.Add(dis_iscanNode);

            XmlNodeElement dis_f0_bsizeNode = new XmlNodeElement();
            dis_f0_bsizeNode.KeyString = "dis_f0_bsize";
            dis_f0_bsizeNode.Content = info.F0_BSize.ToString();
            displayNode.ChildNodes.Add(dis_f0_bsizeNode);

            XmlNodeElement dis_f1_tsizeNode = new XmlNodeElement();
            dis_f1_tsizeNode.KeyString = "dis_f1_tsize";
            dis_f1_tsizeNode.Content = info.F1_TSize.ToString();
            displayNode.ChildNodes.Add(dis_f1_tsizeNode);

            screensNode.ChildNodes.Add(displayNode);

            XmlNodeElement scolNode = new XmlNodeElement();
            scolNode.KeyString = "scol";

            XmlNodeElement bottom_colorNode = new XmlNodeElement();
            bottom_colorNode.KeyString = "bottom_color";
            bottom_colorNode.Content = info.BottomColor.ToString();
            scolNode.ChildNodes.Add(bottom_colorNode);

            XmlNodeElement nosignal_colorNode = new XmlNodeElement();
            nosignal_colorNode.KeyString = "nosignal_color";
            nosignal_colorNode.Content = info.NoSignalColor.ToString();
            scolNode.ChildNodes.Add(nosignal_colorNode);

            screensNode.ChildNodes.Add(scolNode);

            XmlNodeElement extNode = new XmlNodeElement();
            extNode.KeyString = "ext";

            XmlNodeElement vmodNode = new XmlNodeElement();
            vmodNode.KeyString = "vmod";
            // vmod and vpixel carry all their values as attributes, unlike smod and display, which
            // use child text. Their enable flags follow the same "1"/"0" rule through the
            // conditional operator.
            vmodNode.Propertys.Add("enable", info.VModeEnable ? "1" : "0");
            vmodNode.Propertys.Add("hnum", info.HorizontalVNumber.ToString());
            vmodNode.Propertys.Add("vnum", info.VerticalVNumber.ToString());
            extNode.ChildNodes.Add(vmodNode);

            XmlNodeElement vpixelNode = new XmlNodeElement();
            vpixelNode.KeyString = "vpixel";
            vpixelNode.Propertys.Add("enable", info.VPixEnable ? "1" : "0");
            vpixelNode.Propertys.Add("width", info.VirtualWidth.ToString());
            vpixelNode.Propertys.Add("height",info.VirtualHeight.ToString());
            extNode.ChildNodes.Add(vpixelNode);

            screensNode.ChildNodes.Add(extNode);

            // The Screen element goes into the wrapper once all its children exist. Because
            // XmlNodeElement is a reference type (this class assigns null to variables of it),
            // adding it earlier would give the same tree.
            screenNode.ChildNodes.Add(screensNode);

            dic.Add("Screens", screenNode);
            
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetScreenInfo, seq);
            return bit;
        }

        /// <summary>
        /// 查询屏幕分辨率请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryScreenPixelInfoRequest(uint seq, string tokenID, int screenID)
        {
            // One-screen wrapper again, sent under Athena_II_QueryScreenPixel.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenPixel, seq);
            return bit;
        }

        /// <summary>
        /// 查询逻辑屏物理屏号映射列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryLogicalPhysicalMappingRequest(uint seq, string tokenID, int maxScreenNumber)
        {
            // maxScreenNumber works like screenCount in the all-screens query: ids 0 to
            // maxScreenNumber-1 are listed, and none are listed for zero or a negative value.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = null;
            for (int i = 0; i < maxScreenNumber; i++)
            {
                screenNode = new XmlNodeElement();
                screenNode.KeyString = "Screen";
                screenNode.Propertys.Add("id", i.ToString());
                screensNode.ChildNodes.Add(screenNode);
            }
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenMapping, seq);
            return bit;
        }

        /// <summary>
        /// 设置逻辑屏物理屏映射列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetLogicalPhysicalMappingRequest(uint seq, string tokenID, int screenID, Dictionary<int, int> mapping)
        {
            // Each mapping pair becomes an smap child with logicChn set to the key and phyChn set
            // to the value. So {0:2, 1:3} gives two smap elements: logicChn 0 to phyChn 2, and
            // logicChn 1 to phyChn 3. An empty mapping sends a Screen with only its id.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement smapNode =  null;
            // Elements follow the dictionary's enumeration order. Keys are unique, so a logical
            // channel can't appear twice, though two logical channels may name the same physical
            // one.
            foreach (KeyValuePair<int,int> pair in mapping)
            {
                smapNode = new XmlNodeElement();
                smapNode.KeyString = "smap";
                smapNode.Propertys.Add("logicChn", pair.Key.ToString());
                smapNode.Propertys.Add("phyChn", pair.Value.ToString());
                screenNode.ChildNodes.Add(smapNode);
            }
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetScreenMapping, seq);
            return bit;
        }

        /// <summary>
        /// 升级Athena II从板软件请求包
        /// </summary>
        public static EvdeVex.Connection.BIT SetAthenaIIUpgradeIOBoardRequest(uint seq, string tokenID, int slotID, int type, string content)
        {
            // slot and module attributes come from slotID and type.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement upgradeNode = new XmlNodeElement();
            upgradeNode.Propertys.Add("slot", slotID.ToString());
            upgradeNode.Propertys.Add("module", type.ToString());
            // content becomes the Upgrade node's text exactly as passed; this method encodes
            // nothing, so any conversion of the upgrade data must already be done.
            upgradeNode.Content = content;

            dic.Add("Upgrade", upgradeNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_Update, seq);
            return bit;
        }

        /// <summary>
        /// 获取查询OSD参数请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryOSDParamRequest(uint seq, string tokenID, int screenID)
        {
            // The screen id sits in a screenId attribute on the OSD node, not in the id attribute
            // used on Screen elements elsewhere.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            osdNode.Propertys.Add("screenId", screenID.ToString());

            dic.Add("OSD", osdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryOSD, seq);
            return bit;
        }

        /// <summary>
        /// 获取设置OSD参数请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetOSDParamRequest(uint seq, string tokenID, OSDInfo osdInfo)
        {
            // The Enable, MoveEnable and MouseEnable children are always sent, each as "1" or "0".
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            osdNode.Propertys.Add("screenId", osdInfo.ScreenID.ToString());

            XmlNodeElement enableNode = new XmlNodeElement();
            enableNode.KeyString = "Enable";
            if (osdInfo.Enabled)
            {
                enableNode.Content = "1";
            }
            else
            {
                enableNode.Content = "0";
            }
            osdNode.ChildNodes.Add(enableNode);

            XmlNodeElement moveEnableNode = new XmlNodeElement();
            moveEnableNode.KeyString = "MoveEnable";
            // MoveEnable takes its value from TextEnabled. The same flag also decides below
            // whether a Move child is added.
            if (osdInfo.TextEnabled)
            {
                moveEnableNode.Content = "1";
            }
            else
            {
                moveEnableNode.Content = "0";
            }
            osdNode.ChildNodes.Add(moveEnableNode);

            XmlNodeElement mouseEnableNode = new XmlNodeElement();
            mouseEnableNode.KeyString = "MouseEnable";
            if (osdInfo.MouseEnabled)
            {
                mouseEnableNode.Content = "1";
            }
            else
            {
                mouseEnableNode.Content = "0";
            }
            osdNode.ChildNodes.Add(mouseEnableNode);

            // A Move child is added only when text is enabled and OSDTextList has entries. Its id
            // attribute is SelectedTextID whether or not a matching entry exists. The loop copies
            // StartRow, StartCol, Direction and Step from the first entry whose ID equals
            // SelectedTextID. If none matches, Move goes out with the id attribute alone.
            if (osdInfo.TextEnabled && osdInfo.OSDTextList.Count > 0)
            {
                XmlNodeElement osdTextNode = new XmlNodeElement();
                osdTextNode.KeyString = "Move";
                osdTextNode.Propertys.Add("id",osdInfo.SelectedTextID.ToString());

                foreach (OSDTextInfo info in osdInfo.OSDTextList)
                {
                    if (info.ID == osdInfo.SelectedTextID)
                    {
                        XmlNodeElement startRowNode = new XmlNodeElement();
                        startRowNode.KeyString = "StartRow";
                        startRowNode.Content = info.StartRow.ToString();
                        osdTextNode.ChildNodes.Add(startRowNode);

                        XmlNodeElement startColNode = new XmlNodeElement();
                        startColNode.KeyString = "StartCol";
                        startColNode.Content = info.StartCol.ToString();
                        osdTextNode.ChildNodes.Add(startColNode);

                        XmlNodeElement directionNode = new XmlNodeElement();
                        directionNode.KeyString = "Direction";
                        directionNode.Content = info.Direction.ToString();
                        osdTextNode.ChildNodes.Add(directionNode);

                        XmlNodeElement stepNode = new XmlNodeElement();
                        stepNode.KeyString = "MovStep";
                        stepNode.Content = info.Step.ToString();
                        osdTextNode.ChildNodes.Add(stepNode);

                        // Stopping at the first match means duplicate IDs in OSDTextList never add
                        // a second set of position children.
                        break;
                    }
                }
                osdNode.ChildNodes.Add(osdTextNode);
            }
            
            dic.Add("OSD", osdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetOSD, seq);
            return bit;
        }

        /// <summary>
        /// 设置Athena II OSD参数请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetOSDParamRequest(uint seq, string tokenID, int screenID, int id, string name)
        {
            // This overload uses the same Athena_II_SetOSD number but only names one marquee item,
            // nested as OSD(screenId), then ScrollMarquee, then Item(id), then Name. It sends none
            // of the enable flags that the OSDInfo overload always includes.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            osdNode.Propertys.Add("screenId", screenID.ToString());

            XmlNodeElement textNode = new XmlNodeElement();
            textNode.KeyString = "ScrollMarquee";

            XmlNodeElement itemNode = new XmlNodeElement();
            itemNode.KeyString = "Item";
            itemNode.Propertys.Add("id", id.ToString());

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.KeyString = "Name";
            nameNode.Content = name;
            itemNode.ChildNodes.Add(nameNode);

            textNode.ChildNodes.Add(itemNode);
            osdNode.ChildNodes.Add(textNode);

            dic.Add("OSD", osdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetOSD, seq);
            return bit;
        }

        /// <summary>
        /// 添加OSD文字
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIAddOSDTextRequest(uint seq, string tokenID, int screenID, OSDTextInfo info)
        {
            // Adding an OSD text sends the position, direction and step values as child text,
            // followed by two image children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            osdNode.Propertys.Add("screenId", screenID.ToString());

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.KeyString = "Name";
            nameNode.Content = info.Name;
            osdNode.ChildNodes.Add(nameNode);

            XmlNodeElement rowNode = new XmlNodeElement();
            rowNode.KeyString = "StartRow";
            rowNode.Content = info.StartRow.ToString();
            osdNode.ChildNodes.Add(rowNode);

            XmlNodeElement colNode = new XmlNodeElement();
            colNode.KeyString = "StartCol";
            colNode.Content = info.StartCol.ToString();
            osdNode.ChildNodes.Add(colNode);

            XmlNodeElement directionNode = new XmlNodeElement();
            directionNode.KeyString = "Direction";
            directionNode.Content = info.Direction.ToString();
            osdNode.ChildNodes.Add(directionNode);

            XmlNodeElement moveStepNode = new XmlNodeElement();
            moveStepNode.KeyString = "MoveStep";
            moveStepNode.Content = info.Step.ToString();
            osdNode.ChildNodes.Add(moveStepNode);

            XmlNodeElement imgNode = new XmlNodeElement();
            imgNode.KeyString = "Img";
            // Img carries the pixel width and height as attributes. Its text is whatever
            // EncryptedHelper.GetBase64 returns for the BitPixels bytes. The dimensions are not
            // checked against the byte count here.
            imgNode.Propertys.Add("w", info.PixelWidth.ToString());
            imgNode.Propertys.Add("h", info.PixelHeight.ToString());
            imgNode.Content = EncryptedHelper.GetBase64(info.BitPixels);
            osdNode.ChildNodes.Add(imgNode);

            XmlNodeElement imgDescNode = new XmlNodeElement();
            imgDescNode.KeyString = "ImgDesc";
            // ImgDesc text comes from the same EncryptedHelper.GetBase64 call, applied to
            // ImageDesc.
            imgDescNode.Content = EncryptedHelper.GetBase64(info.ImageDesc);
            osdNode.ChildNodes.Add(imgDescNode);
            // The node is filed under the Move key, not OSD, even though its screenId attribute
            // matches the OSD requests.
            dic.Add("Move", osdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_AddOSD, seq);
            return bit;
        }

        /// <summary>
        /// 编辑OSD文字
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIEditOSDTextRequest(uint seq, string tokenID, int screenID, OSDTextInfo info)
        {
            // Editing identifies the text by an id attribute on the node and resends only Name,
            // Img and ImgDesc. Position, direction and step are not sent.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            osdNode.Propertys.Add("screenId", screenID.ToString());
            osdNode.Propertys.Add("id", info.ID.ToString());

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.KeyString = "Name";
            nameNode.Content = info.Name;
            osdNode.ChildNodes.Add(nameNode);

            XmlNodeElement imgNode = new XmlNodeElement();
            imgNode.KeyString = "Img";
            imgNode.Propertys.Add("w", info.PixelWidth.ToString());
            imgNode.Propertys.Add("h", info.PixelHeight.ToString());
            imgNode.Content = EncryptedHelper.GetBase64(info.BitPixels);
            osdNode.ChildNodes.Add(imgNode);

            XmlNodeElement imgDescNode = new XmlNodeElement();
            imgDescNode.KeyString = "ImgDesc";
            imgDescNode.Content =  EncryptedHelper.GetBase64(info.ImageDesc);
            osdNode.ChildNodes.Add(imgDescNode);
            dic.Add("Move", osdNode);

            // The protocol number is the literal 20242 rather than a ProtocolKeyCons member, so
            // renaming or renumbering the named constants does not affect this call.
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, 20242u, seq);
            return bit;
        }

        /// <summary>
        /// 设置Athena II OSD文字颜色信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetOSDColorRequest(uint seq, string tokenID, int screenID, int backColor, int foreColor, int mouseColor)
        {
            // OsdColor wraps one Screen(id) element with BkColor, FontColor and MouseColor
            // children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement colors = new XmlNodeElement();
            XmlNodeElement colorInfo = new XmlNodeElement();
            colorInfo.KeyString = "Screen";
            colorInfo.Propertys.Add("id", screenID.ToString());

            XmlNodeElement bkColor = new XmlNodeElement();
            bkColor.KeyString = "BkColor";
            // Colours are ints written in decimal by ToString, so a colour packed as 0xFF0000 goes
            // out as "16711680".
            bkColor.Content = backColor.ToString();
            colorInfo.ChildNodes.Add(bkColor);

            XmlNodeElement fontColor = new XmlNodeElement();
            fontColor.KeyString = "FontColor";
            fontColor.Content = foreColor.ToString();
            colorInfo.ChildNodes.Add(fontColor);

            XmlNodeElement mColor = new XmlNodeElement();
            mColor.KeyString = "MouseColor";
            mColor.Content = mouseColor.ToString();
            colorInfo.ChildNodes.Add(mColor);

            colors.ChildNodes.Add(colorInfo);
            dic.Add("OsdColor", colors);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetOSDColor, seq);

            return bit;
        }

        /// <summary>
        /// 删除OSD文字
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIDeleteOSDTextRequest(uint seq, string tokenID, int screenID, int osdTextID)
        {
            // The OSD text id is the Move element's text, not an attribute, under a top-level
            // Screen node keyed by screen id.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement moveNode = new XmlNodeElement();
            moveNode.KeyString = "Move";
            moveNode.Content = osdTextID.ToString();
            screenNode.ChildNodes.Add(moveNode);

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_DelOSD, seq);

            return bit;
        }

        /// <summary>
        /// 查询OSD字体颜色请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryOSDColorRequest(uint seq, string tokenID, int screenID)
        {
            // Same OsdColor-to-Screen(id) shape as the set-colour request, without colour
            // children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement colors = new XmlNodeElement();
            XmlNodeElement colorInfo = new XmlNodeElement();
            colorInfo.KeyString = "Screen";
            colorInfo.Propertys.Add("id", screenID.ToString());

            colors.ChildNodes.Add(colorInfo);
            dic.Add("OsdColor", colors);
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryOSDColor, seq);
            return bit;
        }

        /// <summary>
        /// 查询OSD轮巡列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryOSDCruiseRequest(uint seq, string tokenID, int screenID, string type, int cruiseID)
        {
            // screenNode is put into dic before its optional Cruise child is added. This works
            // because XmlNodeElement is a reference type, so the dictionary entry sees later
            // changes.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());
            screenNode.Propertys.Add("type", type);

            dic.Add("Screen", screenNode);

            // type must not be null, because ToString is called on it. A Cruise(id) child is added
            // only when type equals AthenaIIOSDCruiseQueryType.QueryDetail; for any other type,
            // cruiseID is ignored.
            if (type.ToString() == EvdeVex.Common.DefineKeys.AthenaIIOSDCruiseQueryType.QueryDetail)
            {
                XmlNodeElement cruiseNode = new XmlNodeElement();
                cruiseNode.Propertys.Add("id", cruiseID.ToString());
                cruiseNode.KeyString = "Cruise";

                screenNode.ChildNodes.Add(cruiseNode);
            }
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryOSDCruiseList, seq);
            return bit;
        }

        /// <summary>
        /// 设置OSD添加轮巡列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIAddOSDCruiseRequest(uint seq, string tokenID, int screenID, OSDCruiseInfo cruise)
        {
            // Cruise gets a name attribute and one MoveOsd child per entry, each with id and a
            // delay taken from StayTime. No cruise id is sent when adding.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            XmlNodeElement cruiseNode = new XmlNodeElement();
            cruiseNode.Propertys.Add("name", cruise.Name);
            // IsCycle true gives circle "1" and false gives "0".
            if (cruise.IsCycle)
            {
                cruiseNode.Propertys.Add("circle", "1");
            }
            else
            {
                cruiseNode.Propertys.Add("circle", "0");
            }
            cruiseNode.KeyString = "Cruise";

            screenNode.ChildNodes.Add(cruiseNode);

            // A null or empty CruiseOSDList sends Cruise with no children rather than failing.
            // Entries keep list order.
            if (cruise.CruiseOSDList != null && cruise.CruiseOSDList.Count > 0)
            {
                XmlNodeElement moveOsdNode = null;
                foreach (OSDCruiseOSDInfo info in cruise.CruiseOSDList)
                {
                    moveOsdNode = new XmlNodeElement();
                    moveOsdNode.Propertys.Add("id", info.ID.ToString());
                    moveOsdNode.Propertys.Add("delay", info.StayTime.ToString());
                    moveOsdNode.KeyString = "MoveOsd";

                    cruiseNode.ChildNodes.Add(moveOsdNode);
                }
            }
           
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_AddOSDCruise, seq);
            return bit;
        }

        /// <summary>
        /// 删除OSD轮巡列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIDeleteOSDCruiseRequest(uint seq, string tokenID, int screenID, int cruiseID)
        {
            // Deleting needs only the ids, nested as Screen(id) then Cruise(id).
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            XmlNodeElement cruiseNode = new XmlNodeElement();
            cruiseNode.Propertys.Add("id", cruiseID.ToString());
            cruiseNode.KeyString = "Cruise";

            screenNode.ChildNodes.Add(cruiseNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_DelOSDCruise, seq);
            return bit;
        }

        /// <summary>
        /// 编辑OSD轮巡列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIEditOSDCruiseRequest(uint seq, string tokenID, int screenID, OSDCruiseInfo cruise)
        {
            // Same body as the add request plus an id attribute on Cruise, so every edit resends
            // the name, circle flag and the whole entry list.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            XmlNodeElement cruiseNode = new XmlNodeElement();
            cruiseNode.Propertys.Add("id", cruise.ID.ToString());
            cruiseNode.Propertys.Add("name", cruise.Name);
            if (cruise.IsCycle)
            {
                cruiseNode.Propertys.Add("circle", "1");
            }
            else
            {
                cruiseNode.Propertys.Add("circle", "0");
            }
            cruiseNode.KeyString = "Cruise";

            screenNode.ChildNodes.Add(cruiseNode);
            if (cruise.CruiseOSDList != null && cruise.CruiseOSDList.Count > 0)
            {
                XmlNodeElement moveOsdNode = null;
                foreach (OSDCruiseOSDInfo info in cruise.CruiseOSDList)
                {
                    moveOsdNode = new XmlNodeElement();
                    moveOsdNode.Propertys.Add("id", info.ID.ToString());
                    moveOsdNode.Propertys.Add("delay", info.StayTime.ToString());
                    moveOsdNode.KeyString = "MoveOsd";

                    cruiseNode.ChildNodes.Add(moveOsdNode);
                }
            }

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_EditOSDCruise, seq);
            return bit;
        }

        /// <summary>
        /// 设置OSD轮巡列表项目请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIApplyOSDCruiseRequest(uint seq, string tokenID, int screenID, int cruiseID, string cmd)
        {
            // cmd is copied unchanged into the Cruise cmd attribute; no set of allowed commands is
            // checked here.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            XmlNodeElement cruiseNode = new XmlNodeElement();
            cruiseNode.Propertys.Add("id", cruiseID.ToString());
            cruiseNode.Propertys.Add("cmd", cmd);
            cruiseNode.KeyString = "Cruise";

            screenNode.ChildNodes.Add(cruiseNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetOSDCruise, seq);
            return bit;
        }

        /// <summary>
        /// 查询底图列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryBasemapRequest(uint seq, string tokenID)
        {
            // BKImageList always carries type=all; this method has no filter parameter.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement typenode = new XmlNodeElement();
            typenode.Propertys.Add("type", "all");
            dic.Add("BKImageList", typenode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryBasemapList, seq);
            return bit;
        }

        /// <summary>
        /// 查询屏幕底图信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryScreenBasemapInfoRequest(uint seq, string tokenID, int screenID)
        {
            // Only the screen id, on a top-level Screen node, is sent with the token.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryScreenBasemap, seq);
            return bit;
        }

        /// <summary>
        /// 获取底图图片源信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryBasemapSourceInfoRequest(uint seq, string tokenID, int basemapID)
        {
            // Asks for one basemap by id on a top-level BKImage node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement bmNode = new XmlNodeElement();
            bmNode.Propertys.Add("id", basemapID.ToString());

            dic.Add("BKImage", bmNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryBasemapSource, seq);
            return bit;
        }

        /// <summary>
        /// 保存底图图片源名称信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISaveBasemapSourceNameInfoRequest(uint seq, string tokenID, int basemapID, string basemapName)
        {
            // Renaming and deleting a basemap both send a BKImage(id) node under the literal
            // protocol number 20224. Rename adds a Name child with the new name.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement bmNode = new XmlNodeElement();
            bmNode.Propertys.Add("id", basemapID.ToString());

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.KeyString = "Name";
            nameNode.Content = basemapName;

            bmNode.ChildNodes.Add(nameNode);

            dic.Add("BKImage", bmNode);

            // Literal 20224, the same number the delete request below uses.
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, 20224u, seq);
            return bit;
        }

        /// <summary>
        /// 删除底图图片源信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIDeleteBasemapSourceInfoRequest(uint seq, string tokenID, int basemapID)
        {
            // Delete is told apart from rename only by its Operate child with text Delete; both
            // packets share the literal number 20224.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement bmNode = new XmlNodeElement();
            bmNode.Propertys.Add("id", basemapID.ToString());

            XmlNodeElement opNode = new XmlNodeElement();
            opNode.KeyString = "Operate";
            opNode.Content = "Delete";
            bmNode.ChildNodes.Add(opNode);

            dic.Add("BKImage", bmNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, 20224u, seq);
            return bit;
        }

        /// <summary>
        /// 设置屏幕底图信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetupScreenBasemapSourceInfoRequest(uint seq, string tokenID, int screenID, bool isEnabled, int x, int y, int w, int h, int basemapID)
        {
            // Enable is always sent as "1" or "0".
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement enableNode = new XmlNodeElement();
            enableNode.KeyString = "Enable";
            enableNode.Content = isEnabled?"1":"0";
            screenNode.ChildNodes.Add(enableNode);
            // Position and BKImage are added only when the basemap is enabled and basemapID is
            // non-negative. For example, isEnabled true with basemapID -1 sends Enable "1" with no
            // rectangle or image. isEnabled false ignores x, y, w, h and basemapID entirely.
            if (isEnabled && basemapID >= 0)
            {
                XmlNodeElement positionNode = new XmlNodeElement();
                positionNode.KeyString = "Position";
                positionNode.Propertys.Add("x", x.ToString());
                positionNode.Propertys.Add("y", y.ToString());
                positionNode.Propertys.Add("w", w.ToString());
                positionNode.Propertys.Add("h", h.ToString());
                screenNode.ChildNodes.Add(positionNode);

                XmlNodeElement bkImageNode = new XmlNodeElement();
                bkImageNode.KeyString = "BKImage";
                bkImageNode.Propertys.Add("id", basemapID.ToString());
                screenNode.ChildNodes.Add(bkImageNode);
            }

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_CurrentBasemapInfo, seq);
            return bit;
        }

        /// <summary>
        /// 查询大屏场景列表
        /// </summary>
        public static EvdeVex.Connection.BIT GetQuerySceneListInfoRequest(uint seq, string tokenID, int screenID)
        {
            // The screen id sits in a screenId attribute on SceneList.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("screenId", screenID.ToString());

            dic.Add("SceneList", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QuerySceneList, seq);
            return bit;
        }

        /// <summary>
        /// 保存当前大屏信息到当前场景中
        /// </summary>
        public static EvdeVex.Connection.BIT GetSaveSceneInfoRequest(uint seq, string tokenID, SceneInfo scene)
        {
            // Saving a scene sends a Scene node with attributes for id, screenId, name and group,
            // plus three flag children and an optional image.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            // An ID of -1 leaves out the id attribute. Any other value, including 0, is sent, so
            // -1 is the one value that saves without an id.
            if (-1 != scene.ID)
            {
                sceneNode.Propertys.Add("id", scene.ID.ToString());
            }
            sceneNode.Propertys.Add("screenId", scene.ScreenID.ToString());
            sceneNode.Propertys.Add("name", scene.Name);
            sceneNode.Propertys.Add("group", scene.GroupName);

            XmlNodeElement ignoreColorNode = new XmlNodeElement();
            ignoreColorNode.KeyString = "Scol";
            // Scol, osd and input carry IsColor, IsOSD and IsInput, each written as "1" or "0".
            ignoreColorNode.Content = scene.IsColor?"1":"0";
            sceneNode.ChildNodes.Add(ignoreColorNode);

            XmlNodeElement ignoreOSDNode = new XmlNodeElement();
            ignoreOSDNode.KeyString = "osd";
            ignoreOSDNode.Content = scene.IsOSD ? "1" : "0";
            sceneNode.ChildNodes.Add(ignoreOSDNode);

            XmlNodeElement ignoreInputNode = new XmlNodeElement();
            ignoreInputNode.KeyString = "input";
            ignoreInputNode.Content = scene.IsInput ? "1" : "0";
            sceneNode.ChildNodes.Add(ignoreInputNode);

            //场景图片
            if (scene.ImageData != null)
            {
                // Img is added only when ImageData is non-null. Its text is the result of
                // EncryptedHelper.GetBase64 on the image data.
                XmlNodeElement imgNode = new XmlNodeElement();
                imgNode.KeyString = "Img";
                imgNode.Content = EncryptedHelper.GetBase64(scene.ImageData);
                sceneNode.ChildNodes.Add(imgNode);
            }
         
            dic.Add("Scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SaveScene, seq);
            return bit;
        }

        /// <summary>
        /// 应用大屏场景请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetApplySceneInfoRequest(uint seq, string tokenID, SceneInfo scene)
        {
            // Applying a scene sends just id and screenId on the Scene entry; the variable is
            // named screenNode but it is keyed Scene.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", scene.ID.ToString());
            screenNode.Propertys.Add("screenId", scene.ScreenID.ToString());

            dic.Add("Scene", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_ApplyScene, seq);
            return bit;
        }

        /// <summary>
        /// 编辑大屏场景请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetEditSceneInfoRequest(uint seq, string tokenID, SceneInfo scene, EditDeviceType type, object param)
        {
            // The scene is addressed by id and screenId. The action depends on type: rename adds a
            // Name child, delete adds an Operate child with text Delete.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            sceneNode.Propertys.Add("id", scene.ID.ToString());
            sceneNode.Propertys.Add("screenId", scene.ScreenID.ToString());

            switch (type)
            {
                case EditDeviceType.Rename:
                    { 
                        XmlNodeElement nameNode = new XmlNodeElement();
                        nameNode.KeyString = "Name";
                        // For a rename, param must be a string or null; any other type makes this
                        // cast throw InvalidCastException before a packet is built.
                        nameNode.Content = (string)param;

                        sceneNode.ChildNodes.Add(nameNode);
                        break;
                    }
                case EditDeviceType.Delete:
                    {
                        XmlNodeElement opNode = new XmlNodeElement();
                        opNode.KeyString = "Operate";
                        opNode.Content = "Delete";

                        sceneNode.ChildNodes.Add(opNode);
                        break;
                    }
                // Any other EditDeviceType leaves the Scene node with only its id and screenId
                // attributes, and the packet is still built and returned.
                default:
                    break;
            }

            dic.Add("Scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_EditScene, seq);
            return bit;
        }

        /// <summary>
        /// 查询大屏场景详细信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetQuerySceneDetailInfoRequest(uint seq, string tokenID, SceneInfo scene)
        {
            // Only the scene id goes on the Scene node; ScreenID is not included in this query.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            sceneNode.Propertys.Add("id", scene.ID.ToString());

            dic.Add("Scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QuerySceneInfo, seq);
            return bit;
        }

        /// <summary>
        /// 查询大屏场景轮巡列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryCruiseListInfoRequest(uint seq, string tokenID, int screenID)
        {
            // screenId attribute on a SceneCruiseList node, with no children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("screenId", screenID.ToString());

            dic.Add("SceneCruiseList", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryCruiseList, seq);
            return bit;
        }

        /// <summary>
        /// 保存轮巡列表信息到当前屏幕轮巡列表中请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetSaveCruiseInfoRequest(uint seq, string tokenID, CruiseInfo cruise)
        {
            // A new cruise carries screenId, name and circle attributes, with circle "1" or "0"
            // from IsCycle. No cruise id is sent when saving, unlike the edit request.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneCruiseNode = new XmlNodeElement();
            sceneCruiseNode.Propertys.Add("screenId", cruise.ScreenID.ToString());
            sceneCruiseNode.Propertys.Add("name", cruise.Name);
            sceneCruiseNode.Propertys.Add("circle",  cruise.IsCycle?"1":"0");

            XmlNodeElement sceneNode = null;
            // One Scene child per entry with id, name and staytime, in list order. CruiseSceneList
            // must not be null; an empty list gives a SceneCruise node with no children.
            foreach (CruiseSceneInfo info in cruise.CruiseSceneList)
            {
                sceneNode = new XmlNodeElement();
                sceneNode.KeyString = "Scene";
                sceneNode.Propertys.Add("id", info.ID.ToString());
                sceneNode.Propertys.Add("name", info.Name);
                sceneNode.Propertys.Add("staytime", info.StayTime.ToString());
                sceneCruiseNode.ChildNodes.Add(sceneNode);
            }
            dic.Add("SceneCruise", sceneCruiseNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SaveSceneCruise, seq);
            return bit;
        }

        /// <summary>
        /// 应用场景轮巡信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetApplyCruiseInfoRequest(uint seq, string tokenID, CruiseInfo cruise)
        {
            // Apply, stop and delete send the same SceneCruise body with id and screenId, and
            // differ only in protocol number.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement crusieNode = new XmlNodeElement();
            crusieNode.Propertys.Add("id", cruise.ID.ToString());
            crusieNode.Propertys.Add("screenId", cruise.ScreenID.ToString());

            dic.Add("SceneCruise", crusieNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_ApplySceneCruise, seq);
            return bit;
        }
        
        /// <summary>
        /// 停止场景轮巡信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetStopCruiseInfoRequest(uint seq, string tokenID, CruiseInfo cruise)
        {
            // Same body as apply, under Athena_II_StopSceneCruise.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement crusieNode = new XmlNodeElement();
            crusieNode.Propertys.Add("id", cruise.ID.ToString());
            crusieNode.Propertys.Add("screenId", cruise.ScreenID.ToString());

            dic.Add("SceneCruise", crusieNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_StopSceneCruise, seq);
            return bit;
        }

        /// <summary>
        /// 删除场景轮巡信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetDeleteCruiseInfoRequest(uint seq, string tokenID, CruiseInfo cruise)
        {
            // Same body again, under Athena_II_DelSceneCruise.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement crusieNode = new XmlNodeElement();
            crusieNode.Propertys.Add("id", cruise.ID.ToString());
            crusieNode.Propertys.Add("screenId", cruise.ScreenID.ToString());

            dic.Add("SceneCruise", crusieNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_DelSceneCruise, seq);
            return bit;
        }

        /// <summary>
        /// 编辑场景轮巡信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetEditCruiseInfoRequest(uint seq, string tokenID, CruiseInfo cruise)
        {
            // Editing resends the whole cruise: id, name, circle and screenId attributes, and
            // every Scene entry with its staytime.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneCruiseNode = new XmlNodeElement();
            sceneCruiseNode.Propertys.Add("id", cruise.ID.ToString());
            sceneCruiseNode.Propertys.Add("name", cruise.Name);
            sceneCruiseNode.Propertys.Add("circle", cruise.IsCycle?"1":"0");
            sceneCruiseNode.Propertys.Add("screenId", cruise.ScreenID.ToString());

            XmlNodeElement sceneNode = null;
            foreach (CruiseSceneInfo info in cruise.CruiseSceneList)
            {
                sceneNode = new XmlNodeElement();
                sceneNode.KeyString = "Scene";
                sceneNode.Propertys.Add("id", info.ID.ToString());
                sceneNode.Propertys.Add("name", info.Name);
                sceneNode.Propertys.Add("staytime", info.StayTime.ToString());
                sceneCruiseNode.ChildNodes.Add(sceneNode);
            }
            
            dic.Add("SceneCruise", sceneCruiseNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_EditSceneCruise, seq);
            return bit;
        }

        /// <summary>
        /// 查询某个轮巡列表的详细内容包
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryCruiseDetailInfoRequest(uint seq, string tokenID, int screenID, int cruiseID)
        {
            // Takes the ids directly instead of a CruiseInfo, but builds the same SceneCruise(id,
            // screenId) shape as apply.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement crusieNode = new XmlNodeElement();
            crusieNode.Propertys.Add("id", cruiseID.ToString());
            crusieNode.Propertys.Add("screenId", screenID.ToString());

            dic.Add("SceneCruise", crusieNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QuerySceneCruiseInfo, seq);
            return bit;
        }

        /// <summary>
        /// 获取查询IP配置请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryControlIpRequest(uint seq, string tokenID)
        {
            // Token-only query through the string-dictionary overload.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", tokenID);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryControlIP, seq);
            return bit;
        }

        /// <summary>
        /// 获取设置IP配置请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetControlIpRequest(uint seq, string tokenID, string ip, string mask, string gate, string mac)
        {
            // The Net node holds IP, Mask, Gate and Mac as text children. The four strings are
            // copied without any format check.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement netNode = new XmlNodeElement();

            XmlNodeElement IPNode = new XmlNodeElement();
            IPNode.KeyString = "IP";
            IPNode.Content = ip;

            XmlNodeElement maskNode = new XmlNodeElement();
            maskNode.KeyString = "Mask";
            maskNode.Content = mask;

            XmlNodeElement gateNode = new XmlNodeElement();
            gateNode.KeyString = "Gate";
            gateNode.Content = gate;

            XmlNodeElement macNode = new XmlNodeElement();
            macNode.KeyString = "Mac";
            macNode.Content = mac;

            // Children are appended only after all four are built, so the element order is IP,
            // Mask, Gate, Mac regardless of creation order.
            netNode.ChildNodes.Add(IPNode);
            netNode.ChildNodes.Add(maskNode);
            netNode.ChildNodes.Add(gateNode);
            netNode.ChildNodes.Add(macNode);


            dic.Add("Net", netNode);


            BIT response = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetControlIPAddrModify, seq);
            return response;
        }


        #region 板卡用户界面相关接口实现

        /// <summary>
        /// 获取Athena II逻辑屏名称请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryLogicalNameInfosRequest(uint seq, string tokenID, int screenID)
        {
            // One-screen wrapper under Athena_II_QueryLogicalName.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryLogicalName, seq);

            return bit;
        }

        /// <summary>
        /// 设置Athena II逻辑屏名称请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetLogicalNameInfosRequest(uint seq, string tokenID, int screenID, int logicalID, string name)
        {
            // The rename is nested as Screens, then Screen(id), then LogicalPort, whose id and
            // name attributes come from logicalID and name.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());

            XmlNodeElement logicalNode = new XmlNodeElement();
            logicalNode.KeyString = "LogicalPort";
            logicalNode.Propertys.Add("id", logicalID.ToString());
            logicalNode.Propertys.Add("name", name);
           
            screenNode.ChildNodes.Add(logicalNode);
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("Screens", screensNode);


            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Set_Athena_II_LogicalNameInfos, seq);
            return bit;
        }

        /// <summary>
        /// Sends a single Screen entry whose id and en attributes come from screenID and operate.
        /// operate is written as the integer given, with no range check. The query builder below
        /// sends the same Screen node without en.
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetPreOperateRequest(uint seq, string tokenID, int screenID, int operate)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);


            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screenNode.Propertys.Add("en", operate.ToString());

            dic.Add("Screen", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_PreOperate, seq);
            return bit;
        }

        /// <summary>
        /// 查询屏幕预操作状态请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetGetPreOperateRequest(uint seq, string tokenID, int screenID)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());

            dic.Add("Screen", screenNode);

            // The query uses the literal protocol number 20260 rather than a ProtocolKeyCons
            // member.
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, 20260u, seq);
            return bit;
        }


        /// <summary>
        /// 获取输入卡信息Query InputInfo支持批处理请求包 支持grabber vga dvi
        /// idList配置为null或者Count=0则查询全部的类型all
        /// type: all, switch, cascade
        /// </summary>
        public static EvdeVex.Connection.BIT GetInputCardInfoRequest(uint seq, string tokenID, string type, List<int> idList, int ptype)
        {
            // Cmd always carries the type attribute; a port list is added only when ids are given.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement cmdNode = new XmlNodeElement();
            cmdNode.Propertys.Add("type", type);
            // A null or empty idList sends Cmd with only its type attribute, and ptype is then not
            // sent at all. Otherwise an inports child carries ptype and one port per id. For
            // example, idList [3, 5] with ptype 1 gives inports ptype="1" holding port id="3" and
            // port id="5".
            if (idList != null && idList.Count > 0)
            { 
                XmlNodeElement inportNode = new XmlNodeElement();
                inportNode.KeyString = "inports";
                inportNode.Propertys.Add("ptype", ptype.ToString());
                foreach (int id in idList)
                {
                    XmlNodeElement portnode = new XmlNodeElement();
                    portnode.KeyString = "port";
                    portnode.Propertys.Add("id", id.ToString());
                    inportNode.ChildNodes.Add(portnode);
                }
                cmdNode.ChildNodes.Add(inportNode);
            }

            // The top-level key is Cmd here; GetApolloInputCardInfoRequest uses lower-case cmd.
            dic.Add("Cmd", cmdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryInputCard, seq);
            return bit;
          
        }


        /// <summary>
        /// 获取输入卡Port信息请求包 支持grabber vga dvi
        /// </summary>
        public static EvdeVex.Connection.BIT GetVGAInputCardInfoRequest(uint seq, string tokenID, int port, int ptype)
        {
            // One port query: Port carries the id and ptype attributes and no children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            //ptype vga=1  dvi=2
            XmlNodeElement inportNode = new XmlNodeElement();
            inportNode.Propertys.Add("id", port.ToString());
            inportNode.Propertys.Add("ptype", ptype.ToString());

            dic.Add("Port", inportNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryVGAInput, seq);

            return bit;
        }

        /// <summary>
        /// 设置 vga dvi输入卡 指定端口的请求包
        /// </summary>
        public static EvdeVex.Connection.BIT SetVGAInputCardInfoRequest(uint seq, string tokenID, int port, int hstart,int vstart, int hsize,
            int vsize, int type, int total, int interlace, int phase, bool isModifyType,int ptype)
        {
            // Setting a port sends Port(id, ptype) with HStart, VStart, ActLine, ActPixel, an
            // optional Type, TotalCol, Interlace and Phase as text children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portnode = new XmlNodeElement();
            portnode.Propertys.Add("id", port.ToString());
            portnode.Propertys.Add("ptype", ptype.ToString());

            XmlNodeElement hstartNode = new XmlNodeElement();
            hstartNode.Content = hstart.ToString();
            hstartNode.KeyString = "HStart";
            portnode.ChildNodes.Add(hstartNode);

            XmlNodeElement vstartNode = new XmlNodeElement();
            vstartNode.Content = vstart.ToString();
            vstartNode.KeyString = "VStart";
            portnode.ChildNodes.Add(vstartNode);


            XmlNodeElement hsizeNode = new XmlNodeElement();
            hsizeNode.Content = hsize.ToString();
            // hsize is sent as ActLine and vsize as ActPixel; keep this pairing when adding
            // fields.
            hsizeNode.KeyString = "ActLine";
            portnode.ChildNodes.Add(hsizeNode);

            XmlNodeElement vsizeNode = new XmlNodeElement();
            vsizeNode.Content = vsize.ToString();
            vsizeNode.KeyString = "ActPixel";
            portnode.ChildNodes.Add(vsizeNode);

            //分辨率类型，可能会被修改
            if (isModifyType)
            {
                XmlNodeElement typeNode = new XmlNodeElement();
                typeNode.Content = type.ToString();
                typeNode.KeyString = "Type";
                portnode.ChildNodes.Add(typeNode);
            }

            XmlNodeElement totalNode = new XmlNodeElement();
            totalNode.Content = total.ToString();
            totalNode.KeyString = "TotalCol";
            portnode.ChildNodes.Add(totalNode);

            XmlNodeElement interlaceNode = new XmlNodeElement();
            interlaceNode.Content = interlace.ToString();
            interlaceNode.KeyString = "Interlace";
            portnode.ChildNodes.Add(interlaceNode);

            XmlNodeElement phaseNode = new XmlNodeElement();
            phaseNode.Content = phase.ToString();
            phaseNode.KeyString = "Phase";
            portnode.ChildNodes.Add(phaseNode);


            dic.Add("Port", portnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetVGAInput, seq);

            return bit;
        }


        /// <summary>
        /// 设置vga dvi输入卡 指定端口 复位的请求包
        /// </summary>
        public static EvdeVex.Connection.BIT SetVGAInputCardResetInfoRequest(uint seq, string tokenID, int port, int ptype)
        {
            // Reset and auto-config send the same Port(id, ptype) body; the protocol number alone
            // selects the action.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portnode = new XmlNodeElement();
            portnode.Propertys.Add("id", port.ToString());
            portnode.Propertys.Add("ptype", ptype.ToString());

            dic.Add("Port", portnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetResetVGAInput, seq);
            return bit;
        }

        /// <summary>
        /// 设置自动配置vga dvi输入卡 指定端口
        /// </summary>
        public static EvdeVex.Connection.BIT SetVGAInputCardAutoInfoRequest(uint seq, string tokenID, int port, int ptype)
        {
            // Same body as reset, under Athena_II_SetAutoConfig.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portnode = new XmlNodeElement();
            portnode.Propertys.Add("id", port.ToString());
            portnode.Propertys.Add("ptype", ptype.ToString());

            dic.Add("Port", portnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetAutoConfig, seq);
            return bit;
        }

        /// <summary>
        /// 获取输入卡 网管键鼠信息Query PortInfo请求包 可以支持批处理
        /// 现在指定一个端口 一个端口带一个list
        /// </summary>
        public static EvdeVex.Connection.BIT GetInputCardMouseKeyboardInfoRequest(uint seq, string tokenID,int port)
        {
            // PortList could hold several Port children, but this builds exactly one, for the
            // given port.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portlistNode = new XmlNodeElement();

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.KeyString = "Port";
            portNode.Propertys.Add("id", port.ToString());
            portlistNode.ChildNodes.Add(portNode);
            

            dic.Add("PortList", portlistNode);

             EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryPortInfoMouseKeyboard, seq);
             return bit;
        }

        /// <summary>
        /// 查询端口信号裁剪信息Query InputClip请求包
        /// 不可以批处理
        /// </summary>
        public static EvdeVex.Connection.BIT GetQuerySignalClipInfoRequest(uint seq, string tokenID,
           int port, int ptype)
        {
            // Port(id, ptype) with no children, under the clip query number.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", port.ToString());
            portNode.Propertys.Add("ptype", ptype.ToString());
            dic.Add("Port", portNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryInputClip, seq);
            return bit;
        }

        /// <summary>
        /// 设置输入卡信号裁剪InputClip指定端口请求包 把指定端口设为把其他端口配置复制到该ptype端口
        /// 不可以批处理
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetSignalClipInfoRequest(uint seq, string tokenID,
          int port, int Left, int Right, int Top, int Bottom, int HGapStart, int HGapWidth, int VGapStart, int VGapWidth,bool IsCvbs,int ptype)
        {
            // Sends the four crop edges as text children of Port(id, ptype), plus gap elements
            // when IsCvbs is set.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", port.ToString());
            portNode.Propertys.Add("ptype", ptype.ToString());

            XmlNodeElement leftNode = new XmlNodeElement();
            leftNode.Content = Left.ToString();
            leftNode.KeyString = "Left";
            portNode.ChildNodes.Add(leftNode);

            XmlNodeElement rightNode = new XmlNodeElement();
            rightNode.Content = Right.ToString();
            rightNode.KeyString = "Right";
            portNode.ChildNodes.Add(rightNode);

            XmlNodeElement topNode = new XmlNodeElement();
            topNode.Content = Top.ToString();
            // Top is written under the element name Up, while Left, Right and Bottom keep their
            // own names.
            topNode.KeyString = "Up";
            portNode.ChildNodes.Add(topNode);

            XmlNodeElement bottomNode = new XmlNodeElement();
            bottomNode.Content = Bottom.ToString();
            bottomNode.KeyString = "Bottom";
            portNode.ChildNodes.Add(bottomNode);

            // HorzGap and VertGap, each with pos and w attributes, are added only when IsCvbs is
            // true; otherwise the four gap arguments are ignored.
            if (IsCvbs)
            {
                XmlNodeElement HGapNode = new XmlNodeElement();
                HGapNode.Propertys.Add("pos", HGapStart.ToString());
                HGapNode.Propertys.Add("w", HGapWidth.ToString());
                HGapNode.KeyString = "HorzGap";
                portNode.ChildNodes.Add(HGapNode);


                XmlNodeElement VGapNode = new XmlNodeElement();
                VGapNode.Propertys.Add("pos", VGapStart.ToString());
                VGapNode.Propertys.Add("w", VGapWidth.ToString());
                VGapNode.KeyString = "VertGap";
                portNode.ChildNodes.Add(VGapNode);

            }


            dic.Add("Port", portNode);
           

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetInputClip, seq);
            return bit;
        }


        /// <summary>
        /// 设置输入卡 键鼠端口Port请求包 
        /// </summary>
        public static EvdeVex.Connection.BIT SetInputCardMouseKeyboardInfoRequest(uint seq, string tokenID,int port,
           string mouseip, string mouseport,int slot,int devtype,int devport)
        {
            // One Port inside PortList, with attributes chosen by devtype.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement portlistNode = new XmlNodeElement();

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.KeyString = "Port";
            portNode.Propertys.Add("id", port.ToString());
            // devtype 0 sends the device as a network address: devslot is empty and devaddr is
            // mouseip and mouseport joined by a colon, so host h and port 5000 give "h:5000". Any
            // other devtype sends slot in devslot with an empty devaddr. devport is sent in both
            // cases.
            if (devtype == 0)
            {
                portNode.Propertys.Add("devslot", string.Empty);
                portNode.Propertys.Add("devaddr", string.Format("{0}:{1}", mouseip, mouseport));
            }
            else
            {
                portNode.Propertys.Add("devslot", slot.ToString());
                portNode.Propertys.Add("devaddr", string.Empty);
            }
            portNode.Propertys.Add("devport", devport.ToString());

            portlistNode.ChildNodes.Add(portNode);

            dic.Add("PortList", portlistNode);      

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetInputCardPort, seq);
            return bit;
        }


        /// <summary>
        /// 获取Athena II板卡色彩信息请求包 grabber 可以批处理
        /// </summary>
        public static EvdeVex.Connection.BIT GetBrightInfoRequest(uint seq, string tokenID, int port, int ptype)
        {
            // Port(id, ptype) with no children, under Athena_II_QueryColorInfo.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement itemnode = new XmlNodeElement();
            itemnode.Propertys.Add("id", port.ToString());
            itemnode.Propertys.Add("ptype", ptype.ToString());
            dic.Add("Port", itemnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryColorInfo, seq);
            return bit;
        }


        /// <summary>
        /// 设置Athena II板卡色彩信息请求包 grabber 可以批处理
        /// </summary>
        public static EvdeVex.Connection.BIT SetBrightInfoRequest(uint seq, string tokenID, int port, int type, int option, 
            int red, int green, int blue, int bright, int contrast, int hue, int saturation,int ptype)
        {
            // The Port node carries id, type, op and ptype attributes, plus colour children chosen
            // by type.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            //1 = Cvbs, 其他为YPbPr
            string setType = "ypbpr";
            bool isCvbs = false;
            if (type == 1)
            {
                setType = "cvbs";
                isCvbs = true;
            }

            // option values 0, 1 and 2 map to set, save and reset. Any other value keeps the
            // initial "set", so an unknown option is sent as set rather than rejected.
            string operateType = "set";
            switch (option)
            {
                case 0:
                    {
                        operateType = "set";
                        break;
                    }
                case 1:
                    {
                        operateType = "save";
                        break;
                    }
                case 2:
                    {
                        operateType = "reset";
                        break;
                    }
            }

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", port.ToString());
            portNode.Propertys.Add("type", setType);
            portNode.Propertys.Add("op", operateType);
            portNode.Propertys.Add("ptype", ptype.ToString());
            // portNode goes into dic before its children are added. Since it is a reference, the
            // children still appear in the packet.
            dic.Add("Port", portNode);

            // cvbs sends Bright, Contrast, Hue and Saturation and ignores red, green and blue.
            // ypbpr sends Red, Green and Blue and ignores the other four.
            if (isCvbs)
            {
                XmlNodeElement brightNode = new XmlNodeElement();
                brightNode.KeyString = "Bright";
                brightNode.Content = bright.ToString();
                portNode.ChildNodes.Add(brightNode);

                XmlNodeElement contrastNode = new XmlNodeElement();
                contrastNode.KeyString = "Contrast";
                contrastNode.Content = contrast.ToString();
                portNode.ChildNodes.Add(contrastNode);

                XmlNodeElement hueNode = new XmlNodeElement();
                hueNode.KeyString = "Hue";
                hueNode.Content = hue.ToString();
                portNode.ChildNodes.Add(hueNode);

                XmlNodeElement saturationNode = new XmlNodeElement();
                saturationNode.KeyString = "Saturation";
                saturationNode.Content = saturation.ToString();
                portNode.ChildNodes.Add(saturationNode);


            }
            else
            { 
                XmlNodeElement redNode = new XmlNodeElement();
                redNode.KeyString = "Red";
                redNode.Content = red.ToString();
                portNode.ChildNodes.Add(redNode);

                XmlNodeElement greenNode = new XmlNodeElement();
                greenNode.KeyString = "Green";
                greenNode.Content = green.ToString();
                portNode.ChildNodes.Add(greenNode);

                XmlNodeElement blueNode = new XmlNodeElement();
                blueNode.KeyString = "Blue";
                blueNode.Content = blue.ToString();
                portNode.ChildNodes.Add(blueNode);
            }


            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetInputCard, seq);
            return bit;
        }


        /// <summary>
        /// 3U-Athena II grabber卡模式Query InputModule请求包
        /// switch cascade
        /// 可以批处理
        /// </summary>
        public static EvdeVex.Connection.BIT GetInputCardModeInfoRequest(uint seq, string tokenID, int slotID, int maxSlotID)
        {
            // Queries a range of slots for their switch and cascade settings in one packet.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement inboardlistNode = new XmlNodeElement();
            // The loop is inclusive of both ends. slotID 1 and maxSlotID 3 give three InBoard
            // elements, ids 1, 2 and 3, each holding two Class children typed switch and cascade.
            // A maxSlotID below slotID gives an empty InBoardList.
            for (int i = slotID; i <= maxSlotID; i++)
            {
                XmlNodeElement inboardnode = new XmlNodeElement();
                inboardnode.KeyString = "InBoard";
                inboardnode.Propertys.Add("id", i.ToString());

                XmlNodeElement itemnode = new XmlNodeElement();
                itemnode.KeyString = "Class";
                itemnode.Propertys.Add("type", "switch");
                inboardnode.ChildNodes.Add(itemnode);

                XmlNodeElement itemnode2 = new XmlNodeElement();
                itemnode2.KeyString = "Class";
                itemnode2.Propertys.Add("type", "cascade");
                inboardnode.ChildNodes.Add(itemnode2);

                inboardlistNode.ChildNodes.Add(inboardnode);
            }


            dic.Add("InBoardList", inboardlistNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.QueryAthena_II_InputModule, seq);
            return bit;
        }


        /// <summary>
        /// 设置3U-Athena II grabber卡模式 切换板卡的级联列表请求包
        /// switch cascade
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetInputCardCascadeInfoRequest(uint seq, string tokenID,int slot,int port, bool isSwitch, bool isCascade)
        {
            // Sets both modes for one slot and port in a single InBoard node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement inboardNode = new XmlNodeElement();

            
            // The slot goes in the id attribute of InBoard, while the port is the text of a Port
            // child.
            inboardNode.Propertys.Add("id", slot.ToString());

            XmlNodeElement portnode = new XmlNodeElement();
            portnode.KeyString = "Port";
            portnode.Content = port.ToString();
            inboardNode.ChildNodes.Add(portnode);

            XmlNodeElement switchNode = new XmlNodeElement();
            switchNode.KeyString = "Switch";
            // Switch and Cascade are each "1" or "0", and both are always sent, so the caller must
            // supply both flags even when only one changes.
            if (isSwitch)
            {
                switchNode.Content = "1";
            }
            else
            {
                switchNode.Content = "0";
            }
            inboardNode.ChildNodes.Add(switchNode);

            XmlNodeElement cascadeNode = new XmlNodeElement();
            cascadeNode.KeyString = "Cascade";
            if (isCascade)
            {
                cascadeNode.Content = "1";
            }
            else
            {
                cascadeNode.Content = "0";
            }
            inboardNode.ChildNodes.Add(cascadeNode);


            dic.Add("InBoard", inboardNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetInputCardCascade, seq);
            return bit;
        }


        /// <summary>
        /// 查询3U-Athena II grabber卡模式 切换板卡的级联列表请求包
        /// switch cascade
        /// </summary>
        public static EvdeVex.Connection.BIT GetGetInputCardCascadeInfoRequest(uint seq, string tokenID, int slotID)
        {
            // This InBoard node also sets KeyString to InBoard, matching its dictionary key; it
            // carries only the slot id.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement inboardnode = new XmlNodeElement();
            inboardnode.KeyString = "InBoard";
            inboardnode.Propertys.Add("id", slotID.ToString());

            dic.Add("InBoard", inboardnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_GetInputCardCascade, seq);
            return bit;
        }


        /// <summary>
        /// 获取输入信号列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetInputCardSignallistRequest(uint seq, string tokenID,int slotID)
        {
            // Signal list for one slot: InPorts carries a slot attribute and no children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement cmdNode = new XmlNodeElement();
            cmdNode.Propertys.Add("slot", slotID.ToString());       

            dic.Add("InPorts", cmdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.GetInputCardSignallist, seq);
            return bit;

        }


        /// <summary>
        /// 获取 Windows请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetInputCardWindowsRequest(uint seq, string tokenID, int slotID)
        {
            // The variable is named screenNode but holds the slot id, under the InBoard key.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", slotID.ToString());

            dic.Add("InBoard", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.GetInputCardWindowsRequest, seq);
            return bit;

        }


        /// <summary>
        /// 输入卡打开窗口请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardOpenWindowRequest(uint seq, string tokenID, InputCardWinInfo winInfo,int slotID)
        {
            // Opening a window on an input card sends InBoard(id = slotID) holding a Win with the
            // four coordinates, and Src nested inside Win.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", slotID.ToString());

            // Unlike the screen open-window request, Win has no id attribute here. Src uses x, y,
            // w, h from HStart, VStart, HSize, VSize, has no subId, and sits inside Win.
            XmlNodeElement winNode = new XmlNodeElement();
            winNode.Propertys.Add("x0", winInfo.X0.ToString());
            winNode.Propertys.Add("y0", winInfo.Y0.ToString());
            winNode.Propertys.Add("x1", winInfo.X1.ToString());
            winNode.Propertys.Add("y1", winInfo.Y1.ToString());
            winNode.KeyString = "Win";
            screenNode.ChildNodes.Add(winNode);

            XmlNodeElement srcNode = new XmlNodeElement();
            srcNode.Propertys.Add("id", winInfo.SourceInfo.ID.ToString());
            srcNode.Propertys.Add("x", winInfo.SourceInfo.HStart.ToString());
            srcNode.Propertys.Add("y", winInfo.SourceInfo.VStart.ToString());
            srcNode.Propertys.Add("w", winInfo.SourceInfo.HSize.ToString());
            srcNode.Propertys.Add("h", winInfo.SourceInfo.VSize.ToString());
            srcNode.KeyString = "Src";
            winNode.ChildNodes.Add(srcNode);

            // The slot id, not a screen id, is the id attribute on the top-level InBoard node.
            dic.Add("InBoard", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_InBoardOpenWindow, seq);
            return bit;
        }

        /// <summary>
        /// 输入卡关闭窗口请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardCloseWindowRequest(uint seq, string tokenID, int winID)
        {
            // Only the window id is sent, on a top-level Win node; no slot is given.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winID.ToString());

            dic.Add("Win", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_InBoardCloseWindow, seq);
            return bit;
        }

        /// <summary>
        /// 修改窗口参数请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardModifyWindowParamRequest(uint seq, string tokenID, InputCardWinInfo winInfo)
        {
            // Here the top-level Win carries id and the four coordinates, with Src as its child.
            // The open request instead nests Win under InBoard and gives no window id.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winInfo.ID.ToString());
            screenNode.Propertys.Add("x0", winInfo.X0.ToString());
            screenNode.Propertys.Add("y0", winInfo.Y0.ToString());
            screenNode.Propertys.Add("x1", winInfo.X1.ToString());
            screenNode.Propertys.Add("y1", winInfo.Y1.ToString());
            

            XmlNodeElement srcNode = new XmlNodeElement();
            srcNode.Propertys.Add("id", winInfo.SourceInfo.ID.ToString());
            srcNode.Propertys.Add("x", winInfo.SourceInfo.HStart.ToString());
            srcNode.Propertys.Add("y", winInfo.SourceInfo.VStart.ToString());
            srcNode.Propertys.Add("w", winInfo.SourceInfo.HSize.ToString());
            srcNode.Propertys.Add("h", winInfo.SourceInfo.VSize.ToString());
            srcNode.KeyString = "Src";
            screenNode.ChildNodes.Add(srcNode);

            dic.Add("Win", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_InBoardModifyWindow, seq);
            return bit;
        }

        /// <summary>
        /// 修改窗口Z-Index
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardModifyWinZIndexRequest(uint seq, string tokenID, int winID, string indexCmd)
        {
            // Win carries id and z only; unlike the screen z-index request, there is no value
            // attribute.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", winID.ToString());
            screenNode.Propertys.Add("z", indexCmd);
  
            dic.Add("Win", screenNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_InboardModifyWindowZIndex, seq);
            return bit;
        }

        /// <summary>
        /// 输入卡修改osd
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardModifyOSDRequest(uint seq, string tokenID,
            int portID, int subChannel, bool isEnabled, bool isBackTrans, int posx, int posy, int width, int height,
            int foreColor, int backColor, string base64OSD, string desc)
        {
            // Sends one Port under PortList with the OSD settings for that port: enable flag,
            // mode, position, two colours, data and description.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement osdNode = new XmlNodeElement();
            XmlNodeElement portNode = new XmlNodeElement();
            portNode.KeyString = "Port";
            portNode.Propertys.Add("id", portID.ToString());
            // A negative subChannel leaves out the ch attribute. Values from 0 upward are sent, so
            // channel 0 is a real channel here.
            if (subChannel >= 0)
            {
                portNode.Propertys.Add("ch", subChannel.ToString());
            }
            XmlNodeElement enableNode = new XmlNodeElement();
            enableNode.KeyString = "Enable";
            enableNode.Content = isEnabled ? "1" : "0";
            portNode.ChildNodes.Add(enableNode);

            XmlNodeElement modeNode = new XmlNodeElement();
            modeNode.KeyString = "OsdMode";
            // OsdMode is inverted relative to the flag: isBackTrans true gives "0" and false gives
            // "1".
            modeNode.Content = isBackTrans ? "0" : "1";
            portNode.ChildNodes.Add(modeNode);

            XmlNodeElement positionNode = new XmlNodeElement();
            positionNode.KeyString = "Position";
            // posx goes to row and posy to col; w and h are the width and height arguments.
            positionNode.Propertys.Add("row", posx.ToString());
            positionNode.Propertys.Add("col", posy.ToString());
            positionNode.Propertys.Add("w", width.ToString());
            positionNode.Propertys.Add("h", height.ToString());
            portNode.ChildNodes.Add(positionNode);

            XmlNodeElement foreColorNode = new XmlNodeElement();
            foreColorNode.KeyString = "ForColor";
            foreColorNode.Content = foreColor.ToString();
            portNode.ChildNodes.Add(foreColorNode);

            XmlNodeElement backColorNode = new XmlNodeElement();
            backColorNode.KeyString = "BakColor";
            backColorNode.Content = backColor.ToString();
            portNode.ChildNodes.Add(backColorNode);

            XmlNodeElement bufferNode = new XmlNodeElement();
            bufferNode.KeyString = "OsdData";
            // base64OSD and desc are placed as text unchanged. Unlike the screen OSD text
            // requests, no GetBase64 call happens here, so the caller supplies already-encoded
            // data.
            bufferNode.Content = base64OSD;
            portNode.ChildNodes.Add(bufferNode);

            XmlNodeElement descNode = new XmlNodeElement();
            descNode.KeyString = "OsdDesc";
            descNode.Content = desc;
            portNode.ChildNodes.Add(descNode);

            osdNode.ChildNodes.Add(portNode);
            dic.Add("PortList", osdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetInBoardOSD, seq);
            return bit;
        }

        /// <summary>
        /// 输入卡查询osd属性
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryInputCardOSDRequest(uint seq, string tokenID, int portID)
        {
            // Port(id) with no ptype and no children, under Athena_II_QueryIBoardOSD.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());

            dic.Add("Port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryIBoardOSD, seq);
            return bit;
        }


        /// <summary>
        /// 设置输入卡EDID
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIInputCardModifyEDIDRequest(uint seq, string tokenID, int portID, string cmd, string base64bytes)
        {
            // Edid carries port and cmd attributes; cmd is copied unchanged.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement edidNode = new XmlNodeElement();
            edidNode.Propertys.Add("port", portID.ToString());
            edidNode.Propertys.Add("cmd", cmd);
            // Null or empty base64bytes leaves the Edid node without text, so a command that needs
            // no payload sends only the port and cmd attributes.
            if (!string.IsNullOrEmpty(base64bytes))
            {
                edidNode.Content = base64bytes;
            }
            dic.Add("Edid", edidNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetEDID, seq);
            return bit;
        }

        /// <summary>
        /// 输出卡查询IP/COM口/USB口
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryNetCardIPRequest(uint seq, string tokenID, int portID)
        {
            // One Port inside PortList for the given port id.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portlistNode = new XmlNodeElement();
            XmlNodeElement portNode = new XmlNodeElement();
            portNode.KeyString = "Port";
            portNode.Propertys.Add("id", portID.ToString());
            portlistNode.ChildNodes.Add(portNode);

            dic.Add("PortList", portlistNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryIp, seq);
            return bit;
        }

        /// <summary>
        /// Sets one port's addresses. Port(id) holds a single OutAddr child whose ip, mask, gate
        /// and mac attributes take the four strings unchanged, with no format checks.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetNetCardIPRequest(uint seq, string tokenID, int portID, 
            string ip, string mask, string gate, string mac)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());

            XmlNodeElement ipNode = new XmlNodeElement();
            ipNode.KeyString = "OutAddr";
            ipNode.Propertys.Add("ip", ip);
            ipNode.Propertys.Add("mask", mask);
            ipNode.Propertys.Add("gate", gate);
            ipNode.Propertys.Add("mac", mac);

            portNode.ChildNodes.Add(ipNode);

            dic.Add("Port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_NetCardOutIp, seq);
            return bit;
        }


        /// <summary>
        /// 输出卡查询几网几 远程控制参数
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryNetCardURLRequest(uint seq, string tokenID, int portID, int ptype)
        {
            // ptype goes alongside the port id as a second attribute on Port.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());
            portNode.Propertys.Add("ptype", ptype.ToString());

            dic.Add("Port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.QueryAthena_II_NetCardUrl, seq);
            return bit;
        }

        /// <summary>
        /// 输出卡查询几网几模式
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryNetCardModeRequest(uint seq, string tokenID, int portID)
        {
            // Port(id) only; no ptype is sent for the mode query.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());

            dic.Add("Port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryNetCardMode, seq);
            return bit;
        }

        /// <summary>
        /// Sets a port's mode. The mode is written as an integer attribute next to the port id,
        /// with no range check here.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetNetCardModeRequest(uint seq, string tokenID, int portID, int mode)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());
            portNode.Propertys.Add("mode", mode.ToString());

            dic.Add("Port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetNetCardMode, seq);
            return bit;
        }

        /// <summary>
        /// Writes channel URLs for one port. Chn id 0 with url1 is always sent, and the port
        /// carries ptype.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetNetCardURLRequest(uint seq, string tokenID, 
            int portID, string url1, string url2, string url3, string url4, string url5, string url6, string url7, string url8, string url9,int ptype)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());
            portNode.Propertys.Add("ptype", ptype.ToString());

            XmlNodeElement chnNode = new XmlNodeElement();
            chnNode.KeyString = "Chn";
            chnNode.Propertys.Add("id", "0");
            chnNode.Propertys.Add("url", url1);
            portNode.ChildNodes.Add(chnNode);

            // Only ptype 0 adds the eight further channels, ids 1 to 8 with url2 to url9. For any
            // other ptype those eight arguments are ignored and the port gets channel 0 alone.
            if (ptype == 0)
            { 
                XmlNodeElement chnNode2 = new XmlNodeElement();
                chnNode2.KeyString = "Chn";
                chnNode2.Propertys.Add("id", "1");
                chnNode2.Propertys.Add("url", url2);
                portNode.ChildNodes.Add(chnNode2);

                XmlNodeElement chnNode3 = new XmlNodeElement();
                chnNode3.KeyString = "Chn";
                chnNode3.Propertys.Add("id", "2");
                chnNode3.Propertys.Add("url", url3);
                portNode.ChildNodes.Add(chnNode3);

                XmlNodeElement chnNode4 = new XmlNodeElement();
                chnNode4.KeyString = "Chn";
                chnNode4.Propertys.Add("id", "3");
                chnNode4.Propertys.Add("url", url4);
                portNode.ChildNodes.Add(chnNode4);

                XmlNodeElement chnNode5 = new XmlNodeElement();
                chnNode5.KeyString = "Chn";
                chnNode5.Propertys.Add("id", "4");
                chnNode5.Propertys.Add("url", url5);
                portNode.ChildNodes.Add(chnNode5);

                XmlNodeElement chnNode6 = new XmlNodeElement();
                chnNode6.KeyString = "Chn";
                chnNode6.Propertys.Add("id", "5");
                chnNode6.Propertys.Add("url", url6);
                portNode.ChildNodes.Add(chnNode6);

                XmlNodeElement chnNode7 = new XmlNodeElement();
                chnNode7.KeyString = "Chn";
                chnNode7.Propertys.Add("id", "6");
                chnNode7.Propertys.Add("url", url7);
                portNode.ChildNodes.Add(chnNode7);

                XmlNodeElement chnNode8 = new XmlNodeElement();
                chnNode8.KeyString = "Chn";
                chnNode8.Propertys.Add("id", "7");
                chnNode8.Propertys.Add("url", url8);
                portNode.ChildNodes.Add(chnNode8);

                XmlNodeElement chnNode9 = new XmlNodeElement();
                chnNode9.KeyString = "Chn";
                chnNode9.Propertys.Add("id", "8");
                chnNode9.Propertys.Add("url", url9);
                portNode.ChildNodes.Add(chnNode9);
            }
            dic.Add("Port", portNode);
            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetNetCardUrl, seq);
            return bit;
        }

        /// <summary>
        /// Single-channel overload under the same protocol number: one Chn with the given id and
        /// url, and no ptype attribute on Port.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetNetCardURLRequest(uint seq, 
            string tokenID, int portID, int chnID, string url)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", portID.ToString());

            XmlNodeElement chnNode = new XmlNodeElement();
            chnNode.KeyString = "Chn";
            chnNode.Propertys.Add("id", chnID.ToString());
            chnNode.Propertys.Add("url", url);
            portNode.ChildNodes.Add(chnNode);

            dic.Add("Port", portNode);
            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetNetCardUrl, seq);
            return bit;
        }

        #endregion


        /// <summary>
        /// 设置输出测试信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT SetOutputTestInfoRequest(uint seq, string tokenID, int enable, int type, int id, int color, int grid)
        {
            // The Test node carries the en attribute and three children: a target, Color and Grid.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement testNode = new XmlNodeElement();
            testNode.Propertys.Add("en", enable.ToString());

            // type 0 targets a screen and any other value a port. Either way the id is the
            // element's text, so type 0 with id 2 gives a Screen child with text "2".
            if (type == 0)
            {
                XmlNodeElement screenNode = new XmlNodeElement();
                screenNode.Content = id.ToString();
                screenNode.KeyString = "Screen";
                testNode.ChildNodes.Add(screenNode);
            }
            else
            {
                XmlNodeElement portNode = new XmlNodeElement();
                portNode.Content = id.ToString();
                portNode.KeyString = "Port";
                testNode.ChildNodes.Add(portNode);
            }

            XmlNodeElement colorNode = new XmlNodeElement();
            colorNode.Content = color.ToString();
            colorNode.KeyString = "Color";
            testNode.ChildNodes.Add(colorNode);

            XmlNodeElement gridNode = new XmlNodeElement();
            gridNode.Content = grid.ToString();
            gridNode.KeyString = "Grid";
            testNode.ChildNodes.Add(gridNode);
            dic.Add("Test", testNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII_Test, seq);
            return bit;
        }


        /// <summary>
        /// Bypasses BuildBIT and the Message XML: content becomes the packet text exactly as given,
        /// with the same 200 state code and zero reserved value as every BuildBIT packet.
        /// </summary>
        public static EvdeVex.Connection.BIT SetUploadCentralInfoRequest2(uint seq, string tokenID, string content)
        {
            EvdeVex.Connection.BIT bit = new EvdeVex.Connection.BIT();
            bit.ProtocolNumber = (uint)ProtocolKeyCons.UploadCentralInfo;
            bit.Sequence = seq;
            bit.StateCode = 200;
            bit.Reserved = 0;
            bit.Content = content;
            // Length counts UTF-8 bytes, not characters: "abc" gives 3, and a single Chinese
            // character also gives 3. A null content makes GetBytes throw ArgumentNullException.
            bit.Length = (uint)(Encoding.UTF8.GetBytes(bit.Content).Length);


            return bit;
        }

        /// <summary>
        /// 获取下载中控文件信息 扩展接口
        /// </summary>
        public static EvdeVex.Connection.BIT GetDownloadCentralFileInfoRequest(uint seq, string tokenID)
        {
            // Only the token is sent; the protocol number selects the download.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.DownloadCentralInfo, seq);

            return bit;
        }

        /// <summary>
        /// Sends one control command as three integer attributes on Cmd: panelListId from panelID,
        /// panelId from itemID, and value.
        /// </summary>
        public static EvdeVex.Connection.BIT GetSendCentralCommandInfoRequest2(uint seq, string tokenID, int panelID, int itemID, int value)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement cmdNode = new XmlNodeElement();

            cmdNode.Propertys.Add("panelListId", panelID.ToString());
            cmdNode.Propertys.Add("panelId", itemID.ToString());
            cmdNode.Propertys.Add("value", value.ToString());


            dic.Add("Cmd", cmdNode);
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.SendCentralCommandInfo2, seq);
            return bit;
        }


        /// <summary>
        /// 获取发送了控制的中控控制请求包 扩展接口
        /// </summary>
        public static EvdeVex.Connection.BIT GetSendCentralCommandInfoRequest(uint seq, string tokenID, string code, int codetype,
            string host, string port, string slot, bool isinner)
        {
            // Cmd holds a Code child describing the command and a Dest child describing where it
            // goes.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement cmdNode = new XmlNodeElement();

            // Code carries the command text in its value attribute and codetype as type.
            XmlNodeElement codeNode = new XmlNodeElement();
            codeNode.KeyString = "Code";
            codeNode.Propertys.Add("value", code);
            codeNode.Propertys.Add("type", codetype.ToString());
            cmdNode.ChildNodes.Add(codeNode);

            XmlNodeElement destNode = new XmlNodeElement();
            destNode.KeyString = "Dest";
            // isinner chooses the destination: a slot attribute for inner targets, or host and
            // port attributes otherwise. The other pair is not sent.
            if (isinner)
            {
                destNode.Propertys.Add("slot", slot);
            }
            else
            {
                destNode.Propertys.Add("host", host);
                destNode.Propertys.Add("port", port);
            }
            cmdNode.ChildNodes.Add(destNode);

            dic.Add("Cmd", cmdNode);

            // The protocol number is the literal 20508.
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, 20508u, seq);

            return bit;
        }
        /// <summary>
        /// 端口声音配置数据Set PortAudio数据
        /// 支持批处理 
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetInputAudioEnableRequest(uint seq, string tokenID, int port, bool isEnable, bool isValue, int value, int ptype)
        {
            // Builds one Port inside a PortList that carries ptype, with either a Volume or an
            // Enable child.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);
            

            XmlNodeElement inportNode = new XmlNodeElement();
            // PortList is both this node's KeyString and its dictionary key.
            inportNode.KeyString = "PortList";
            inportNode.Propertys.Add("ptype", ptype.ToString());

           
           

            XmlNodeElement itemNode = new XmlNodeElement();
            itemNode.KeyString = "Port";
            itemNode.Propertys.Add("id", port.ToString());
            // isValue chooses between a Volume child holding value and an Enable child holding "1"
            // or "0". One request never sends both, so setting volume and the enable flag takes
            // two calls.
            if (isValue)
            {
                XmlNodeElement valueNode = new XmlNodeElement();
                valueNode.KeyString = "Volume";
                valueNode.Content = value.ToString();
                itemNode.ChildNodes.Add(valueNode);
            }
            else
            {
                XmlNodeElement enableNode = new XmlNodeElement();
                enableNode.KeyString = "Enable";
                if (isEnable)
                {
                    enableNode.Content = "1";
                }
                else
                {
                    enableNode.Content = "0";
                }

                itemNode.ChildNodes.Add(enableNode);
            }
            inportNode.ChildNodes.Add(itemNode);
            dic.Add("PortList", inportNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetPortAudio, seq);

            return bit;
        }

        /// <summary>
        /// 端口声音配置数据Query PortAudio数据
        /// 支持批处理
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryInputAudioEnableRequest(uint seq, string tokenID, int port, int ptype)
        {
            // Same PortList(ptype) and Port(id) shape as the set request, without children, under
            // Athena_II_QueryPortAudio.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement inportNode = new XmlNodeElement();
            inportNode.KeyString = "PortList";
            inportNode.Propertys.Add("ptype", ptype.ToString());

            XmlNodeElement itemNode = new XmlNodeElement();
            itemNode.KeyString = "Port";
            itemNode.Propertys.Add("id", port.ToString());

            inportNode.ChildNodes.Add(itemNode);
            dic.Add("PortList", inportNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryPortAudio, seq);

            return bit;
        }

        /// <summary>
        /// Input node with the channel id and a picSize attribute that is "big" when isBig is true
        /// and "small" otherwise.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIPreviewInfoRequest(uint seq, string tokenID, int channelID, bool isBig)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement inportNode = new XmlNodeElement();
            inportNode.Propertys.Add("id", channelID.ToString());
            if (isBig)
            {
                inportNode.Propertys.Add("picSize", "big");
            }
            else
            {
                inportNode.Propertys.Add("picSize", "small");
            }
            dic.Add("Input", inportNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_QueryInputName, seq);

            return bit;
        }

        /// <summary>
        /// Applies one preview setting to many channels. Preview carries cmd and one Source per id
        /// in channelIDList. Every Source gets the same big flag ("1"/"0") and the same interval
        /// from timespan. An empty list sends Preview with only cmd.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIPreviewSetRequest(uint seq, string tokenID, string cmd, List<int> channelIDList, bool isBig, int timespan)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement previewNode = new XmlNodeElement();
            XmlNodeElement channelNode = null;
            previewNode.Propertys.Add("cmd", cmd);

            foreach (int ID in channelIDList)
            {
                channelNode = new XmlNodeElement();
                channelNode.KeyString = "Source";
                channelNode.Propertys.Add("id", ID.ToString());
                if (isBig)
                {
                    channelNode.Propertys.Add("big", "1");
                }
                else
                {
                    channelNode.Propertys.Add("big", "0");
                }
                channelNode.Propertys.Add("interval", timespan.ToString());
                previewNode.ChildNodes.Add(channelNode);
            }
            dic.Add("Preview", previewNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetPreview, seq);

            return bit;
        }


        /// <summary>
        /// 设置窗口分屏状态为全部通道
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIPreviewSetRequest(uint seq, string tokenID, string cmd)
        {
            // All-channel overload: AllPreview with just the cmd attribute and no channel list.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement previewNode = new XmlNodeElement();
            previewNode.Propertys.Add("cmd", cmd);
            dic.Add("AllPreview", previewNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Athena_II_SetAllPreivew, seq);

            return bit;
        }


        /// <summary>
        /// 获取320预览主动上发心跳包
        /// </summary>
        public static EvdeVex.Connection.BIT Get320PreviewHeartBeatRequest(uint seq)
        {
            // No UserID here: this heartbeat carries only an empty Heartbeat entry. It keeps
            // BuildBIT's state code 200, unlike GetHeartBeatRequest, which sets 2001.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement heartbeatNode = new XmlNodeElement();

            dic.Add("Heartbeat", heartbeatNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII320PreviewHeartBeat, seq);

            return bit;
        }


        /// <summary>
        /// 获取320预览图片信息包
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaII320PreviewOneImageInfoRequest(uint seq, int channelID)
        {
            // The channel id is the Chn element's text here, while the two state requests below
            // put it in an id attribute. No token is sent.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
         
            XmlNodeElement chnNode = new XmlNodeElement();
            chnNode.Content = channelID.ToString();

            dic.Add("Chn", chnNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII320PreviewOneImage, seq);

            return bit;
        }

        /// <summary>
        /// Queries one channel's state with a Chn(id) entry and no token.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaII320PreviewStateRequest(uint seq, int channelID)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement chnNode = new XmlNodeElement();
            chnNode.Propertys.Add("id", channelID.ToString());

            dic.Add("Chn", chnNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII320PreviewSetState, seq);

            return bit;
        }

        /// <summary>
        /// Sets one channel's state: Chn carries id and cmd, with cmd copied unchanged and no
        /// token.
        /// </summary>
        public static EvdeVex.Connection.BIT SetAthenaII320PreviewStateRequest(uint seq, string cmd, int chn)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement chnNode = new XmlNodeElement();
            chnNode.Propertys.Add("id", chn.ToString());
            chnNode.Propertys.Add("cmd", cmd);

            dic.Add("Chn", chnNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.AthenaII320PreviewSetScreenState, seq);

            return bit;
        }

      


        /// <summary>
        /// 查询回显映射列表包
        /// </summary>
        public static BIT GetQueryEchoRequest(uint seq, string tokenID)
        {
            // Token-only body built inline with a collection initializer; it has the same
            // one-entry shape as the string-dictionary queries above.
            BIT bit = BITBuildRequest.BuildBIT(
                new Dictionary<string, string>() { { "UserID", tokenID } }, 
                (uint)ProtocolKeyCons.QueryEchoRequest, seq);
            return bit;
        }

        /// <summary>
        /// 设置回显映射包
        /// </summary>
        public static BIT SetEchoMappingRequest(uint seq, string tokenID, int screenID, int portID, int mode)
        {
            // Echo wraps one Screen(id) with EchoPort, En and Mode children.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement tokenNode = new XmlNodeElement();
            tokenNode.Content = tokenID;
            dic.Add("UserID", tokenNode);

            XmlNodeElement echoNode = new XmlNodeElement();

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "Screen";
            screenNode.Propertys.Add("id", screenID.ToString());

            // A negative portID turns echo off: EchoPort "0" and En "0". Zero or above sends the
            // port id with En "1". Mode is sent in both cases, so portID -1 with mode 2 gives
            // EchoPort 0, En 0, Mode 2.
            if (portID < 0)
            {
                XmlNodeElement portNode = new XmlNodeElement();
                portNode.KeyString = "EchoPort";
                portNode.Content ="0";
                screenNode.ChildNodes.Add(portNode);

                XmlNodeElement enableNode = new XmlNodeElement();
                enableNode.KeyString = "En";
                enableNode.Content = "0";
                screenNode.ChildNodes.Add(enableNode);

                XmlNodeElement modeNode = new XmlNodeElement();
                modeNode.KeyString = "Mode";
                modeNode.Content = mode.ToString();
                screenNode.ChildNodes.Add(modeNode);
            }
            else
            {
                XmlNodeElement portNode = new XmlNodeElement();
                portNode.KeyString = "EchoPort";
                portNode.Content = portID.ToString();
                screenNode.ChildNodes.Add(portNode);

                XmlNodeElement enableNode = new XmlNodeElement();
                enableNode.KeyString = "En";
                enableNode.Content = "1";
                screenNode.ChildNodes.Add(enableNode);

                XmlNodeElement modeNode = new XmlNodeElement();
                modeNode.KeyString = "Mode";
                modeNode.Content = mode.ToString();
                screenNode.ChildNodes.Add(modeNode);
            }

            echoNode.ChildNodes.Add(screenNode);
           
            dic.Add("Echo", echoNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.SetEchoMappingRequest, seq);
            
            return bit;
        }


        #region 3.0版本监控系统远程控制相关接口

        /// <summary>
        /// 获取摄像机列表
        /// </summary>
        public static EvdeVex.Connection.BIT GetCameraListRequest(uint seq, string tokenID, int orgID)
        {
            // Org carries the organisation id; its KeyString is set to Org, the same as its
            // dictionary key.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement orgNode = new XmlNodeElement();
            orgNode.Propertys.Add("id",orgID.ToString());
            orgNode.KeyString = "Org";
            dic.Add("Org", orgNode);


            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_List, seq);
            return bit;
        }

        /// <summary>
        /// 添加Camera节点
        /// </summary>
        public static EvdeVex.Connection.BIT GetAddCameraNodeRequest(uint seq, string tokenID, CameraInfo info)
        {
            // The node always gets a Name child, with the py attribute and name text, plus type
            // and parent attributes.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement nodeNode = new XmlNodeElement();

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.Propertys.Add("py", info.Py);
            nameNode.Content = info.Name;
            nameNode.KeyString = "Name";
            nodeNode.ChildNodes.Add(nameNode);

            // Any type other than cam is sent as org and gets no Cam child. For cameras, Cam holds
            // ip, port, url, status (from IsValid) and ptz (from IsPtz), with both flags as "1" or
            // "0".
            string type = "org";
            if (info.Type == AthenaII_CameraType.cam)
            {
                type = "cam";

                XmlNodeElement camNode = new XmlNodeElement();
                camNode.KeyString = "Cam";
                camNode.Propertys.Add("ip", info.IP);
                camNode.Propertys.Add("port", info.Port);
                camNode.Propertys.Add("url",info.Url);

                int valid = 0;
                if (info.IsValid)
                {
                    valid = 1;
                }
                camNode.Propertys.Add("status", valid.ToString());

                int ptz = 0;
                if (info.IsPtz)
                {
                    ptz = 1;
                }
                camNode.Propertys.Add("ptz", ptz.ToString());

                nodeNode.ChildNodes.Add(camNode);
            }
            nodeNode.Propertys.Add("type",type);
            // A new node is placed by parent id; the edit request sends the node's own id instead.
            nodeNode.Propertys.Add("parent", info.ParentID.ToString());

            dic.Add("Node", nodeNode);

            EvdeVex.Connection.BIT  bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Add, seq);
            return bit;
        }

        /// <summary>
        /// 编辑Camera节点
        /// </summary>
        public static EvdeVex.Connection.BIT GetEditCameraNodeRequest(uint seq, string tokenID, CameraInfo info)
        {
            // Same Name and Cam children as the add request, but the node is addressed by id and
            // no parent attribute is sent.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement nodeNode = new XmlNodeElement();

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.Propertys.Add("py", info.Py);
            nameNode.Content = info.Name;
            nameNode.KeyString = "Name";
            nodeNode.ChildNodes.Add(nameNode);

            string type = "org";
            if (info.Type == AthenaII_CameraType.cam)
            {
                type = "cam";

                XmlNodeElement camNode = new XmlNodeElement();
                camNode.KeyString = "Cam";
                camNode.Propertys.Add("ip", info.IP);
                camNode.Propertys.Add("port", info.Port);
                camNode.Propertys.Add("url", info.Url);

                int valid = 0;
                if (info.IsValid)
                {
                    valid = 1;
                }
                camNode.Propertys.Add("status", valid.ToString());

                int ptz = 0;
                if (info.IsPtz)
                {
                    ptz = 1;
                }
                camNode.Propertys.Add("ptz", ptz.ToString());

                nodeNode.ChildNodes.Add(camNode);
            }
            nodeNode.Propertys.Add("type", type);
            nodeNode.Propertys.Add("id", info.ID.ToString());

            dic.Add("Node", nodeNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Modify, seq);
            return bit;
        }

        /// <summary>
        /// 删除CameraNode节点
        /// </summary>
        public static EvdeVex.Connection.BIT GetDeleteCameraNodeRequest(uint seq, string tokenID, CameraInfo info)
        {
            // Deletion needs only the node id and type.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement nodeNode = new XmlNodeElement();
            nodeNode.Propertys.Add("id", info.ID.ToString());
            // type is info.Type.ToString(), the enum member's name such as cam or org, rather than
            // one of the literal strings the add and edit requests choose between.
            nodeNode.Propertys.Add("type", info.Type.ToString());

            dic.Add("Node", nodeNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Delete, seq);
            return bit;
        }

        /// <summary>
        /// 清空camera节点
        /// </summary>
        public static EvdeVex.Connection.BIT GetClearCameraNodeRequest(uint seq, string tokenID)
        {
            // Token only: no node is named, so the request applies to the whole camera list.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Clear, seq);
            return bit;
        }

        /// <summary>
        /// 批量导入摄像机列表
        /// </summary>
        public static EvdeVex.Connection.BIT GetImportCameraListRequest(uint seq, string tokenID, List<CameraInfo> cameraList)
        {
            // Builds a nested import: a fixed root Node, with the camera tree filled in by
            // InsertCameraToNode.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement parentNode = new XmlNodeElement();
            // The root is fixed as an org with parent 0; every top-level entry in cameraList
            // becomes its child.
            parentNode.Propertys.Add("type", "org");
            parentNode.Propertys.Add("parent","0");

            // parentNode is added to dic before InsertCameraToNode fills it. Being a reference,
            // the entry still holds the filled tree when BuildBIT runs.
            dic.Add("Node", parentNode);

            InsertCameraToNode(parentNode, cameraList);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Import, seq);
            return bit;
        }

        /// <summary>
        /// 插入节点信息
        /// </summary>
        public static void InsertCameraToNode(XmlNodeElement parentNode,List<CameraInfo> list)
        {
            // Appends one Node per entry, in list order, with type from the enum name. Org entries
            // get name and py and recurse into Children, so a tree of depth d recurses d levels.
            // Camera entries get name, py, ip, port, url and ptz, but no status attribute.
            foreach (CameraInfo info in list)
            {
                XmlNodeElement nodeNode = new XmlNodeElement();
                nodeNode.KeyString = "Node";
                nodeNode.Propertys.Add("type", info.Type.ToString());

                if (info.Type == AthenaII_CameraType.org)
                {
                    nodeNode.Propertys.Add("name", info.Name);
                    nodeNode.Propertys.Add("py", info.Py);

                    // Children is read through Count, so it must not be null; an org with no
                    // children becomes an empty Node.
                    if (info.Children.Count > 0)
                    {
                        InsertCameraToNode(nodeNode, info.Children);
                    }
                }
                else
                {
                    nodeNode.Propertys.Add("name", info.Name);
                    nodeNode.Propertys.Add("py", info.Py);
                    nodeNode.Propertys.Add("ip", info.IP);
                    nodeNode.Propertys.Add("port", info.Port);
                    nodeNode.Propertys.Add("url", info.Url);
                    nodeNode.Propertys.Add("ptz", info.IsPtz?"1":"0");
                }

                parentNode.ChildNodes.Add(nodeNode);
            }
        }
        /// <summary>
        ///批量导入摄像机列表2
        ///除了组织节点的关系，其他的摄像机节点并没有层次结构
        ///这里简单处理成两层；
        /// </summary>
        public static EvdeVex.Connection.BIT GetImportCameraListRequest2(uint seq, string tokenID, List<CameraInfo> cameraList)
        {
            // Flat list: each entry becomes a Cam under Cams with its parent id in pid, so the
            // hierarchy is carried by ids rather than nesting. Entries of org type are written as
            // Cam elements too, with the same attributes, including status.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement camsNode = new XmlNodeElement();
            XmlNodeElement camNode = null;
            foreach (CameraInfo info in cameraList)
            {
                camNode = new XmlNodeElement();
                camNode.KeyString = "Cam";
                camNode.Propertys.Add("pid", info.ParentID.ToString());
                camNode.Propertys.Add("name", info.Name);
                camNode.Propertys.Add("py", info.Py);
                camNode.Propertys.Add("ip", info.IP);
                camNode.Propertys.Add("port", info.Port);
                camNode.Propertys.Add("url", info.Url);
                camNode.Propertys.Add("status", info.IsValid?"1":"0");
                camNode.Propertys.Add("ptz", info.IsPtz?"1":"0");
                camsNode.ChildNodes.Add(camNode);
            }
            dic.Add("Cams", camsNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Camera_Import2, seq);
            return bit;
        }

        #endregion

       

        /// <summary>
        /// 获取Athena II板卡底图图片上传服务器请求包
        /// </summary>
        /// <param name="seq">包序列号信息</param>
        /// <param name="basemap">板卡底图信息</param>
        /// <returns>BIT包</returns>
        public static EvdeVex.Connection.BIT GetAthenaIIUploadBasemapSourceInfoRequest(uint seq, string tokenID, BasemapImage basemap)
        {
            // The body is whatever BasemapImage.ToBytes returns. It goes through the byte overload
            // of BuildBIT, so no XML and no UserID are built.
            byte[] packet = basemap.ToBytes();

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(packet, (uint)ProtocolKeyCons.Athena_II_SaveBasemapSource , seq);
            return bit;
        }


        /// <summary>
        /// Byte-content upload: content is sent as the raw body under UploadCentralInfo, the same
        /// protocol number SetUploadCentralInfoRequest2 uses for string content.
        /// </summary>
        public static EvdeVex.Connection.BIT SetUploadCentralInfoRequest(uint seq, string tokenID, byte[] content)
        {
            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(content, (uint)ProtocolKeyCons.UploadCentralInfo, seq);
            return bit;
        }

        #region 应用服务器扩展接口

        /// <summary>
        /// 查询Apollo场景列表协议
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryApolloSceneListInfoRequest(uint seq, string tokenID, int screenID)
        {
            // Only the token is sent, under Apollo_QuerySceneList.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QuerySceneList, seq);
            return bit;
        }

        /// <summary>
        /// 获取Apollo输入卡信息Query InputInfo支持批处理请求包 支持grabber vga dvi
        /// idList配置为null或者Count=0则查询全部的类型all
        /// type: all, switch, cascade
        /// </summary>
        public static EvdeVex.Connection.BIT GetApolloInputCardInfoRequest(uint seq, string tokenID, string type, List<int> idList)
        {
            // Same filter logic as GetInputCardInfoRequest: a null or empty idList sends only the
            // type attribute. This version has no ptype, and its top-level key is lower-case cmd.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();

            XmlNodeElement useridnode = new XmlNodeElement();
            useridnode.Content = tokenID;
            dic.Add("UserID", useridnode);

            XmlNodeElement cmdNode = new XmlNodeElement();
            cmdNode.Propertys.Add("type", type);
            if (idList != null && idList.Count > 0)
            {
                XmlNodeElement inportNode = new XmlNodeElement();
                inportNode.KeyString = "inports";
                foreach (int id in idList)
                {
                    XmlNodeElement portnode = new XmlNodeElement();
                    portnode.KeyString = "port";
                    portnode.Propertys.Add("id", id.ToString());
                    inportNode.ChildNodes.Add(portnode);
                }
                cmdNode.ChildNodes.Add(inportNode);
            }

            dic.Add("cmd", cmdNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QueryInputCard, seq);
            return bit;
        }

        /// <summary>
        /// Same wrapper shape as GetAthenaIIQueryScreenPixelInfoRequest, but with lower-case
        /// screens and screen element names.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIIQueryApolloScreenPixelInfoRequest(uint seq, string tokenID, int screenID)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.KeyString = "screen";
            screenNode.Propertys.Add("id", screenID.ToString());
            screensNode.ChildNodes.Add(screenNode);
            dic.Add("screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QueryScreenPixel, seq);
            return bit;
        }

        /// <summary>
        /// Builds one screen element per entry, each with a display child whose fields and "1"/"0"
        /// booleans match GetAthenaIISetScreenInfoRequest. There is no enable, smod, scol or ext;
        /// the names are lower-case; and the horizontal pixel mode key is dis_hpix. An empty list
        /// sends an empty screens node.
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetApolloOutputInfoRequest(uint seq, string tokenID, List<ApolloOutputInfo> infoList)
        {
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = null;

            foreach (ApolloOutputInfo info in infoList)
            {
                screenNode = new XmlNodeElement();
                screenNode.KeyString = "screen";
                screenNode.Propertys.Add("id", info.ID.ToString());

                XmlNodeElement displayNode = new XmlNodeElement();
                displayNode.KeyString = "display";

                XmlNodeElement dis_tpixNode = new XmlNodeElement();
                dis_tpixNode.KeyString = "dis_tpix";
                dis_tpixNode.Content = info.TPix.ToString();
                displayNode.ChildNodes.Add(dis_tpixNode);

                XmlNodeElement dis_tlineNode = new XmlNodeElement();
                dis_tlineNode.KeyString = "dis_tline";
                dis_tlineNode.Content = info.TLine.ToString();
                displayNode.ChildNodes.Add(dis_tlineNode);

                XmlNodeElement dis_hwidthNode = new XmlNodeElement();
                dis_hwidthNode.KeyString = "dis_hwidth";
                dis_hwidthNode.Content = info.HWidth.ToString();
                displayNode.ChildNodes.Add(dis_hwidthNode);

                XmlNodeElement dis_vwidthNode = new XmlNodeElement();
                dis_vwidthNode.KeyString = "dis_vwidth";
                dis_vwidthNode.Content = info.VWidth.ToString();
                displayNode.ChildNodes.Add(dis_vwidthNode);

                XmlNodeElement dis_act_hposNode = new XmlNodeElement();
                dis_act_hposNode.KeyString = "dis_act_hpos";
                dis_act_hposNode.Content = info.ACT_HPos.ToString();
                displayNode.ChildNodes.Add(dis_act_hposNode);

                XmlNodeElement dis_act_vposNode = new XmlNodeElement();
                dis_act_vposNode.KeyString = "dis_act_vpos";
                dis_act_vposNode.Content = info.ACT_VPos.ToString();
                displayNode.ChildNodes.Add(dis_act_vposNode);

                XmlNodeElement dis_act_hsizeNode = new XmlNodeElement();
                dis_act_hsizeNode.KeyString = "dis_act_hsize";
                // As in the single-screen setter, the active size comes from HorizontalPixel and
                // VerticalPixel, not from HWidth and VWidth.
                dis_act_hsizeNode.Content = info.HorizontalPixel.ToString();
                displayNode.ChildNodes.Add(dis_act_hsizeNode);

                XmlNodeElement dis_act_vsizeNode = new XmlNodeElement();
                dis_act_vsizeNode.KeyString = "dis_act_vsize";
                dis_act_vsizeNode.Content = info.VerticalPixel.ToString();
                displayNode.ChildNodes.Add(dis_act_vsizeNode);

                XmlNodeElement dis_freqNode = new XmlNodeElement();
                dis_freqNode.KeyString = "dis_freq";
                dis_freqNode.Content = info.Freq.ToString();
                displayNode.ChildNodes.Add(dis_freqNode);

                XmlNodeElement dis_hpolNode = new XmlNodeElement();
                dis_hpolNode.KeyString = "dis_hpol";
                string dis_hpolTag = "0";
                if (info.HPol)
                {
                    dis_hpolTag = "1";
                }
                dis_hpolNode.Content = dis_hpolTag;
                displayNode.ChildNodes.Add(dis_hpolNode);

                XmlNodeElement dis_vpolNode = new XmlNodeElement();
                dis_vpolNode.KeyString = "dis_vpol";
                string dis_vpolTag = "0";
                if (info.VPol)
                {
                    dis_vpolTag = "1";
                }
                dis_vpolNode.Content = dis_vpolTag;
                displayNode.ChildNodes.Add(dis_vpolNode);

                XmlNodeElement dis_hpixNode = new XmlNodeElement();
                dis_hpixNode.KeyString = "dis_hpix";
                string dis_hpixTag = "0";
                if (info.IsHPixMode)
                {
                    dis_hpixTag = "1";
                }
                dis_hpixNode.Content = dis_hpixTag;
                displayNode.ChildNodes.Add(dis_hpixNode);

                XmlNodeElement dis_iscanNode = new XmlNodeElement();
                dis_iscanNode.KeyString = "dis_iscan";
                string dis_iscanTag = "0";
                if (info.IsCan)
                {
                    dis_iscanTag = "1";
                }
                dis_iscanNode.Content = dis_iscanTag;
                displayNode.ChildNodes.Add(dis_iscanNode);

                XmlNodeElement dis_f0_bsizeNode = new XmlNodeElement();
                dis_f0_bsizeNode.KeyString = "dis_f0_bsize";
                dis_f0_bsizeNode.Content = info.F0_BSize.ToString();
                displayNode.ChildNodes.Add(dis_f0_bsizeNode);

                XmlNodeElement dis_f1_tsizeNode = new XmlNodeElement();
                dis_f1_tsizeNode.KeyString = "dis_f1_tsize";
                dis_f1_tsizeNode.Content = info.F1_TSize.ToString();
                displayNode.ChildNodes.Add(dis_f1_tsizeNode);
                screenNode.ChildNodes.Add(displayNode);

                screensNode.ChildNodes.Add(screenNode);
            }
            dic.Add("screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetOutputInfo, seq);
            return bit;
        }

        /// <summary>
        /// 修改Apollo输入通道名称
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetApolloChannelNameRequest(uint seq, string tokenID, int physicalID, string name)
        {
            // The physical id and new name both sit on a lower-case screen node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screenNode = new XmlNodeElement();
            screenNode.Propertys.Add("id", physicalID.ToString());
            screenNode.Propertys.Add("name", name);

            dic.Add("screen", screenNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetInputName, seq);
            return bit;
        }

        /// <summary>
        /// 修改Apollo物理通道无信号静态图片信息
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISetApolloStillPicRequest(uint seq, string tokenID, int physicalID)
        {
            // Only the physical port id is sent, on a lower-case port node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement portNode = new XmlNodeElement();
            portNode.Propertys.Add("id", physicalID.ToString());
            dic.Add("port", portNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetStillPic, seq);
            return bit;
        }

        /// <summary>
        /// 新增Apollo逻辑输入通道
        /// </summary>
        public static EvdeVex.Connection.BIT GetApolloAddLogicalInputRequest(uint seq, string tokenID, int physicalInputID, SignalInfo logicalInputSignal)
        {
            // Nested as port (the physical input id), then logic_port with name, x, y, w, h. x, y,
            // w, h come from the signal's HStart, VStart, HSize and VSize. No logical id is sent;
            // the edit request adds one.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement logicInputNode = new XmlNodeElement();
            logicInputNode.KeyString = "logic_port";
            logicInputNode.Propertys.Add("name", logicalInputSignal.Name);
            logicInputNode.Propertys.Add("x", logicalInputSignal.HStart.ToString());
            logicInputNode.Propertys.Add("y", logicalInputSignal.VStart.ToString());
            logicInputNode.Propertys.Add("w", logicalInputSignal.HSize.ToString());
            logicInputNode.Propertys.Add("h", logicalInputSignal.VSize.ToString());

            XmlNodeElement inputNode = new XmlNodeElement();
            inputNode.Propertys.Add("id", physicalInputID.ToString());
            inputNode.ChildNodes.Add(logicInputNode);

            dic.Add("port", inputNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_AddLogicalInput, seq);
            return bit;
        }

        /// <summary>
        /// 编辑Apollo逻辑输入通道
        /// </summary>
        public static EvdeVex.Connection.BIT GetApolloEditLogicalInputRequest(uint seq, string tokenID, int logicalInputID, int physicalInputID, SignalInfo logicalInputSignal)
        {
            // Same as the add request, with the logical id added as an id attribute on logic_port.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement logicInputNode = new XmlNodeElement();
            logicInputNode.KeyString = "logic_port";
            logicInputNode.Propertys.Add("id", logicalInputID.ToString());
            logicInputNode.Propertys.Add("name", logicalInputSignal.Name);
            logicInputNode.Propertys.Add("x", logicalInputSignal.HStart.ToString());
            logicInputNode.Propertys.Add("y", logicalInputSignal.VStart.ToString());
            logicInputNode.Propertys.Add("w", logicalInputSignal.HSize.ToString());
            logicInputNode.Propertys.Add("h", logicalInputSignal.VSize.ToString());

            XmlNodeElement inputNode = new XmlNodeElement();
            inputNode.Propertys.Add("id", physicalInputID.ToString());
            inputNode.ChildNodes.Add(logicInputNode);

            dic.Add("port", inputNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_EditLogicalInput, seq);
            return bit;
        }

        /// <summary>
        /// 查询Apollo物理输出口逻辑输入通道关联列表
        /// </summary>
        public static EvdeVex.Connection.BIT GetApolloLPMappingRequest(uint seq, string tokenID)
        {
            // Token-only query under Apollo_QueryLPMapping.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QueryLPMapping, seq);
            return bit;
        }

        /// <summary>
        /// 设置Apollo物理输出口逻辑输入通道关联列表
        /// </summary>
        public static EvdeVex.Connection.BIT SetApolloLogicalInputMappingRequest(uint seq, string tokenID, List<ApolloSignalMappingInfo> LogicalPhysicalMappingList)
        {
            // Each mapping entry becomes an Input with the logical signal's id and name, plus
            // phyPort and phyChn from PhysicalSignalID and SubPhysicalSignalID. Entries follow
            // list order, and an empty list sends an empty Inputs node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = null;
            foreach (ApolloSignalMappingInfo info in LogicalPhysicalMappingList)
            {
                screenNode = new XmlNodeElement();
                screenNode.KeyString = "Input";
                screenNode.Propertys.Add("id", info.LogicalSignalID.ToString());
                screenNode.Propertys.Add("name", info.LogicalSignalName);
                screenNode.Propertys.Add("phyPort", info.PhysicalSignalID.ToString());
                screenNode.Propertys.Add("phyChn", info.SubPhysicalSignalID.ToString());

                screensNode.ChildNodes.Add(screenNode);
            }
            dic.Add("Inputs", screensNode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetInputMapping, seq);
            return bit;
        }


        /// <summary>
        /// 删除Apollo逻辑输入通道
        /// </summary>
        public static EvdeVex.Connection.BIT GetApolloDeleteLogicalInputRequest(uint seq, string tokenID, int logicalInputID, int physicalInputID)
        {
            // Deletion names the logical channel by id inside its physical port; no name or
            // geometry is sent.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement logicInputNode = new XmlNodeElement();
            logicInputNode.KeyString = "logic_port";
            logicInputNode.Propertys.Add("id", logicalInputID.ToString());

            XmlNodeElement inputNode = new XmlNodeElement();
            inputNode.Propertys.Add("id", physicalInputID.ToString());
            inputNode.ChildNodes.Add(logicInputNode);

            dic.Add("port", inputNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_DeleteLogicalInput, seq);
            return bit;
        }

        /// <summary>
        /// 查询Apollo物理输出口关联的逻辑输入口映射关系列表请求包
        /// </summary>
        public static EvdeVex.Connection.BIT QueryOutput2LogicalInput_MapRequest(uint seq, string tokenID)
        {
            // Token-only query under Apollo_QueryOutput2LogicalInput_Map.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QueryOutput2LogicalInput_Map, seq);

            return bit;
        }

        /// <summary>
        /// 设置Apollo指定输出口映射的逻辑输入口
        /// </summary>
        public static EvdeVex.Connection.BIT GetSetLogicalInputMappingRequest(uint seq, string tokenID, Dictionary<int, int> physicalLogicalMapping)
        {
            // Each pair becomes a screen element with id set to the key and logic_input_id set to
            // the value, so {1:4} sends screen id 1 mapped to logical input 4. Keys are unique, so
            // an output appears only once; order follows dictionary enumeration.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement screensNode = new XmlNodeElement();
            XmlNodeElement screenNode = null;
            foreach (KeyValuePair<int,int> pair in physicalLogicalMapping)
            {
                screenNode = new XmlNodeElement();
                screenNode.KeyString = "screen";
                screenNode.Propertys.Add("id", pair.Key.ToString());
                screenNode.Propertys.Add("logic_input_id", pair.Value.ToString());

                screensNode.ChildNodes.Add(screenNode);
            }
            dic.Add("screens", screensNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetLogicalInputMapping, seq);
            return bit;
        }

        /// <summary>
        /// 生成Apollo保存场景请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetSaveApolloSceneInfoRequest(uint seq, string tokenID, SceneInfo scene, bool isOverride)
        {
            // The scene node always carries a name child and, when ImageData is non-null, an img
            // child.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            // isOverride alone decides whether scene.ID is sent. Unlike the save request for
            // Athena scenes, the ID's value, even -1, does not matter here.
            if (isOverride)
            {
                sceneNode.Propertys.Add("id", scene.ID.ToString());
            }

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.KeyString = "name";
            nameNode.Content = scene.Name;
            sceneNode.ChildNodes.Add(nameNode);

            //场景图片
            if (scene.ImageData != null)
            {
                // Lower-case img, with text from EncryptedHelper.GetBase64 on the image data.
                XmlNodeElement imgNode = new XmlNodeElement();
                imgNode.KeyString = "img";
                imgNode.Content = EncryptedHelper.GetBase64(scene.ImageData);
                sceneNode.ChildNodes.Add(imgNode);
            }

            dic.Add("scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SaveScene, seq);
            return bit;
        }

        /// <summary>
        /// 生成Apollo应用场景请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetApplyApolloSceneInfoRequest(uint seq, string tokenID, SceneInfo scene)
        {
            // Only the scene id is sent on a lower-case scene node.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement nameNode = new XmlNodeElement();
            nameNode.Propertys.Add("id", scene.ID.ToString());
            dic.Add("scene", nameNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_ApplyScene, seq);
            return bit;
        }

        /// <summary>
        /// 生成Apollo编辑场景请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetEditApolloSceneInfoRequest(uint seq, string tokenID, SceneInfo scene, EditDeviceType type, object param)
        {
            // Rename sends a method child with text mod plus a name child; delete sends method
            // del. For a rename, param must be a string or null, since the cast throws otherwise.
            // Any other type sends the scene id alone.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            sceneNode.Propertys.Add("id", scene.ID.ToString());

            switch (type)
            {
                case EditDeviceType.Rename:
                    {
                        XmlNodeElement methodNode = new XmlNodeElement();
                        methodNode.KeyString = "method";
                        methodNode.Content = "mod";
                        sceneNode.ChildNodes.Add(methodNode);

                        XmlNodeElement nameNode = new XmlNodeElement();
                        nameNode.KeyString = "name";
                        nameNode.Content = (string)param;

                        sceneNode.ChildNodes.Add(nameNode);
                        break;
                    }
                case EditDeviceType.Delete:
                    {
                        XmlNodeElement methodNode = new XmlNodeElement();
                        methodNode.KeyString = "method";
                        methodNode.Content = "del";
                        sceneNode.ChildNodes.Add(methodNode);
                        break;
                    }
                default:
                    break;
            }

            dic.Add("scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_EditScene, seq);
            return bit;
        }

        /// <summary>
        /// 生成Apollo场景详细信息请求包
        /// </summary>
        public static EvdeVex.Connection.BIT GetQueryApolloSceneDetailInfoRequest(uint seq, string tokenID, SceneInfo scene)
        {
            // The scene id on a lower-case scene node is the whole query.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement sceneNode = new XmlNodeElement();
            sceneNode.Propertys.Add("id", scene.ID.ToString());
            dic.Add("scene", sceneNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_QuerySceneInfo, seq);
            return bit;
        }

        /// <summary>
        /// 编辑Apollo系统信号列表
        /// </summary>
        public static EvdeVex.Connection.BIT SetApolloAthenaIISignalListRequest(uint seq, string tokenID, List<SignalInfo> signalInfoList)
        {
            // Only id, name and group are written for each port; the sub-channel data in
            // SignalInfo.Subs is not included, unlike SetAthenaIISignalListRequest.
            Dictionary<string, XmlNodeElement> dic = new Dictionary<string, XmlNodeElement>();
            XmlNodeElement idnode = new XmlNodeElement();
            idnode.Content = tokenID;
            dic.Add("UserID", idnode);

            XmlNodeElement inportsNode = new XmlNodeElement();
            XmlNodeElement inportNode = null;

            foreach (SignalInfo info in signalInfoList)
            {
                inportNode = new XmlNodeElement();
                inportNode.KeyString = "port";
                inportNode.Propertys.Add("id", info.ID.ToString());
                inportNode.Propertys.Add("name", info.Name);
                inportNode.Propertys.Add("group",info.GroupName);
                inportsNode.ChildNodes.Add(inportNode);
            }
            dic.Add("ports", inportsNode);

            EvdeVex.Connection.BIT bit = BITBuildRequest.BuildBIT(dic, (uint)ProtocolKeyCons.Apollo_SetSignalList, seq);
            return bit;
        }

        /// <summary>
        /// 信号列表恢复出厂设置请求
        /// </summary>
        public static EvdeVex.Connection.BIT SetApolloSignalListResetRequest(uint seq, string tokenID)
        {
            // The reset takes no list; the token alone goes with Apollo_ResetSignalList.
            BIT bit = BITBuildRequest.BuildBIT(
                new Dictionary<string, string>() { { "UserID", tokenID } },
                (uint)ProtocolKeyCons.Apollo_ResetSignalList, seq);

            return bit;
        }

        /// <summary>
        /// 获取Apollo大屏会议信号列表
        /// </summary>
        public static EvdeVex.Connection.BIT GetAthenaIISignalPreviewListInfoRequest(uint seq, string tokenID)
        {
            // Token-only query under SignalPreview_QueryList.
            BIT bit = BITBuildRequest.BuildBIT(
                new Dictionary<string, string>() { { "UserID", tokenID } },
                (uint)ProtocolKeyCons.SignalPreview_QueryList, seq);

            return bit;
        }

        #endregion
        #region 公共方法

        /// <summary>
        /// 构建BIT包
        /// </summary>
        public static EvdeVex.Connection.BIT BuildBIT(Dictionary<string, string> dic, uint protocalKey, uint seq)
        {
            // Shared final step for string bodies: fills the fixed header fields and passes dic to
            // GetRequestXML with "Message" as the root name to produce Content.
            EvdeVex.Connection.BIT bit = new EvdeVex.Connection.BIT();
            bit.ProtocolNumber = (uint)protocalKey;
            bit.Sequence = seq;
            bit.StateCode = 200;
            bit.Reserved = 0;
            bit.Content = BuildXMLConnString.GetRequestXML("Message", dic);
            // Length must be the UTF-8 byte count of Content, not its character count. A
            // 40-character ASCII body gives 40, but each Chinese character adds 3 bytes, so a
            // one-character body of that kind gives Length 3. The int count always fits in uint.
            bit.Length = (uint)(Encoding.UTF8.GetBytes(bit.Content).Length);

            return bit;
        }


        /// <summary>
        /// Overload for structured bodies, with the same header and Length rule. GetRequestXML
        /// receives XmlNodeElement trees, so nested children, attributes and text can all be sent.
        /// </summary>
        public static EvdeVex.Connection.BIT BuildBIT(Dictionary<string, XmlNodeElement> dic,uint protocalKey,uint seq)
        {
            EvdeVex.Connection.BIT bit = new EvdeVex.Connection.BIT();
            bit.ProtocolNumber = (uint)protocalKey;
            bit.Sequence = seq;
            bit.StateCode = 200;
            bit.Reserved = 0;
            bit.Content = BuildXMLConnString.GetRequestXML("Message", dic);
            bit.Length = (uint)(Encoding.UTF8.GetBytes(bit.Content).Length);

            return bit;
        }

        /// <summary>
        /// 构造字节内容请求包
        /// </summary>
        public static EvdeVex.Connection.BIT BuildBIT(byte[] byteContent, uint protocalKey, uint seq)
        {
            // Raw-body overload: ContentType is set to ByteType and the bytes go into BitContent
            // rather than Content. No XML is built, so the caller's bytes are the whole body.
            EvdeVex.Connection.BIT bit = new EvdeVex.Connection.BIT();
            bit.ProtocolNumber = (uint)protocalKey;
            bit.Sequence = seq;
            bit.StateCode = 200;
            bit.Reserved = 0;
            bit.ContentType = BitContentType.ByteType;
            bit.BitContent = byteContent;
            // Length is the array's byte count, so a 1024-byte array gives 1024 and an empty one
            // gives 0. A null array throws NullReferenceException here.
            bit.Length = (uint)(bit.BitContent.Length);

            return bit;
        }

        #endregion
    }
}
