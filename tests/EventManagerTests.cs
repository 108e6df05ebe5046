/*
 * Tests how the event manager routes events: a source delegate is registered for an event type,
 * ProcessEvent is called with that delegate, and listeners subscribed to the matching On...Event
 * handler are told on another thread. Because of that, each test waits on a ManualResetEvent
 * instead of checking at once. xUnit builds a new instance for every test, so the constructor's
 * registration and Device subscription are set up again for each one.
 */
using System;
using System.Threading;
using Quasavel.RENTELIO.Common.EventManager;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class EventManagerTests
    {
        /// <summary>
        /// Raise does nothing; its delegate serves only as the source identity that ProcessEvent
        /// checks against the registrations.
        /// </summary>
        private class Source
        {
            public void Raise(EventManagerEventArgs pArgs) { }
        }

        private class Listener
        {
            /// <summary>
            /// Set once a notification arrives, so a test can wait for the asynchronous handler;
            /// OnThreadPool is written before Set, so it holds its value once WaitOne returns true.
            /// </summary>
            public readonly ManualResetEvent Notified = new ManualResetEvent(false);
            public bool OnThreadPool;

            public void Receive(EventManagerEventArgs pArgs)
            {
                OnThreadPool = Thread.CurrentThread.IsThreadPoolThread;
                Notified.Set();
            }

            public void Fail(EventManagerEventArgs pArgs)
            {
                throw new InvalidOperationException();
            }
        }

        private readonly EventManager.EventManager mManager = EventManager.EventManager.GetNewEventManager();
        /// <summary>
        /// Kept in a field so that registration and processing use the same delegate; a new
        /// Source().Raise is a different delegate and counts as unregistered.
        /// </summary>
        private readonly EventManagerHandler mSource = new Source().Raise;
        private readonly Listener mDeviceListener = new Listener();

        public EventManagerTests()
        {
            mManager.RegisterEvent(EventType.Device, mSource);
            mManager.OnDeviceEvent += mDeviceListener.Receive;
        }

        private void Process(EventManagerHandler pSource, EventType pType)
        {
            mManager.ProcessEvent(pSource, new EventManagerEventArgs(typeof(Source), pType));
        }

        [Fact]
        public void HandlerIsNotifiedOnTheThreadPool()
        {
            Process(mSource, EventType.Device);

            Assert.True(mDeviceListener.Notified.WaitOne(5000));
            Assert.True(mDeviceListener.OnThreadPool);
        }

        [Fact]
        public void OnlyHandlersOfTheEventTypeAndRegisteredSourcesNotify()
        {
            Listener lWizardListener = new Listener();
            mManager.OnWizardEvent += lWizardListener.Receive;

            Process(mSource, EventType.Wizard);
            Process(new Source().Raise, EventType.Device);

            Assert.True(lWizardListener.Notified.WaitOne(5000));
            // The negative checks wait only 300 ms, so they show only that no notification arrived
            // within that window.
            Assert.False(mDeviceListener.Notified.WaitOne(300));
        }

        [Fact]
        public void RemovedSourceNotifiesNobody()
        {
            mManager.RemoveEvent(mSource);
            Process(mSource, EventType.Device);

            Assert.False(mDeviceListener.Notified.WaitOne(300));
        }

        [Fact]
        public void ThrowingHandlerRaisesEventError()
        {
            Listener lErrors = new Listener();
            EventManagerEventArgs lError = null;
            mManager.OnSystemEvent += new Listener().Fail;
            // lError is assigned before Receive signals, so it is filled in by the time WaitOne
            // returns.
            mManager.OnEventError += a => { lError = a; lErrors.Receive(a); };

            Process(mSource, EventType.System);

            Assert.True(lErrors.Notified.WaitOne(5000));
            Assert.Equal(EventType.System, lError.EventType);
            Assert.Contains("System", lError.Message);
        }
    }
}
