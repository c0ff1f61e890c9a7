using System.Collections.Generic;
using System.Globalization;

namespace BrariVan.Core.BOM.ResourceManagement
{
    #region ResourceSet
    /// <summary>
    /// One library's values for one culture, keyed by name.
    /// </summary>
    public class ResourceSet
    {
        public ResourceSet(string resourceLibraryName, CultureInfo cultureInfo, int version)
        {
            ResourceLibraryName = resourceLibraryName;
            CultureInfo = cultureInfo;
            Version = version;
        }

        public string ResourceLibraryName { get; private set; }

        public CultureInfo CultureInfo { get; private set; }

        public int Version { get; private set; }

        public Dictionary<string, ResourceSetValue> Values { get; } = new Dictionary<string, ResourceSetValue>();

        /// <summary>
        /// The custom string of the named value.
        /// </summary>
        public string this[string name]
        {
            get { return GetResourceSetValue(name).CustomStringValue; }
            set { GetResourceSetValue(name).CustomStringValue = value; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name the set does not hold.
        /// </summary>
        public ResourceSetValue GetResourceSetValue(string name)
        {
            return Values[name];
        }
    }
    #endregion

    #region ResourceSetValue
    public class ResourceSetValue
    {
        public int ResourceValueId { get; set; }

        public string DefaultStringValue { get; set; }

        public string CustomStringValue { get; set; }
    }
    #endregion
}
