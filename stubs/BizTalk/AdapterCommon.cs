// Stand-in of the BizTalk SDK's base adapter classes (Microsoft.Samples.BizTalk.Adapter.Common),
// written from the adapter's calls: the engine initializes the transmitter with its transport
// proxy, loads the send handler's property bag, gets a batch, transmits messages and ends the
// batch; the batch hands each message to an endpoint and tells the proxy the outcome.
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.BizTalk.Component.Interop;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.TransportProxy.Interop;

namespace Microsoft.Samples.BizTalk.Adapter.Common
{
	/// <summary>Thrown when a required configuration value or message property is missing.</summary>
	public class NoSuchProperty : ApplicationException
	{
		public NoSuchProperty(string propertyName) : base(propertyName) { }
	}

	public abstract class ConfigProperties
	{
		/// <summary>The text of the node at path; a missing node throws NoSuchProperty.</summary>
		public static string Extract(XmlDocument document, string path, string alt)
		{
			XmlNode node = document.SelectSingleNode(path);
			if (node == null)
				throw new NoSuchProperty(path);
			return node.InnerText;
		}

		/// <summary>The text of the node at path, or alt when there is no such node.</summary>
		public static string IfExistsExtract(XmlDocument document, string path, string alt)
		{
			XmlNode node = document.SelectSingleNode(path);
			return node == null ? alt : node.InnerText;
		}

		public static int ExtractInt(XmlDocument document, string path)
		{
			return int.Parse(Extract(document, path, string.Empty));
		}

		/// <summary>The "AdapterConfig" XML of a property bag, or null when it holds none.</summary>
		public static XmlDocument IfExistsExtractConfigDom(IPropertyBag propertyBag)
		{
			object value;
			propertyBag.Read("AdapterConfig", out value, 0);
			if (!(value is string xml))
				return null;
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return document;
		}
	}

	public class EndpointParameters { }

	public abstract class AsyncTransmitterEndpoint
	{
		protected AsyncTransmitterEndpoint(AsyncTransmitter asyncTransmitter) { }

		public virtual void Open(EndpointParameters endpointParameters, IPropertyBag handlerPropertyBag, string propertyNamespace) { }

		public abstract IBaseMessage ProcessMessage(IBaseMessage message);
	}

	public abstract class AsyncTransmitter
	{
		public AsyncTransmitter(string name, string version, string description, string transportType,
			Guid clsid, string propertyNamespace, Type endpointType, int maxBatchSize)
		{
			MaxBatchSize = maxBatchSize;
		}

		public IBTTransportProxy TransportProxy { get; private set; }
		public int MaxBatchSize { get; }
		public IPropertyBag HandlerPropertyBag { get; private set; }

		public void Initialize(IBTTransportProxy transportProxy) { TransportProxy = transportProxy; }

		/// <summary>Loads the send handler's property bag.</summary>
		public void Load(IPropertyBag propertyBag, int errorLog)
		{
			HandlerPropertyBag = propertyBag;
			HandlerPropertyBagLoaded();
		}

		public IBTTransmitterBatch GetBatch() { return CreateAsyncTransmitterBatch(); }

		protected virtual void HandlerPropertyBagLoaded() { }

		protected abstract IBTTransmitterBatch CreateAsyncTransmitterBatch();
	}

	public class AsyncTransmitterBatch : IBTTransmitterBatch
	{
		readonly Type endpointType;
		readonly string propertyNamespace;
		readonly IBTTransportProxy transportProxy;
		readonly AsyncTransmitter asyncTransmitter;
		readonly List<IBaseMessage> messages = new List<IBaseMessage>();

		public AsyncTransmitterBatch(int maxBatchSize, Type endpointType, string propertyNamespace,
			IPropertyBag handlerPropertyBag, IBTTransportProxy transportProxy, AsyncTransmitter asyncTransmitter)
		{
			this.endpointType = endpointType;
			this.propertyNamespace = propertyNamespace;
			this.transportProxy = transportProxy;
			this.asyncTransmitter = asyncTransmitter;
		}

		/// <summary>Queues the message; it is sent when the batch is done.</summary>
		public bool TransmitMessage(IBaseMessage msg)
		{
			messages.Add(msg);
			return false;
		}

		public void Done()
		{
			AsyncTransmitterEndpoint endpoint = (AsyncTransmitterEndpoint)Activator.CreateInstance(endpointType, asyncTransmitter);
			endpoint.Open(new EndpointParameters(), asyncTransmitter.HandlerPropertyBag, propertyNamespace);
			foreach (IBaseMessage message in messages)
			{
				try
				{
					endpoint.ProcessMessage(message);
					transportProxy.DeleteMessage(message);
				}
				catch (Exception e)
				{
					transportProxy.SetErrorInfo(message, e);
				}
			}
			messages.Clear();
		}
	}
}
