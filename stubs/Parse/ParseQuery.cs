// Stands in for the Parse SDK's ParseQuery<T>: a query on one class of the in-process ParseStore. Each
// Where/Limit returns a new query, as in Parse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		string className;
		List<Func<ParseObject, bool>> conditions = new List<Func<ParseObject, bool>>();
		int limit = 100; // Parse's default limit

		internal ParseQuery(string className)
		{
			this.className = className;
		}

		ParseQuery<T> With(Func<ParseObject, bool> condition, int limit)
		{
			ParseQuery<T> q = new ParseQuery<T>(className);
			q.conditions.AddRange(conditions);
			if (condition != null) q.conditions.Add(condition);
			q.limit = limit;
			return q;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return With(o => o.ContainsKey(key) && ParseStore.Same(o[key], value), limit);
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			List<TIn> list = values.ToList();
			return With(o => o.ContainsKey(key) && list.Any(v => ParseStore.Same(o[key], v)), limit);
		}

		public ParseQuery<T> Limit(int count)
		{
			return With(null, count);
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			IEnumerable<T> rows = ParseStore.Find(className, conditions, limit).Cast<T>().ToList();
			return Task.FromResult(rows);
		}

		// With no matching row the task faults with a ParseException, as Parse's does.
		public Task<T> FirstAsync()
		{
			List<ParseObject> rows = ParseStore.Find(className, conditions, 1);
			if (rows.Count == 0) return Task.FromException<T>(new ParseException("No results matched the query."));
			return Task.FromResult((T)rows[0]);
		}
	}
}
