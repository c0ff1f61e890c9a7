/*
 * Defines the component's abstract service surface, its exception types and its static
 * configuration access. Concrete subclasses such as the interceptor implement the six visible
 * operations and the lifecycle hooks. The static members give every implementation one shared
 * logging category, one configuration manager and one cached default section. The configuration
 * getters and save methods all use the same component key, so a section saved through
 * SaveConfiguration is the one that Configuration reads back. Each exception class ties a failure
 * to an error code whose message takes the constructor's extra arguments as format values.
 */
#region using

using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;

using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.CodeGeneration;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.BOM.ResourceManagement;

#endregion

namespace BrariVan.Core.ResourceManagement
{
    #region ResourceManagement Exception class

    #region ResourceManagementException
    /// <summary>
    /// Base type for the component's exceptions, so one catch clause covers them all; each
    /// constructor hands its arguments unchanged to BaseException. The protected SerializationInfo
    /// constructor lets a [Serializable] exception be rebuilt when it is deserialized.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCodeAttribute()]
    public class ResourceManagementException : BaseException
    {
        #region Constructors
        public ResourceManagementException() : base() { }

        public ResourceManagementException(ErrorCode code, params object[] parameters) : base(code, parameters) { }

        public ResourceManagementException(Exception wrappedException, ErrorCode code, params object[] parameters) : base(wrappedException, code, parameters) { }

        public ResourceManagementException(Exception wrappedException) : base(wrappedException) { }

        protected ResourceManagementException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
    #endregion

    #region ResourceValueNotFoundException
    [Serializable]
    public class ResourceValueNotFoundException : ResourceManagementException
    {
        #region Constructors
        /// <summary>
        /// The integer id maps to code Core.ResourceManagement.002 and fills {0} with the id. The
        /// string overload maps to .004 and fills {0} with the value's name, so the overload chosen
        /// decides the message.
        /// </summary>
        public ResourceValueNotFoundException(Exception wrappedException, int resourceValueId) : base(wrappedException, ResourceManagementErrorCode.ResourceManagementResourceValueNotFound, resourceValueId) { }

        public ResourceValueNotFoundException(Exception wrappedException, string resourceValueName) : base(wrappedException, ResourceManagementErrorCode.ResourceManagementResourceSetValueNotFound, resourceValueName) { }

        protected ResourceValueNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
    #endregion

    #region ResourceLibraryNotFoundException

    [Serializable]
    public class ResourceLibraryNotFoundException : ResourceManagementException
    {
        #region Constructors
        /// <summary>
        /// Carries code .003 with the name as {0}, so resourceLibraryName "Main" yields "The
        /// ResourceLibrary named 'Main' was not found."
        /// </summary>
        public ResourceLibraryNotFoundException(Exception wrappedException, string resourceLibraryName) 
            : base(wrappedException, ResourceManagementErrorCode.ResourceManagementResourceLibraryNotFound, resourceLibraryName) 
        { }

        protected ResourceLibraryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
    #endregion

    #endregion

    #region ResourceManagement Code class
    /// <summary>
    /// Abstract base that ResourceManagementFactory.GetInstance returns. The factory builds a
    /// concrete subclass by reflection, so subclasses need a public parameterless constructor. It
    /// then sets Host, Port, the OnInit credentials and the Observer.
    /// </summary>
    [ComponentNameAttribute("ResourceManagement")]
    [ComponentTypeAttribute("Component")]
    public abstract class ResourceManagement: IComponent, IFrameworkComponent, IDisposable
    {
        #region ResourceManagement Publishing methods

        /// <summary>
        ///  Sets the custom string.
        /// </summary>
        /// <param name="securityCredentials">The security credentials.</param>
        /// <param name="resourceValueId">The resource value id.</param>
        /// <param name="resourceValue">The resource value.</param>
        [ComponentMethodType("visible")]
        public abstract void SetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue);

        /// <summary>
        ///  Creates the resource library.
        /// </summary>
        /// <param name="securityCredentials">The security credentials.</param>
        /// <param name="resourceLibrary">The resource library.</param>
        [ComponentMethodType("visible")]
        public abstract void CreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        /// <summary>
        ///  Deletes the resource library.
        /// </summary>
        /// <param name="securityCredentials">The security credentials.</param>
        /// <param name="resourceLibrary">The resource library.</param>
        [ComponentMethodType("visible")]
        public abstract void DeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        /// <summary>
        ///  Updates the resource library.
        /// </summary>
        /// <param name="securityCredentials">The security credentials.</param>
        /// <param name="resourceLibrary">The resource library.</param>
        [ComponentMethodType("visible")]
        public abstract void UpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        /// <summary>
        ///  Gets the resource library.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>ResourceLibrary</returns>
        [ComponentMethodType("visible")]
        public abstract ResourceLibrary GetResourceLibrary(string name);


        /// <summary>
        ///  Gets the resource set.
        /// </summary>
        /// <param name="resourceLibraryName">Name of the resource library.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns></returns>
        [ComponentMethodType("visible")]
        public abstract ResourceSet GetResourceSet(string resourceLibraryName, CultureInfo cultureInfo);
        #endregion


        #region IFrameworkComponent Members

        /// <summary>
        /// In the factory, only OnInit is called, with the caller's credentials as initData, right
        /// after Host and Port are set.
        /// </summary>
        public abstract void OnDispose();
        public abstract void OnInit(object initData);
        public abstract void OnReinit(object initData);
        public abstract void OnRegister();
        public abstract void OnRelease();
        public abstract InstanceInformation GetInstanceInformation();
        #endregion

        #region IDisposable Members

        /// <summary>
        /// ResourceManager disposes each instance at the end of a using block, right after a single
        /// call.
        /// </summary>
        public abstract void Dispose();
        #endregion

        #region Component and other configuration code methods
        /// <summary>
        /// Static caches shared by every instance and subclass; each is filled on first read by its
        /// property below and then reused.
        /// </summary>
        static private Utility.Common.Logging.LoggingCategory _serviceLoggingCategory;
        static private ResourceManagementConfigurationManager _configurationManager;
        static private ConfigurationSection _componentConfigurationDefault;

        static public Utility.Common.Logging.LoggingCategory ServiceLoggingCategory
        {
            [DebuggerNonUserCodeAttribute()]
            get
            {
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory("ResourceManagement");
                }
                return _serviceLoggingCategory;
            }
        }

        /// <summary>
        /// The factory reads DeploymentSpec from this shared manager to find the implementation and
        /// observer class names.
        /// </summary>
        static public ResourceManagementConfigurationManager ConfigurationManager
        {
            [DebuggerNonUserCodeAttribute()]
            get
            {
                if (_configurationManager == null)
                {
                    _configurationManager = new ResourceManagementConfigurationManager();
                }
                return _configurationManager;
            }
        }

        /// <summary>
        /// Not cached: each read asks RampComponentConfiguration again, so whatever it returns now
        /// shows on the next read, unlike ConfigurationDefault.
        /// </summary>
        static public ConfigurationSection Configuration
        {
            [DebuggerNonUserCodeAttribute()]
            get
            {
                return RampComponentConfiguration.GetComponentConfiguration("BrariVan.Core.ResourceManagement");
            }
        }

        /// <summary>
        /// Remote counterpart of Configuration, also read afresh on each access and written by
        /// SaveRemoteConfiguration.
        /// </summary>
        static public ConfigurationSection RemoteConfiguration
        {
            [DebuggerNonUserCodeAttribute()]
            get
            {
                return RampComponentConfiguration.GetComponentRemoteConfiguration("BrariVan.Core.ResourceManagement");
            }
        }

        /// <summary>
        /// Fetched once and cached, unlike Configuration. A null result is not kept, so the next
        /// read fetches it again.
        /// </summary>
        static public ConfigurationSection ConfigurationDefault
        {
            [DebuggerNonUserCodeAttribute()]
            get
            {
                if (_componentConfigurationDefault == null)
                {
                    _componentConfigurationDefault = RampComponentConfiguration.GetComponentConfigurationDefault("BrariVan.Core.ResourceManagement");
                }
                return _componentConfigurationDefault;
            }
        }

        /// <summary>
        /// Writes the section under the component key "BrariVan.Core.ResourceManagement", the same
        /// key Configuration reads from.
        /// </summary>
        static public void SaveConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Core.ResourceManagement", componentConfiguration);
        }

        /// <summary>
        /// Writes under the same component key that RemoteConfiguration reads.
        /// </summary>
        static public void SaveRemoteConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentRemoteConfiguration("BrariVan.Core.ResourceManagement", componentConfiguration);
        }
        #endregion

        /// <summary>
        /// Gets or sets the observer class.
        /// </summary>
        /// <value>The observer class.</value>
        public abstract AbstractResourceManagementObserver Observer { get; set; }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>The host.</value>
        public abstract string Host { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        public abstract int Port { get; set; }

    }

    #endregion
}
