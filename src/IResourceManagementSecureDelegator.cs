/*
 * Declares the back end that receives each call after interception: the management operations, two
 * read operations and the lifecycle hooks. In the interceptor, the first credentials argument is
 * the set captured at OnInit and the second is the set the caller passed. The two read methods
 * take only the captured set.
 */
using System.Globalization;
using BrariVan.Core.BOM.ResourceManagement;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using System;

namespace BrariVan.Core.ResourceManagement
{
	/// <summary>
    /// The implementation that ResourceManagementInterceptor forwards each call to.
	/// </summary>
	public interface IResourceManagementSecureDelegator: IDisposable
	{
        InstanceInformation GetInstanceInformation();

        /// <summary>
        /// Updates one value by its numeric id, not by its name; ResourceManager.SetCustomString
        /// maps the name to this id first.
        /// </summary>
        void SetCustomString(SecurityCredentials credentials, SecurityCredentials securityCredentials, int resourceValueId, string resourceValue);
        
        void CreateResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);
        
        void DeleteResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);
        
        void UpdateResourceLibrary(SecurityCredentials credentials, SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);
        
        ResourceLibrary GetResourceLibrary(SecurityCredentials credentials, string name);

		ResourceSet GetResourceSet(SecurityCredentials credentials, string resourceLibraryName, CultureInfo cultureInfo);
        
        void OnInit(object initData);
        
        void OnReinit(object initData);
        
        void OnRegister();
        
        void OnDispose();
        
        void OnRelease();
    }
}
