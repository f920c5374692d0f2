using System;

namespace RenvoTec
{
	/// <summary>
	/// Thrown when a value cannot be read or written; the cause is the inner exception.
	/// </summary>
	public class RenvoTecException : Exception
	{
		public RenvoTecException(string aMessage, Exception aInner)
			: base(aMessage, aInner)
		{
		}
	}
}
