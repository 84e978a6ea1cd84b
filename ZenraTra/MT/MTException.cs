/*
 * Exception type carrying a message, optionally wrapping the exception that caused it.
 */
using System;

namespace ZenraTra.MT
{
	public class MTException : Exception
	{
		public MTException(string sMsg)
			: base(sMsg)
		{ }
		public MTException(string sMsg, Exception exInner)
			: base(sMsg, exInner)
		{ }
	}
}
