/*
 * View model behind the sub-signal dialog, holding the channel, sub-channel and region values the
 * view binds to. Init prepares either an edit of an existing sub-channel or a new one under a
 * parent channel, reading region values from AthenaIIData.SignalInfoList. SaveSubChannelInfo
 * writes the values back in two places: the SignalListItem tree and the shared SignalInfo entry.
 * It then sends only that entry to AthenaIIService.SetSignalListInfo. Init must run first, because
 * saving dereferences SignalItem and relies on the ChannelID and SubChannelID that Init chose.
 */
using System;
using System.Collections.Generic;
using EvdeVex.Common.MVVM;
using Valtano.Frameworks.ScreenManager.Models;
using EvdeVex.Common.Models;
using System.Windows;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;

namespace Valtano.Frameworks.ScreenManager.Views.Dialogs
{
    public class ScreenPage_AddSubSignalDialogViewModel : BindableBase
    {
        /// <summary>
        /// Read from application resources at construction; Init overwrites it with the caller's
        /// title.
        /// </summary>
        private string titleTxt = Application.Current.FindResource("ScreenManager_ScreenPage_AddSubChannel").ToString();

        private SignalListItem signalItem;

        /// <summary>
        /// -1 means no channel has been loaded. When editing, it stays -1 if the item's PortID is
        /// not in SignalInfoList, and the later save then skips the data-store update.
        /// </summary>
        private int channelID = -1;
        private int showChannelID = -1;
        private string channelName = string.Empty;
        private int subChannelID = -1;
        private string subChannelName = string.Empty;

        /// <summary>
        /// Region defaults of 0 start and 100 size stay in place whenever Init finds no matching
        /// SignalInfo or SubSignalInfo.
        /// </summary>
        private double hstart = 0;

        private double hsize = 100;

        private double vstart = 0;

        private double vsize = 100;

        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        public SignalListItem SignalItem
        {
            get { return signalItem; }
            set { signalItem = value; OnPropertyChanged("SignalItem"); }
        }

        public int ChannelID
        {
            get { return channelID; }
            set
            {
                channelID = value;
                OnPropertyChanged("ChannelID");

                // Keeps the displayed number one above the stored ID, so ChannelID 0 shows as 1;
                // the assignment raises its own change notification.
                ShowChannelID = channelID + 1;
            }
        }

        public int ShowChannelID
        {
            get { return showChannelID; }
            set
            {
                showChannelID = value;
                OnPropertyChanged("ShowChannelID");
            }
        }

        public string ChannelName
        {
            get { return channelName; }
            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }

        public int SubChannelID
        {
            get { return subChannelID; }
            set
            {
                subChannelID = value;
                OnPropertyChanged("SubChannelID");
            }
        }

        public string SubChannelName
        {
            get { return subChannelName; }
            set
            {
                subChannelName = value;
                OnPropertyChanged("SubChannelName");
            }
        }

        public double HStart
        {
            get { return hstart; }
            set
            {
                hstart = value;
                OnPropertyChanged("HStart");
            }
        }

        public double HSize
        {
            get { return hsize; }
            set
            {
                hsize = value;
                OnPropertyChanged("HSize");
            }
        }

        public double VStart
        {
            get { return vstart; }
            set
            {
                vstart = value;
                OnPropertyChanged("VStart");
            }
        }

        public double VSize
        {
            get { return vsize; }
            set
            {
                vsize = value;
                OnPropertyChanged("VSize");
            }
        }

        /// <summary>
        /// Any exception thrown while loading is caught and ignored, leaving the values assigned up
        /// to that point. For a sub-channel item the parent is looked up by the item's PortID. For
        /// a channel item, the item itself is the parent of the new sub-channel.
        /// </summary>
        public void Init(SignalListItem item,string titleName)
        {
            try
            {
                this.SignalItem = item;
                TitleTxt = titleName;
                if (item.IsSubChannel)
                {
                    SubChannelID = item.ID;
                    SubChannelName = item.Name;
                    // The parent's entry supplies the channel ID and name. The region comes from
                    // the first SubSignalInfo whose ID equals the item's ID.
                    if (AthenaIIData.SignalInfoList.ContainsKey(item.PortID))
                    {
                        SignalInfo sinfo = AthenaIIData.SignalInfoList[item.PortID];
                        ChannelID = sinfo.ID;
                        ChannelName = sinfo.Name;
                        foreach (SubSignalInfo subInfo in sinfo.Subs)
                        {
                            if (subInfo.ID == SubChannelID)
                            {
                                HStart = subInfo.HStart;
                                HSize = subInfo.HSize;
                                VStart = subInfo.VStart;
                                VSize = subInfo.VSize;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    ChannelID = item.ID;
                    ChannelName = item.Name;
                    // A new sub-channel starts with a generic name from resources, which the user
                    // can change.
                    SubChannelName = Application.Current.FindResource("ScreenManager_ScreenPage_SubChannel").ToString();
                    // Picks the lowest ID in 1..Count that no child uses, falling back to Count+1.
                    // Children {1,3}: 1 is taken, 2 is free, so the ID is 2. Children {1,2}: no
                    // gap, so the ID is 3. No children: the loop does not run, so the ID is 1.
                    SubChannelID = item.Children.Count + 1;
                    for (int i = 1; i <= item.Children.Count; i++)
                    {
                        bool isExist = false;
                        foreach (SignalListItem si in item.Children)
                        {
                            if (si.ID == i)
                            {
                                isExist = true;
                                break;
                            }
                        }

                        if (!isExist)
                        {
                            SubChannelID = i;
                            break;
                        }
                    }

                    // The new sub-channel's region starts from the parent channel's own HStart,
                    // HSize, VStart and VSize.
                    if (AthenaIIData.SignalInfoList.ContainsKey(item.ID))
                    {
                        SignalInfo sinfo = AthenaIIData.SignalInfoList[item.ID];
                        HStart = sinfo.HStart;
                        HSize = sinfo.HSize;
                        VStart = sinfo.VStart;
                        VSize = sinfo.VSize;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Edit branch: renames the list item and updates the matching SubSignalInfo under the
        /// parent found by ChannelID. Add branch: appends a new child item and a new SubSignalInfo.
        /// Either way, the service is called only when ChannelID is present in SignalInfoList.
        /// </summary>
        public void SaveSubChannelInfo()
        {
            try
            {
                if (SignalItem.IsSubChannel)
                {
                    // The list item is renamed even if the data-store lookup below fails.
                    SignalItem.Name = SubChannelName;
                    if (AthenaIIData.SignalInfoList.ContainsKey(ChannelID))
                    {
                        SignalInfo sinfo = AthenaIIData.SignalInfoList[ChannelID];

                        foreach (SubSignalInfo subInfo in sinfo.Subs)
                        {
                            if (subInfo.ID == SignalItem.ID)
                            {
                                subInfo.Name = SubChannelName;
                                subInfo.HStart = HStart;
                                subInfo.HSize = HSize;
                                subInfo.VStart = VStart;
                                subInfo.VSize = VSize;
                                break;
                            }
                        }

                        // Only the one changed channel entry is sent, wrapped in a single-element
                        // list.
                        AthenaIIService.SetSignalListInfo(new List<SignalInfo>() { sinfo });
                    }
                }
                else
                {
                    SignalListItem buff = new SignalListItem();
                    buff.ID = SubChannelID;
                    buff.Name = SubChannelName;
                    buff.GroupName = SignalItem.GroupName;
                    // The child records its parent channel in PortID; Init's sub-channel branch
                    // uses that same PortID to find the parent when the child is edited later.
                    buff.PortID = ChannelID;
                    buff.ParentID = -1;
                    buff.Type = SignalItem.Type;
                    buff.IsSubChannel = true;
                    // The child joins the tree before the data-store check, so it appears in the
                    // list even when ChannelID has no SignalInfo entry.
                    SignalItem.Children.Add(buff);

                    if (AthenaIIData.SignalInfoList.ContainsKey(ChannelID))
                    {
                        SignalInfo sinfo = AthenaIIData.SignalInfoList[ChannelID];

                        SubSignalInfo subInfo = new SubSignalInfo();
                        subInfo.ID = SubChannelID;
                        subInfo.Name = SubChannelName;
                        subInfo.HStart = HStart;
                        subInfo.HSize = HSize;
                        subInfo.VStart = VStart;
                        subInfo.VSize = VSize;
                        sinfo.Subs.Add(subInfo);

                        AthenaIIService.SetSignalListInfo(new List<SignalInfo>() { sinfo });
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown so the dialog's OK handler can log the failure and keep the dialog
                // open.
                throw;
            }
        }

        /// <summary>
        /// Returns the message for the first failing check, in this order: empty ChannelName,
        /// HStart &lt; 0, HSize &lt;= 0, VStart &lt; 0, VSize &lt;= 0. Returns an empty string when
        /// all checks pass. Example: HStart 0 and HSize 0 pass the first two checks and return the
        /// horizontal-size message.
        /// </summary>
        public string ValueIsValid()
        {
            string result = string.Empty;
            if (string.IsNullOrEmpty(ChannelName))
            {
                result = Application.Current.FindResource("ScreenManager_NameEmpty").ToString();
            }
            else if (HStart < 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_HorStartEmpty").ToString();
            }
            else if (HSize <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_HorSizeEmpty").ToString();
            }
            else if (VStart < 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_VerStartEmpty").ToString();
            }
            else if (VSize <= 0)
            {
                result = Application.Current.FindResource("ScreenManager_Dialog_VerSizeEmpty").ToString();
            }

            return result;
        }
    }
}
