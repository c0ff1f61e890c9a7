/*
 * Runs the resource component end to end against whichever store the deployment spec names. It
 * builds a library of two names in English and French, then creates it and prints it back. It
 * reads the French resource set, reads and customizes strings through a ResourceManager, then adds
 * a value, updates, deletes, and shows the not-found error. Each using block takes a new instance
 * from the factory and disposes of it at the end of the block.
 */
using System;
using System.Globalization;

using BrariVan.Core.BOM.ResourceManagement;

namespace BrariVan.Core.ResourceManagement.Example
{
    /// <summary>
    /// Uses the component as a caller would: every instance comes from ResourceManagementFactory,
    /// which builds it from the deployment spec in Configuration/ApplicationSettings.config.
    /// </summary>
    public static class Program
    {
        private static ResourceValue Value(string name, string cultureName, string defaultString)
        {
            // ResourceValueId stays 0 and CustomStringValue stays null, so the store assigns the
            // id; with the file store, the four values added to an empty store get ids 1 to 4.
            return new ResourceValue { Name = name, CultureName = cultureName, DefaultStringValue = defaultString };
        }

        private static void Print(ResourceLibrary library)
        {
            Console.WriteLine("Library '{0}', version {1}:", library.Name, library.Version);
            foreach (ResourceValue value in library.Values)
            {
                Console.WriteLine("  #{0} {1} [{2}] default '{3}', custom '{4}'", value.ResourceValueId, value.Name, value.CultureName, value.DefaultStringValue, value.CustomStringValue);
            }
        }

        public static void Main()
        {
            CultureInfo english = new CultureInfo("en-US");
            CultureInfo french = new CultureInfo("fr-FR");
            ResourceLibrary library = new ResourceLibrary { Name = "Example.Menus" };
            library.Values.Add(Value("Open", english.Name, "Open"));
            library.Values.Add(Value("Open", french.Name, "Ouvrir"));
            library.Values.Add(Value("Close", english.Name, "Close"));
            library.Values.Add(Value("Close", french.Name, "Fermer"));

            using (ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null))
            {
                Console.WriteLine("Instance: {0} served by {1}", resourceManagement.GetInstanceInformation().ComponentName, resourceManagement.GetInstanceInformation().ImplementationClass);
                resourceManagement.CreateResourceLibrary(null, library);
                Print(resourceManagement.GetResourceLibrary(library.Name));

                // With the file store the set takes only values whose CultureName is exactly
                // "fr-FR", so it holds Open = Ouvrir and Close = Fermer and none of the English
                // values; the loop below prints defaults, since no custom string is set yet.
                ResourceSet frenchSet = resourceManagement.GetResourceSet(library.Name, french);
                Console.WriteLine("ResourceSet '{0}' for {1}, version {2}:", frenchSet.ResourceLibraryName, frenchSet.CultureInfo.Name, frenchSet.Version);
                foreach (string name in frenchSet.Values.Keys)
                {
                    Console.WriteLine("  {0} = '{1}'", name, frenchSet.Values[name].DefaultStringValue);
                }
            }

            ResourceManager manager = new ResourceManager(library.Name, french);
            Console.WriteLine("ResourceManager [fr-FR]: Open = '{0}', Close = '{1}', Save = '{2}' (no such key)", manager["Open"], manager["Close"], manager["Save"]);
            manager.SetCustomString(null, "Close", "Quitter");
            manager.Reinitialize();
            Console.WriteLine("After SetCustomString(Close, Quitter) and Reinitialize: Close = '{0}', default '{1}', version {2}", manager["Close"], manager.GetDefaultString("Close"), manager.ResourceSetVersion);

            using (ResourceManagement resourceManagement = ResourceManagementFactory.GetInstance(null))
            {
                // The library is read again instead of reusing the local copy, because the file
                // store replaces the stored library whole on update, and the copy from before
                // would drop the custom string Quitter stored since.
                library = resourceManagement.GetResourceLibrary(library.Name);
                // This value comes with id 0, so the update gives it the next id past the highest
                // one stored, and the library's version becomes the stored version plus one.
                library.Values.Add(Value("Save", english.Name, "Save"));
                resourceManagement.UpdateResourceLibrary(null, library);
                Print(resourceManagement.GetResourceLibrary(library.Name));

                resourceManagement.DeleteResourceLibrary(null, library);
                try
                {
                    // After the delete this lookup throws, with a message naming the library, such
                    // as "The ResourceLibrary named 'Example.Menus' was not found."
                    resourceManagement.GetResourceLibrary(library.Name);
                }
                catch (ResourceLibraryNotFoundException e)
                {
                    Console.WriteLine("After delete: {0}", e.Message);
                }
            }
        }
    }
}
