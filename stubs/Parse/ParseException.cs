// Stands in for the Parse SDK's ParseException: the error a failed query (FirstAsync with no row) faults its task with.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode { ObjectNotFound = 101 }

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message) : base(message)
		{
			Code = code;
		}
	}
}
