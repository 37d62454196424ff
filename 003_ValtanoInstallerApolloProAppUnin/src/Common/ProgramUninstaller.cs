using System;
using System.IO;
using System.ServiceProcess;
using System.Diagnostics;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows;

namespace Valtano.Installer.ApolloProAppUninstall.Common
{
	/// <summary>
	/// Runs the uninstall steps in a fixed order: service, process, registry entry, installed
	/// files, shortcuts, then data folder. Progress goes out through InstallProcessEvent and the
	/// final outcome through InstallMessageEvent.
	/// </summary>
	public class ProgramUninstaller
	{
		public delegate void InstallMessageEventHandler(bool isSuccess, string message);

		public delegate void InstallProcessEventHandler(int percent, string message);

        /// <summary>
        /// Used in the default install path, the start-menu folder name and the data folder path,
        /// so it must match the install-time value.
        /// </summary>
        public string strCompanyNameEnglish = "PriveriaAP";//Please ensure the alignment of its spelling and the name used when it being installed.

        public string strProductName = "Avxwall-Plus Controller";//Please ensure the alignment of its spelling and the name used when it being installed(Use the enlish name).

        /// <summary>
        /// Used both as the process name to kill and as the uninstall registry subkey name.
        /// </summary>
        public string strProductNameEnglish = "Avxwall-Plus ControllerApp";//Please ensure the alignment of its spelling and the name used when it being installed(Use the common name).

        public string strServiceNameEnglish = "Avxwall-Plus ControllerAppService";//if have no install service ,please do not modify it.

        public string strCompanyURL = "http://www.vendor.example";//Company webiste address

		public string versionString = "1.1.0";
        public ProgramUninstaller()
        {
        }

        /// <summary>
        /// isDeleteFile only controls the data folder under C:\; installed files are always deleted
        /// when a path is known.
        /// </summary>
        public void BeginUninstall(bool isDeleteFile)
        {
            OnInstallProcessEvent(10, "Stopping services...");

            //Trying to stop the service 
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController sc in services)
            {
                if (sc.ServiceName.Equals(strServiceNameEnglish))
                {
                    // Loops until the service reports anything other than Running or StopPending,
                    // or Stopped after a Stop call; a service stuck in another state ends the loop through
                    // the final break.
                    while (true)
                    {
                        try
                        {
                            // A fresh ServiceController is created on every check so Status is
                            // read anew rather than from a cached instance.
                            if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Running))
                            {
                                new ServiceController(strServiceNameEnglish).Stop();
                                if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Stopped))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(10);
                                    continue;
                                }
                            }
                            else if (new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.StopPending))
                            {
                                System.Threading.Thread.Sleep(10);
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // If Stop is refused, for lack of rights or with the service still
                            // Running, reports it and ends the uninstall; otherwise, while the
                            // service is not yet Stopped, waits 10 ms and retries.
                            Win32Exception win32Error = ex.InnerException as Win32Exception;
                            if (win32Error != null && (win32Error.NativeErrorCode == 5 || new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Running)))
                            {
                                OnInstallMessageEvent(false, win32Error.NativeErrorCode == 5 ? "Lacking authority, please uninstall application with administration account." : win32Error.Message);
                                return;
                            }
                            if (!(new ServiceController(strServiceNameEnglish).Status.Equals(ServiceControllerStatus.Stopped)))
                            {
                                System.Threading.Thread.Sleep(10);
                                continue;
                            }
                        }
                        break;
                    }
                }
            }

            OnInstallProcessEvent(20, "Stopping application...");

            //Trying to close the process
            Process[] processes = Process.GetProcessesByName(strProductNameEnglish);
            foreach (Process p in processes)
            {
                // Killing the process first releases file locks before the install folder is
                // deleted.
                p.Kill();
            }

            //If installation program can not read customization parameters defined in the installation program, Then installation programs can not find the installation directory. 
            //According to the customization parameters,  the uninstallation program can find the application installation directory.
            string strCustomFile = String.Format("C:/Program Files/{0}/{1}", strCompanyNameEnglish, strProductName);

            //load the uninstall item for installing. If the installation program can not find the installation directory again, illustrated by the application folder has been moved.
            OnInstallProcessEvent(30, "Unloading register item...");

            RegistryKey rkUnInstall = null;
            RegistryKey rkProduct = null;
            try
            {
                // Opening with write access fails without administrator rights, which the catch
                // reports as lacking authority and ends the uninstall before anything is deleted.
                rkUnInstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall", true);
                rkProduct = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall\" + strProductNameEnglish, true);
                if (rkProduct != null)
                {
                    // The registry path overrides the default Program Files path; if the value is
                    // missing it becomes null and file deletion is skipped.
                    strCustomFile = (string)rkProduct.GetValue("InstallPathString");
                    rkProduct.Close();
                }
                // false means a missing product subkey is not an error.
                rkUnInstall.DeleteSubKey(strProductNameEnglish, false);
                rkUnInstall.Close();
            }
            catch (Exception)
            {
                OnInstallMessageEvent(false, "Lacking authority, please uninstall application with administration account.");
                return;
            }


            //Delete application.
            if (!String.IsNullOrEmpty(strCustomFile))
            {
                try
                {
                    // Starts the progress counter at 40; each entry removed adds 2.
                    DeleteFolder(strCustomFile, 40);
                }
                catch (Exception) { }
            }

            OnInstallProcessEvent(80, "Deleting shortcut...");
            //remove shortcut icon on Desktop
            String desktopShortcutPath = String.Format(@"{0}\{1}.lnk", System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Avxwall-Plus Controller");
            // File.Delete does nothing when the shortcut is absent, so no existence check is
            // needed.
            File.Delete(desktopShortcutPath);

            String startMenuShortcutPath;
            //remove shortcut icon on StartMenu
            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\" + strCompanyNameEnglish))
            {
                startMenuShortcutPath = String.Format(@"{0}\{1}\{2}.lnk", System.Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), strCompanyNameEnglish, "Avxwall-Plus Controller");
                File.Delete(startMenuShortcutPath);
                String strStartuninstallMenuPath = String.Format(@"{0}\{1}\Uninstall{2}.lnk", System.Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), strCompanyNameEnglish, "Avxwall-Plus Controller");
                File.Delete(strStartuninstallMenuPath);

                // The company start-menu folder is removed only when no files remain, so shortcuts
                // of other products from the same company are kept.
                if (Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\" + strCompanyNameEnglish).Length == 0)
                {
                    Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\" + strCompanyNameEnglish, true);
                }
            }

            OnInstallProcessEvent(90, "Deleting datas...");
            //remove the contorl platfrom date file
            if (isDeleteFile)
            {
                string _strDataPath = string.Format(@"C:\{0}\{1}", strCompanyNameEnglish, strProductName);
                if (System.IO.Directory.Exists(_strDataPath))
                {
                    // Starts at 90, so progress quickly reaches the 99 cap.
                    DeleteFolder(_strDataPath, 90);
                }
            }
            // Goes through the 300 ms delay so the final step is visible before the result
            // message.
            OnInstallProcessEvent(100, "Uninstall complete");
            OnInstallMessageEvent(true, String.Format("You have uninstalled {0} platform.", "Avxwall-Plus Controller"));
        }

        //percent : percentage of progress bar increase
        public void DeleteFolder(string path,int percent)
        {
            if (System.IO.Directory.Exists(path))
            {
                //Delete file in this folder
                foreach (string filename in Directory.GetFileSystemEntries(path))
                {
                    if (File.Exists(filename))
                    {
                        FileInfo fi = new FileInfo(filename);
                        // Read-only files are reset to Normal because File.Delete fails on them.
                        if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        {
                            fi.Attributes = FileAttributes.Normal;
                        }
                        try
                        {
                            //the file that offline, can not be deleted
                            File.Delete(filename);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        /*It still has folder inside, recursive invocation */
                        DeleteFolder(filename, percent);
                        // The call above removed the subfolder when it emptied it; one still
                        // there holds an undeletable file, and this throws, aborting the rest of
                        // this folder.
                        if (Directory.Exists(filename))
                        {
                            Directory.Delete(filename);
                        }
                    }
                    percent += 2;
                    // Capped at 99 so 100 is reported only by the completion step.
                    if (percent > 99)
                    {
                        percent = 99;
                    }
                    OnInstallProcessEvent(percent, String.Format("deleting file{0}...", filename));
                }

                //Delete the folders after emptying
                
                try
                {
                    //the file that offline, can not be deleted
                    Directory.Delete(path);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnInstallProcessEvent(int percent, string message)
        {
            System.Threading.Thread.Sleep(300);
            if (InstallProcessEvent != null)
            {
                this.InstallProcessEvent(percent, message);
            }
        }

        private void OnInstallMessageEvent(bool isSuccess, string message)
        {
            if (InstallMessageEvent != null)
            {
                this.InstallMessageEvent(isSuccess, message);
            }
        }

		public event InstallMessageEventHandler InstallMessageEvent;

		public event InstallProcessEventHandler InstallProcessEvent;
    }
}
