using System;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.EventManager
{
	/// <summary>
	/// An exception raised by the EventManager class.
	/// </summary>
	public class EventManagerException : System.Exception
	{
        /// <summary>
        /// Exception default constructor.
        /// </summary>
		public EventManagerException()
			: base()
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
		public EventManagerException( String pMsg ) 
			: base( pMsg )
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
        /// <param name="pEx">The exception thrown by this operation.</param>
		public EventManagerException( String pMsg, Exception pEx )
			: base( pMsg, pEx )
		{
		}
	}

	/// <summary>
	/// An exception raised by the AddDelegateWorker and RemoveDelegateWorker classes.
	/// </summary>
	public class AddRemoveDelegateException : System.Exception
	{
        /// <summary>
        /// Exception default constructor.
        /// </summary>
		public AddRemoveDelegateException()
			: base()
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
		public AddRemoveDelegateException( String pMsg ) 
			: base( pMsg )
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
        /// <param name="pEx">The exception thrown by this operation.</param>
		public AddRemoveDelegateException( String pMsg, Exception pEx )
			: base( pMsg, pEx )
		{
		}
	}

	/// <summary>
	/// An exception raised by the ClientNotificationWorker class.
	/// </summary>
	public class ClientNotificationException : System.Exception
	{
        /// <summary>
        /// Exception default constructor.
        /// </summary>
		public ClientNotificationException()
			: base()
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
		public ClientNotificationException( String pMsg ) 
			: base( pMsg )
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
        /// <param name="pEx">The exception thrown by this operation.</param>
		public ClientNotificationException( String pMsg, Exception pEx )
			: base( pMsg, pEx )
		{
		}
	}

	/// <summary>
	/// An exception raised by the DelegateProcessingWorker class.
	/// </summary>
	public class DelegateProcessingException : System.Exception
	{
        /// <summary>
        /// Exception default constructor.
        /// </summary>
		public DelegateProcessingException()
			: base()
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
		public DelegateProcessingException( String pMsg ) 
			: base( pMsg )
		{
		}

        /// <summary>
        /// Exception default constructor.
        /// </summary>
        /// <param name="pMsg">String containing pertinent error information.</param>
        /// <param name="pEx">The exception thrown by this operation.</param>
		public DelegateProcessingException( String pMsg, Exception pEx )
			: base( pMsg, pEx )
		{
		}
	}
}
