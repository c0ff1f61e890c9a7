/*
 * Caches one culture's resource set for a library and serves string lookups from it, falling back
 * from custom to default to the key itself. The constructor and Reinitialize fetch the set through
 * a short-lived component instance. SetCustomString writes a new value through another instance
 * and then updates the cache. All reads and writes of the cached set take one lock, so a lookup
 * never sees a set half replaced.
 */
using System.Collections.Generic;
using System.Globalization;
using BrariVan.Core.BOM.ResourceManagement;
using BrariVan.Core.Credential;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ResourceManagement
{
    public class ResourceManager
	{
		#region Constructors

		public ResourceManager(string resourceLibraryName, CultureInfo cultureInfo)
		{
			Initialize(resourceLibraryName, cultureInfo);
		}

		#endregion  // Constructors

		#region Properties

        private bool EnableCustomizedValues { get { return true; } }

		/// <summary>
		/// Takes the value from the set's indexer and falls back to GetDefaultString when it is
		/// empty. An unknown name returns the name itself, for example "Title" yields "Title", and
		/// a null name yields "". EnableCustomizedValues is always true, so the else branch does
		/// not run.
		/// </summary>
		public string this[string name]
		{
			get
			{
				string value = null;
				
				if( this.EnableCustomizedValues )
				{
				    lock (_resourceSetLock)
				    {
				        if (name != null && _resourceSet.Values.ContainsKey(name))
				        {
				            value = _resourceSet[name];
				            if (string.IsNullOrEmpty(value))
				            {
				                // Calling GetDefaultString while holding the lock works because a
				                // C# lock is reentrant for the same thread.
				                value = GetDefaultString(name);
				            }
				        }
				        else
				        {
				            value = GetValueForKeyNotFound(name, "Main");

				        }
				    }
				}
				else
					value = this.GetDefaultString(name);

				return value;
			}
		}
		
		public string ResourceLibraryName { get { return _resourceSet.ResourceLibraryName; } }
		public int ResourceSetVersion { get { return _resourceSet.Version; } }
		public CultureInfo CultureInfo { get { return _resourceSet.CultureInfo; } }

		#endregion  // Properties

		#region Methods

		private void Initialize(string resourceLibraryName, CultureInfo cultureInfo)
		{
		    // Fetches the set through a short-lived instance; a null result becomes a
		    // library-not-found error and leaves the cached set as it was.
		    using (ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null))
		    {
                // The lock also covers the remote fetch, so lookups wait until the new set is in
                // place.
                lock (_resourceSetLock)
			    {
			        ResourceSet resourceSet = resourceManagement.GetResourceSet(resourceLibraryName, cultureInfo);
                    if (resourceSet == null)
                        throw new ResourceManagementException(ResourceManagementErrorCode.ResourceManagementResourceLibraryNotFound, resourceLibraryName);
                    _resourceSet = resourceSet;
			    }
		    }
		}
        
        /// <summary>
        /// Reinitializes ResourceSet
        /// </summary>
        public void Reinitialize()
        {
            // Reloads using the cached set's own name and culture.
            Initialize(ResourceLibraryName, CultureInfo);
        }

        public string GetDefaultString(string name)
		{
			string value;
            lock (_resourceSetLock)
			{
			    if (_resourceSet.Values.ContainsKey(name))
			    {
			        value = _resourceSet.Values[name].DefaultStringValue;
			        // An empty default falls back to the key, so a known key never yields an empty
			        // string.
			        if (string.IsNullOrEmpty(value))
			        {
			            value = name;
			        }
			    }
			    else
			    {
			        value = GetValueForKeyNotFound(name, "Default");
			    }
			}
			return value;
		}

		public string GetCustomString(string name)
		{
			string value;
			lock (_resourceSetLock)
			{
			    if (_resourceSet.Values.ContainsKey(name))
			    {
			        value = _resourceSet.Values[name].CustomStringValue;
			        if (string.IsNullOrEmpty(value))
			        {
			            value = GetDefaultString(name);
			        }
			    }
			    else
			    {
			        value = GetValueForKeyNotFound(name, "Custom");
			    }                
			}
			return value;
		}

		/// <summary>
		/// An unknown name becomes ResourceValueNotFoundException with code .004. The remote update
		/// uses the value's numeric id, and the cache changes only after that update returns, so a
		/// failed update leaves the cached value as it was.
		/// </summary>
		public void SetCustomString(SecurityCredentials securityCredentials, string name, string value)
        {
            ResourceSetValue resourceSetValue = null;
            
            lock (_resourceSetLock)
            {
                try
                {
                    resourceSetValue = _resourceSet.GetResourceSetValue(name);
                }
                catch (KeyNotFoundException e)
                {
                    throw new ResourceValueNotFoundException(e, name);
                }

                using (ResourceManagement rm = ResourceManagementFactory.GetInstance(null))
                {
                    rm.SetCustomString(securityCredentials, resourceSetValue.ResourceValueId, value);
                }

                _resourceSet[name] = value;
            }

        }

        const string _keyNotFoundMessage = "{0} value not found for resource key: '{1}'";

        /// <summary>
        /// Returns the key, or "" for null. It warns only when keyType is "Undefined", which none
        /// of the calls here pass.
        /// </summary>
        private string GetValueForKeyNotFound(string key, string keyType)
        {
            string val = "";
            if (key != null)
                val = key;
            
            if (keyType == "Undefined")
                Log.Warn(_keyNotFoundMessage, keyType, key);
            
            return val;
        }

	    #region Fields

		private ResourceSet _resourceSet;
		private object _resourceSetLock = new object();

		#endregion  // Fields

		#endregion  // Methods

	}
}
