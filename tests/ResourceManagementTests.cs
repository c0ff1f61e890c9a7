/*
 * Exercises ResourceManagement through the factory, and ResourceManager through its constructor,
 * against libraries built by CreateLibrary. The tests pin down the rules callers rely on: a
 * library is stored at version 1 with unique nonzero value ids, an update replaces its value list
 * and raises the version, setting a custom string raises the resource set's version, a resource
 * set holds one culture's values, and lookups fall back from custom string to default string to
 * the key itself. Unknown names and ids raise specific exception types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BrariVan.Core.BOM.ResourceManagement;
using Xunit;

namespace BrariVan.Core.ResourceManagement.Tests
{
    /// <summary>
    /// Every test goes through ResourceManagementFactory, as a caller would; the tests share one
    /// store, so each library name is new.
    /// </summary>
    public class ResourceManagementTests
    {
        private static readonly CultureInfo English = new CultureInfo("en-US");
        private static readonly CultureInfo French = new CultureInfo("fr-FR");

        /// <summary>
        /// The new value's ResourceValueId stays 0; the store assigns ids, which the first test
        /// checks.
        /// </summary>
        private static ResourceValue Value(string name, CultureInfo culture, string defaultString, string customString)
        {
            return new ResourceValue { Name = name, CultureName = culture.Name, DefaultStringValue = defaultString, CustomStringValue = customString };
        }

        /// <summary>
        /// Creates a library named anew, with "Title" in English and French and "Empty" in English.
        /// </summary>
        internal static ResourceLibrary CreateLibrary()
        {
            ResourceLibrary library = new ResourceLibrary { Name = "Library." + Guid.NewGuid() };
            library.Values.Add(Value("Title", English, "Welcome", null));
            library.Values.Add(Value("Title", French, "Bienvenue", "Salut"));
            // An empty default string, used later to show that lookup then falls back to the key.
            library.Values.Add(Value("Empty", English, "", null));
            // The instance is disposed once the library is created; tests that check stored ids or
            // the version read the library back.
            using (ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null))
            {
                resourceManagement.CreateResourceLibrary(null, library);
            }
            return library;
        }

        [Fact]
        public void CreatedLibraryIsReadBackAtVersionOneWithIds()
        {
            ResourceLibrary created = CreateLibrary();

            ResourceLibrary library = ResourceManagementFactory.GetInstance(null).GetResourceLibrary(created.Name);

            Assert.Equal(1, library.Version);
            Assert.Equal(new[] { "Welcome", "Bienvenue", "" }, library.Values.ConvertAll(value => value.DefaultStringValue));
            // Three values give three distinct ids, and none is 0, the value the fixture left
            // unset.
            Assert.Equal(3, new HashSet<int>(library.Values.ConvertAll(value => value.ResourceValueId)).Count);
            Assert.DoesNotContain(0, library.Values.ConvertAll(value => value.ResourceValueId));
        }

        [Fact]
        public void UpdateReplacesValuesAndRaisesVersion()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            ResourceLibrary library = resourceManagement.GetResourceLibrary(CreateLibrary().Name);
            // Drops "Empty" and changes the English "Title"; the checks below show the update
            // replaces the stored list rather than merging into it, and the version goes from 1 to
            // 2.
            library.Values.RemoveAt(2);
            library.Values[0].DefaultStringValue = "Hello";

            resourceManagement.UpdateResourceLibrary(null, library);
            ResourceLibrary updated = resourceManagement.GetResourceLibrary(library.Name);

            Assert.Equal(2, updated.Version);
            Assert.Equal(new[] { "Hello", "Bienvenue" }, updated.Values.ConvertAll(value => value.DefaultStringValue));
        }

        [Fact]
        public void DeletedLibraryIsGone()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            ResourceLibrary library = CreateLibrary();

            resourceManagement.DeleteResourceLibrary(null, library);

            // A deleted library makes GetResourceLibrary throw while GetResourceSet returns null.
            Assert.Throws<ResourceLibraryNotFoundException>(() => resourceManagement.GetResourceLibrary(library.Name));
            Assert.Null(resourceManagement.GetResourceSet(library.Name, English));
        }

        [Fact]
        public void ResourceSetHoldsOnlyItsCulturesValues()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            string name = CreateLibrary().Name;

            ResourceSet english = resourceManagement.GetResourceSet(name, English);
            ResourceSet french = resourceManagement.GetResourceSet(name, French);

            // Keys follow the order the values were added in; French has only "Title", and its
            // indexer yields the custom "Salut" over the default.
            Assert.Equal(new[] { "Title", "Empty" }, english.Values.Keys);
            Assert.Equal("Welcome", english.Values["Title"].DefaultStringValue);
            Assert.Equal(new[] { "Title" }, french.Values.Keys);
            Assert.Equal("Salut", french["Title"]);
            Assert.Equal(name, french.ResourceLibraryName);
            // A culture with no values yields an empty set, not null, because the library exists.
            Assert.Empty(resourceManagement.GetResourceSet(name, CultureInfo.InvariantCulture).Values);
        }

        [Fact]
        public void CustomStringSetByIdShowsInTheNextResourceSet()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            string name = CreateLibrary().Name;
            int id = resourceManagement.GetResourceSet(name, English).Values["Title"].ResourceValueId;

            // Set by id, this touches only the English value; the reread set shows the new string
            // at version 2 while French keeps "Salut".
            resourceManagement.SetCustomString(null, id, "Hi");
            ResourceSet english = resourceManagement.GetResourceSet(name, English);

            Assert.Equal("Hi", english["Title"]);
            Assert.Equal(2, english.Version);
            Assert.Equal("Salut", resourceManagement.GetResourceSet(name, French)["Title"]);
        }

        [Fact]
        public void ResourceManagerLooksUpCustomThenDefaultThenKey()
        {
            string name = CreateLibrary().Name;
            ResourceManager english = new ResourceManager(name, English);
            ResourceManager french = new ResourceManager(name, French);

            Assert.Equal("Welcome", english["Title"]);
            Assert.Equal("Salut", french["Title"]);
            // "Empty" has an empty default and no custom string, so, like the missing name, it
            // falls back to its key.
            Assert.Equal("Empty", english["Empty"]);
            Assert.Equal("Missing", english["Missing"]);
            Assert.Equal("Bienvenue", french.GetDefaultString("Title"));

            // The manager shows the new string at once but keeps its loaded version, 1, until
            // Reinitialize reloads the set at version 2.
            english.SetCustomString(null, "Title", "Hi");
            Assert.Equal("Hi", english["Title"]);
            Assert.Equal(1, english.ResourceSetVersion);
            english.Reinitialize();
            Assert.Equal("Hi", english.GetCustomString("Title"));
            Assert.Equal(2, english.ResourceSetVersion);

            ResourceManagementFactory.GetInstance(null).DeleteResourceLibrary(null, new ResourceLibrary { Name = name });
            // Once the library is deleted, reloading throws, and the manager still serves the
            // values it loaded before.
            Assert.Throws<ResourceManagementException>(() => english.Reinitialize());
            Assert.Equal("Hi", english["Title"]);
        }

        [Fact]
        public void InstanceInformationNamesTheImplementation()
        {
            // The instance type and the reported implementation class differ: the factory returns
            // ResourceManagementInstanceSecure while the information names
            // ResourceManagementSecureDelegator.
            Assert.IsType<ResourceManagementInstanceSecure>(ResourceManagementFactory.GetInstance(null));
            Assert.Equal(typeof(ResourceManagementSecureDelegator).FullName, ResourceManagementFactory.GetInstanceInformation().ImplementationClass);
        }

        [Fact]
        public void UnknownLibraryValueOrNameRaises()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            ResourceLibrary unknown = new ResourceLibrary { Name = "Library." + Guid.NewGuid() };

            // GetResourceLibrary wraps the lookup's KeyNotFoundException as the inner exception of
            // ResourceLibraryNotFoundException.
            Assert.IsType<KeyNotFoundException>(Assert.Throws<ResourceLibraryNotFoundException>(() => resourceManagement.GetResourceLibrary(unknown.Name)).InnerException);
            Assert.Throws<ResourceLibraryNotFoundException>(() => resourceManagement.UpdateResourceLibrary(null, unknown));
            Assert.Throws<ResourceLibraryNotFoundException>(() => resourceManagement.DeleteResourceLibrary(null, unknown));
            Assert.Throws<ResourceValueNotFoundException>(() => resourceManagement.SetCustomString(null, int.MaxValue, "x"));
            // The ResourceManager constructor reports an unknown library as
            // ResourceManagementException with the library-not-found error code, not as the
            // not-found type itself.
            Assert.Equal(ResourceManagementErrorCode.ResourceManagementResourceLibraryNotFound, Assert.Throws<ResourceManagementException>(() => new ResourceManager(unknown.Name, English)).ErrorCode);

            ResourceManager manager = new ResourceManager(CreateLibrary().Name, English);
            // Setting by an unknown name throws with a message quoting that name.
            Assert.Equal("The ResourceSetValue with name 'Missing' was not found.", Assert.Throws<ResourceValueNotFoundException>(() => manager.SetCustomString(null, "Missing", "x")).Message);
        }
    }
}
