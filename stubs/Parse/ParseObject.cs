// Stands in for the Parse SDK's ParseObject: a row of a class (table) on the Parse game server. Here the
// server is the in-process ParseStore, so SaveAsync and the queries finish at once.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal string className;
		internal Dictionary<string, object> data = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		// Given by the server on the first save; a set id makes the save update that row.
		public string ObjectId { get; set; }

		public object this[string key]
		{
			get { return data[key]; }
			set { data[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return data.ContainsKey(key);
		}

		// As in Parse, a stored number is converted to the numeric type asked for.
		public T Get<T>(string key)
		{
			object value = data[key];
			if (value is T) return (T)value;
			if (ParseStore.IsNumber(value) && ParseStore.IsNumber(default(T))) return (T)Convert.ChangeType(value, typeof(T));
			return (T)value;
		}

		public Task SaveAsync()
		{
			ParseStore.Save(this);
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		internal ParseObject Copy()
		{
			ParseObject copy = new ParseObject(className);
			copy.ObjectId = ObjectId;
			copy.data = new Dictionary<string, object>(data);
			return copy;
		}
	}
}
