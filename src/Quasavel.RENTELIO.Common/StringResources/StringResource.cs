//
// StringResource.cs, definition for StringResource class.
//
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Quasavel.RENTELIO.Common.StringResources
{
    /// <summary>
    /// StringResource: The class for managing the string resoruces.
    /// </summary>
    public class StringResource
    {
        /// <summary>
        /// Created once per instance. ReleaseAllResources drops its cached resource sets, and later
        /// lookups load them again.
        /// </summary>
        private ResourceManager mResourceManager;
        /// <summary>
        /// Stays null until a culture is set. A null culture passed to GetString falls back to the
        /// thread's current UI culture.
        /// </summary>
        private CultureInfo mCurrentCulture;

        /// <summary>
        /// This setter accepts null, unlike SetCurrentCulture.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return mCurrentCulture; }
            set { mCurrentCulture = value; }
        }

        /// <summary>
        /// Constructor, sets the resource namespace to be used, as well
        /// as the assembly where the resources are stored.  Typically, this
        /// constructor will be passed the current assembly.
        /// </summary>
        /// <param name="pNamespace"></param>
        /// <param name="pAssembly"></param>
        public StringResource(string pNamespace, Assembly pAssembly)
        {
            // An empty namespace is rejected too, and is reported as ArgumentNullException.
            if (string.IsNullOrEmpty(pNamespace) == true)
            {
                throw new ArgumentNullException("pNamespace");
            }

            if (pAssembly == null)
            {
                throw new ArgumentNullException("pAssembly");
            }

            mResourceManager = new ResourceManager(pNamespace, pAssembly);
        }

        /// <summary>
        /// returns with the resource string of the user's culture.
        /// Item associated with the key you would like in the culture.
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public string GetStringWithThreadCulture(string pKey)
        {
            // An empty key is rejected too, and is reported as ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(pKey) == true)
            {
                throw new ArgumentNullException("pKey");
            }

            return GetResourceStringWithThreadCulture(pKey);
        }

        /// <summary>
        /// returns with the resource string of the user's culture.
        /// Item associated with the key you would like in the culture.
        /// </summary>
        /// <param name="pKey">Key to the string.</param>
        /// <returns>string associated with the Key.</returns>
        public string GetStringWithStoredCulture(string pKey)
        {
            if (string.IsNullOrEmpty(pKey) == true)
            {
                throw new ArgumentNullException("pKey");
            }

            return GetResourceStringWithStoredCulture(pKey);
        }

        /// <summary>
        /// Sets the culture used for stored culture lookups.
        /// </summary>
        /// <param name="pCultureInfo">Culture to use.</param>
        /// <exception cref="ArgumentNullException">
        /// The culture can not be null since we want to get a specific language string.
        /// </exception>
        public void SetCurrentCulture(CultureInfo pCultureInfo)
        {
            if (pCultureInfo == null)
            {
                throw new ArgumentNullException("pCultureInfo");
            }

            this.CurrentCulture = pCultureInfo;
        }


        /// <summary>
        /// Release all the resources we are storing. This routine should be called
        /// when the developer is done with the resource.
        /// </summary>
        public void ReleaseAllResources()
        {
            FlushAllResourceStrings();
        }
        #region Private Implementation

        private string GetResourceStringWithStoredCulture(string pKey)
        {
            string lResource = string.Empty;
            try
            {
                // A lookup failure such as a missing resource set is swallowed, and a missing key
                // yields null. Both cases end in the placeholder below.
                lResource = mResourceManager.GetString(pKey, mCurrentCulture);
            }
            catch
            {
                // Do nothing;
            }

            if (string.IsNullOrEmpty(lResource))
            {
                // A missing or empty string comes back as the key in angle brackets, for example
                // "Title" becomes "<Title>". A resource deliberately left empty is shown this way
                // as well.
                lResource = (string.Format("<{0}>", pKey));
            }

            return lResource;
        }

        private string GetResourceStringWithThreadCulture(string pKey)
        {
            string lResource = string.Empty;
            try
            {
                // Without a culture argument, this uses the calling thread's current UI culture.
                lResource = mResourceManager.GetString(pKey);
            }
            catch
            {
                // Do nothing;
            }

            if (string.IsNullOrEmpty(lResource))
            {
                lResource = (string.Format("<{0}>", pKey));
            }

            return lResource;
        }

        private void FlushAllResourceStrings()
        {
            mResourceManager.ReleaseAllResources();
        }

        #endregion
    }
}
