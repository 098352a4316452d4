using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>Registers the adapter the way its users do: Mono's installutil with the stand-ins.</summary>
	public class InstallerTests
	{
		[Fact]
		public void Install_ImportsTheReg_CreatesTheWmiInstance_AndASecondInstallIsOnlyTraced()
		{
			string folder = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
			string setup = Path.Combine(folder, "setup");
			Directory.CreateDirectory(setup);
			// The stubs/regedit folder goes ahead of PATH so that its regedit is found first;
			// MONO_TRACE_LISTENER sends Trace output to standard output, where Run.Command
			// collects it.
			var environment = new Dictionary<string, string>
			{
				["PATH"] = Path.GetFullPath(Path.Combine(Run.Here, "../../../../stubs/regedit")) + ":" + Environment.GetEnvironmentVariable("PATH"),
				["MONO_TRACE_LISTENER"] = "Console.Out",
				["WMI_STORE"] = Path.Combine(folder, "wmi"),
				["REGEDIT_STORE"] = Path.Combine(folder, "regedit")
			};
			(int code, string output) Install()
			{
				// The files are copied again before each run because a successful install deletes
				// the .reg file, as both runs assert.
				foreach (string file in new[] { "Installer.dll", "Wmi.dll", "FTP_FTPS_SFTP.reg" })
					File.Copy(Path.Combine(Run.Here, file), Path.Combine(setup, file), true);
				// installutil takes an argument that starts with "/" for an option, so the path is relative.
				return Run.Command("mono", "/usr/lib/mono/4.5/installutil.exe Installer.dll", environment, setup);
			}
			try
			{
				var first = Install();
				Assert.Contains("FTP_FTPS_SFTP adapter has been created successfully", first.output);
				Assert.False(File.Exists(Path.Combine(setup, "FTP_FTPS_SFTP.reg")));
				string registry = File.ReadAllText(Path.Combine(folder, "regedit", "registry.reg"));
				Assert.Contains("[HKEY_CLASSES_ROOT\\CLSID\\{7D991B07-9A4F-4E40-A4E5-C190DF129A04}\\BizTalk]", registry);
				Assert.Contains("\"TransportType\"=\"FTP_FTPS_SFTP\"", registry);
				Assert.Equal(new[] { "Name=FTP_FTPS_SFTP", "Comment=FTP_FTPS_SFTP Adapter", "MgmtCLSID={7D991B07-9A4F-4E40-A4E5-C190DF129A04}" },
					File.ReadAllLines(Path.Combine(folder, "wmi", "root", "MicrosoftBizTalkServer", "MSBTS_AdapterSetting", "FTP_FTPS_SFTP.txt")));

				var second = Install();
				Assert.Equal(0, second.code);
				Assert.Contains("ManagementException: Instance already exists: FTP_FTPS_SFTP", second.output);
				Assert.DoesNotContain("created successfully", second.output);
				Assert.False(File.Exists(Path.Combine(setup, "FTP_FTPS_SFTP.reg")));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
