using System;

namespace Quasavel.RENTELIO.Common.EventManager
{
    /// <summary>
    /// Event manager event arguments.
    /// </summary>
    public class EventManagerEventArgs: EventArgs
    {
        #region Fields

        private object mEventDataObject;
        private EventType mEventType;
        private Type mSource;
        private string mMessage;

        #endregion

        #region Properties

        /// <summary>
        /// Data object that accompanies the event.
        /// </summary>
        public object EventDataObject
        {
            get { return mEventDataObject; }
            set { mEventDataObject = value; }
        }

        /// <summary>
        /// Event Type of the event.
        /// </summary>
        public EventType EventType
        {
            get { return mEventType; }
            set { mEventType = value; }
        }

        /// <summary>
        /// Source type of the event.
        /// </summary>
        public Type Source
        {
            get { return mSource; }
            set { mSource = value; }
        }

        /// <summary>
        /// A message string that can accompany the event.
        /// </summary>
        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Primary constructor.
        /// </summary>
        /// <param name="pSourceObject">The source type of the event.</param>
        /// <param name="pEventType">The event type of the event.</param>
        public EventManagerEventArgs(Type pSourceObject, EventType pEventType)
        {
            // EventDataObject stays null here. Set it after construction to carry a payload.
            // Message starts as an empty string, never null.
            mSource = pSourceObject;
            mEventType = pEventType;
            mMessage = string.Empty;
        }

        /// <summary>
        /// Default constructor.  Makes an EventManagerEventArgs object with no data.
        /// </summary>
        public EventManagerEventArgs()
        {
            mSource = null;
            // None is not one of the cases ProcessEvent switches on, so arguments built with this
            // constructor are delivered to OnGenericEvent.
            mEventType = EventType.None;
            mMessage = string.Empty;
            mEventDataObject = null;
        }

        #endregion


    }
}
