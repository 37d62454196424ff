/*
 * Holds the static paths that ConfigFileClient reads and forwards each call to it.
 * GetScreenPixelInfos picks the path pair for the application type before reading, and for any
 * other type it keeps the pair chosen last.
 */
using System;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Common.LoggerManager;

namespace EvdeVex.Connection.ConfigFile
{
    public class ConfigFileSystem
	{
        private static ValtanoLogger logger = new ValtanoLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        public static string DirectoryPath = @"C:\PriveriaAP\Avxwall-Plus Controller";
        public static string FilePath = @"C:\PriveriaAP\Avxwall-Plus Controller\resolution.xml";
        public static string ApolloDirectoryPath = @"C:\PriveriaAP\Avxwall-Plus Controller";
        public static string ApolloFilePath = @"C:\PriveriaAP\Avxwall-Plus Controller\resolution.xml";
        /// <summary>
        /// Device paths are computed once, when the class is first used, from the working directory
        /// at that moment, so a later change of directory does not move them.
        /// </summary>
        public static string DeviceDirectoryPath = System.Environment.CurrentDirectory;
        public static string DeviceFilePath = string.Format(@"{0}\resolution.xml", DeviceDirectoryPath);

		public static LocalResolutionInfo GetScreenPixelInfos(ApplicationType type, int screenID)
		{
		    switch (type)
		    {
                case ApplicationType.ApolloApp:
                    // These assignments change the shared static paths, so later calls to every
                    // ConfigFileClient method use them as well.
                    ConfigFileSystem.DirectoryPath = ApolloDirectoryPath;
                    ConfigFileSystem.FilePath = ApolloFilePath;
		            break;
		        case ApplicationType.DeviceConfigApp:
                    ConfigFileSystem.DirectoryPath = DeviceDirectoryPath;
                    ConfigFileSystem.FilePath = DeviceFilePath;
		            break;
		        default:
		            break;
		    }
		    return ConfigFileClient.GetScreenPixelInfo(screenID);
		}

	    public static bool SaveScreenPixelInfos(ScreenPixelInfo pixelInfo)
        {
            return ConfigFileClient.SaveScreenPixelInfo(pixelInfo);
        }

        public static bool ExchangedDocumentConfigFiles(string sourcePath, string destinationFolder)
        {
            return ConfigFileClient.ExchangedDocumentConfigFile(sourcePath, destinationFolder);
        }

        public static CentralInfraredFile ImportInfraredSmartFiles(string sourcePath, int fileID)
        {
            return ConfigFileClient.ImportInfraredSmartFile(sourcePath, fileID);
        }
	}
}
