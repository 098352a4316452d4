/*
 * Integration tests that push messages through Program.Send, as the messaging engine would, to
 * FTP, FTPS, SFTP and SOCKS servers on the loopback interface, then inspect the server directories
 * on disk. The LoopbackServers fixture supplies ports, root folders, credentials and a base
 * adapter configuration, and each test overrides only the named elements it needs. Program.Send
 * returns null on success and returns the exception on failure. Most failures must arrive as
 * FTP_FTPS_SFTPException with a given message, while a missing dynamic property surfaces as
 * NoSuchProperty.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPExceptions;
using Host;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.Samples.BizTalk.Adapter.Common;
using Xunit;

namespace Tests
{
	/// <summary>Sends through the adapter, driven as the engine does, to the loopback servers.</summary>
	[Collection("loopback servers")]
	public class SendTests
	{
		readonly LoopbackServers servers;

		public SendTests(LoopbackServers servers) { this.servers = servers; }

		/// <summary>
		/// The default received path makes %SourceFileName% expand to "order.xml".
		/// </summary>
		static IBaseMessage Message(string body, string receivedFileName = "/in/order.xml")
		{
			return Program.CreateMessage(new MemoryStream(Encoding.UTF8.GetBytes(body)), receivedFileName);
		}

		/// <summary>
		/// Writing AdapterConfig in the adapter namespace makes the transmitter take its settings
		/// from this XML rather than from dynamic properties.
		/// </summary>
		static (IBaseMessage message, Exception failure) Send(string adapterConfig, string body = "body")
		{
			IBaseMessage message = Message(body);
			message.Context.Write("AdapterConfig", Program.AdapterNamespace, adapterConfig);
			return (message, Program.Send(message));
		}

		static void AssertFailed(Exception failure, string reason)
		{
			// IsType requires this exact exception type and rejects a subclass, so a raw network
			// or protocol exception counts as a failure here.
			Assert.IsType<FTP_FTPS_SFTPException>(failure);
			Assert.Contains(reason, failure.Message);
		}

		[Fact]
		public void Ftp_SendsStraightIntoRemoteDirectory_NamedByMacros()
		{
			// With no RemoteDirectory given here, the file lands in /out under the FTP root.
			var sent = Send(servers.AdapterConfig(("RemoteFileName", "%SourceFileName%-%MessageID%-%datetime%.dat")), "plain ftp");

			Assert.Null(sent.failure);
			// The timestamp is not known in advance, so the file is found with a wildcard, and
			// Single makes sure that only one file matched.
			string[] files = Directory.GetFiles(servers.FtpRoot + "/out", "order.xml-" + sent.message.MessageID + "-*.dat");
			Assert.Matches(@"-\d{4}-\d{2}-\d{2}T\d{6}\.dat$", Assert.Single(files));
			Assert.Equal("plain ftp", File.ReadAllText(files[0]));
		}

		[Fact]
		public void Ftp_SendsThroughTempRemoteDirectory_ThenRenames()
		{
			var sent = Send(servers.AdapterConfig(("TempRemoteDirectory", "/temp/"), ("RemoteFileName", "temp-%MessageID%.txt")), "via temp");

			Assert.Null(sent.failure);
			Assert.Equal("via temp", File.ReadAllText(servers.FtpRoot + "/out/temp-" + sent.message.MessageID + ".txt"));
			// The upload is first written in /temp and then renamed into /out, so nothing for this
			// message may remain in /temp.
			Assert.Empty(Directory.GetFiles(servers.FtpRoot + "/temp", "temp-" + sent.message.MessageID + "*"));
		}

		[Fact]
		public void Ftps_SendsOverExplicitTls_AndChecksTheServerCommonName()
		{
			var config = new[] { ("FTP_Type", "FTPS"), ("Port", servers.FtpsPort.ToString()), ("AuthenticationMode", "Explicit TLS"),
				("RemoteFileName", "tls-%MessageID%.txt") };
			var sent = Send(servers.AdapterConfig(config), "over tls");

			Assert.Null(sent.failure);
			Assert.Equal("over tls", File.ReadAllText(servers.FtpRoot + "/out/tls-" + sent.message.MessageID + ".txt"));

			// The expected common name is changed to one that the server certificate does not
			// carry, and the TLS check must reject the connection.
			var other = Send(servers.AdapterConfig(config[0], config[1], config[2], ("TumbleweedCertificateCommonName", "other.example")));
			AssertFailed(other.failure, "is not for other.example");
		}

		[Fact]
		public void Ftp_WrongPassword_EndsInTheAdaptersException()
		{
			// The FTP path writes a space after "server:", unlike the SFTP message checked further
			// down.
			AssertFailed(Send(servers.AdapterConfig(("Password", "wrong"))).failure, "Unable to Connect to server: 127.0.0.1");
		}

		[Fact]
		public void Ftp_MissingRemoteDirectory_EndsInTheAdaptersException()
		{
			// The trailing slash in the message shows that the folder name is normalised before
			// the directory is looked up.
			AssertFailed(Send(servers.AdapterConfig(("RemoteDirectory", "/missing"))).failure, "Unable to find remote directory: /missing/");
		}

		[Fact]
		public void NoServer_EndsInTheAdaptersException()
		{
			// Run.FreePort gives a port on which no server answers, so the connection attempt
			// fails.
			AssertFailed(Send(servers.AdapterConfig(("Port", Run.FreePort().ToString()))).failure, "Unable to Connect to server");
		}

		[Fact]
		public void Ftp_SendsThroughSocksProxy()
		{
			var proxy = new[] { ("ProxyMode", "SOCKS"), ("ProxyHostName", "127.0.0.1"), ("SOCKSVersion", "5"), ("RemoteFileName", "socks-%MessageID%.txt") };
			var sent = Send(servers.AdapterConfig(proxy[0], proxy[1], proxy[2], proxy[3], ("ProxyPort", servers.SocksPort.ToString())), "via socks");

			Assert.Null(sent.failure);
			Assert.Equal("via socks", File.ReadAllText(servers.FtpRoot + "/out/socks-" + sent.message.MessageID + ".txt"));
			// The proxy port is pointed at a free port, and only some failure is required here,
			// not the adapter's exception type.
			Assert.NotNull(Send(servers.AdapterConfig(proxy[0], proxy[1], proxy[2], ("ProxyPort", Run.FreePort().ToString()))).failure);
		}

		[Fact]
		public void Tracing_WritesToTheTraceFile_WithTheSessionLog()
		{
			// A fresh GUID in the name keeps each run's trace separate from earlier runs in the
			// shared root.
			string trace = Path.Combine(servers.Root, "trace-" + Guid.NewGuid() + ".log");
			var sent = Send(servers.AdapterConfig(("FTPTraceMode", "File"), ("FTPTracePathAndFileName", trace), ("LogFTPSession", "Yes")));

			Assert.Null(sent.failure);
			string text = File.ReadAllText(trace);
			// A trace line is a millisecond timestamp, the level and the text, and STOR shows that
			// the FTP session log was also written.
			Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} Information: Successfully sent file: " + sent.message.MessageID, text);
			Assert.Contains("STOR", text);

			string untraced = trace + ".none";
			// FTPTraceMode is not set to File here, so giving a path and LogFTPSession alone must
			// create no trace file.
			Assert.Null(Send(servers.AdapterConfig(("FTPTracePathAndFileName", untraced), ("LogFTPSession", "Yes"))).failure);
			Assert.False(File.Exists(untraced));
		}

		[Fact]
		public void SSOAffiliate_ReplacesTheConfiguredCredentials()
		{
			string store = Path.Combine(servers.Root, "sso.txt");
			// The store holds one "affiliate=user:password" line per affiliate.
			File.WriteAllText(store, "FtpAffiliate=" + LoopbackServers.FtpUser + ":" + LoopbackServers.FtpPassword + "\n");
			// The variable stays set for the rest of the process, and so for later tests in this
			// collection too.
			Environment.SetEnvironmentVariable("SSO_CREDENTIALS_FILE", store);

			// The configured login is wrong on purpose, so only the affiliate's credentials can
			// let this send succeed.
			var sent = Send(servers.AdapterConfig(("Username", "nobody"), ("Password", "wrong"), ("SSOAffiliate", "FtpAffiliate")));
			Assert.Null(sent.failure);
			// With no RemoteFileName override, the file is named from the message ID with a .txt
			// extension.
			Assert.True(File.Exists(servers.FtpRoot + "/out/" + sent.message.MessageID + ".txt"));
			AssertFailed(Send(servers.AdapterConfig(("SSOAffiliate", "Unknown"))).failure, "Unable to Connect to server");
		}

		[Fact]
		public void Sftp_SendsStraightIntoRemoteDirectory_WithPasswordAndDefaults()
		{
			var sent = Send(servers.SftpConfig(("RemoteFileName", "sftp-%MessageID%.txt")), "over sftp");

			Assert.Null(sent.failure);
			Assert.Equal("over sftp", File.ReadAllText(servers.SftpRoot + "/out/sftp-" + sent.message.MessageID + ".txt"));
		}

		[Fact]
		public void Sftp_SendsWithPrivateKey_ThroughTempRemoteDirectory()
		{
			// An empty password leaves the passphrase-protected private key as the only way to log
			// in.
			var sent = Send(servers.SftpConfig(("Password", ""), ("SSH_Private_Key_Path_and_FileName", servers.UserKey),
				("SSH_Private_Key_Passphrase", LoopbackServers.KeyPassphrase), ("TempRemoteDirectory", servers.SftpRoot + "/temp"),
				("RemoteFileName", "key-%MessageID%.txt")), "with key");

			Assert.Null(sent.failure);
			Assert.Equal("with key", File.ReadAllText(servers.SftpRoot + "/out/key-" + sent.message.MessageID + ".txt"));
			Assert.Empty(Directory.GetFiles(servers.SftpRoot + "/temp"));

			// The target directory does not exist, so the upload to the temp folder works but the
			// move out of it fails.
			var unmoved = Send(servers.SftpConfig(("TempRemoteDirectory", servers.SftpRoot + "/temp"), ("RemoteDirectory", servers.SftpRoot + "/missing")));
			AssertFailed(unmoved.failure, "not able to move file from: " + servers.SftpRoot + "/temp/");
		}

		[Fact]
		public void Sftp_CreateNewOnAnExistingFile_EndsInTheAdaptersException()
		{
			File.WriteAllText(servers.SftpRoot + "/out/exists.txt", "old");
			// Opening the file to all users lets the SFTP login overwrite it in the second send.
			Run.Command("chmod", "666 " + servers.SftpRoot + "/out/exists.txt");
			var sent = Send(servers.SftpConfig(("RemoteFileName", "exists.txt"), ("SSH_CreateDisposition", "createNew")), "new");

			// createNew refuses an existing file, and the content check after it proves that the
			// old data was left as it was.
			AssertFailed(sent.failure, "was not able to send file: " + servers.SftpRoot + "/out/exists.txt");
			Assert.Equal("old", File.ReadAllText(servers.SftpRoot + "/out/exists.txt"));

			// push, together with the default disposition, replaces the existing content instead
			// of failing.
			var pushed = Send(servers.SftpConfig(("RemoteFileName", "exists.txt"), ("SSH_CreateDispositionAdditional", "push")), "truncated");
			Assert.Null(pushed.failure);
			Assert.Equal("truncated", File.ReadAllText(servers.SftpRoot + "/out/exists.txt"));
		}

		[Fact]
		public void Sftp_WrongPassword_EndsInTheAdaptersException()
		{
			AssertFailed(Send(servers.SftpConfig(("Password", "wrong"))).failure, "Unable to Connect to server:127.0.0.1");
		}

		[Fact]
		public void Sftp_SendsThroughSocksProxy()
		{
			var sent = Send(servers.SftpConfig(("ProxyHostName", "127.0.0.1"), ("ProxyPort", servers.SocksPort.ToString()),
				("SOCKSVersion", "5"), ("RemoteFileName", "socks-%MessageID%.txt")), "sftp via socks");

			Assert.Null(sent.failure);
			Assert.Equal("sftp via socks", File.ReadAllText(servers.SftpRoot + "/out/socks-" + sent.message.MessageID + ".txt"));
		}

		[Fact]
		public void DynamicSend_TakesItsSettingsFromThePropertySchema()
		{
			IBaseMessage message = Message("dynamic");
			// No AdapterConfig is written, so Send must build its settings from these schema
			// properties alone.
			Program.WriteDynamicProperties(message.Context, new[] { "FTPType=FTP", "Hostname=127.0.0.1", "Port=" + servers.FtpPort,
				"Username=" + LoopbackServers.FtpUser, "Password=" + LoopbackServers.FtpPassword, "RemoteDirectory=/out",
				"RemoteFileName=dynamic-%MessageID%.txt" });

			Assert.Null(Program.Send(message));
			Assert.Equal("dynamic", File.ReadAllText(servers.FtpRoot + "/out/dynamic-" + message.MessageID + ".txt"));
		}

		[Fact]
		public void DynamicSend_WithoutARequiredProperty_EndsInNoSuchProperty()
		{
			IBaseMessage message = Message("dynamic");
			Program.WriteDynamicProperties(message.Context, new[] { "FTPType=FTP", "Hostname=127.0.0.1", "Port=" + servers.FtpPort,
				"Password=x", "RemoteFileName=x.txt" });

			Exception failure = Program.Send(message);
			// This error surfaces as the raw NoSuchProperty, not wrapped in
			// FTP_FTPS_SFTPException.
			Assert.IsType<NoSuchProperty>(failure);
			Assert.Equal("http://tempuri.org/XMLSchema.xsd#Username", failure.Message);
		}
	}
}
