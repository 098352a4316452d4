// The example host: it does BizTalk's part and no more. It creates the project's real classes and
// drives them the way the engine does, with the engine's side from stubs/BizTalk.
using System;
using System.IO;
using System.Xml;
using EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPTransmitter;
using Microsoft.BizTalk.Component.Interop;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.TransportProxy.Interop;
using Microsoft.XLANGs.BaseTypes;

namespace Host
{
	public static class Program
	{
		public const string AdapterNamespace = "http://schemas.microsoft.com/FTP_FTPS_SFTP";
		public const string FileNamespace = "http://schemas.microsoft.com/BizTalk/2003/file-properties";

		public static int Main(string[] args)
		{
			if (args.Length >= 3 && args[0] == "send" || args.Length >= 3 && args[0] == "send-dynamic")
			{
				IBaseMessage message = CreateMessage(File.OpenRead(args[2]), args.Length > 3 ? args[3] : null);
				if (args[0] == "send")
					message.Context.Write("AdapterConfig", AdapterNamespace, File.ReadAllText(args[1]));
				else
					WriteDynamicProperties(message.Context, File.ReadAllLines(args[1]));
				Exception failure = Send(message);
				Console.WriteLine(failure == null ? "sent" : "failed: " + failure.Message);
				return failure == null ? 0 : 1;
			}
			if (args.Length == 4 && args[0] == "pgp")
			{
				IBaseMessage message = CreateMessage(File.OpenRead(args[2]), Path.GetFileName(args[2]));
				message = RunPgp(LoadPipelineConfig(args[1]), message);
				using (FileStream output = File.Create(args[3]))
					message.BodyPart.Data.CopyTo(output);
				Console.WriteLine("ReceivedFileName: " + message.Context.Read("ReceivedFileName", FileNamespace));
				return 0;
			}
			Console.Error.WriteLine("usage: Host send ADAPTERCONFIG.xml BODYFILE [ReceivedFileName]\n"
				+ "       Host send-dynamic PROPERTIESFILE BODYFILE [ReceivedFileName]\n"
				+ "       Host pgp PIPELINECONFIG.xml INFILE OUTFILE");
			return 2;
		}

		public static IBaseMessage CreateMessage(Stream body, string receivedFileName)
		{
			IBaseMessageFactory factory = new TransportProxy().GetMessageFactory();
			IBaseMessage message = factory.CreateMessage();
			IBaseMessagePart part = factory.CreateMessagePart();
			part.Data = body;
			message.AddPart("Body", part, true);
			if (receivedFileName != null)
				message.Context.Write("ReceivedFileName", FileNamespace, receivedFileName);
			return message;
		}

		/// <summary>Sends one message through the adapter; answers the failure, or null when it was sent.</summary>
		public static Exception Send(IBaseMessage message)
		{
			TransportProxy proxy = new TransportProxy();
			FTP_FTPS_SFTPTransmitAdapter adapter = new FTP_FTPS_SFTPTransmitAdapter();
			adapter.Initialize(proxy);
			adapter.Load(new PropertyBag(), 0);
			IBTTransmitterBatch batch = adapter.GetBatch();
			batch.TransmitMessage(message);
			batch.Done();
			Exception failure;
			return proxy.Failed.TryGetValue(message, out failure) ? failure : null;
		}

		/// <summary>Writes each Name=Value line through the property schema's class of that name.</summary>
		public static void WriteDynamicProperties(IBaseMessageContext context, string[] lines)
		{
			foreach (string line in lines)
			{
				int equals = line.IndexOf('=');
				if (equals <= 0)
					continue;
				string name = line.Substring(0, equals).Trim();
				Type type = typeof(FTP_FTPS_SFTP_DynamicTransport.RemoteDirectory).Assembly.GetType("FTP_FTPS_SFTP_DynamicTransport." + name, true);
				PropertyBase property = (PropertyBase)Activator.CreateInstance(type);
				context.Write(property.Name.Name, property.Name.Namespace, Convert.ChangeType(line.Substring(equals + 1), property.Type));
			}
		}

		/// <summary>A property bag filled from the child elements of the XML's root; the flags as booleans.</summary>
		public static IPropertyBag LoadPipelineConfig(string file)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			IPropertyBag bag = new PropertyBag();
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
					continue;
				object value = node.Name.EndsWith("Flag") ? (object)bool.Parse(node.InnerText) : node.InnerText;
				bag.Write(node.Name, ref value);
			}
			return bag;
		}

		public static IBaseMessage RunPgp(IPropertyBag configuration, IBaseMessage message)
		{
			PGP_Pipeline_Component.PGP component = new PGP_Pipeline_Component.PGP();
			component.Load(configuration, 0);
			return component.Execute(new PipelineContext(), message);
		}
	}
}
