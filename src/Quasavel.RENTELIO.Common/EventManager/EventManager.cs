using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Quasavel.RENTELIO.Common.EventManager
{
    /// <summary>
    /// Pairs one subscriber delegate with its arguments so that both can travel through the single
    /// state object that ThreadPool.QueueUserWorkItem accepts.
    /// </summary>
    internal class InvokeData
    {
        internal Delegate mDelegate;
        internal EventManagerEventArgs mArgs;

        internal InvokeData(Delegate pDelegate, EventManagerEventArgs pArgs)
        {
            mDelegate = pDelegate;
            mArgs = pArgs;
        }
    }

    /// <summary>
    /// Internal implementation of the IEventManager interface.
    /// </summary>
    public class EventManager : IEventManager
    {
        #region Events

        public event EventManagerHandler OnApplicationEvent;

        public event EventManagerHandler OnDeviceEvent;

        public event EventManagerHandler OnGenericEvent;

        public event EventManagerHandler OnSystemEvent;

        public event EventManagerHandler OnWizardEvent;

        public event EventManagerHandler OnEventError;


        #endregion

        #region Fields

        /// <summary>
        /// Holds registrations in insertion order and accepts duplicates. Every access in the
        /// public methods takes lock(this).
        /// </summary>
        private List<KeyValuePair<EventType, Delegate>> mEvents;

        #endregion

        #region Class Implementation

        /// <summary>
        /// Get new event manger to handle events for the application.
        /// </summary>
        /// <returns>EventManager</returns>
        /// <exception cref="EventManagerException">Event manager failure to construct interface.</exception>
        public static EventManager GetNewEventManager()
        {
            // The constructor is private, so this factory is the only way to create an instance.
            // Any construction failure is rethrown as EventManagerException.
            EventManager lEventManager = null;

            try
            {
                lEventManager = new EventManager();
            }
            catch (Exception lException)
            {
                throw new EventManagerException("Failed to create the event manager interface.", lException);
            }

            return lEventManager;
        }

        /// <summary>
        /// Primary constructor.
        /// </summary>
        private EventManager()
        {
            mEvents = new List<KeyValuePair<EventType, Delegate>>();
        }

        /// <summary>
        /// Routine that registers subscribes for the event notification for each call.
        /// </summary>
        /// <param name="pEventType">Event manager event type.</param>
        /// <param name="pSource">Delegate that receives the notification upon success.</param>
        /// <exception cref="AddRemoveDelegateException">Event manager failure to subscribe the delegate.</exception>
        public void RegisterEvent(EventType pEventType, Delegate pSource)
        {
            try
            {
                // Store the events and its delegate in list of key value pair.
                lock (this)
                {
                    // The event type is stored, but ProcessEvent matches callers only by delegate
                    // Target, never by this key. Registering the same delegate twice adds two
                    // entries.
                    mEvents.Add(new KeyValuePair<EventType, Delegate>(pEventType, pSource));
                }
            }
            catch (Exception lException)
            {
                string lMessage = string.Format("Unable to add the event type '{0}' to the EventManager.", pEventType.ToString());
                throw new AddRemoveDelegateException(lMessage, lException);
            }
        }

        /// <summary>
        /// Routine that removes a delegate from the subscription list.
        /// </summary>
        /// <param name="pDelegateToRemove">Delegate that was sent in the registered event subscription for an event type.</param>
        /// <exception cref="AddRemoveDelegateException">Event manager failure to remove the delegate from the list.</exception>
        public void RemoveEvent(Delegate pDelegateToRemove)
        {
            KeyValuePair<EventType, Delegate> lParentDelegate;
            string lMessage;

            try
            {
                // Find the parent delegate and remove it from the element subscription list.
                lock (this)
                {
                    // When nothing matches, Find returns a default pair whose Value is null, which
                    // is why that check follows. Only the first match is removed, so a delegate
                    // registered twice needs two calls.
                    lParentDelegate = mEvents.Find(tmp => tmp.Value.Equals(pDelegateToRemove));

                    if (lParentDelegate.Value != null)
                    {
                        mEvents.Remove(lParentDelegate);
                    }
                }
            }
            catch (Exception lException)
            {
                lMessage = string.Format("Unable to remove '{0}' from the EventManager.", pDelegateToRemove.ToString());
                throw new AddRemoveDelegateException(lMessage, lException);
            }
        }

        /// <summary>
        /// Routine that when passed the sender Delegate and parameters of the event, 
        /// will notify the interested parties of the event that occurred.
        /// </summary>
        /// <param name="pSource">The source object that is requesting the processing of the event.</param>
        /// <param name="pArgs">EventArgs that self describes the event, event type and additional arguments.</param>
        /// <exception cref="DelegateProcessingException">Event manager failure to process the event for subscribed clients.</exception>
        public void ProcessEvent(Delegate pSource, EventManagerEventArgs pArgs)
        {
            KeyValuePair<EventType, Delegate> lParentDelegate;

            Delegate[] lDelegateArray;

            lock (this)
            {
                try
                {
                    // This will return only one element since we are looking for the original caller only.
                    lParentDelegate = mEvents.Find(tmp => tmp.Value.Target == pSource.Target);

                    if (lParentDelegate.Value != null)
                    {
                        lDelegateArray = null;

                        // The subscriber list is chosen by pArgs.EventType, not by the type the
                        // caller registered with. Any other value, including None, goes to
                        // OnGenericEvent.
                        switch (pArgs.EventType)
                        {
                            case EventType.Device:
                            {
                                if (OnDeviceEvent != null)
                                {
                                    // GetInvocationList returns a snapshot, so subscriptions added
                                    // or removed after this point do not affect this dispatch.
                                    lDelegateArray = OnDeviceEvent.GetInvocationList();
                                }
                            }
                            break;

                            case EventType.Wizard:
                            {
                                if (OnWizardEvent != null)
                                {
                                    lDelegateArray = OnWizardEvent.GetInvocationList();
                                }
                            }
                            break;

                            case EventType.Application:
                            {
                                if (OnApplicationEvent != null)
                                {
                                    lDelegateArray = OnApplicationEvent.GetInvocationList();
                                }
                            }
                            break;

                            case EventType.System:
                            {
                                if (OnSystemEvent != null)
                                {
                                    lDelegateArray = OnSystemEvent.GetInvocationList();
                                }
                            }
                            break;

                            default:
                            {
                                if (OnGenericEvent != null)
                                {
                                    lDelegateArray = OnGenericEvent.GetInvocationList();
                                }
                            }
                            break;
                        }

                        if (lDelegateArray != null)
                        {
                            for (int index = 0; index < lDelegateArray.Length; index++)
                            {
                                // Add thread to the delegate queue for the system to manage.
                                ThreadPool.QueueUserWorkItem(NotifyClients, new InvokeData(lDelegateArray[index], pArgs));
                            }
                        }
                    }
                }
                catch (Exception lException)
                {
                    // Only failures while selecting and queuing handlers are wrapped here. Handler
                    // failures are reported through OnEventError instead.
                    throw new DelegateProcessingException(string.Format("Event processing failed for {0}.", pArgs.EventType.ToString()), lException);
                }
            }
        }
        #endregion

        #region Private Implementation

        /// <summary>
        /// Runs on a pool thread. An exception from the handler arrives wrapped in
        /// TargetInvocationException and is reported rather than rethrown, because nothing up the
        /// stack would catch it.
        /// </summary>
        private void NotifyClients(object pInvokationData)
        {
            InvokeData lUserData =null;
            try
            {
                lUserData = (InvokeData)pInvokationData;
                MethodInfo lMethodInfo = lUserData.mDelegate.Method;
                lMethodInfo.Invoke(lUserData.mDelegate.Target, new object[] { lUserData.mArgs });
            }
            catch (Exception)
            {
                try
                {
                    if (OnEventError != null)
                    {
                        // Source is set to the delegate's type, not the type of the handler's
                        // target.
                        EventManagerEventArgs lEventManagerEventArgs = new EventManagerEventArgs(lUserData.mDelegate.GetType(), lUserData.mArgs.EventType);
                        string lMessage = string.Format ("The '{0}' event notification to '{1}' failed.",
                                                                 lUserData.mArgs.EventType.ToString (),
                                                                 lUserData.mDelegate.Target);
                        lEventManagerEventArgs.Message = lMessage;
                        // Anything thrown by the error subscribers is swallowed below, so an
                        // exception cannot escape the pool thread.
                        OnEventError(lEventManagerEventArgs);
                    }
                }
                catch
                {
                    // Do nothing as this is a background thread notification of failure to notify client.
                }
            }
        }
        #endregion

        #region Debug methods.

        public void ShowEvents(EventType pEventType)
        {
            try
            {
                // Looking up a type that has no entries yields an empty sequence rather than
                // throwing.
                ILookup<EventType, EventType> lLookup = mEvents.ToLookup(p => p.Key, p => p.Key);

                foreach (EventType lName in lLookup[pEventType])
                {
                   
                }
            }
            catch (Exception lException)
            {
                throw new EventManagerException(string.Format("Error showing {0} events.", pEventType.ToString()), lException);
            }
        }

        public void ShowAllEvents()
        {
            try
            {
                var listEvents = mEvents.ToLookup(p => p.Key);

                foreach (IGrouping<EventType, KeyValuePair<EventType, Delegate>> lList in listEvents)
                {
                   foreach(KeyValuePair<EventType, Delegate> lPair in lList)
                   {
                       
                   }
                }
            }
            catch (Exception lException)
            {
                throw new EventManagerException("Unable to show all events.", lException);
            }
        }
        #endregion
    }


}
