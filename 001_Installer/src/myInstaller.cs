/*
 * Registers an FTP/FTPS/SFTP adapter with BizTalk Server during setup. Install imports a .reg file
 * that sits beside the installer assembly, then creates the adapter's WMI setting, and removes the
 * .reg file whatever the outcome. Errors are written to Trace instead of being thrown, so setup
 * carries on.
 */
namespace Installer
{
    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.IO;
    using System.Management;
    using System.Reflection;

    [System.ComponentModel.RunInstaller(true)]
    public class myInstaller : System.Configuration.Install.Installer
    {
        private string strAdapterName = "FTP_FTPS_SFTP";
        private string strAdapterComment = "FTP_FTPS_SFTP Adapter";
        private string strAdapterMgmtCLSID = "{7D991B07-9A4F-4E40-A4E5-C190DF129A04}";
        private string sPath = "";
        private System.ComponentModel.IContainer components = null;

        public myInstaller()
        {
            InitializeComponent();
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            try
            {
                base.Install(stateSaver);
                
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                sPath = System.IO.Path.GetFullPath(assembly.Location);
                // Swaps the assembly's file name for the .reg name in the same folder, e.g.
                // C:\App\Installer.dll becomes C:\App\FTP_FTPS_SFTP.reg.
                sPath = sPath.Replace("Installer.dll", "") + "FTP_FTPS_SFTP.reg";

                using Process regeditProcess = System.Diagnostics.Process.Start("regedit.exe", "/s \"" + sPath + "\"");
                regeditProcess.Exited += new EventHandler(regeditProcess_Exited);
                // Waits at most 100 seconds; on timeout, execution still moves on to the WMI step.
                regeditProcess.WaitForExit(100000);                

                PutOptions options = new PutOptions();
                // CreateOnly makes Put throw if an adapter with this key already exists; the catch
                // below absorbs it.
                options.Type = PutType.CreateOnly;

                using ManagementClass adapterClass =
                    new ManagementClass("root\\MicrosoftBizTalkServer", "MSBTS_AdapterSetting", null);

                using ManagementObject newAdapter = adapterClass.CreateInstance();
                newAdapter["Name"] = strAdapterName;
                newAdapter["Comment"] = strAdapterComment;
                newAdapter["MgmtCLSID"] = strAdapterMgmtCLSID;

                newAdapter.Put(options);

                Trace.WriteLine(strAdapterName + " adapter has been created successfully");
            }
            catch (Exception ex)
            {
                // Swallowing here keeps the install from rolling back.
                Trace.WriteLine(ex.ToString());
            }
            finally
            {                
                if (File.Exists(sPath))
                   File.Delete(sPath);
            }
        }

        /// <summary>
        /// Also deletes the .reg file, ignoring any error, because the finally block may already
        /// have removed it.
        /// </summary>
        private void regeditProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(sPath))
                    File.Delete(sPath);
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
