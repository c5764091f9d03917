using System;
using Brimeto.AuthAPI;

using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;

namespace PSED_Civil3D_Plugin
{
    /// <summary>
    /// Application
    /// </summary>
    public class App : IExtensionApplication
    {
        /// <summary>
        /// Called when AutoCAD loads this assembly
        /// </summary>
        public void Initialize()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += new System.EventHandler(OnIdle);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            // This runs on every idle event until a document is active, so the ribbon panel and
            // button calls repeat and must not add duplicates.
            Brimeto.Ribbon.BrimetoCADRibbon.Initialise();
            RibbonPanel panel = Brimeto.Ribbon.BrimetoCADRibbon.GetOrCreatePanel(Brimeto.Ribbon.Resources.LocalisedTexts.ModifyPanelTitle);
            Brimeto.Ribbon.BrimetoCADRibbon.GetOrCreateButton(panel, new PSEDCommandHandler(), null, null, true);

            // The handler stays attached until a drawing is open, so the startup check below waits
            // for an active document and then runs only once.
            if (null != Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument)
            {
                // A new delegate for the same instance and method counts as equal, so this removes
                // the handler added in Initialize.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= new System.EventHandler(OnIdle);
                Brimeto.Ribbon.BrimetoCADRibbon.StartupIfMatching("PSED");
            }
        }

        /// <summary>
        /// Called when AutoCAD unloads this assembly
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// Resolves AuthAPI dll and the like.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        internal static System.Reflection.Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            var assembly = AssemblyResolver.ResolveBrimetoAssembly(args, false);

            return assembly;
        }
    }

    /// <summary>
    /// This is the ribbon button's command. It is always enabled and never raises
    /// CanExecuteChanged.
    /// </summary>
    internal class PSEDCommandHandler : System.Windows.Input.ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => PSEDCommands.PSED();
    }
}
