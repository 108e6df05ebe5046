using System.Collections.Generic;
using System.Globalization;
using System;

namespace Quasavel.RENTELIO.Common.StringResources
{
	/// <summary>
	/// Summary description for StringDictionary.
	/// </summary>
	/// <remarks no="redmine 2964" />
	public class StringDictionary
	{
		// The instance of this class itself.
		private static StringDictionary mInstance;

		private readonly Dictionary<string, StringResource> mResources;
		private StringResource mDefaultResource;

		/// <summary>
		/// One lock guards both creating the instance and every change to mResources and
		/// mDefaultResource.
		/// </summary>
		private static readonly Object mLock = new Object();

		// Lazy load singleton instance of this class.
		private static StringDictionary Instance
		{
			get
			{
				// Release 1.1 change to the way that the instance is populated. If the instance exists already then
				// it will be returned with no lock. The double thread lock test is to ensure that the instance has not been
				// populated between the null check and the lock. The lock may take a few millisec, so by the time it happens
				// the instance could have been populated, so a double check is required.
				if (mInstance == null)
				{
					lock (mLock)
					{
						if (mInstance == null)
						{
							// Instance doesn't exist yet, so create one.
							mInstance = new StringDictionary();
						}
					}
				}

				// Return the instance. It could be existing, or just created.
				return mInstance;
			}
		}

		internal StringDictionary()
		{
			mResources = new Dictionary<string, StringResource>();
		}

		/// <summary>
		/// The default is set before the key is added; if pKey already exists, this call throws but
		/// the default stays set. A second call throws DuplicateObjectException whatever the key.
		/// </summary>
		public static void AddDefault(string pKey, StringResource pResource)
		{
			if (pResource == null)
			{
				throw new ArgumentNullException("pResource");
			}
			Instance.AddDefaultResource(pResource);
			Instance.AddObject(pKey, pResource);
		}

		public static StringResource GetDefaultResource()
		{
			return Instance.DefaultResource();
		}

		public static void Add(string pKey, StringResource pResource)
		{
			if (pResource == null)
			{
				throw new ArgumentNullException("pResource");
			}
			Instance.AddObject(pKey, pResource);
		}

		public static StringResource Find(string pKey)
		{
			return Instance.FindObject(pKey);
		}

		public static void Remove(string pKey)
		{
			Instance.RemoveObject(pKey);
		}

		public static void SetAllResourcesCulture(CultureInfo pNewCulture)
		{
			Instance.ResetResourcesCulture(pNewCulture);
		}

		/// <summary>
		/// A duplicate key throws DuplicateObjectException instead of replacing the entry; a null
		/// key throws from the Dictionary.
		/// </summary>
		private void AddObject(string pKey, StringResource pResource)
		{
			lock (mLock)
			{
				if (mResources.ContainsKey(pKey))
				{
					throw new DuplicateObjectException();
				}
				mResources.Add(pKey, pResource);
			}
		}

		/// <summary>
		/// A missing key throws ObjectNotFoundException; this never returns null for a missing
		/// entry.
		/// </summary>
		private StringResource FindObject(string pKey)
		{
			StringResource result;
			lock (mLock)
			{
				if (!mResources.ContainsKey(pKey))
				{
					throw new ObjectNotFoundException();
				}
				result = mResources[pKey];
			}
			return result;
		}

		private void RemoveObject(string pKey)
		{
			lock (mLock)
			{
				if (!mResources.ContainsKey(pKey))
				{
					throw new ObjectNotFoundException();
				}
				mResources.Remove(pKey);
			}
		}

		private void AddDefaultResource(StringResource pResource)
		{
			lock (mLock)
			{
				if (mDefaultResource != null)
				{
					throw new DuplicateObjectException();
				}
				mDefaultResource = pResource;
			}
		}

		/// <summary>
		/// Read without the lock; returns null until AddDefault has run.
		/// </summary>
		private StringResource DefaultResource()
		{
			return mDefaultResource;
		}

		/// <summary>
		/// Every resource gets the new culture and then releases what it holds, all under the lock.
		/// </summary>
		private void ResetResourcesCulture(CultureInfo pNewCulture)
		{
			lock (mLock)
			{

				if (mDefaultResource != null)
				{
					mDefaultResource.CurrentCulture = pNewCulture;
					mDefaultResource.ReleaseAllResources();
				}

				if (mResources != null)
				{
					foreach (KeyValuePair<string, StringResource> resourceKV in mResources)
					{
						if (resourceKV.Value != null)
						{
							resourceKV.Value.CurrentCulture = pNewCulture;
							resourceKV.Value.ReleaseAllResources();
						}

					}
				}

			}
		}
	}
}
