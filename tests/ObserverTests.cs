/*
 * Records every pre and post hook of the resource management observer as a text line, then checks
 * that a create, a resource set read and a custom string update each report a Pre line followed
 * straight by its Post line, in call order. The test reaches the observer through the factory
 * instance's Observer property and casts it, so the configured observer must be RecordingObserver
 * or the cast throws InvalidCastException. Recorded lines are filtered by the test's library name,
 * which is new on each run, so lines for other libraries do not disturb the exact match.
 */
using System.Collections.Generic;
using System.Globalization;

using BrariVan.Core.BOM.ResourceManagement;
using BrariVan.Core.Credential;
using Xunit;

namespace BrariVan.Core.ResourceManagement.Tests
{
    /// <summary>
    /// The observer that the tests' configuration names; it records each call it is told of.
    /// </summary>
    public class RecordingObserver : AbstractResourceManagementObserver
    {
        /// <summary>
        /// Readers must lock this same list, as the test does, because Record adds to it under that
        /// lock.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Joins the hook name and its argument text with one space, for example "PreGetResourceSet
        /// Library.x fr-FR".
        /// </summary>
        private void Record(string call, object argument)
        {
            lock (Calls)
            {
                Calls.Add(call + " " + argument);
            }
        }

        /// <summary>
        /// The id and value are joined by a space, so id 7 with value Hi records
        /// "PreSetCustomString 7 Hi".
        /// </summary>
        public override void PreSetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue) { Record("PreSetCustomString", resourceValueId + " " + resourceValue); }
        public override void PostSetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue) { Record("PostSetCustomString", resourceValueId + " " + resourceValue); }
        public override void PreCreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PreCreateResourceLibrary", resourceLibrary.Name); }
        public override void PostCreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PostCreateResourceLibrary", resourceLibrary.Name); }
        public override void PreDeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PreDeleteResourceLibrary", resourceLibrary.Name); }
        public override void PostDeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PostDeleteResourceLibrary", resourceLibrary.Name); }
        public override void PreUpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PreUpdateResourceLibrary", resourceLibrary.Name); }
        public override void PostUpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary) { Record("PostUpdateResourceLibrary", resourceLibrary.Name); }
        public override void PreGetResourceLibrary(string name) { Record("PreGetResourceLibrary", name); }
        public override void PostGetResourceLibrary(string name) { Record("PostGetResourceLibrary", name); }
        /// <summary>
        /// Records the culture's Name, so French is written as fr-FR.
        /// </summary>
        public override void PreGetResourceSet(string resourceLibraryName, CultureInfo cultureInfo) { Record("PreGetResourceSet", resourceLibraryName + " " + cultureInfo.Name); }
        public override void PostGetResourceSet(string resourceLibraryName, CultureInfo cultureInfo) { Record("PostGetResourceSet", resourceLibraryName + " " + cultureInfo.Name); }
    }

    public class ObserverTests
    {
        [Fact]
        public void ObserverIsToldBeforeAndAfterEachCall()
        {
            ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null);
            ResourceLibrary library = ResourceManagementTests.CreateLibrary();
            RecordingObserver observer = (RecordingObserver)resourceManagement.Observer;

            int id = resourceManagement.GetResourceSet(library.Name, new CultureInfo("fr-FR")).Values["Title"].ResourceValueId;
            // The library name is used as the custom string so that these two hook lines contain
            // it and pass the filter below.
            resourceManagement.SetCustomString(null, id, library.Name);

            List<string> calls;
            lock (observer.Calls)
            {
                calls = observer.Calls.FindAll(call => call.Contains(library.Name));
            }
            // An exact match: any further line naming the library, such as one from a get-library
            // hook, would make this fail.
            Assert.Equal(new[]
            {
                "PreCreateResourceLibrary " + library.Name, "PostCreateResourceLibrary " + library.Name,
                "PreGetResourceSet " + library.Name + " fr-FR", "PostGetResourceSet " + library.Name + " fr-FR",
                "PreSetCustomString " + id + " " + library.Name, "PostSetCustomString " + id + " " + library.Name
            }, calls);
        }
    }
}
