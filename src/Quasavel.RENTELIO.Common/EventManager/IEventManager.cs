using System;

namespace Quasavel.RENTELIO.Common.EventManager
{

    #region Class/Interface Definitions
    public interface IEventManager

    {
        // Event types that can be subscribed to and fired upon
        event EventManagerHandler OnApplicationEvent;
        event EventManagerHandler OnDeviceEvent;
        event EventManagerHandler OnGenericEvent;
        event EventManagerHandler OnSystemEvent;
        event EventManagerHandler OnWizardEvent;


        // Registers the Delegate with the appropriate event
        void RegisterEvent(EventType pEventType, System.Delegate pSource);


        //Removes the Delegate from any events 
        void RemoveEvent(System.Delegate pDelegateToRemove);

        // Calls the appropriate event with the new data
        void ProcessEvent(System.Delegate pSource, EventManagerEventArgs pEventArgs);
    } // Interface: IEventManager
    #endregion Class/Interface Definitions


    #region Enums and Delegates
    /// <summary>
    /// Handlers get only the event args; the delegate has no sender parameter.
    /// </summary>
    public delegate void EventManagerHandler(EventManagerEventArgs e);

    /// <summary>
    /// None is member zero, so an unset EventType field reads as None.
    /// </summary>
    public enum EventType
    {
        None, System, Application, Device, Wizard, Generic
    }
    #endregion Enums and Delegates

}
