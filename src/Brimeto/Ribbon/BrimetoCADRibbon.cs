using System;
using System.Linq;
using System.Windows.Input;
using Autodesk.Windows;

namespace Brimeto.Ribbon
{
    /// <summary>
    /// Joins an app to the host's ribbon: one tab for the maker, panels by title and buttons by
    /// command. Every call may repeat, so nothing is added twice.
    /// </summary>
    public static class BrimetoCADRibbon
    {
        private const string TabId = "Brimeto";

        /// <summary>
        /// The token that the launcher adds to the host's command line, followed by the app's name.
        /// </summary>
        private const string RunToken = "/NORRALINRun:";

        private static RibbonTab Tab => ComponentManager.Ribbon.Tabs.FirstOrDefault(t => t.Id == TabId);

        /// <summary>
        /// Adds the maker's tab to the host's ribbon when it is not there yet.
        /// </summary>
        public static void Initialise()
        {
            if (Tab == null)
                ComponentManager.Ribbon.Tabs.Add(new RibbonTab { Id = TabId, Title = TabId });
        }

        /// <summary>
        /// The maker's panel with this title, added when missing.
        /// </summary>
        public static RibbonPanel GetOrCreatePanel(string title)
        {
            RibbonPanel panel = Tab.Panels.FirstOrDefault(p => p.Source.Title == title);
            if (panel == null)
            {
                panel = new RibbonPanel { Source = new RibbonPanelSource { Title = title } };
                Tab.Panels.Add(panel);
            }
            return panel;
        }

        /// <summary>
        /// The panel's button whose handler is of the command's type, added when missing. A null
        /// text labels the button with the name of the command's assembly.
        /// </summary>
        public static RibbonButton GetOrCreateButton(RibbonPanel panel, ICommand command, string text, string toolTip, bool showText)
        {
            RibbonButton button = panel.Source.Items.OfType<RibbonButton>()
                .FirstOrDefault(b => b.CommandHandler?.GetType() == command.GetType());
            if (button == null)
            {
                button = new RibbonButton
                {
                    Text = text ?? command.GetType().Assembly.GetName().Name,
                    ToolTip = toolTip,
                    ShowText = showText,
                    CommandHandler = command
                };
                panel.Source.Items.Add(button);
            }
            return button;
        }

        /// <summary>
        /// Runs the app's command in the active drawing when the host was started with the app's
        /// run token.
        /// </summary>
        public static void StartupIfMatching(string appName)
        {
            if (!Environment.GetCommandLineArgs().Contains(RunToken + appName))
                return;

            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument
                .SendStringToExecute(appName + " ", true, false, false);
        }
    }
}
