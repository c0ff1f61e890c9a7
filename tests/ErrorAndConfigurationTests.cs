/*
 * Checks two things without touching the library store. The first is that each not-found exception
 * fills its error code's message template with the id or name and keeps the inner exception. The
 * second is that settings saved through ResourceManagement's configuration and remote
 * configuration come back from their own sections.
 */
using System;

using BrariVan.Core.Configuration;
using Xunit;

namespace BrariVan.Core.ResourceManagement.Tests
{
    public class ErrorAndConfigurationTests
    {
        [Fact]
        public void ExceptionsFillTheirCodesMessage()
        {
            Exception inner = new Exception();
            ResourceValueNotFoundException byId = new ResourceValueNotFoundException(inner, 42);
            ResourceValueNotFoundException byName = new ResourceValueNotFoundException(inner, "Title");
            ResourceLibraryNotFoundException library = new ResourceLibraryNotFoundException(inner, "Menus");

            Assert.Equal("The ResourceValue ID '42' was not found.", byId.Message);
            Assert.Same(ResourceManagementErrorCode.ResourceManagementResourceValueNotFound, byId.ErrorCode);
            Assert.Equal("The ResourceSetValue with name 'Title' was not found.", byName.Message);
            Assert.Equal("The ResourceLibrary named 'Menus' was not found.", library.Message);
            Assert.Same(inner, library.InnerException);
        }

        [Fact]
        public void SavedConfigurationIsReadBackAndRemoteStaysApart()
        {
            // A new GUID on each run, so a value left in the settings file by an earlier run can't
            // make the first assertion pass.
            string value = Guid.NewGuid().ToString();
            ConfigurationSection section = ResourceManagement.Configuration;
            section["Saved"] = value;
            ResourceManagement.SaveConfiguration(section);

            // Saved after the other section and under the same name, so if the two sections shared
            // storage, the first assertion would read "remote" in place of the GUID.
            ConfigurationSection remote = new ConfigurationSection();
            remote["Saved"] = "remote";
            ResourceManagement.SaveRemoteConfiguration(remote);

            Assert.Equal(value, ResourceManagement.Configuration["Saved"]);
            Assert.Equal("remote", ResourceManagement.RemoteConfiguration["Saved"]);
        }
    }
}
