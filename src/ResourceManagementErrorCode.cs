/*
 * Holds the component's fixed set of error codes, each with a default message whose {0} is filled
 * from the arguments given to the exception that carries it.
 */
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.ResourceManagement
{
    public sealed class ResourceManagementErrorCode : ErrorCode
    {
        /// <summary>
        /// Private, so no codes can exist beyond the four static fields below.
        /// </summary>
        private ResourceManagementErrorCode(string code): base(code) {}

        #region ErrorCodes
        [DefaultErrorMessage("Could not delete the ResourceSet cache file '{0}'.")]
        public static readonly ResourceManagementErrorCode ResourceManagementDeleteFromCacheFailed = new ResourceManagementErrorCode("Core.ResourceManagement.001");

        /// <summary>
        /// Used by ResourceValueNotFoundException's id overload; codes .002 and .004 differ in
        /// whether {0} is a numeric id or a name.
        /// </summary>
        [DefaultErrorMessage("The ResourceValue ID '{0}' was not found.")]
        public static readonly ResourceManagementErrorCode ResourceManagementResourceValueNotFound = new ResourceManagementErrorCode("Core.ResourceManagement.002");

        [DefaultErrorMessage("The ResourceLibrary named '{0}' was not found.")]
        public static readonly ResourceManagementErrorCode ResourceManagementResourceLibraryNotFound = new ResourceManagementErrorCode("Core.ResourceManagement.003");

        [DefaultErrorMessage("The ResourceSetValue with name '{0}' was not found.")]
        public static readonly ResourceManagementErrorCode ResourceManagementResourceSetValueNotFound = new ResourceManagementErrorCode("Core.ResourceManagement.004");
        #endregion

    }
}
