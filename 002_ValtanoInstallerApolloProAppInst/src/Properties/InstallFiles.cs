using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Valtano.Installer.ApolloProAppInstall.Properties
{
    /// <summary>
    /// The files the install writes. The build embeds each one from the output folder of the part
    /// that makes it, under the member's name (target EmbedInstallFiles in ApolloProAppInstall.csproj).
    /// </summary>
    internal static class InstallFiles
    {
        internal static byte[] ApolloProAppUnInstall => Get("ApolloProAppUnInstall");
        internal static byte[] ApolloPro => Get("ApolloPro");
        internal static byte[] CentralConfigurationTool => Get("CentralConfigurationTool");
        internal static byte[] ScreenManager => Get("ScreenManager");
        internal static byte[] CentralConfigurationManager => Get("CentralConfigurationManager");
        internal static byte[] Common => Get("Common");
        internal static byte[] Connection => Get("Connection");
        internal static byte[] Core => Get("Core");
        internal static byte[] Theme => Get("Theme");
        internal static byte[] log4net => Get("log4net");
        // The Prism stand-in (stubs/Prism) holds every Prism type the parts use.
        internal static byte[] Microsoft_Practices_Prism => Get("Microsoft_Practices_Prism");

        // Third-party files that no part of this build uses: Prism's other assemblies (their types
        // are in the stand-in), the former SQLite and Excel libraries (replaced by
        // Microsoft.Data.Sqlite and ExcelDataReader), and the DirectX, FFmpeg and media
        // libraries. They are written empty so the install goes on.
        internal static byte[] Microsoft_Practices_Prism_Interactivity => new byte[0];
        internal static byte[] Microsoft_Practices_Prism_MefExtensions => new byte[0];
        internal static byte[] Microsoft_Practices_ServiceLocation => new byte[0];
        internal static byte[] System_Windows_Interactivity => new byte[0];
        internal static byte[] System_Data_SQLite => new byte[0];
        internal static byte[] LinqToExcel => new byte[0];
        internal static byte[] Remotion_Data_Linq => new byte[0];
        internal static byte[] WpfAnimatedGif => new byte[0];
        internal static byte[] SlimDX => new byte[0];
        internal static byte[] D3DX9_43 => new byte[0];
        internal static byte[] MediaDecode => new byte[0];
        internal static byte[] avcodec_56 => new byte[0];
        internal static byte[] avdevice_56 => new byte[0];
        internal static byte[] avfilter_5 => new byte[0];
        internal static byte[] avformat_56 => new byte[0];
        internal static byte[] avutil_54 => new byte[0];
        internal static byte[] postproc_53 => new byte[0];
        internal static byte[] swresample_1 => new byte[0];
        internal static byte[] swscale_3 => new byte[0];

        // The programs of this build have no configuration file: an empty configuration.
        internal static string ApolloPro_exe => "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration />";
        internal static string CentralConfigurationTool_exe => "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration />";
        // The empty document that ConfigFileClient itself writes when it finds none.
        internal static string resolution => "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<PixelSettings />";

        /// <summary>
        /// What the .NET programs load from beside their exe, by path in the install folder: their
        /// own assemblies, runtime configurations and package libraries.
        /// </summary>
        internal static IEnumerable<string> RuntimeFileNames => typeof(InstallFiles).Assembly.GetManifestResourceNames().Where(name => name.StartsWith("Runtime/")).Select(name => name.Substring("Runtime/".Length));

        internal static byte[] RuntimeFile(string name) => Get("Runtime/" + name);

        /// <summary>
        /// A file of this build that is not embedded (its part was not built) fails the install
        /// with a message that names it.
        /// </summary>
        private static byte[] Get(string name)
        {
            using (Stream stream = typeof(InstallFiles).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException(string.Format("{0} is not in this build of the installer.", name));
                }
                MemoryStream memory = new MemoryStream();
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
