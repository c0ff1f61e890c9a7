/*
 * Implements the service surface by handing each operation to the back end held in
 * SecureDelegator, with optional observer notifications around it. OnInit stores the credentials
 * the factory passes, and every operation sends them to the delegator along with any credentials
 * the caller gives, so OnInit must come first. Lifecycle calls pass through to the delegator.
 * Dispose clears the delegator, the stored credentials and the observer, which leaves the instance
 * unusable. Host and Port are fixed and ignore assignments.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using BrariVan.Core.BOM.ResourceManagement;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;



namespace BrariVan.Core.ResourceManagement
{
    #region ResourceManagementInterceptor Class
    /// <summary>
    /// Forwards every call to SecureDelegator, always passing the credentials captured in OnInit,
    /// and tells the attached observer, if any, before and after each visible call.
    /// SecureDelegator must be set before any call, or the call throws NullReferenceException.
    /// </summary>
    [DebuggerNonUserCodeAttribute()]
    public class ResourceManagementInterceptor : ResourceManagement
    {
        /// <summary>
        /// This field is the credentials used to authenticate an invoking client of this component.
        /// </summary>
        private SecurityCredentials _credentials;

        /// <summary>
        /// This field is the actual security delegator (the intercepted instance) that will perform all the methods defined in this class.
        /// </summary>
        private IResourceManagementSecureDelegator _secureDelegator;
        /// <summary>
        /// Static, so all instances share it: once one failed release is logged, later failures
        /// stay silent until a release succeeds and sets the flag back to true.
        /// </summary>
        private static bool _logOnReleaseError = true;
        /// <summary>
        /// Same pattern for Dispose, tracked separately from release failures.
        /// </summary>
        private static bool _logOnDisposeError = true;
        private AbstractResourceManagementObserver _observer = null;

        public IResourceManagementSecureDelegator SecureDelegator
        {
            get
            {
                return _secureDelegator;
            }

            set
            {
                _secureDelegator = value;
            }
        }

        /// <summary>
        /// Always "N/A"; the setter discards the value, so a host the factory assigns has no effect
        /// on this class.
        /// </summary>
        public override string Host
        {
            get
            {
                return "N/A";
            }
            set
            {
            }
        }

        /// <summary>
        /// Always -1; a port set by the factory is dropped in the same way.
        /// </summary>
        public override int Port
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }




        /// <summary>
        /// The Post hook runs only if the delegator returns normally; if it throws, the observer
        /// sees a Pre with no Post. The same holds for every operation below.
        /// </summary>
        public override void SetCustomString(SecurityCredentials securityCredentials, int resourceValueId, string resourceValue)
        {
            _observer?.PreSetCustomString(securityCredentials, resourceValueId, resourceValue);
            SecureDelegator.SetCustomString(_credentials, securityCredentials, resourceValueId, resourceValue);
            _observer?.PostSetCustomString(securityCredentials, resourceValueId, resourceValue);
        }


        public override void CreateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            _observer?.PreCreateResourceLibrary(securityCredentials, resourceLibrary);
            SecureDelegator.CreateResourceLibrary(_credentials, securityCredentials, resourceLibrary);
            _observer?.PostCreateResourceLibrary(securityCredentials, resourceLibrary);
        }


        public override void DeleteResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            _observer?.PreDeleteResourceLibrary(securityCredentials, resourceLibrary);
            SecureDelegator.DeleteResourceLibrary(_credentials, securityCredentials, resourceLibrary);
            _observer?.PostDeleteResourceLibrary(securityCredentials, resourceLibrary);
        }


        public override void UpdateResourceLibrary(SecurityCredentials securityCredentials, ResourceLibrary resourceLibrary)
        {
            _observer?.PreUpdateResourceLibrary(securityCredentials, resourceLibrary);
            SecureDelegator.UpdateResourceLibrary(_credentials, securityCredentials, resourceLibrary);
            _observer?.PostUpdateResourceLibrary(securityCredentials, resourceLibrary);
        }


        /// <summary>
        /// Read operations carry no caller credentials, so only the set stored at OnInit reaches
        /// the delegator.
        /// </summary>
        public override ResourceLibrary GetResourceLibrary(string name)
        {
            _observer?.PreGetResourceLibrary(name);
            ResourceLibrary resourceLibrary = SecureDelegator.GetResourceLibrary(_credentials, name);
            _observer?.PostGetResourceLibrary(name);
            return resourceLibrary;
        }


        public override ResourceSet GetResourceSet(string resourceLibraryName, CultureInfo cultureInfo)
        {
            _observer?.PreGetResourceSet(resourceLibraryName, cultureInfo);
            ResourceSet resourceSet = SecureDelegator.GetResourceSet(_credentials, resourceLibraryName, cultureInfo);
            _observer?.PostGetResourceSet(resourceLibraryName, cultureInfo);
            return resourceSet;
        }


        /// <summary>
        /// The cast throws InvalidCastException for any non-null object that is not
        /// SecurityCredentials. Null is accepted and stored, as when ResourceManager calls
        /// GetInstance(null).
        /// </summary>
        public override void OnInit(object initData)
        {
            _credentials = (SecurityCredentials)initData;
        }

        /// <summary>
        /// Passes initData to the delegator but leaves _credentials as it was, so later operations
        /// still forward the OnInit credentials.
        /// </summary>
        public override void OnReinit(object initData)
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnReinit(initData);
            }
        }

        public override void OnDispose()
        {
            Dispose();
        }

        public override void OnRegister()
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnRegister();
            }
        }

        /// <summary>
        /// There is no null check here; a missing delegator throws NullReferenceException, which
        /// the catch turns into at most one warning.
        /// </summary>
        public override void OnRelease()
        {
            try
            {
                SecureDelegator.OnRelease();
                _logOnReleaseError = true;
            }
            catch (Exception e)
            {
                if (_logOnReleaseError)
                {
                    Log.Warn(ResourceManagement.ServiceLoggingCategory, "Problems releasing Secure Delegator. Details: " + e.Message);
                    _logOnReleaseError = false;
                }
            }
        }

        /// <summary>
        /// The finally block clears the references even when the delegator's OnDispose throws. A
        /// second Dispose then finds SecureDelegator null and only clears again.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (SecureDelegator != null)
                {
                    SecureDelegator.OnDispose();
                    _logOnDisposeError = true;
                }
            }
            catch (Exception e)
            {
                if (_logOnDisposeError)
                {
                    Log.Warn(ResourceManagement.ServiceLoggingCategory, "Problems disposing Secure Delegator. Details: " + e.Message);
                    _logOnDisposeError = false;
                }
            }
            finally
            {
                SecureDelegator = null;
                _credentials = null;
                _observer = null;
            }
        }

        public override InstanceInformation GetInstanceInformation()
        {
            return SecureDelegator.GetInstanceInformation();
        }

        /// <summary>
        /// The factory sets this to one observer shared by every instance it creates; null means no
        /// notifications.
        /// </summary>
        public override AbstractResourceManagementObserver Observer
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
    }
    #endregion
}
