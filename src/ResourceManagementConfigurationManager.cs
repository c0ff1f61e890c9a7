/*
 * Gives lazy access to the component's deployment spec and other settings, both keyed by the
 * component name, and saves the root section under that key.
 * ResourceManagement.ConfigurationManager holds one shared instance, and the factory reads the
 * implementation and observer class names from DeploymentSpec.
 */
using System.Diagnostics;

using BrariVan.Core.Configuration;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.ResourceManagement
{
    [DebuggerNonUserCodeAttribute()]
    public class ResourceManagementConfigurationManager
    {
        #region Fields
        /// <summary>
        /// Internal field, not normally used since the factory can obtain this
        /// information directly from the configuration files set for the component
        /// It is provisioned if the factory must not obtain this information by accessing
        /// the component's files.
        /// </summary>
        private ComponentDeploymentSpec _componentDeploymentSpec = null;

        private OtherResourceManagementConfiguration _otherResourceManagementConfiguration = null;
        #endregion

        #region Methods
        /// <summary>
        /// Internal, so code outside the assembly gets an instance through
        /// ResourceManagement.ConfigurationManager.
        /// </summary>
        internal ResourceManagementConfigurationManager()
        { }

        /// <summary>
        /// Built on first read and then reused; it is virtual, so a subclass can return a spec from
        /// another source.
        /// </summary>
        public virtual ComponentDeploymentSpec DeploymentSpec
        {
            get
            {
                if (_componentDeploymentSpec == null)
                {
                    _componentDeploymentSpec = new ComponentDeploymentSpec("BrariVan.Core.ResourceManagement");
                }
                return _componentDeploymentSpec;
            }
        }

        public virtual OtherResourceManagementConfiguration OtherConfiguration
        {
            get
            {
                if (_otherResourceManagementConfiguration == null)
                {
                    _otherResourceManagementConfiguration = new OtherResourceManagementConfiguration();
                }
                return _otherResourceManagementConfiguration;
            }
        }


        /// <summary>
        /// Same effect as the static ResourceManagement.SaveConfiguration, since both write under
        /// the same component key.
        /// </summary>
        public void SaveConfiguration(ConfigurationSection componentRootSection)
        {
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Core.ResourceManagement", componentRootSection);
        }
        #endregion

    }

    [DebuggerNonUserCodeAttribute()]
    public class OtherResourceManagementConfiguration : OtherComponentConfiguration
    {
        #region Constructors
        /// <summary>
        /// Passes the component key to the base, matching the key DeploymentSpec uses.
        /// </summary>
        internal OtherResourceManagementConfiguration() : base("BrariVan.Core.ResourceManagement") { }
        #endregion
    }
}
