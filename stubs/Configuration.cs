// Stand-in for the maker's framework (BrariVan.Core.Configuration), which can't be had: only the
// members that the component calls, written from its callers. Everything is kept in one XML file,
// Configuration/ApplicationSettings.config under the application's base directory, read on every
// Get and written on every Save, one <component name="..."> element per component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;

using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
    #region ConfigurationSection
    /// <summary>
    /// Named string settings; an unknown name reads as null.
    /// </summary>
    public class ConfigurationSection
    {
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        public string this[string name]
        {
            get
            {
                string value;
                return _settings.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                _settings[name] = value;
            }
        }

        internal IEnumerable<KeyValuePair<string, string>> Settings
        {
            get { return _settings; }
        }
    }
    #endregion

    #region RampComponentConfiguration
    /// <summary>
    /// Gets and saves the sections of a component: "configuration", "remoteConfiguration" and
    /// "defaultConfiguration", each a list of &lt;setting name="..." value="..."/&gt;.
    /// </summary>
    public static class RampComponentConfiguration
    {
        private static readonly object FileLock = new object();

        internal static string FilePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Configuration", "ApplicationSettings.config"); }
        }

        public static ConfigurationSection GetComponentConfiguration(string componentName)
        {
            return GetSection(componentName, "configuration");
        }

        public static ConfigurationSection GetComponentRemoteConfiguration(string componentName)
        {
            return GetSection(componentName, "remoteConfiguration");
        }

        public static ConfigurationSection GetComponentConfigurationDefault(string componentName)
        {
            return GetSection(componentName, "defaultConfiguration");
        }

        public static void SaveComponentConfiguration(string componentName, ConfigurationSection section)
        {
            SaveSection(componentName, "configuration", section);
        }

        public static void SaveComponentRemoteConfiguration(string componentName, ConfigurationSection section)
        {
            SaveSection(componentName, "remoteConfiguration", section);
        }

        /// <summary>
        /// The component's element, or null when the file or the element is missing.
        /// </summary>
        internal static XElement GetComponentElement(XDocument document, string componentName)
        {
            foreach (XElement component in document.Root.Elements("component"))
            {
                if ((string)component.Attribute("name") == componentName)
                {
                    return component;
                }
            }
            return null;
        }

        internal static XDocument Load()
        {
            lock (FileLock)
            {
                return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("applicationSettings"));
            }
        }

        private static ConfigurationSection GetSection(string componentName, string sectionName)
        {
            ConfigurationSection section = new ConfigurationSection();
            XElement component = GetComponentElement(Load(), componentName);
            if (component != null && component.Element(sectionName) != null)
            {
                foreach (XElement setting in component.Element(sectionName).Elements("setting"))
                {
                    section[(string)setting.Attribute("name")] = (string)setting.Attribute("value");
                }
            }
            return section;
        }

        private static void SaveSection(string componentName, string sectionName, ConfigurationSection section)
        {
            lock (FileLock)
            {
                XDocument document = Load();
                XElement component = GetComponentElement(document, componentName);
                if (component == null)
                {
                    component = new XElement("component", new XAttribute("name", componentName));
                    document.Root.Add(component);
                }
                component.SetElementValue(sectionName, null);
                XElement element = new XElement(sectionName);
                foreach (KeyValuePair<string, string> setting in section.Settings)
                {
                    element.Add(new XElement("setting", new XAttribute("name", setting.Key), new XAttribute("value", setting.Value ?? "")));
                }
                component.Add(element);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                document.Save(FilePath);
            }
        }
    }
    #endregion

    #region ComponentDeploymentSpec
    /// <summary>
    /// The component's &lt;deploymentSpec ImplementationClass="..." ObserverClass="..."/&gt;;
    /// a missing attribute reads as null.
    /// </summary>
    public class ComponentDeploymentSpec
    {
        public ComponentDeploymentSpec(string componentName)
        {
            XElement component = RampComponentConfiguration.GetComponentElement(RampComponentConfiguration.Load(), componentName);
            XElement spec = component == null ? null : component.Element("deploymentSpec");
            if (spec != null)
            {
                ImplementationClass = (string)spec.Attribute("ImplementationClass");
                ObserverClass = (string)spec.Attribute("ObserverClass");
            }
        }

        public string ImplementationClass { get; set; }

        public string ObserverClass { get; set; }
    }
    #endregion

    /// <summary>
    /// Base of a component's other configuration; the component reads none of it.
    /// </summary>
    public class OtherComponentConfiguration
    {
        public OtherComponentConfiguration(string componentName)
        {
            ComponentName = componentName;
        }

        public string ComponentName { get; private set; }
    }

    #region ConfigurationException
    public sealed class ConfigurationErrorCode : ErrorCode
    {
        private ConfigurationErrorCode(string code) : base(code) { }

        [DefaultErrorMessage("The configuration could not be bootstrapped: {0}")]
        public static readonly ConfigurationErrorCode ConfigurationBoostrapError = new ConfigurationErrorCode("Core.Configuration.001");
    }

    [Serializable]
    public class ConfigurationException : BaseException
    {
        public ConfigurationException(ErrorCode code, params object[] parameters) : base(code, parameters) { }

        protected ConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    #endregion
}
