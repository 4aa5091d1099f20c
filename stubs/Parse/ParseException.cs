// Stands in for the Parse SDK's ParseException: the error a failed query (FirstAsync with no row) faults its task with.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		public ParseException(string message) : base(message)
		{
		}
	}
}
