// Stand-in of Windows Management Instrumentation (Mono's System.Management only throws
// NotImplementedException). Instances are kept on disk, in the folder that the setting WMI_STORE
// names (by default ~/.local/share/wmi): <store>/<scope>/<class>/<Name>.txt, one Property=Value a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
	public enum PutType { None, UpdateOnly, CreateOnly, UpdateOrCreate }

	public class PutOptions
	{
		public PutType Type { get; set; } = PutType.UpdateOrCreate;
	}

	public class ObjectGetOptions { }

	public class ManagementException : Exception
	{
		public ManagementException(string message) : base(message) { }
	}

	public class ManagementClass : System.ComponentModel.Component
	{
		readonly string folder;

		public ManagementClass(string scope, string path, ObjectGetOptions options)
		{
			string store = Environment.GetEnvironmentVariable("WMI_STORE");
			if (string.IsNullOrEmpty(store))
				store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wmi");
			folder = Path.Combine(store, scope.Replace('\\', '/'), path);
		}

		public ManagementObject CreateInstance() { return new ManagementObject(folder); }
	}

	public class ManagementObject : System.ComponentModel.Component
	{
		readonly string folder;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		internal ManagementObject(string folder) { this.folder = folder; }

		public object this[string propertyName]
		{
			// Any name that was not set reads as null and any name can be set, with no class
			// schema behind it, whereas System.Management throws a ManagementException for a
			// property that the WMI class does not define.
			get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
			set { properties[propertyName] = value; }
		}

		/// <summary>Stores the instance under its key, Name.</summary>
		public void Put(PutOptions options)
		{
			string file = Path.Combine(folder, this["Name"] + ".txt");
			bool exists = File.Exists(file);
			if (exists && options.Type == PutType.CreateOnly)
				throw new ManagementException("Instance already exists: " + this["Name"]);
			if (!exists && options.Type == PutType.UpdateOnly)
				throw new ManagementException("Not found: " + this["Name"]);
			Directory.CreateDirectory(folder);
			File.WriteAllLines(file, properties.Select(p => p.Key + "=" + p.Value));
		}
	}
}
