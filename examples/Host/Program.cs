using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Host
{
    /// <summary>
    /// The host's part: loads the plug-in, opens an empty drawing, lets the plug-in join the
    /// ribbon, then runs the commands typed on standard input, one a line.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The plug-in is looked up beside the host executable, whatever the working directory
            // is.
            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "PSED.dll"));
            // Abstract types are skipped because Activator cannot create them. LoadableTypes lets
            // the types that do load still initialise when others in the assembly fail.
            foreach (Type type in LoadableTypes(plugin).Where(t => !t.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(t)))
                ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();

            // Open the drawing before pumping idle. In the plug-in test, RaiseIdle still returned
            // true while no drawing was open, so this loop might not end.
            Application.DocumentManager.MdiActiveDocument = new Document(new Database());
            Run(() => { while (Application.RaiseIdle()) { } });

            foreach (RibbonTab tab in ComponentManager.Ribbon.Tabs)
            {
                Console.WriteLine($"Tab {tab.Title}");
                foreach (RibbonPanel panel in tab.Panels)
                {
                    Console.WriteLine($"  Panel {panel.Source.Title}");
                    foreach (RibbonButton button in panel.Source.Items.OfType<RibbonButton>())
                        Console.WriteLine($"    Button {button.Text}");
                }
            }

            string command;
            // Input ends when ReadLine gives null.
            while ((command = Console.ReadLine()) != null)
            {
                Console.WriteLine($"Command: {command}");
                // The trailing space submits the command, as Enter would. Run keeps one failing
                // command from ending the loop.
                Run(() => Application.DocumentManager.MdiActiveDocument.SendStringToExecute(command + " ", true, false, false));
            }
        }

        /// <summary>
        /// Reports an exception that escapes the plug-in, as the host does, and goes on.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                Console.WriteLine($"Unhandled exception: {e.GetType().FullName}: {e.Message}");
            }
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The types that failed to load are null in Types, so they are dropped and the
                // rest are kept.
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
