/*
 * Tests that check, without any server, how the transmitter builds its send settings, expands
 * file-name macros, reads the send address and normalises folder names. Each test builds an
 * in-memory message through Program.CreateMessage and writes properties into its context. The
 * settings come from either of two sources: an AdapterConfig XML string, or separate properties
 * written under the property schema namespace by Program.WriteDynamicProperties. Either way, a
 * required setting that is absent ends in NoSuchProperty.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPTransmitter;
using FTP_FTPS_SFTP_Common_Utilities;
using Host;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.Samples.BizTalk.Adapter.Common;
using Xunit;

namespace Tests
{
	/// <summary>The send settings, file names and folders: rules that need no server.</summary>
	public class PropertiesTests
	{
		/// <summary>
		/// The namespace under which the transmitter reads per-message properties, as the
		/// NoSuchProperty messages here and in the send tests show.
		/// </summary>
		const string SchemaNamespace = "http://tempuri.org/XMLSchema.xsd";

		/// <summary>
		/// The body is an empty stream, since these tests never send. A null received file name
		/// gives a message with no source file name.
		/// </summary>
		static IBaseMessage Message(string receivedFileName = null)
		{
			return Program.CreateMessage(new MemoryStream(), receivedFileName);
		}

		[Fact]
		public void FromAdapterConfig_ReadsTheXml_AndAbsentOptionalElementsAreEmpty()
		{
			IBaseMessage message = Message();
			// Elements such as FTP_Mode and Account are left out on purpose, so the test can show
			// that they come back as empty strings.
			message.Context.Write("AdapterConfig", Program.AdapterNamespace, "<Config><FTP_Type>SFTP</FTP_Type><Hostname>h</Hostname>"
				+ "<Port>22</Port><ConnectTimeout>7</ConnectTimeout><RemoteFileName>f</RemoteFileName><ProxyPort>8</ProxyPort>"
				+ "<ActivePortStartRange>1</ActivePortStartRange><ActivePortEndRange>2</ActivePortEndRange>"
				+ "<SSH_Private_Key_Path_and_FileName>/k</SSH_Private_Key_Path_and_FileName></Config>");

			var properties = new FTP_FTPS_SFTPTransmitProperties(message, Program.AdapterNamespace);

			Assert.Equal(("SFTP", "h", 22, 7, 8, "/k"), (properties.FTPType, properties.HostName, properties.Port,
				properties.ConnectTimeout, properties.ProxyPort, properties.SSHPrivateKeyPathAndFileName));
			Assert.Equal("", properties.FTPMode);
			Assert.Equal("", properties.Account);
		}

		[Fact]
		public void FromAdapterConfig_MissingRequiredElement_Throws()
		{
			IBaseMessage message = Message();
			message.Context.Write("AdapterConfig", Program.AdapterNamespace, "<Config><FTP_Type>FTP</FTP_Type><Port>21</Port></Config>");

			// Hostname, RemoteFileName and the credentials are all absent, and any one of them is
			// enough to make construction fail.
			Assert.Throws<NoSuchProperty>(() => new FTP_FTPS_SFTPTransmitProperties(message, Program.AdapterNamespace));
		}

		[Fact]
		public void FromContext_AbsentOptionalPropertiesTakeTheirDefaults()
		{
			IBaseMessage message = Message();
			// No AdapterConfig is written, so every value is read from the context, and each
			// optional one left out takes a fixed default.
			Program.WriteDynamicProperties(message.Context, new[] { "FTPType=FTP", "Hostname=h", "Port=21", "Username=u", "Password=p",
				"RemoteFileName=f", "SSHFileAccess=readWrite" });

			var properties = new FTP_FTPS_SFTPTransmitProperties(message, Program.AdapterNamespace);

			Assert.Equal(21, properties.Port);
			Assert.Equal(5, properties.ConnectTimeout);
			Assert.Equal(("Passive", "None", "None", "No", "Binary", "No Alteration", "No Proxy", "None"), (properties.FTPMode,
				properties.LogFTPSession, properties.AuthenticationMode, properties.UsePassiveHostAddress, properties.TransferMode,
				properties.CRLFMode, properties.ProxyMode, properties.SOCKSVersion));
			Assert.Equal("readWrite", properties.SSHFileAccess);
			Assert.Equal("", properties.RemoteDirectory);
		}

		[Fact]
		public void FromContext_MissingRequiredProperty_ThrowsNamingIt()
		{
			IBaseMessage message = Message();
			message.Context.Write("FTPType", SchemaNamespace, "FTP");
			message.Context.Write("Hostname", SchemaNamespace, "h");

			var missing = Assert.Throws<NoSuchProperty>(() => new FTP_FTPS_SFTPTransmitProperties(message, Program.AdapterNamespace));
			// Username and RemoteFileName are also absent, yet Port is the one named, so the
			// constructor fails on the first missing property it reads.
			Assert.Equal(SchemaNamespace + "#Port", missing.Message);
		}

		[Fact]
		public void CreateFileName_ExpandsEveryMacro()
		{
			// The received path "/in/order.xml" should give "order.xml" for %SourceFileName%, with
			// the directory dropped.
			IBaseMessage message = Message("/in/order.xml");
			string name = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message,
				"%MessageID%|%SourceFileName%|%datetime%|%datetime.tz%|%datetime_bts2000%|%time%|%time.tz%");

			// No macro expands to a '|', so splitting on it gives exactly one part for each macro
			// in the pattern.
			string[] parts = name.Split('|');
			Assert.Equal(message.MessageID.ToString(), parts[0]);
			Assert.Equal("order.xml", parts[1]);
			// %datetime% has the form yyyy-MM-ddTHHmmss, and the .tz variants add a sign and a
			// two-digit offset.
			Assert.Matches(@"^\d{4}-\d\d-\d\dT\d{6}$", parts[2]);
			Assert.Matches(@"^\d{4}-\d\d-\d\dT\d{6}[+-]\d\d$", parts[3]);
			Assert.Matches(@"^\d{14}$", parts[4]);
			Assert.Matches(@"^\d{6}$", parts[5]);
			Assert.Matches(@"^\d{6}[+-]\d\d$", parts[6]);

			IBaseMessage unnamed = Message();
			// With no received file name, %SourceFileName% falls back to the message ID.
			Assert.Equal(unnamed.MessageID + ".txt", FTP_FTPS_SFTPTransmitProperties.CreateFileName(unnamed, "%SourceFileName%.txt"));
		}

		[Fact]
		public void CreateProperties_StripsTheProtocolAlias()
		{
			var adapter = new FTP_FTPS_SFTPTransmitAdapter();

			Assert.Equal("host/out", ((FTP_FTPS_SFTPTransmitProperties)adapter.CreateProperties("FTP_FTPS_SFTP://host/out")).Uri);
			Assert.Equal("host/out", ((FTP_FTPS_SFTPTransmitProperties)adapter.CreateProperties("ftp_ftps_sftp://host/out")).Uri);
			Assert.Equal("ftp://host", ((FTP_FTPS_SFTPTransmitProperties)adapter.CreateProperties("ftp://host")).Uri);
		}

		[Fact]
		public void CleanedUpFTPFolderName_EndsInOneSlash_UnlessEmpty()
		{
			// An empty folder stays empty instead of becoming "/".
			Assert.Equal("", FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName("", "FTPS"));
			Assert.Equal("/out/", FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName("/out", "FTPS"));
			// Backslashes become slashes, the doubled slash at the end collapses to one, and no
			// leading slash is added.
			Assert.Equal("out/in/", FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName("out\\in//", "SFTP"));
		}
	}
}
