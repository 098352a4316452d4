/*
 * Test helpers that run external programs and start the loopback servers that the send tests talk
 * to. Run.Command runs a process to its end and returns its exit code with standard output
 * followed by standard error; Run.Server starts a process and polls its port until it accepts a
 * TCP connection. LoopbackServers, shared through the "loopback servers" xunit collection, picks
 * free ports and builds keys, a certificate and an sshd config under a temporary Root. It then
 * starts the two FTP servers, sshd and a SOCKS tunnel in that order, and on Dispose kills them and
 * deletes Root. AdapterConfig and SftpConfig build the adapter's XML settings for those servers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Runs programs for the tests: a command to its end, or a server until disposed.</summary>
	public static class Run
	{
		public static string Here { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		public static int FreePort()
		{
			// Port 0 lets the system choose a free loopback port; the listener is stopped before
			// returning so that a server can bind it, though another process could take it in
			// between.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		static ProcessStartInfo Info(string file, string arguments, IDictionary<string, string> environment, string workingDirectory = "")
		{
			ProcessStartInfo info = new ProcessStartInfo(file, arguments)
			{
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = workingDirectory
			};
			// The given variables are added to, or replace, the inherited environment; null leaves
			// it unchanged.
			if (environment != null)
				foreach (var pair in environment) info.EnvironmentVariables[pair.Key] = pair.Value;
			return info;
		}

		/// <summary>Runs a command to its end and answers its exit code and output.</summary>
		public static (int code, string output) Command(string file, string arguments, IDictionary<string, string> environment = null, string workingDirectory = "")
		{
			using (Process process = Process.Start(Info(file, arguments, environment, workingDirectory)))
			{
				// Standard error is drained asynchronously while standard output is read to its
				// end, so a child that fills one pipe cannot block the other; the result puts all
				// of standard error after all of standard output, not interleaved.
				var error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return (process.ExitCode, output + error.Result);
			}
		}

		/// <summary>Starts a server and waits until its port takes connections.</summary>
		public static Process Server(string file, string arguments, int port)
		{
			Process process = Process.Start(Info(file, arguments, null));
			// Reading both pipes asynchronously, with no handler attached, keeps a chatty server
			// from blocking on a full pipe.
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			// Up to 100 tries 100 ms apart, so a server has about ten seconds to listen before
			// this throws.
			for (int i = 0; i < 100; i++)
			{
				try { using (new TcpClient("127.0.0.1", port)) return process; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			throw new InvalidOperationException(file + " did not listen on port " + port);
		}
	}

	/// <summary>
	/// The loopback servers of the send tests: pyftpdlib for FTP and for FTPS, a second sshd with
	/// its own config for SFTP, and a SOCKS proxy through that sshd. The SFTP account is the one
	/// that .ci/run makes.
	/// </summary>
	public sealed class LoopbackServers : IDisposable
	{
		public const string FtpUser = "user", FtpPassword = "secret";
		public const string SftpUser = "sftptest", SftpPassword = "sftptest-password", KeyPassphrase = "key-passphrase";

		public readonly string Root = Path.Combine(Path.GetTempPath(), "loopback-" + Guid.NewGuid().ToString("N"));
		public readonly int FtpPort = Run.FreePort(), FtpsPort = Run.FreePort(), SshPort = Run.FreePort(), SocksPort = Run.FreePort();
		public string FtpRoot { get { return Path.Combine(Root, "ftp"); } }
		public string SftpRoot { get { return Path.Combine(Root, "sftp"); } }
		public string UserKey { get { return Path.Combine(Root, "userkey"); } }
		readonly List<Process> servers = new List<Process>();

		public LoopbackServers()
		{
			foreach (string folder in new[] { "ftp/out", "ftp/temp", "sftp/out", "sftp/temp", "ssh" })
				Directory.CreateDirectory(Path.Combine(Root, folder));
			// World-writable, so that the SFTP account, which is not the user running the tests,
			// can write into out and temp.
			Run.Command("chmod", "-R 777 " + SftpRoot);
			string ssh = Path.Combine(Root, "ssh");
			// The key and the self-signed certificate go into the same cert.pem, which is handed
			// to the FTPS server.
			Run.Command("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=localhost -keyout " + ssh + "/cert.pem -out " + ssh + "/cert.pem");
			Run.Command("ssh-keygen", "-q -t ed25519 -N \"\" -f " + ssh + "/hostkey");
			// The user key is RSA in PEM form and protected by KeyPassphrase, for the private-key
			// login; the host and tunnel keys have no passphrase.
			Run.Command("ssh-keygen", "-q -t rsa -b 2048 -m PEM -N " + KeyPassphrase + " -f " + UserKey);
			Run.Command("ssh-keygen", "-q -t ed25519 -N \"\" -f " + ssh + "/tunnelkey");
			File.WriteAllText(ssh + "/authorized_keys", File.ReadAllText(UserKey + ".pub") + File.ReadAllText(ssh + "/tunnelkey.pub"));
			// sshd listens only on loopback at SshPort; StrictModes no lets it accept key files in
			// the temporary folder without checking their ownership and modes, and password login
			// is on for SftpPassword.
			File.WriteAllText(ssh + "/sshd_config", "Port " + SshPort + "\nListenAddress 127.0.0.1\nHostKey " + ssh + "/hostkey\n"
				+ "PidFile " + ssh + "/sshd.pid\nAuthorizedKeysFile " + ssh + "/authorized_keys\nStrictModes no\nUsePAM no\n"
				+ "PasswordAuthentication yes\nKbdInteractiveAuthentication no\nSubsystem sftp internal-sftp\n");
			// sshd needs this privilege-separation directory to exist before it starts.
			Directory.CreateDirectory("/run/sshd");

			string script = Path.Combine(Run.Here, "ftpserver.py");
			servers.Add(Run.Server("/usr/bin/python3", script + " " + FtpPort + " " + FtpRoot + " " + FtpUser + " " + FtpPassword, FtpPort));
			// The same script serves FTPS over the same root when it is given the certificate file
			// as an extra argument.
			servers.Add(Run.Server("/usr/bin/python3", script + " " + FtpsPort + " " + FtpRoot + " " + FtpUser + " " + FtpPassword + " " + ssh + "/cert.pem", FtpsPort));
			servers.Add(Run.Server("/usr/sbin/sshd", "-D -e -f " + ssh + "/sshd_config", SshPort));
			// ssh -D opens a SOCKS proxy on SocksPort that forwards through the test sshd, logged
			// in as SftpUser with the tunnel key; BatchMode forbids prompts, and host key checking
			// is off because the host key is new on each run. It must start after sshd, which
			// Run.Server has already waited for.
			servers.Add(Run.Server("ssh", "-N -D 127.0.0.1:" + SocksPort + " -p " + SshPort + " -i " + ssh + "/tunnelkey -o BatchMode=yes"
				+ " -o StrictHostKeyChecking=no -o UserKnownHostsFile=/dev/null " + SftpUser + "@127.0.0.1", SocksPort));
		}

		/// <summary>
		/// An AdapterConfig XML holding every element that the adapter reads, for the loopback
		/// FTP server; the changes replace or (with a null value) leave out elements.
		/// </summary>
		public string AdapterConfig(params (string name, string value)[] changes)
		{
			var values = new Dictionary<string, string>
			{
				["FTP_Type"] = "FTP", ["Hostname"] = "127.0.0.1", ["Account"] = "", ["Port"] = FtpPort.ToString(), ["ConnectTimeout"] = "10",
				["Username"] = FtpUser, ["Password"] = FtpPassword, ["FTPMode"] = "Passive", ["LogFTPSession"] = "None",
				["RemoteDirectory"] = "/out", ["TempRemoteDirectory"] = "", ["RemoteFileName"] = "%MessageID%.txt",
				["AuthenticationMode"] = "None", ["FTPTraceMode"] = "None", ["FTPTracePathAndFileName"] = "", ["UsePassiveHostAddress"] = "No",
				["TransferMode"] = "Binary", ["CRLFMode"] = "No Alteration", ["ClientCertificate"] = "", ["ClientCertificatePassword"] = "",
				["ClientCertificateSubject"] = "", ["PrivateKeyFile"] = "", ["PrivateKeyFilePassword"] = "", ["ProxyMode"] = "No Proxy",
				["ProxyHostName"] = "", ["ProxyPort"] = "0", ["ProxyUserName"] = "", ["ProxyPassword"] = "", ["HttpProxyAuthMethod"] = "",
				["TumbleweedCertificateCommonName"] = "", ["InovisVANFTP_SSL"] = "", ["SOCKSVersion"] = "", ["ActivePortStartRange"] = "0",
				["ActivePortEndRange"] = "0", ["ClearControlChannel"] = "No", ["SSH_Private_Key_Path_and_FileName"] = "",
				["SSH_Private_Key_Passphrase"] = "", ["SSHFileAccess"] = "", ["SSH_CreateDisposition"] = "", ["SSH_CreateDispositionAdditional"] = "",
				["SSOAffiliate"] = ""
			};
			// A later change of the same name wins, and a null value marks the element for the
			// filter below to leave out: ("Account", null) drops <Account>, and ("Port", "2121")
			// gives <Port>2121</Port>.
			foreach (var change in changes)
				values[change.name] = change.value;
			return new XElement("Config", values.Where(p => p.Value != null).Select(p => new XElement(p.Key, p.Value))).ToString();
		}

		/// <summary>The same, for the loopback sshd with the SFTP account's password.</summary>
		public string SftpConfig(params (string name, string value)[] changes)
		{
			var sftp = new List<(string, string)> { ("FTP_Type", "SFTP"), ("Port", SshPort.ToString()), ("Username", SftpUser),
				("Password", SftpPassword), ("RemoteDirectory", SftpRoot + "/out") };
			// The caller's changes follow the SFTP ones, so they win: SftpConfig(("Port", "22"))
			// ends with Port 22 rather than SshPort.
			return AdapterConfig(sftp.Concat(changes).ToArray());
		}

		public void Dispose()
		{
			foreach (Process server in servers)
			{
				// Kill throws InvalidOperationException for a process that has already exited;
				// ignoring it lets every server be stopped and Root still be deleted.
				try { server.Kill(); server.WaitForExit(5000); } catch (InvalidOperationException) { }
			}
			Directory.Delete(Root, true);
		}
	}

	/// <summary>
	/// Test classes marked [Collection("loopback servers")] share one LoopbackServers, created
	/// before the first of them runs and disposed after the last.
	/// </summary>
	[CollectionDefinition("loopback servers")]
	public class LoopbackServersCollection : ICollectionFixture<LoopbackServers> { }
}
