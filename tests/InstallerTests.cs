/*
 * Checks that ProgramUninstaller.DeleteFolder removes a whole tree, including files in subfolders
 * and read-only files. Its InstallProcessEvent progress reports must never go above 99.
 */
using System.Collections.Generic;
using System.IO;
using Valtano.Installer.ApolloProAppUninstall.Common;
using Xunit;

namespace Tests
{
    public class InstallerTests
    {
        [Fact]
        public void DeleteFolderRemovesNestedAndReadOnlyFilesAndCapsProgressAt99()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "a.dll"), "a");
            string readOnly = Path.Combine(root, "b.dll");
            File.WriteAllText(readOnly, "b");
            // A read-only file would block a plain delete, so DeleteFolder must clear the
            // attribute first.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);

            ProgramUninstaller uninstaller = new ProgramUninstaller();
            List<int> progress = new List<int>();
            uninstaller.InstallProcessEvent += (percent, message) => progress.Add(percent);
            // Starting at 96 leaves room for only a few steps, so two files are enough to reach
            // the cap.
            uninstaller.DeleteFolder(root, 96);

            Assert.False(Directory.Exists(root));
            // The last report must be 99, and none may exceed it.
            Assert.Equal(99, progress[progress.Count - 1]);
            Assert.All(progress, percent => Assert.True(percent <= 99));
        }
    }
}
