/*
 * Reads the resolution table stored as XML and converts two external formats into program objects.
 * GetScreenPixelInfo loads the XML at ConfigFileSystem.FilePath into normal, high and interlaced
 * resolution lists, after ValidateOrCreateFile has made sure the folder and file exist.
 * ExchangedDocumentConfigFile turns a sectioned key=value text file into that XML layout, grouping
 * sections by resolution. ImportInfraredSmartFile decodes a binary file of key records into a
 * CentralInfraredFile. Paths come from ConfigFileSystem's static fields, so whichever paths were
 * set last are the ones used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using System.Xml.Linq;
using EvdeVex.Common.LoggerManager;
using System.IO;
using System.Collections;

namespace EvdeVex.Connection.ConfigFile
{
	public class ConfigFileClient
	{
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each mode section becomes a list of ScreenPixelInfo, one per Pixel element, with one
        /// ScreenPixelItemInfo per item child. The explicit casts throw when an attribute or
        /// element is missing, and load or cast failures are not caught here, so they reach the
        /// caller.
        /// </summary>
        public static LocalResolutionInfo GetScreenPixelInfo(int screenID)
		{
            LocalResolutionInfo localResolutionInfo = new LocalResolutionInfo();
			// ValidateOrCreateFile returns true only when the file already existed, so a call that
			// has to create it returns an empty result, and the new file is read only on later
			// calls.
			if (ValidateOrCreateFile())
			{
				XDocument document = XDocument.Load(ConfigFileSystem.FilePath);
				XElement root = document.Root;
				XElement nomalPixMode = root.Element("NormalPixMode");
				if (nomalPixMode != null)
				{
					IEnumerable<XElement> pixels = from pixelDatas in nomalPixMode.Elements("Pixel")
                                                 select pixelDatas;
					foreach (XElement pixel in pixels)
					{
						ScreenPixelInfo screenPixelInfo = new ScreenPixelInfo();
						// Name joins the two sizes; for example, hPix 1920 and vPix 1080 give
						// "1920x1080".
						screenPixelInfo.HorizontalPixel = (int)pixel.Attribute("hPix");
						screenPixelInfo.VerticalPixel = (int)pixel.Attribute("vPix");
						screenPixelInfo.Name = string.Format("{0}x{1}", screenPixelInfo.HorizontalPixel, screenPixelInfo.VerticalPixel);
                        screenPixelInfo.IsCan = false;
						screenPixelInfo.IsHPixMode = false;
						
						IEnumerable<XElement> pixelItems = from pixelItemDatas in pixel.Elements("item")
                                                           select pixelItemDatas;
						foreach (XElement pixelItem in pixelItems)
						{
							ScreenPixelItemInfo item = new ScreenPixelItemInfo();
							item.Freq = (int)pixelItem.Attribute("dis_freq");
							item.TPix = (int)pixelItem.Element("dis_tpix");
							item.TLine = (int)pixelItem.Element("dis_tline");
							item.HWidth = (int)pixelItem.Element("dis_hwidth");
							item.VWidth = (int)pixelItem.Element("dis_vwidth");
							item.ACT_HPos = (int)pixelItem.Element("dis_act_hpos");
							item.ACT_VPos = (int)pixelItem.Element("dis_act_vpos");
							// The bool cast follows XML boolean rules, so "true", "false", "1" and
							// "0" are accepted.
							item.HPol = (bool)pixelItem.Element("dis_hpol");
							item.VPol = (bool)pixelItem.Element("dis_vpol");
							screenPixelInfo.PixelItemList.Add(item);
                        }
                        localResolutionInfo.NomalPixelInfoList.Add(screenPixelInfo);
					}
				}

                XElement highPixMode = root.Element("HighPixMode");
				if (highPixMode != null)
				{
					IEnumerable<XElement> pixels = from pixelDatas in highPixMode.Elements("Pixel")
                                                 select pixelDatas;
					foreach (XElement pixel in pixels)
					{
						ScreenPixelInfo screenPixelInfo = new ScreenPixelInfo();
						screenPixelInfo.HorizontalPixel = (int)pixel.Attribute("hPix");
						screenPixelInfo.VerticalPixel = (int)pixel.Attribute("vPix");
						screenPixelInfo.Name = string.Format("{0}x{1}", screenPixelInfo.HorizontalPixel, screenPixelInfo.VerticalPixel);
                        screenPixelInfo.IsCan = false;
						// High-mode entries get IsHPixMode true; the normal entries above get
						// false.
						screenPixelInfo.IsHPixMode = true;
						IEnumerable<XElement> pixelItems = from pixelItemDatas in pixel.Elements("item")
                                                           select pixelItemDatas;
						foreach (XElement pixelItem in pixelItems)
						{
							ScreenPixelItemInfo item = new ScreenPixelItemInfo();
							item.Freq = (int)pixelItem.Attribute("dis_freq");
							item.TPix = (int)pixelItem.Element("dis_tpix");
							item.TLine = (int)pixelItem.Element("dis_tline");
							item.HWidth = (int)pixelItem.Element("dis_hwidth");
							item.VWidth = (int)pixelItem.Element("dis_vwidth");
							item.ACT_HPos = (int)pixelItem.Element("dis_act_hpos");
							item.ACT_VPos = (int)pixelItem.Element("dis_act_vpos");
							item.HPol = (bool)pixelItem.Element("dis_hpol");
							item.VPol = (bool)pixelItem.Element("dis_vpol");
							screenPixelInfo.PixelItemList.Add(item);
						}
                        localResolutionInfo.HighPixelInfoList.Add(screenPixelInfo);
					}
				}

                XElement interlacedPixMode = root.Element("InterlacedPixMode");
                if (interlacedPixMode != null)
                {
                    IEnumerable<XElement> pixels = from pixelDatas in interlacedPixMode.Elements("Pixel")
                                                   select pixelDatas;
                    foreach (XElement pixel in pixels)
                    {
                        ScreenPixelInfo screenPixelInfo = new ScreenPixelInfo();
                        screenPixelInfo.HorizontalPixel = (int)pixel.Attribute("hPix");
                        screenPixelInfo.VerticalPixel = (int)pixel.Attribute("vPix");
                        screenPixelInfo.Name = string.Format("{0}x{1}", screenPixelInfo.HorizontalPixel, screenPixelInfo.VerticalPixel);
                        screenPixelInfo.IsCan = false;
                        screenPixelInfo.IsHPixMode = true;
                        IEnumerable<XElement> pixelItems = from pixelItemDatas in pixel.Elements("item")
                                                           select pixelItemDatas;
                        // The refresh rates of every item of one interlaced resolution are
                        // collected and stored under its Name in InterlacedRateMapping.
                        List<int> modeRates = new List<int>();
                        foreach (XElement pixelItem in pixelItems)
                        {
                            ScreenPixelItemInfo item = new ScreenPixelItemInfo();
                            item.Freq = (int)pixelItem.Attribute("dis_freq");
                            item.TPix = (int)pixelItem.Element("dis_tpix");
                            item.TLine = (int)pixelItem.Element("dis_tline");
                            item.HWidth = (int)pixelItem.Element("dis_hwidth");
                            item.VWidth = (int)pixelItem.Element("dis_vwidth");
                            item.ACT_HPos = (int)pixelItem.Element("dis_act_hpos");
                            item.ACT_VPos = (int)pixelItem.Element("dis_act_vpos");
                            item.HPol = (bool)pixelItem.Element("dis_hpol");
                            item.VPol = (bool)pixelItem.Element("dis_vpol");
                            // Interlaced items carry two extra values, dis_f0_bsize and
                            // dis_f1_tsize, which the other modes do not read.
                            item.F0_BSize = (int)pixelItem.Element("dis_f0_bsize");
                            item.F1_TSize = (int)pixelItem.Element("dis_f1_tsize");
                            screenPixelInfo.PixelItemList.Add(item);
                            modeRates.Add(item.Freq);
                        }
                        localResolutionInfo.InterlacedPixelInfoList.Add(screenPixelInfo);

                        localResolutionInfo.InterlacedRateMapping.Add(screenPixelInfo.Name, modeRates);
                    }
                }
			}
            return localResolutionInfo;
		}

		public static bool SaveScreenPixelInfo(ScreenPixelInfo pixelInfo)
		{
			bool result = false;
	   		ValidateOrCreateFile();
			return result;
		}

        /// <summary>
        /// Runs in two stages: the source text is parsed into ScreenPixelInfo objects, and then
        /// those are written as XML to resolution.xml in destinationFolder. A parse failure is
        /// logged and makes the result false, but the second stage still writes whatever sections
        /// were parsed before it.
        /// </summary>
        public static bool ExchangedDocumentConfigFile(string sourcePath, string destinationFolder)
        {
            bool result = false;
            FileStream fileStream = null;
            StreamReader streamReader = null;
            string breakLine = "\r\n";
            List<ScreenPixelInfo> pixelInfos = new List<ScreenPixelInfo>();
            try
            {
                fileStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fileStream);
                string pixelAllStr = streamReader.ReadToEnd();
                // The file's heading is removed first, so only per-screen sections remain to be
                // split on '['.
                pixelAllStr = pixelAllStr.Replace("[PIXELREATE_SETTING]", "");
                while (!string.IsNullOrEmpty(pixelAllStr))
                {
                    // Each pass cuts one section, from a '[' up to the next '[' or the end of the
                    // text; text before the first '[' is never used. The loop ends when no '[' is
                    // left, or when the remainder is empty after the last section.
                    int lIndex = pixelAllStr.IndexOf('[');
                    if (lIndex < 0)
                    {
                        break;
                    }
                    int rIndex = pixelAllStr.IndexOf('[', lIndex + 1);
                    if (rIndex < 0)
                    {
                        rIndex = pixelAllStr.Length;
                    }
                    if (rIndex > lIndex)
                    {
                        string pixelItemStr = pixelAllStr.Substring(lIndex, rIndex - lIndex);
                        // The screen ID is the single character after '[', so "[2...]" gives 2;
                        // int.Parse throws on a non-digit, which ends the parse stage.
                        string ID = pixelItemStr.Substring(1, 1);
                        int modeIndex = pixelItemStr.IndexOf("]");
                        pixelItemStr = pixelItemStr.Substring(modeIndex + 1);
                        // The key is everything before '=' and the value everything up to the next
                        // carriage return. Each key match starts right after the previous value,
                        // so it carries that line break, which is stripped below. Example:
                        // "\r\nDE_LENGTH=1920" gives key "DE_LENGTH" and value "1920".
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("([^=]+)=([^\r]+)");
                        System.Text.RegularExpressions.MatchCollection mc = r.Matches(pixelItemStr);
                        ScreenPixelInfo info = new ScreenPixelInfo();
                        info.ScreenID = int.Parse(ID);
                        // Each section holds exactly one timing item: the size keys set the
                        // resolution and the rest fill the item. Unknown keys are ignored.
                        ScreenPixelItemInfo item = new ScreenPixelItemInfo();
                        info.PixelItemList.Add(item);
                        foreach (System.Text.RegularExpressions.Match m in mc)
                        {
                            string key = m.Groups[1].Value.Replace(breakLine, "");
                            string val = m.Groups[2].Value;
                            switch (key.Trim())
                            {
                                case ConfigParameterKeys.dis_act_hsize: info.HorizontalPixel = int.Parse(val); break;
                                case ConfigParameterKeys.dis_act_vsize: info.VerticalPixel = int.Parse(val); break;
                                case ConfigParameterKeys.dis_freq: item.Freq = int.Parse(val); break;
                                case ConfigParameterKeys.dis_tpix: item.TPix = int.Parse(val); break;
                                case ConfigParameterKeys.dis_tline: item.TLine = int.Parse(val); break;
                                case ConfigParameterKeys.dis_hwidth: item.HWidth = int.Parse(val); break;
                                case ConfigParameterKeys.dis_vwidth: item.VWidth = int.Parse(val); break;
                                case ConfigParameterKeys.dis_act_hpos: item.ACT_HPos = int.Parse(val); break;
                                case ConfigParameterKeys.dis_act_vpos: item.ACT_VPos = int.Parse(val); break;
                                // XmlConvert accepts only the XML boolean forms, so a value such
                                // as "True" throws and ends the parse stage.
                                case ConfigParameterKeys.dis_hpol: item.HPol = System.Xml.XmlConvert.ToBoolean(val); break;
                                case ConfigParameterKeys.dis_vpol: item.VPol = System.Xml.XmlConvert.ToBoolean(val); break;
                            }
                        }
                        pixelInfos.Add(info);
                    }
                    pixelAllStr = pixelAllStr.Substring(rIndex);
                }
                result = true;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                result = false;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            // Writing starts only after the finally block has closed the input streams. All
            // sections go under NormalPixMode, and the screen ID is not written.
            try
            {
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }
                XDocument doc = new XDocument(
                        new XDeclaration("1.0", "UTF-8", "yes"),
                        new XElement("PixelSettings")
                    );
                XElement root = doc.Root;
                XElement normalPixMode = new XElement("NormalPixMode");
                root.Add(normalPixMode);
                foreach (ScreenPixelInfo info in pixelInfos)
                {
                    // Sections of one resolution become the refresh-rate items of one Pixel.
                    XElement pixel = normalPixMode.Elements("Pixel").FirstOrDefault(p => (double)p.Attribute("hPix") == info.HorizontalPixel && (double)p.Attribute("vPix") == info.VerticalPixel);
                    // The lookup compares attribute values as numbers against the parsed sizes,
                    // and a new Pixel is created only when none matches. So sections for 1920x1080
                    // at 60 and at 50 yield one Pixel with two items.
                    if (pixel == null)
                    {
                        pixel = new XElement("Pixel", new XAttribute("hPix", info.HorizontalPixel), new XAttribute("vPix", info.VerticalPixel));
                        normalPixMode.Add(pixel);
                    }
                    foreach (ScreenPixelItemInfo item in info.PixelItemList)
                    {
                        pixel.Add(new XElement("item", new XAttribute("dis_freq", item.Freq),
                            new XElement("dis_tpix", item.TPix), new XElement("dis_tline", item.TLine),
                            new XElement("dis_hwidth", item.HWidth), new XElement("dis_vwidth", item.VWidth),
                            new XElement("dis_act_hpos", item.ACT_HPos), new XElement("dis_act_vpos", item.ACT_VPos),
                            new XElement("dis_hpol", item.HPol), new XElement("dis_vpol", item.VPol)));
                    }
                }
                // The output name is fixed, so Save overwrites any resolution.xml already in the
                // folder.
                string destinationFile = string.Format("{0}\\resolution.xml", destinationFolder);
                doc.Save(destinationFile);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the decoded file, or null when the first four bytes do not match the expected
        /// signature or any read or decode step throws. The 64-byte header holds the key count, the
        /// offsets of the key table and of the data area, and three 16-byte zero-padded UTF-8
        /// texts. Integers are read with BitConverter in the machine's byte order.
        /// </summary>
        public static CentralInfraredFile ImportInfraredSmartFile(string sourcePath, int fileID)
        {
            bool result = false;
            FileStream fileStream = null;
            byte[] ingGamBytes = new byte[64];
            CentralInfraredFile curFile = new CentralInfraredFile();
            try
            {
                fileStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read);
                fileStream.Read(ingGamBytes, 0, 64);
                // On a signature mismatch, result stays false and null is returned without
                // anything being logged.
                if (ingGamBytes[0] == 0x44 && ingGamBytes[1] == 0x33 && ingGamBytes[2] == 0x22 && ingGamBytes[3] == 0x11)
                {
                    //解析文件
                    curFile.ID = fileID;
                    // Name is the file name between the last backslash and the last dot, so
                    // "C:\ir\remote.bin" gives "remote". A path without a dot yields a negative
                    // length, and the exception makes the method return null.
                    curFile.Name = sourcePath.Substring(sourcePath.LastIndexOf("\\") + 1, sourcePath.LastIndexOf(".") - sourcePath.LastIndexOf("\\") - 1);
                    byte[] fileHeaderBytes = new byte[4];
                    Array.Copy(ingGamBytes, 4, fileHeaderBytes, 0, 4);
                    curFile.KeyCount = BitConverter.ToInt32(fileHeaderBytes, 0);
                    int keyPosition = 0;
                    Array.Copy(ingGamBytes, 8, fileHeaderBytes, 0, 4);
                    keyPosition = BitConverter.ToInt32(fileHeaderBytes, 0);
                    int dataPosition = 0;
                    Array.Copy(ingGamBytes, 12, fileHeaderBytes, 0, 4);
                    dataPosition = BitConverter.ToInt32(fileHeaderBytes, 0);
                    fileHeaderBytes = new byte[16];
                    Array.Copy(ingGamBytes, 16, fileHeaderBytes, 0, 16);
                    // Zero bytes are removed, so fixed-width fields shorter than 16 bytes become
                    // plain strings.
                    curFile.ProductionName = Encoding.UTF8.GetString(fileHeaderBytes).Replace("\0","");
                    Array.Copy(ingGamBytes, 32, fileHeaderBytes, 0, 16);
                    curFile.TeleControllerType = Encoding.UTF8.GetString(fileHeaderBytes).Replace("\0", "");
                    Array.Copy(ingGamBytes, 48, fileHeaderBytes, 0, 16);
                    curFile.DeviceType = Encoding.UTF8.GetString(fileHeaderBytes).Replace("\0", "");
                    // Each key record is 32 bytes read at keyPosition, which advances by 48 per
                    // key. Bytes 4-7 hold the frequency as text, 8-11 the data offset relative to
                    // dataPosition, 12-15 the data length and 16-31 the key name.
                    for (int i = 0; i < curFile.KeyCount; i++)                    
                    {
                        InfraredFileKeyItem keyItem = new InfraredFileKeyItem();
                        keyItem.FileID = curFile.ID;
                        keyItem.FileName = curFile.Name;
                        byte[] keyIngGamBytes = new byte[32];
                        fileStream.Seek(keyPosition, SeekOrigin.Begin);
                        fileStream.Read(keyIngGamBytes, 0, 32);
                        // Keys are numbered from 1 in table order.
                        keyItem.ID = i + 1;
                        fileHeaderBytes = new byte[4];

                        Array.Copy(keyIngGamBytes, 4, fileHeaderBytes, 0, 4);
                        keyItem.Freq = Encoding.UTF8.GetString(fileHeaderBytes).Replace("\0", "");
                        Array.Copy(keyIngGamBytes, 8, fileHeaderBytes, 0, 4);
                        int globalDataPosition = BitConverter.ToInt32(fileHeaderBytes, 0) + dataPosition;
                        Array.Copy(keyIngGamBytes, 12, fileHeaderBytes, 0, 4);
                        int globalDataBufferLen = BitConverter.ToInt32(fileHeaderBytes, 0);
                        fileHeaderBytes = new byte[16];
                        Array.Copy(keyIngGamBytes, 16, fileHeaderBytes, 0, 16);
                        keyItem.Name = Encoding.UTF8.GetString(fileHeaderBytes).Replace("\0", "");
                        byte[] globalDataLenBytes = new byte[globalDataBufferLen];
                        fileStream.Seek(globalDataPosition, SeekOrigin.Begin);
                        fileStream.Read(globalDataLenBytes, 0, globalDataLenBytes.Length);                        
                        // Of the globalDataBufferLen bytes read, the first 7 and the last one are
                        // dropped. Example: length 20 keeps 12 bytes, indexes 7 to 18; a length
                        // under 8 throws, and the method returns null.
                        byte[] dataBytes = new byte[globalDataBufferLen - 8];
                        Array.Copy(globalDataLenBytes, 7, dataBytes, 0, globalDataBufferLen - 8);
                        keyItem.DataBytes = dataBytes;
                        // Data holds the same bytes as dash-separated hex, such as "0A-1B-2C".
                        keyItem.Data = BitConverter.ToString(keyItem.DataBytes);
                        if (!curFile.KeyIDKeyItemMapping.ContainsKey(keyItem.ID))
                        {
                            curFile.KeyIDKeyItemMapping.Add(keyItem.ID, keyItem);
                        }

                        keyPosition += 48;
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                result = false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }                
            }
            if (result)
            {
                return curFile;
            }
            return null;
        }

        /// <summary>
        /// Makes sure the configuration folder and file exist and reports whether the file was
        /// already there. A missing file is filled from Config\resolution.xml under the current
        /// working directory, or with an empty PixelSettings root if that copy fails. Any other
        /// failure is logged and returns false.
        /// </summary>
        private static bool ValidateOrCreateFile()
		{
			try
			{
				bool isContained = true;
			    if (!Directory.Exists(ConfigFileSystem.DirectoryPath))
			    {
			        Directory.CreateDirectory(ConfigFileSystem.DirectoryPath);
			    }
			    if (!File.Exists(ConfigFileSystem.FilePath))
			    {
			        isContained = false;
			        try
			        {
			            string defaultFile = string.Format(@"{0}\Config\resolution.xml", Directory.GetCurrentDirectory());
                        XDocument doc = XDocument.Load(defaultFile);
			            doc.Save(ConfigFileSystem.FilePath);
			        }
			        catch (Exception ex)
			        {
                        logger.Error(ex.Message, ex);
			            XDocument doc = new XDocument(
			                new XDeclaration("1.0", "UTF-8", "yes"),
			                new XElement("PixelSettings")
			            );
			            doc.Save(ConfigFileSystem.FilePath);
			        }
			    }
                return isContained;
			}
			catch (Exception ex)
			{
                logger.Error(ex.Message, ex);
                return false;
			}
		}
	}
}
