// Stand-in for the maker's framework (BrariVan.Framework.Component), which can't be had:
// only the members that the component calls, written from its callers.
using System;

namespace BrariVan.Framework.Component
{
    #region Interfaces
    /// <summary>
    /// Marks a class as a component of the framework.
    /// </summary>
    public interface IComponent
    {
    }

    /// <summary>
    /// Lifecycle hooks that the framework calls on a component instance.
    /// </summary>
    public interface IFrameworkComponent
    {
        void OnDispose();
        void OnInit(object initData);
        void OnReinit(object initData);
        void OnRegister();
        void OnRelease();
        InstanceInformation GetInstanceInformation();
    }
    #endregion

    #region InstanceInformation
    /// <summary>
    /// What an instance reports: the component and the implementation class that serves it.
    /// </summary>
    public class InstanceInformation
    {
        public InstanceInformation(string componentName, string implementationClass)
        {
            ComponentName = componentName;
            ImplementationClass = implementationClass;
        }

        public string ComponentName { get; private set; }

        public string ImplementationClass { get; private set; }
    }
    #endregion

    #region Attributes
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentNameAttribute : Attribute
    {
        public ComponentNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentTypeAttribute : Attribute
    {
        public ComponentTypeAttribute(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ComponentMethodTypeAttribute : Attribute
    {
        public ComponentMethodTypeAttribute(string methodType)
        {
            MethodType = methodType;
        }

        public string MethodType { get; private set; }
    }
    #endregion

    /// <summary>
    /// The kind of instance a factory is asked for.
    /// </summary>
    public enum ComponentInstanceType
    {
        InstanceSecure
    }
}
