using System;
using System.Diagnostics;
using System.Globalization;

using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Common;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.BOM.ResourceManagement;

namespace BrariVan.Core.ResourceManagement
{
    #region ResourceManagementFactory Class
    /// <summary>
    /// Builds ResourceManagement instances from the deployment spec. The wrapper and observer types
    /// are resolved once and cached for the life of the process.
    /// </summary>
    [DebuggerNonUserCodeAttribute()]
    public static class ResourceManagementFactory
    {
        /// <summary>
        /// Guards the one-time resolution of types in GetInstance; the double check on
        /// _isInitialized needs this lock.
        /// </summary>
        private static object FactoryInitializationLock = new object();

        /// <summary>
        /// Flag used to ensure factory is initialized only once
        /// </summary>
        private static bool _isInitialized = false;

        /// <summary>
        /// Full name of the ResourceManagement type that will be instantiated. This type will wrap the specialized ResourceManagement
        /// service API implementation class type.
        /// </summary>
        private static string _wrapperImplementationClass = null;

        /// <summary>
        /// ResourceManagement's wrapper class type as retrieved from the applicationSettings configuration file.
        /// This type will wrap the specialized ResourceManagement service API implementation class type.
        /// </summary>
        private static Type _wrapperImplementationClassType = null;


        /// <summary>
        /// ResourceManagement observer class, this field can only be set internally
        /// </summary>
        private static AbstractResourceManagementObserver _observer = null;


        /// <summary>
        /// One observer instance is shared by every instance the factory creates; it is built
        /// lazily on the first GetInstance call.
        /// </summary>
        private static AbstractResourceManagementObserver Observer
        {
            get
            {
                return _observer;
            }

            set
            {
                _observer = value;
            }
        }

        /// <summary>
        /// Full name of the ResourceManagement observer class. Since this is optional, it may have null value.
        /// </summary>
        private static string _observerClass = null;

        /// <summary>
        /// ResourceManagement's observer class as retrieved from the applicationSettings configuration file.
        /// This controls which class will be notified before and after operations are performed.
        /// As such, it could be used to perform security checks, logging, etc.
        /// </summary>
        private static Type _observerClassType = null;

        /// <summary>
        /// Obtains deployment specification either from ApplicationSettings.config file (beans configuration element)
        /// or from BrariVan.Versions.InternalUse.config file (deploymentSpec element)
        /// These files are located in the webSite\Configuration folder.
        /// This method also obtains the Observer class, if configured.
        /// </summary>
        private static void InitializeDeploymentInformation()
        {
            // Both values come from the deployment spec; the observer class may be empty, which
            // means no observer is attached.
            _wrapperImplementationClass = ResourceManagement.ConfigurationManager.DeploymentSpec.ImplementationClass;
            _observerClass = ResourceManagement.ConfigurationManager.DeploymentSpec.ObserverClass;
        }

        /// <summary>
        /// Gets a throwaway instance with null credentials only to read its instance information;
        /// that instance is not disposed here.
        /// </summary>
        public static InstanceInformation GetInstanceInformation()
        {
            return GetInstance(null).GetInstanceInformation();
        }


        /// <summary>
        /// Gets ready to use ResourceManagement type. Use this method to instantiate any ResourceManagement service API instance.
        /// The component's infrastructure will determine which implementation class to create according to the deployment spec.
        /// </summary>
        /// <param name="credentials">The security credentials used to wrap the actual ResourceManagement API implementation class instance
        /// to intercept all of its method calls</param>
        /// <returns>The ResourceManagement type according to the information obtained from the configuration file (ApplicationSettings.config)
        /// which is located in the WebSite/Configuration folder
        /// Do not use the 'new' operator (unless you want to bypass component's mechanism).</returns>
        public static ResourceManagement GetInstance(SecurityCredentials credentials)
        {
            // Passing null and 0 leaves Host and Port at the wrapper's own defaults.
            return GetInstance(ComponentInstanceType.InstanceSecure, credentials, null, 0);
        }

        public static ResourceManagement GetInstance(SecurityCredentials credentials, string host, int port)
        {
            return GetInstance(ComponentInstanceType.InstanceSecure, credentials, host, port);
        }

        /// <summary>
        /// Resolves the types on first use, then creates a new wrapper on every call.
        /// </summary>
        private static ResourceManagement GetInstance(ComponentInstanceType requestedInstanceType, SecurityCredentials credentials, string host, int port)
        {
            try
            {
                #region Perform factory initialization
                // Double-checked init: the outer test avoids taking the lock after startup, and
                // the inner test stops a second thread from initializing again.
                if (!_isInitialized)
                {
                    lock (FactoryInitializationLock)
                    {
                        if (!_isInitialized)
                        {
                            //Initialize member fields with issuer type and other deployment settings by consulting 
                            //applicationSettings configuration file (beans entry)
                            InitializeDeploymentInformation();

                            // Without an implementation class nothing can be created, so this
                            // fails fast with a configuration error.
                            if (ValueUtility.IsEmptyOrNullString(_wrapperImplementationClass))
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Implementation class not specified in configuration.");
                            }

                            Utility.Common.Stopwatch stopwatch = Log.TraceIn(ResourceManagement.ServiceLoggingCategory);
                            // Expects an assembly-qualified "Namespace.Class, Assembly" string.
                            // With no comma, fileParts[1] throws, and so does a class part with no
                            // dot.
                            string[] fileParts = _wrapperImplementationClass.Split(new char[] { ',' });
                            // Replaces the last segment of the type name with the wrapper that the
                            // requested instance type names. For example "A.B.Impl, Asm" becomes
                            // "A.B.ResourceManagementInstanceSecure, Asm".
                            string wrapperClassName = fileParts[0].Substring(0, fileParts[0].LastIndexOf(".")) + ".ResourceManagement" + requestedInstanceType + "," + fileParts[1];
                            // Type.GetType returns null rather than throwing when the type is not
                            // found, hence the explicit check below.
                            _wrapperImplementationClassType = Type.GetType(wrapperClassName);
                            if (_wrapperImplementationClassType == null)
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + wrapperClassName);
                            }

                            if (ValueUtility.IsNotEmptyOrNullString(_observerClass))
                            {
                                _observerClassType = Type.GetType(_observerClass);
                                if (_observerClassType == null)
                                {
                                    throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + _observerClass);
                                }
                            }

                            Log.TraceOut(ResourceManagement.ServiceLoggingCategory, stopwatch);

                            // Set last, so a failed attempt leaves the flag false and the next
                            // call retries the whole initialization.
                            _isInitialized = true;
                        }
                    }
                }
                #endregion

                #region GetInstance
                ResourceManagement instance = null;
                if (_wrapperImplementationClassType != null)
                {
                    instance = (ResourceManagement)Activator.CreateInstance(_wrapperImplementationClassType);

                    // A null or empty host and a non-positive port are ignored, leaving the
                    // wrapper's defaults in place.
                    if (ValueUtility.IsNotEmptyOrNullString(host))
                    {
                        instance.Host = host;
                    }

                    if (port > 0)
                    {
                        instance.Port = port;
                    }

                    // Runs before the observer is attached, so OnInit cannot see it.
                    instance.OnInit(credentials);

                    if (_observerClassType != null)
                    {
                        // The check on the shared Observer is not locked, so two concurrent first
                        // calls may each create an observer; the last one assigned is kept.
                        if (Observer == null)
                        {
							Observer = (AbstractResourceManagementObserver)Activator.CreateInstance(_observerClassType);
                        }
                        instance.Observer = Observer;
                    } 

                }
                #endregion

                return instance;
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(ResourceManagement.ServiceLoggingCategory, e);
                throw new ResourceManagementException(e, ErrorCode.ComponentInitializationError);
            }
        }
    }
    #endregion

    #region ResourceManagementObserver
    /// <summary>
    /// Abstract class for call back methods. A derived class should implement to receive notifications when 
    /// a ResourceManagement service method is about to be called. The mechanism is: When the factory instantiates a ResourceManagement service API, 
    /// it checks whether an observer class is configured in the ApplicationSettings.config file 
    /// (if present, otherwise it checks the BrariVan.Versions.InternalUse file).
    /// The configuration file property with the proper value is: "ObserverClass".
    /// If set, the factory will create an instance of the observer class 
    /// and automatically notify the observer by calling the corresponding 
    /// method. After this, it will call that actual method (the implementing one) in the ResourceManagement service API.
    /// 
    /// NOTE 1: The observer class must implement all method as specified by this abstract class. Also, the methods need
    /// to be non blocking calls (for performance reasons), so if additional work has to be done
    /// perform it asynchronously from within the implemented method.
    /// 
    /// NOTE 2: A use case for this notification framework is to provide security for methods invocation, 
    /// perform deeper logging by logging arguments, etc.
    /// 
    /// NOTE 3: Even though this method is public, you should NOT call it directly
    /// </summary>
    [DebuggerNonUserCodeAttribute()]
    public abstract class AbstractResourceManagementObserver
    {
        /// <summary>
        /// Pre and Post hooks come in pairs, one for each visible method of ResourceManagement,
        /// with the same parameters.
        /// </summary>
        public abstract void PreSetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue);

        public abstract void PostSetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue);

        public abstract void PreCreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PostCreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PreDeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PostDeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PreUpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PostUpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary);

        public abstract void PreGetResourceLibrary(string name);

        public abstract void PostGetResourceLibrary(string name);

        public abstract void PreGetResourceSet(string resourceLibraryName, CultureInfo cultureInfo);

        public abstract void PostGetResourceSet(string resourceLibraryName, CultureInfo cultureInfo);
    }
    #endregion
}
