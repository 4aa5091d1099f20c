// Stands in for the Parse game server: the saved rows (copies), kept in this process only. No network.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Parse
{
	public static class ParseStore
	{
		static List<ParseObject> rows = new List<ParseObject>();

		// For tests: forgets every saved row.
		public static void Clear()
		{
			lock (rows) rows.Clear();
		}

		// A new object gets a new id and row; one with an id updates the fields it carries in that row.
		// The rows don't outlive the process while PlayerPrefs keep the id, so an id not found here
		// starts its row again under that id.
		internal static void Save(ParseObject obj)
		{
			lock (rows)
			{
				if (string.IsNullOrEmpty(obj.ObjectId)) obj.ObjectId = NewId();
				ParseObject row = rows.FirstOrDefault(r => r.className == obj.className && r.ObjectId == obj.ObjectId);
				if (row == null) rows.Add(obj.Copy());
				else foreach (KeyValuePair<string, object> kv in obj.data) row.data[kv.Key] = kv.Value;
			}
		}

		internal static List<ParseObject> Find(string className, List<Func<ParseObject, bool>> conditions, int limit)
		{
			lock (rows)
			{
				return rows.Where(r => r.className == className && conditions.All(c => c(r))).Take(limit).Select(r => r.Copy()).ToList();
			}
		}

		// Numbers match by value whatever their type (5 matches 5L), as they do in Parse's JSON.
		internal static bool Same(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
			return Equals(a, b);
		}

		internal static bool IsNumber(object o)
		{
			return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong
				|| o is float || o is double || o is decimal;
		}

		static string NewId()
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			char[] id = new char[10];
			for (int i = 0; i < id.Length; i++) id[i] = chars[Random.Shared.Next(chars.Length)];
			return new string(id);
		}
	}
}
