/*
 * Stores every resource library as one XML-serialized list in a single file. Each operation loads
 * the whole list, changes it in memory and writes the whole file back, all while holding one
 * static lock. Creating gives a library version 1, and every later change (an update or a custom
 * string) raises it by one. Ids are unique across all libraries and are given out from the highest
 * one stored. Reads return freshly deserialized objects, and GetResourceSet narrows a library to
 * the values of one exact culture name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

using BrariVan.Core.BOM.ResourceManagement;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;

namespace BrariVan.Core.ResourceManagement
{
    #region ResourceManagementSecureDelegator Class
    /// <summary>
    /// The implementation behind ResourceManagementInterceptor: keeps every library in one XML file,
    /// named by the "ResourceLibraryFile" setting of ResourceManagement.Configuration relative to the
    /// application's base directory. Each call reads the file and each change writes it back, under
    /// one lock. The credentials are carried, not checked.
    /// </summary>
    public class ResourceManagementSecureDelegator : IResourceManagementSecureDelegator
    {
        /// <summary>
        /// Static, so every instance in the process shares it; holding it across load, change and
        /// save keeps two changes from loading the same list, where the later save would drop the
        /// earlier change.
        /// </summary>
        private static readonly object StoreLock = new object();

        /// <summary>
        /// One serializer for List&lt;ResourceLibrary&gt; is reused by Load and Save, since
        /// building an XmlSerializer generates serialization code for the type.
        /// </summary>
        private static readonly XmlSerializer StoreSerializer = new XmlSerializer(typeof(List<ResourceLibrary>));

        #region Store

        private static string StorePath
        {
            // Read on each call, so a changed ResourceLibraryFile setting applies to the next
            // operation; an absolute path in the setting makes Path.Combine ignore the base
            // directory.
            get { return Path.Combine(AppContext.BaseDirectory, ResourceManagement.Configuration["ResourceLibraryFile"]); }
        }

        private static List<ResourceLibrary> Load()
        {
            string path = StorePath;
            // A missing file is an empty store, so the first CreateResourceLibrary works with no
            // setup, and any lookup before it throws not found.
            if (!File.Exists(path))
            {
                return new List<ResourceLibrary>();
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (List<ResourceLibrary>)StoreSerializer.Deserialize(stream);
            }
        }

        private static void Save(List<ResourceLibrary> libraries)
        {
            string path = StorePath;
            // File.Create fails when the folder is missing, so the folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Create truncates an existing file, so each save rewrites the complete list.
            using (FileStream stream = File.Create(path))
            {
                StoreSerializer.Serialize(stream, libraries);
            }
        }

        /// <summary>
        /// The index of the named library; a name not held raises ResourceLibraryNotFoundException.
        /// </summary>
        private static int IndexOf(List<ResourceLibrary> libraries, string name)
        {
            // Names are compared with ==, ordinally and case-sensitively. CreateResourceLibrary
            // adds without checking names, so when two libraries share a name, lookups, updates
            // and deletes all reach the earlier one.
            int index = libraries.FindIndex(library => library.Name == name);
            if (index < 0)
            {
                throw new ResourceLibraryNotFoundException(new KeyNotFoundException(name), name);
            }
            return index;
        }

        /// <summary>
        /// Gives each value without an id the next id free across all libraries.
        /// </summary>
        private static void AssignIds(List<ResourceLibrary> libraries, ResourceLibrary resourceLibrary)
        {
            // The highest id is taken over the stored libraries only. For example, with stored ids
            // 1 to 4 and a passed library whose values have ids 0 and 0, lastId is 4 and the
            // values get 5 and 6. On update, the stored copy of the same library is in the list,
            // so its ids count too.
            int lastId = 0;
            foreach (ResourceLibrary library in libraries)
            {
                foreach (ResourceValue value in library.Values)
                {
                    lastId = Math.Max(lastId, value.ResourceValueId);
                }
            }
            foreach (ResourceValue value in resourceLibrary.Values)
            {
                if (value.ResourceValueId == 0)
                {
                    value.ResourceValueId = ++lastId;
                }
            }
        }
        #endregion

        #region IResourceManagementSecureDelegator Members

        public InstanceInformation GetInstanceInformation()
        {
            return new InstanceInformation("BrariVan.Core.ResourceManagement", GetType().FullName);
        }

        /// <summary>
        /// Searches the libraries in order and changes the first value with that id. An id held
        /// nowhere throws ResourceValueNotFoundException with nothing saved; the id is formatted
        /// with the invariant culture so its digits don't depend on the thread's culture.
        /// </summary>
        public void SetCustomString(SecurityCredentials credentials, SecurityCredentials securityCredentials, int resourceValueId, string resourceValue)
        {
            lock (StoreLock)
            {
                List<ResourceLibrary> libraries = Load();
                foreach (ResourceLibrary library in libraries)
                {
                    ResourceValue value = library.Values.Find(candidate => candidate.ResourceValueId == resourceValueId);
                    if (value != null)
                    {
                        value.CustomStringValue = resourceValue;
                        // The owning library's version rises, so a ResourceSet built earlier
                        // carries a lower Version than the stored library.
                        library.Version++;
                        Save(libraries);
                        return;
                    }
                }
                throw new ResourceValueNotFoundException(new KeyNotFoundException(resourceValueId.ToString(CultureInfo.InvariantCulture)), resourceValueId);
            }
        }

        public void CreateResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            lock (StoreLock)
            {
                List<ResourceLibrary> libraries = Load();
                AssignIds(libraries, resourceLibrary);
                // Any version the caller set is overwritten; ids and version are written onto the
                // passed object itself.
                resourceLibrary.Version = 1;
                libraries.Add(resourceLibrary);
                Save(libraries);
            }
        }

        public void DeleteResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            lock (StoreLock)
            {
                List<ResourceLibrary> libraries = Load();
                // IndexOf throws before Save, so deleting a name not held leaves the file
                // unchanged.
                libraries.RemoveAt(IndexOf(libraries, resourceLibrary.Name));
                Save(libraries);
            }
        }

        public void UpdateResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            lock (StoreLock)
            {
                List<ResourceLibrary> libraries = Load();
                // Looked up before AssignIds, so a missing library throws before the caller's
                // values get ids.
                int index = IndexOf(libraries, resourceLibrary.Name);
                AssignIds(libraries, resourceLibrary);
                // The new version comes from the stored copy, not the caller's: stored version 2
                // gives 3, whatever the passed object holds. Values missing from the passed
                // library are gone once it replaces the stored one.
                resourceLibrary.Version = libraries[index].Version + 1;
                libraries[index] = resourceLibrary;
                Save(libraries);
            }
        }

        public ResourceLibrary GetResourceLibrary(SecurityCredentials credentials, string name)
        {
            lock (StoreLock)
            {
                List<ResourceLibrary> libraries = Load();
                // A fresh deserialized object each call, so changing it affects the store only
                // once it is passed to UpdateResourceLibrary.
                return libraries[IndexOf(libraries, name)];
            }
        }

        /// <summary>
        /// The library's values of exactly that culture; null for a library not held.
        /// </summary>
        public ResourceSet GetResourceSet(SecurityCredentials credentials, string resourceLibraryName, CultureInfo cultureInfo)
        {
            ResourceLibrary library;
            // Only the load needs the lock; the set is built from a list private to this call.
            lock (StoreLock)
            {
                library = Load().Find(candidate => candidate.Name == resourceLibraryName);
            }
            if (library == null)
            {
                return null;
            }
            ResourceSet resourceSet = new ResourceSet(library.Name, cultureInfo, library.Version);
            foreach (ResourceValue value in library.Values)
            {
                // Exact match only, with no fallback to a parent culture: for fr-FR, values tagged
                // "fr" or "" are left out, and a name with no fr-FR value is absent from the set.
                if (value.CultureName == cultureInfo.Name)
                {
                    // Assigned through the indexer, so two values of one name in this culture
                    // leave the later one; the values are copied, so editing the set doesn't touch
                    // the library.
                    resourceSet.Values[value.Name] = new ResourceSetValue { ResourceValueId = value.ResourceValueId, DefaultStringValue = value.DefaultStringValue, CustomStringValue = value.CustomStringValue };
                }
            }
            return resourceSet;
        }

        /// <summary>
        /// The store holds nothing open between calls, so the lifecycle hooks have nothing to do.
        /// </summary>
        public void OnInit(object initData) { }

        public void OnReinit(object initData) { }

        public void OnRegister() { }

        public void OnDispose() { }

        public void OnRelease() { }

        public void Dispose() { }
        #endregion
    }
    #endregion
}
