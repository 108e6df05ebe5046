using System;

namespace Quasavel.RENTELIO.Common.Rapi
{
	/// <summary>
	/// Custom exception class for RAPI errors
	/// </summary>
	public class RapiException : Exception
	{
		/// <summary>
		/// Constructor for <c>RapiException</c> class without message
		/// </summary>
		public RapiException() { }

		/// <summary>
		/// Constructor for <c>RapiException</c> class with message
		/// </summary>
		/// <remarks>
		/// Use this constructor to create the <c>RapiException</c> instance with the user
		/// defined message.
		/// </remarks>
		/// <param name="pMsg">User defined message</param>
		public RapiException(string pMsg) : base(pMsg) { }

		/// <summary>
		/// Constructor for <c>RapiException</c> class with message and inner exception
		/// </summary>
		/// <remarks>
		/// Use this constructor to create the <c>RapiException</c> instance with both the user
		/// defined message and detailed message of inner exception.
		/// </remarks>
		/// <param name="pMsg">User defined message</param>
		/// <param name="pEx">Exception instance which is the reason for current exception</param>
		public RapiException(string pMsg, Exception pEx) : base(pMsg, pEx) { }
	}
}
