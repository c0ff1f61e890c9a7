using System;
using System.Collections.Generic;

namespace BrariVan.Core.BOM.ResourceManagement
{
    #region ResourceLibrary
    /// <summary>
    /// A named library of strings, each value standing in one culture; plain data, so the store
    /// can serialize it as it is.
    /// </summary>
    [Serializable]
    public class ResourceLibrary
    {
        public string Name { get; set; }

        /// <summary>
        /// Set by the store: 1 on creation, raised by one on each change.
        /// </summary>
        public int Version { get; set; }

        public List<ResourceValue> Values { get; set; } = new List<ResourceValue>();
    }
    #endregion

    #region ResourceValue
    /// <summary>
    /// One string of a library in one culture; an id of 0 means none given yet, and the store
    /// assigns the next one free.
    /// </summary>
    [Serializable]
    public class ResourceValue
    {
        public int ResourceValueId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The culture's name, as CultureInfo.Name gives it ("" for the invariant culture).
        /// </summary>
        public string CultureName { get; set; }

        public string DefaultStringValue { get; set; }

        public string CustomStringValue { get; set; }
    }
    #endregion
}
