// Stand-in for the maker's framework (BrariVan.Framework.ErrorHandling), which can't be had:
// only the members that the component calls, written from its callers.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace BrariVan.Framework.ErrorHandling
{
    #region ErrorCode
    /// <summary>
    /// An error code; each code is a static field of its class, and the field's
    /// DefaultErrorMessage is the message template of the code.
    /// </summary>
    public class ErrorCode
    {
        [DefaultErrorMessage("The component could not be initialized.")]
        public static readonly ErrorCode ComponentInitializationError = new ErrorCode("Framework.Component.001");

        protected ErrorCode(string code)
        {
            Code = code;
        }

        public string Code { get; private set; }

        /// <summary>
        /// Finds the DefaultErrorMessage of the static field that holds this code.
        /// </summary>
        internal string DefaultMessage
        {
            get
            {
                foreach (FieldInfo codeField in GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    DefaultErrorMessageAttribute attribute = codeField.GetCustomAttribute<DefaultErrorMessageAttribute>();
                    if (attribute != null && ReferenceEquals(codeField.GetValue(null), this))
                    {
                        return attribute.Message;
                    }
                }
                return Code;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultErrorMessageAttribute : Attribute
    {
        public DefaultErrorMessageAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
    #endregion

    #region BaseException
    /// <summary>
    /// Base of the framework's exceptions: the message is the code's template filled with the
    /// parameters.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException() : base() { }

        public BaseException(ErrorCode code, params object[] parameters) : this(null, code, parameters) { }

        public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(string.Format(CultureInfo.InvariantCulture, code.DefaultMessage, parameters), wrappedException)
        {
            ErrorCode = code;
        }

        public BaseException(Exception wrappedException) : base(wrappedException.Message, wrappedException) { }

        protected BaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public ErrorCode ErrorCode { get; private set; }
    }
    #endregion
}
