/*
 * Service locator: a static facade over one lazily created instance that keeps at most one object
 * per type key. Add rejects null and duplicate keys, while Find and Remove throw
 * ObjectNotFoundException for a missing key. The static lock serves both for creating the instance
 * and for every dictionary access.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This class serves as the service locator.  It will allow a constructor to 
/// register a service and any class will be able to look up the service
/// </summary>
namespace Quasavel.RENTELIO.Common.Locator
{
    public class Locator
    {
        /// <summary>
        /// Keyed by the compile-time T of each call, not the object's runtime type, so
        /// Add&lt;IFoo&gt;(x) followed by Find&lt;Foo&gt;() throws ObjectNotFoundException.
        /// </summary>
        private Dictionary<Type, object> mObjects;

        private static object mLock = new object();
        private static Locator mLocatorInstance;

        private static Locator Instance
        {
            get
            {
                // Double-checked: the inner test stops two threads that both saw null from each
                // creating an instance.
                if (mLocatorInstance == null)
                {
                    lock (mLock)
                    {
                        if (mLocatorInstance == null)
                        {
                            mLocatorInstance = new Locator();
                        }
                    }
                }
                return mLocatorInstance;
            }
        }

        internal Locator()
        {
            mObjects = new Dictionary<Type, object>();
        }

        public static void Add<T>(T pObject)
        {
            if (pObject == null)
            {
                throw new ArgumentNullException("pObject");
            }
            Instance.AddObject<T>(pObject);
        }

        public static T Find<T>()
        {
            return Instance.FindObject<T>();
        }

        public static void Remove<T>()
        {
            Instance.RemoveObject<T>();
        }

        private void AddObject<T>(T pObject)
        {
            lock (mLock)
            {
                // A second registration for the same T throws instead of replacing the first; call
                // Remove<T> before registering a new one.
                if (mObjects.ContainsKey(typeof(T)))
                {
                    throw new DuplicateObjectException();
                }
                mObjects.Add(typeof(T), pObject);
            }
        }

        private T FindObject<T>()
        {
            T lReturn;
            lock (mLock)
            {
                if (!mObjects.ContainsKey(typeof(T)))
                {
                    throw new ObjectNotFoundException();
                }
                lReturn = (T)mObjects[typeof(T)];
            }

            return lReturn;
        }

        private void RemoveObject<T>()
        {
            lock (mLock)
            {
                if (!mObjects.ContainsKey(typeof(T)))
                {
                    throw new ObjectNotFoundException();
                }
                mObjects.Remove(typeof(T));
            }
        }
    }
}
