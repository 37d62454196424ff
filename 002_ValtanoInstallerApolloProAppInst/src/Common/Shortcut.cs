/*
 * Saves a .lnk file through the WScript.Shell COM object, reached late-bound through dynamic so no
 * interop assembly is referenced; the four properties are copied onto the shortcut, then it is
 * written.
 */
using System;

namespace Valtano.Installer.ApolloProAppInstall.Common
{
    /// <summary>
    /// Writes a Windows shortcut (.lnk) through the shell's WScript.Shell COM object (Windows only).
    /// </summary>
    public class Shortcut
    {
        public string Path { get; set; }

        public string Arguments { get; set; }

        public string WorkingDirectory { get; set; }

        public string Description { get; set; }

        public void Save(string lnkPath)
        {
            // If the ProgID is not registered, GetTypeFromProgID returns null and CreateInstance
            // throws.
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            // The shortcut exists only in memory until Save.
            dynamic link = shell.CreateShortcut(lnkPath);
            link.TargetPath = Path;
            link.Arguments = Arguments;
            link.WorkingDirectory = WorkingDirectory;
            link.Description = Description;
            link.Save();
        }
    }
}
