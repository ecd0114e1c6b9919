/*
 * Serializable exception type derived from ApplicationException that adds no state and only
 * forwards constructors to its base.
 */
using System;
using System.Runtime.Serialization;

namespace RtxServerPlugin.TypeLib
{
	[Serializable()]
	public class FaxException : ApplicationException
	{
		public FaxException() { }

		public FaxException(string msg) : base(msg) { }

		/// <summary>
		/// Deserialization constructor that rebuilds the exception, including its message, from
		/// serialized data.
		/// </summary>
		public FaxException(SerializationInfo info, StreamingContext context) : base(info, context){ }
 
	}
}
