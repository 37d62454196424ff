/*
 * Installs a desktop program and its companion files by writing embedded resources from
 * Properties.InstallFiles to disk. BeginInstall first checks that the chosen folder and a fixed
 * data folder under C:\ can be created. It then stops a Windows service of the same product and
 * kills matching processes before extracting the files in a set order. Afterwards it can add
 * desktop and Start-menu shortcuts and records an entry under the machine-wide Uninstall registry
 * key. Callers learn of progress and outcome only through the two events, which the private On...
 * helpers raise on the calling thread.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Threading;
using System.Diagnostics;
using System.ServiceProcess;
namespace Valtano.Installer.ApolloProAppInstall.Common
{
    /// <summary>
    /// Holds the names used for folders, the service, the process and the registry entry, plus the
    /// install routine. Change the name fields before calling BeginInstall, because that method
    /// reads them throughout.
    /// </summary>
    public class ProgramInstaller
    {
        #region 自定义变量

        /// <summary>
        /// Used as the first folder under C:\ for the data folder and as the Start-menu subfolder
        /// name.
        /// </summary>
        public string strCompanyNameEnglish = "PriveriaAP";//文件夹名字
        /// <summary>
        /// Second folder level of the data folder C:\&lt;company&gt;\&lt;product&gt;, where
        /// resolution.xml is written.
        /// </summary>
        public string strProductName = "Avxwall-Plus Controller";//文件夹名字
        /// <summary>
        /// Used both as the process name to kill and as the name of the subkey under the Uninstall
        /// registry key.
        /// </summary>
        public string strProductNameEnglish = "Avxwall-Plus ControllerApp";
        /// <summary>
        /// Compared exactly, case-sensitively, against each installed service's ServiceName to
        /// decide whether a service must be stopped first.
        /// </summary>
        public string strServiceNameEnglish = "Avxwall-Plus ControllerAppService";

        /// <summary>
        /// Written as the URLInfoAbout registry value.
        /// </summary>
        public string strCompanyURL = "http://www.priveria.com";//公司URL
        /// <summary>
        /// Written as the DisplayVersion registry value.
        /// </summary>
        public string versionString = "1.1.0";//版本号
        /// <summary>
        /// Written as the Publisher registry value.
        /// </summary>
        public string strCompanyFullName = "PriveriaAP";//完整公司名称

        #endregion


        #region 安装事件定义

        /// <summary>
        /// Raised with the final result; isSuccess is false whenever a step aborts the install, and
        /// the message is meant for the user.
        /// </summary>
        public event InstallMessageEventHandler InstallMessageEvent;

        public delegate void InstallMessageEventHandler(bool isSuccess, string message);

        /// <summary>
        /// Raised before each stage with a fixed percentage from 10 to 100; the numbers mark stages
        /// and do not measure bytes written.
        /// </summary>
        public event InstallProcessEventHandler InstallProcessEvent;

        public delegate void InstallProcessEventHandler(int percent, string message);

        #endregion


        #region 安装过程处理

        /// <summary>
        /// Runs the whole install synchronously on the calling thread, and each progress report
        /// sleeps 300 ms first, so a call lasts several seconds. The two link flags only choose
        /// which shortcuts are saved. The files and the registry entry are always written unless an
        /// earlier step returns.
        /// </summary>
        public void BeginInstall(string strInstallationPath, bool isDesktopLink, bool isStartMenuLink)
        {
            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(strInstallationPath);
                // Trims FullName to end at the folder's own name, dropping a trailing separator,
                // so later "path\file" joins get exactly one backslash. For example,
                // "D:\Apps\Tool\" becomes "D:\Apps\Tool".
                strInstallationPath = dirinfo.FullName.Substring(0,dirinfo.FullName.LastIndexOf(dirinfo.Name) + dirinfo.Name.Length);
                // CreateDirectory does nothing if the folder exists. An invalid path or denied
                // access throws into the catch below, which ends the install before anything is
                // stopped or written.
                Directory.CreateDirectory(strInstallationPath);

                DirectoryInfo dirinfoServiceFile = new DirectoryInfo(string.Format(@"C:\{0}\{1}",strCompanyNameEnglish, strProductName));
                // This data folder also serves as the working directory of the uninstall shortcut.
                Directory.CreateDirectory(string.Format(@"C:\{0}\{1}", strCompanyNameEnglish, strProductName));
            }
            catch
            {
                OnInstallMessageEvent(false, "Unable to install to this path, please run install application with administration account.");
                return;
            }

            OnInstallProcessEvent(10, "Detecting services...");
            // Only a service whose name equals strServiceNameEnglish is handled; if none is
            // installed, this stage does nothing.
            ServiceController[] ServiceControllerArray = ServiceController.GetServices();
            foreach (ServiceController ServiceControllerIndex in ServiceControllerArray)
            {
                if (ServiceControllerIndex.ServiceName.Equals(strServiceNameEnglish))
                {
                    // Polls every 10 ms until the service is no longer Running or StopPending. A
                    // fresh ServiceController is built for each check so the status is read anew
                    // rather than from a cached instance.
                    while (true)
                    {
                        try
                        {
                            if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Running))
                            {
                                // Stop only sends the request, so the status read right after it
                                // is usually still StopPending and the loop goes round again.
                                new ServiceController(strServiceNameEnglish).Stop();
                                if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Stopped))
                                {
                                    break;
                                }
                                Thread.Sleep(10);
                            }
                            else if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.StopPending))
                            {
                                Thread.Sleep(10);
                            }
                            else break;
                        }
                        catch (Exception ex)
                        {
                            // ServiceController errors carry the underlying Win32Exception as
                            // InnerException; native code 5 is the Windows access-denied error.
                            System.ComponentModel.Win32Exception win32Error = ex.InnerException as System.ComponentModel.Win32Exception;
                            // Gives up on access denied, or on another Win32 error while the
                            // service still runs. Any other exception keeps polling until the
                            // service reports Stopped.
                            if (win32Error != null && (win32Error.NativeErrorCode == 5 || new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Running)))
                            {
                                OnInstallMessageEvent(false, win32Error.NativeErrorCode == 5 ? "Lacking authority, Please install with administration account." : win32Error.Message);
                                return;
                            }
                            if (!new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Stopped))
                            {
                                Thread.Sleep(10);
                            }
                            else break;
                        }
                    }
                }
            }
            

            OnInstallProcessEvent(20, "Detecting services...");
            // GetProcessesByName matches the process name without ".exe". Kill is called outside
            // any try, so an exception from it propagates to the caller without an
            // InstallMessageEvent.
            Process[] processes = Process.GetProcessesByName(strProductNameEnglish);
            foreach (Process tempProcess in processes)
            {
                tempProcess.Kill();
            }

            OnInstallProcessEvent(30, "Detecting old versions...");

            // Any exception not handled by the inner blocks, in extraction, shortcut or registry
            // steps, ends here and is reported as a rights problem.
            try
            {
                // The first failed write reports its exception message and returns; files already
                // written stay on disk.
                try
                {
                    OnInstallProcessEvent(40, "extract file:Avxwall-Plus ControllerAppUninstall.exe");
                    // WriteAllBytes overwrites an existing file of the same name, so a previous
                    // install in this folder is replaced in place.
                    File.WriteAllBytes(strInstallationPath + @"\" + "Avxwall-Plus ControllerAppUninstall.exe", Properties.InstallFiles.ApolloProAppUnInstall);

                    OnInstallProcessEvent(40, "extract file:Avxwall-Plus Controller.exe");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Avxwall-Plus Controller.exe", Properties.InstallFiles.ApolloPro);

                    //应用程序的配置文件
                    OnInstallProcessEvent(40, "extract file:Avxwall-Plus Controller.exe.config");
                    // Config files are stored as string resources and written as text;
                    // WriteAllText uses UTF-8 without a byte-order mark.
                    File.WriteAllText(strInstallationPath + @"\" + "Avxwall-Plus Controller.exe.config", Properties.InstallFiles.ApolloPro_exe);

                    //中央配置工具
                    OnInstallProcessEvent(40, "extract file:CentralConfigTool.exe");
                    File.WriteAllBytes(strInstallationPath + @"\" + "CentralConfigurationTool.exe", Properties.InstallFiles.CentralConfigurationTool);

                    //中央配置工具的配置文件
                    OnInstallProcessEvent(40, "extract file:CentralConfigTool.exe.config");
                    File.WriteAllText(strInstallationPath + @"\" + "CentralConfigurationTool.exe.config", Properties.InstallFiles.CentralConfigurationTool_exe);

                    //显示器管理库
                    OnInstallProcessEvent(42, "extract file:ScreenManager.dll");
                    // Library extraction follows; percentages only rise and several files share
                    // the same value, such as the run at 70.
                    File.WriteAllBytes(strInstallationPath + @"\" + "ScreenManager.dll", Properties.InstallFiles.ScreenManager);
                    //中央配置管理库
                    OnInstallProcessEvent(42, "extract file:CentralConfigurationManager.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "CentralConfigurationManager.dll", Properties.InstallFiles.CentralConfigurationManager);
                    //公共库
                    OnInstallProcessEvent(44, "extract file:Common.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Common.dll", Properties.InstallFiles.Common);
                    //链接库
                    OnInstallProcessEvent(46, "extract file:Connection.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Connection.dll", Properties.InstallFiles.Connection);
                    //核心库
                    OnInstallProcessEvent(48, "extract file:Core.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Core.dll", Properties.InstallFiles.Core);
                    //log4打印
                    OnInstallProcessEvent(50, "extract file:log4net.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "log4net.dll", Properties.InstallFiles.log4net);
                    //Excel访问库
                    OnInstallProcessEvent(50, "extract file:LinqToExcel.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "LinqToExcel.dll", Properties.InstallFiles.LinqToExcel);

                    OnInstallProcessEvent(52, "extract file:Microsoft.Practices.Prism.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Microsoft.Practices.Prism.dll", Properties.InstallFiles.Microsoft_Practices_Prism);

                    OnInstallProcessEvent(54, "extract file:Microsoft.Practices.Prism.Interactivity.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Microsoft.Practices.Prism.Interactivity.dll", Properties.InstallFiles.Microsoft_Practices_Prism_Interactivity);

                    OnInstallProcessEvent(56, "extract file:Microsoft.Practices.Prism.MefExtensions.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Microsoft.Practices.Prism.MefExtensions.dll", Properties.InstallFiles.Microsoft_Practices_Prism_MefExtensions);

                    OnInstallProcessEvent(58, "extract file:Microsoft.Practices.ServiceLocation.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Microsoft.Practices.ServiceLocation.dll", Properties.InstallFiles.Microsoft_Practices_ServiceLocation);

                    OnInstallProcessEvent(60, "extract file:SlimDX.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "SlimDX.dll", Properties.InstallFiles.SlimDX);

                    OnInstallProcessEvent(62, "extract file:System.Data.SQLite.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "System.Data.SQLite.dll", Properties.InstallFiles.System_Data_SQLite);

                    OnInstallProcessEvent(64, "extract file:System.Windows.Interactivity.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "System.Windows.Interactivity.dll", Properties.InstallFiles.System_Windows_Interactivity);

                    OnInstallProcessEvent(68, "extract file:Theme.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Theme.dll", Properties.InstallFiles.Theme);

                    OnInstallProcessEvent(69, "extract file:Remotion.Data.Linq.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "Remotion.Data.Linq.dll", Properties.InstallFiles.Remotion_Data_Linq);

                    OnInstallProcessEvent(70, "extract file:WpfAnimatedGif.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "WpfAnimatedGif.dll", Properties.InstallFiles.WpfAnimatedGif);

                    OnInstallProcessEvent(70, "extract file:MediaDecode.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "MediaDecode.dll", Properties.InstallFiles.MediaDecode);

                    OnInstallProcessEvent(70, "extract file:avcodec-56.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "avcodec-56.dll", Properties.InstallFiles.avcodec_56);

                    OnInstallProcessEvent(70, "extract file:avdevice-56.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "avdevice-56.dll", Properties.InstallFiles.avdevice_56);

                    OnInstallProcessEvent(70, "extract file:avfilter-5.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "avfilter-5.dll", Properties.InstallFiles.avfilter_5);

                    OnInstallProcessEvent(70, "extract file:avformat-56.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "avformat-56.dll", Properties.InstallFiles.avformat_56);

                    OnInstallProcessEvent(70, "extract file:avutil-54.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "avutil-54.dll", Properties.InstallFiles.avutil_54);

                    OnInstallProcessEvent(70, "extract file:D3DX9_43.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "D3DX9_43.dll", Properties.InstallFiles.D3DX9_43);

                    OnInstallProcessEvent(70, "extract file:postproc-53.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "postproc-53.dll", Properties.InstallFiles.postproc_53);

                    OnInstallProcessEvent(70, "extract file:swresample-1.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "swresample-1.dll", Properties.InstallFiles.swresample_1);

                    OnInstallProcessEvent(70, "extract file:swscale-3.dll");
                    File.WriteAllBytes(strInstallationPath + @"\" + "swscale-3.dll", Properties.InstallFiles.swscale_3);

                    // The .NET programs also load their own assemblies, runtime configurations and
                    // package libraries from beside their exe.
                    OnInstallProcessEvent(70, "extract file:runtime libraries");
                    // RuntimeFileNames holds relative names with '/' separators. Each one is
                    // turned into a Windows path under the install folder. For example, "a/b.dll"
                    // becomes "<install>\a\b.dll".
                    foreach (string name in Properties.InstallFiles.RuntimeFileNames)
                    {
                        string fileName = strInstallationPath + @"\" + name.Replace('/', '\\');
                        // WriteAllBytes does not create missing folders, so the file's parent
                        // folder must exist before the write.
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        File.WriteAllBytes(fileName, Properties.InstallFiles.RuntimeFile(name));
                    }

                    // resolution.xml goes to the fixed data folder under C:\, not the install
                    // folder. Any old copy is deleted before the new one is written.
                    if (File.Exists(string.Format(@"C:\{0}\{1}\resolution.xml", strCompanyNameEnglish, strProductName)))
                    {
                        File.Delete(string.Format(@"C:\{0}\{1}\resolution.xml", strCompanyNameEnglish, strProductName));
                    }
                    OnInstallProcessEvent(70, "extract file:resolution.xml");
                    File.WriteAllText(string.Format(@"C:\{0}\{1}\resolution.xml", strCompanyNameEnglish, strProductName), Properties.InstallFiles.resolution);
                }
                catch (Exception ex)
                {
                    OnInstallMessageEvent(false, string.Format("{0}", ex.Message));
                    return;
                }

                // One Shortcut object targets the main exe with the install folder as its working
                // directory and is reused for the desktop and Start-menu links.
                if (isDesktopLink || isStartMenuLink)
                {
                    Shortcut newshortcut = new Shortcut();
                    newshortcut.Path = strInstallationPath + @"\" + "Avxwall-Plus Controller.exe";
                    newshortcut.Arguments = "";
                    newshortcut.WorkingDirectory = strInstallationPath;
                    newshortcut.Description = "";

                    if (isDesktopLink)
                    {
                        OnInstallProcessEvent(80, "Creating desktop shortcut...");
                        // Desktop resolves to the current user's desktop, so the link is visible
                        // only to that user.
                        string shortcuts = string.Format(@"{0}\{1}.lnk", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Avxwall-Plus Controller");
                        newshortcut.Save(shortcuts);
                    }

                    if (isStartMenuLink)
                    {
                        // StartMenu is the current user's Start menu; links go into a subfolder
                        // named by strCompanyNameEnglish.
                        string shortcutfolder = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
                        OnInstallProcessEvent(90, "Creating startup menu links...");
                        if (!Directory.Exists(shortcutfolder + "\\" + strCompanyNameEnglish + "\\"))
                        {
                            Directory.CreateDirectory(shortcutfolder + "\\" + strCompanyNameEnglish + "\\");
                        }
                        string shortcuts = string.Format(@"{0}\{1}\{2}.lnk", shortcutfolder, strCompanyNameEnglish, "Avxwall-Plus Controller");
                        newshortcut.Save(shortcuts);

                        //保存卸载程序的快捷方式
                        newshortcut = new Shortcut();
                        // A new Shortcut is needed because this link has a different target and
                        // working directory. It is saved in the same Start-menu subfolder as
                        // "Uninstall<name>.lnk".
                        newshortcut.Path = strInstallationPath + @"\" + "Avxwall-Plus ControllerAppUnInstall.exe";
                        newshortcut.Arguments = "";
                        newshortcut.WorkingDirectory = string.Format(@"C:\{0}\{1}", strCompanyNameEnglish, strProductName);
                        newshortcut.Description = "";

                        newshortcut.Save(shortcutfolder + "\\" + strCompanyNameEnglish + string.Format("\\Uninstall{0}.lnk", "Avxwall-Plus Controller"));
                    }
                }

                OnInstallProcessEvent(92, "Registering application...");

                try
                {
                    // Opening HKLM for writing needs administrator rights; a null key or a
                    // security exception lands in the catch. The false argument to DeleteSubKey
                    // lets a first install, with no subkey yet, continue silently.
                    RegistryKey rkUninstall1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall", true);
                    rkUninstall1.DeleteSubKey(strProductNameEnglish, false);
                    rkUninstall1.Close();
                }
                catch
                {
                    // On this failure the 100% report is still sent before the failure message.
                    OnInstallProcessEvent(100, "Install finished");
                    OnInstallMessageEvent(false, string.Format("You have installed {0} platform。(install failed！)", "Avxwall-Plus Controller"));
                    return;
                }

                try
                {
                    // CreateSubKey leaves an existing subkey in place, and the subkey is then
                    // reopened writable to set its values. If any value write throws, the
                    // exception is ignored and success is still reported below.
                    RegistryKey rkUninstall2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall", true);
                    rkUninstall2.CreateSubKey(strProductNameEnglish);
                    rkUninstall2 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall\" + strProductNameEnglish, true);
                    // DisplayName, DisplayIcon, UninstallString, Publisher, DisplayVersion and
                    // URLInfoAbout are the standard values Windows reads to list the program in
                    // its installed-programs list; registry value names ignore case.
                    rkUninstall2.SetValue("DisplayIcon", strInstallationPath + @"\" + "Avxwall-Plus Controller.exe");
                    rkUninstall2.SetValue("DisplayName", "Avxwall-Plus Controller");
                    rkUninstall2.SetValue("UnInstallString", strInstallationPath + @"\" + "Avxwall-Plus ControllerAppUninstall.exe");
                    rkUninstall2.SetValue("InstallPathString", strInstallationPath);
                    rkUninstall2.SetValue("Publisher", strCompanyFullName);
                    rkUninstall2.SetValue("DisplayVersion", versionString);
                    rkUninstall2.SetValue("URLInfoAbout", strCompanyURL);
                }
                catch (Exception)
                {

                }
                // Reached only after extraction succeeded and the old registry subkey was removed.
                OnInstallProcessEvent(100, "Install finished");
                OnInstallMessageEvent(true, string.Format("You have installed {0} platform。", "Avxwall-Plus Controller"));
            }
            catch (Exception exp)
            {
                OnInstallMessageEvent(false, "Lacking authority, Please install with administration account.");
            }
        }

        /// <summary>
        /// Sleeps 300 ms before every report, which slows the install down; the event fires only
        /// when a handler is attached.
        /// </summary>
        private void OnInstallProcessEvent(int percent, string message)
        {
            Thread.Sleep(300);

            if (InstallProcessEvent != null)
            {
                InstallProcessEvent(percent, message);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so the outcome is then lost to the caller.
        /// </summary>
        private void OnInstallMessageEvent(bool isSuccess, string message)
        {
            if (InstallMessageEvent != null)
            {
                InstallMessageEvent(isSuccess, message);
            }
        }

        #endregion
    }
}
