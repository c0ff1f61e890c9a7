using System;

namespace BrariVan.Core.ResourceManagement
{
    #region ResourceManagementInstanceSecure Class
    /// <summary>
    /// The wrapper that ResourceManagementFactory loads: an interceptor whose SecureDelegator is an
    /// instance of the implementation class named in the deployment spec.
    /// </summary>
    public class ResourceManagementInstanceSecure : ResourceManagementInterceptor
    {
        public ResourceManagementInstanceSecure()
        {
            SecureDelegator = (IResourceManagementSecureDelegator)Activator.CreateInstance(Type.GetType(ResourceManagement.ConfigurationManager.DeploymentSpec.ImplementationClass, true));
        }
    }
    #endregion
}
