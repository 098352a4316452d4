// Stand-in of BizTalk Server (a host program, not rebuilt): the interop types that the parts use,
// and the engine's side of them in its plainest working form (an in-memory message, context,
// part, message factory, property bag, pipeline context and transport proxy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.BizTalk.Component.Interop;
using Microsoft.BizTalk.Message.Interop;

namespace Microsoft.BizTalk.Message.Interop
{
	public interface IBaseMessageContext
	{
		object Read(string strName, string strNamespace);
		void Write(string strName, string strNamespace, object obj);
	}

	public interface IBaseMessagePart
	{
		Stream Data { get; set; }
		Stream GetOriginalDataStream();
	}

	public interface IBaseMessage
	{
		Guid MessageID { get; }
		IBaseMessageContext Context { get; set; }
		IBaseMessagePart BodyPart { get; }
		void AddPart(string partName, IBaseMessagePart part, bool bBody);
	}

	public interface IBaseMessageFactory
	{
		IBaseMessage CreateMessage();
		IBaseMessagePart CreateMessagePart();
	}

	/// <summary>The engine's in-memory message context, keyed by name and namespace.</summary>
	public class MessageContext : IBaseMessageContext
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public object Read(string strName, string strNamespace)
		{
			object value;
			return values.TryGetValue(strNamespace + "#" + strName, out value) ? value : null;
		}

		public void Write(string strName, string strNamespace, object obj)
		{
			values[strNamespace + "#" + strName] = obj;
		}
	}

	/// <summary>The engine's message part: the original stream stays as it came in.</summary>
	public class MessagePart : IBaseMessagePart
	{
		Stream original;
		Stream data;

		public Stream Data
		{
			get { return data; }
			set { data = value; if (original == null) original = value; }
		}

		public Stream GetOriginalDataStream() { return original; }
	}

	public class Message : IBaseMessage
	{
		readonly Guid messageID = Guid.NewGuid();
		IBaseMessagePart bodyPart;

		public Message() { Context = new MessageContext(); }

		public Guid MessageID { get { return messageID; } }
		public IBaseMessageContext Context { get; set; }
		public IBaseMessagePart BodyPart { get { return bodyPart; } }

		public void AddPart(string partName, IBaseMessagePart part, bool bBody)
		{
			if (bBody) bodyPart = part;
		}
	}

	public class MessageFactory : IBaseMessageFactory
	{
		public IBaseMessage CreateMessage() { return new Message(); }
		public IBaseMessagePart CreateMessagePart() { return new MessagePart(); }
	}
}

namespace Microsoft.BizTalk.Component.Interop
{
	public interface IPropertyBag
	{
		void Read(string propName, out object ptrVar, int errorLog);
		void Write(string propName, ref object ptrVar);
	}

	public interface IComponent
	{
		IBaseMessage Execute(IPipelineContext pContext, IBaseMessage pInMsg);
	}

	public interface IBaseComponent
	{
		string Name { get; }
		string Version { get; }
		string Description { get; }
	}

	public interface IPersistPropertyBag
	{
		void GetClassID(out Guid classID);
		void InitNew();
		void Load(IPropertyBag propertyBag, int errorLog);
		void Save(IPropertyBag propertyBag, bool clearDirty, bool saveAllProperties);
	}

	public interface IComponentUI
	{
		IntPtr Icon { get; }
		IEnumerator Validate(object projectSystem);
	}

	public interface IResourceTracker
	{
		void AddResource(object resource);
	}

	public interface IPipelineContext
	{
		IResourceTracker ResourceTracker { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ComponentCategoryAttribute : Attribute
	{
		public ComponentCategoryAttribute(string category) { Category = category; }
		public string Category { get; }
	}

	public static class CategoryTypes
	{
		public const string CATID_Any = "CATID_Any";
		public const string CATID_Streamable = "CATID_Streamable";
		public const string CATID_PipelineComponent = "CATID_PipelineComponent";
	}

	/// <summary>The engine's property bag: a missing property reads as null.</summary>
	public class PropertyBag : IPropertyBag
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void Read(string propName, out object ptrVar, int errorLog)
		{
			values.TryGetValue(propName, out ptrVar);
		}

		public void Write(string propName, ref object ptrVar)
		{
			values[propName] = ptrVar;
		}
	}

	/// <summary>The engine's pipeline context; its resource tracker disposes what it was given.</summary>
	public class PipelineContext : IPipelineContext, IResourceTracker, IDisposable
	{
		readonly List<object> resources = new List<object>();

		public IResourceTracker ResourceTracker { get { return this; } }

		public void AddResource(object resource) { resources.Add(resource); }

		public void Dispose()
		{
			foreach (object resource in resources)
				(resource as IDisposable)?.Dispose();
			resources.Clear();
		}
	}
}

namespace Microsoft.BizTalk.TransportProxy.Interop
{
	public interface IBTTransmitterBatch
	{
		bool TransmitMessage(IBaseMessage msg);
		void Done();
	}

	public interface IBTTransportProxy
	{
		IBaseMessageFactory GetMessageFactory();
		void DeleteMessage(IBaseMessage msg);
		void SetErrorInfo(IBaseMessage msg, Exception e);
	}

	/// <summary>The engine's transport proxy: records which messages were sent and which failed.</summary>
	public class TransportProxy : IBTTransportProxy
	{
		public List<IBaseMessage> Sent { get; } = new List<IBaseMessage>();
		public Dictionary<IBaseMessage, Exception> Failed { get; } = new Dictionary<IBaseMessage, Exception>();

		public IBaseMessageFactory GetMessageFactory() { return new MessageFactory(); }
		public void DeleteMessage(IBaseMessage msg) { Sent.Add(msg); }
		public void SetErrorInfo(IBaseMessage msg, Exception e) { Failed[msg] = e; }
	}
}
