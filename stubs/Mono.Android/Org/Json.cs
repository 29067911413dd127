// Stand-in for Mono.Android's Org.Json peers, which the TomTom binding passes to and from Java.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public JSONObject() { }

		public JSONObject(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public JSONObject Put(string name, object value)
		{
			// A null value is stored here, so Has gives true, while Java's put removes the name.
			values[name] = value;
			return this;
		}

		public bool Has(string name) => values.ContainsKey(name);

		public object Opt(string name) => values.TryGetValue(name, out var v) ? v : null;

		public string OptString(string name) => Opt(name)?.ToString() ?? string.Empty;
	}

	public class JSONArray : Java.Lang.Object
	{
		readonly List<object> values = new List<object>();

		public JSONArray() { }

		public JSONArray(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public int Length() => values.Count;

		public JSONArray Put(object value)
		{
			values.Add(value);
			return this;
		}

		public object Opt(int index) => index >= 0 && index < values.Count ? values[index] : null;
	}
}
