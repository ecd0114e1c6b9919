/*
 * Application-level exception whose constructors pass a message and optional inner exception
 * straight to the base class.
 */
using System;

namespace Century
{
	public class LibraryException : System.ApplicationException
	{
		#region Constructor. 构造器
		public LibraryException( string message ) : base (message)
		{
		}
		public LibraryException( ) : base ()
		{
		}
		public LibraryException( string message, System.Exception innerException ) : base ( message, innerException)
		{
		}
		#endregion
	}
}
