/*
 * Adds a PSED button to the AutoCAD ribbon and a PSED command that open a modeless palette for
 * selecting drawing objects that match a reference object. Ribbon startup waits for idle events
 * until a document is active. The command and the button both call PSED, which builds a reference
 * object from the property set definitions in use and shows the palette. Later palette actions
 * come back through Dialog_PropertyChanged, which dispatches to select-matching, pick-a-reference,
 * refresh or cancel. One static palette is shared between calls, and only the command path wraps
 * the work in StartCmd and EndCmd, which add and remove the resolver and exception handlers.
 */
using System;
using Brimeto.AuthAPI;
using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System.ComponentModel;
using System.Linq;
using Autodesk.Aec.PropertyData.DatabaseServices;
using NLog;
using PSED_Civil3D_Plugin.Model;
using Acad = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Brimeto.AuthAPI.View;
using System.Globalization;
using System.Threading;
using System.Windows;
using Cmn = Microsoft.Win32;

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
            // Only hooks Idle here. Ribbon setup happens in OnIdle, which unhooks itself once a
            // document is active.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += new System.EventHandler(OnIdle);
        }

        /// <summary>
        /// Runs on each idle event until MdiActiveDocument is set, so the three ribbon calls repeat
        /// on every one of those events.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            Brimeto.Ribbon.BrimetoCADRibbon.Initialise();
            RibbonPanel panel = Brimeto.Ribbon.BrimetoCADRibbon.GetOrCreatePanel(Brimeto.Ribbon.Resources.LocalisedTexts.ModifyPanelTitle);
            Brimeto.Ribbon.BrimetoCADRibbon.GetOrCreateButton(panel, new PSEDCommandHandler(), null, null, true);

            if (null != Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument)
            {
                // Removing a newly built delegate for OnIdle works because delegates compare by
                // target and method. "PSED" is the same name PSEDLauncher uses as its AppName.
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
            // StartCmd hooks this resolver and EndCmd unhooks it.
            return AssemblyResolver.ResolveBrimetoAssembly(args, false);
        }
    }

    /// <summary>
    /// The ribbon button's command can always run and calls PSED directly. Unlike the PSED command,
    /// it does not register the resolver or exception handlers or report exceptions through
    /// ProcessException.
    /// </summary>
    internal class PSEDCommandHandler : System.Windows.Input.ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => PSEDCommands.PSED();
    }

    public sealed class PSEDCommands : INotifyPropertyChanged
   {
        public PSEDCommands()
        {
        }
        /// <summary>
        /// Registers the handlers, runs PSED, reports any exception, then unregisters. PSED returns
        /// once the modeless palette is shown, so EndCmd runs while the palette is still open, and
        /// later palette actions run after the handlers are removed.
        /// </summary>
        [CommandMethod("PSED")]
        static public void PSEDCommand()
        {
            StartCmd();
            try
            {
                PSED();
            }
            catch (System.Exception e)
            {
                // Catch unhandled exceptions
                ProcessException(e);
            }
            // de-register the handlers and shutdown
            EndCmd();
        }

        /// <summary>
        /// The reference object returned by UserInputRefresh is not kept here.
        /// </summary>
        public static void PSED()
        {
            // Get the active document - the MDI document
            Autodesk.AutoCAD.ApplicationServices.Document doc = Acad.DocumentManager.MdiActiveDocument;

            UserInputRefresh(doc);
        }

        private static PSEDAcadObject CreateUIPalette(Autodesk.AutoCAD.ApplicationServices.Document doc, PSEDAcadObject psedRefObject)
        {
            // The static dialog field lets one palette serve every call. The first call creates it
            // and hooks its events; later calls only swap its DataContext and show it again.
            // UserInputCancel resets the field to null, so the next call builds a new palette.
            if (dialog == null)
            {
                // Create a Palette window dialog
                dialog = new Palette(psedRefObject);
                dialog.PropertyChanged += Dialog_PropertyChanged;
                dialog.Closed += Dialog_Closed;
            }
            else dialog.DataContext = psedRefObject;

            // Show the Palette window dialog
            Acad.ShowModelessWindow(dialog);
            return psedRefObject;
        }

        /// <summary>
        /// Closing the palette unhooks its handlers and forgets it, so a later PSED call creates a
        /// new one.
        /// </summary>
        private static void Dialog_Closed(object sender, EventArgs e)
        {
            UserInputCancel();
        }

        private static void Dialog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of UserInput is acted on, and other property changes are ignored. The
            // reference object is read from the palette's DataContext, and each action gets the
            // active document.
            if (e.PropertyName != nameof(PSED_Civil3D_Plugin.Palette.UserInput))
            {

            }
            else
            {
                Autodesk.AutoCAD.ApplicationServices.Document doc = Acad.DocumentManager.MdiActiveDocument;
                Palette mypalette = sender as Palette;
                PSEDAcadObject psedObject = mypalette.DataContext as PSEDAcadObject;
                switch (mypalette.UserInput)
                {
                    case UserInput.Ok:
                        psedObject = UserInputOk(doc, psedObject);
                        break;
                    case UserInput.LoadFromObject:
                        psedObject = UserInputLoad(doc, psedObject);
                        break;
                    case UserInput.Refresh:
                        psedObject = UserInputRefresh(doc);
                        break;
                    // Cancel, and any value not listed, unhooks the palette and clears the field.
                    // The window itself is not closed here.
                    case UserInput.Cancel:
                        UserInputCancel();
                        break;
                    default:
                        UserInputCancel();
                        break;
                }
            }
        }

        /// <summary>
        /// User selected "Select all which match"
        /// </summary>
        private static PSEDAcadObject UserInputOk(Autodesk.AutoCAD.ApplicationServices.Document doc, PSEDAcadObject psedRefObject)
        {
            // Tests every object in the drawing against the reference with MatchesFilter. For
            // example, with five objects of which two match, those two become the implied
            // selection and the drawing window gets focus. With no match a message is shown, and
            // the empty array is still passed to SetImpliedSelection.
            Database db = doc.Database;
            // The transaction only opens objects for reading and is disposed without Commit.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                SelectionSet allObjects = doc.Editor.SelectAll().Value;
                // When SelectAll yields no value, no selection is set and no message is shown.
                if (allObjects != null)
                {
                    List<PSEDAcadObject> selection = new List<PSEDAcadObject>();
                    foreach (ObjectId oid in allObjects.GetObjectIds())
                    {
                        DBObject obj = tr.GetObject(oid, OpenMode.ForRead);
                        PSEDAcadObject resultObject = new PSEDAcadObject(obj);
                        if (resultObject.MatchesFilter(psedRefObject))
                        {
                            selection.Add(resultObject);
                        }
                    }
                    var ids = selection.Select(x => x.Id).ToArray();

                    if (ids.Length == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(Brimeto.PSED.LocalisedTexts.EmptyFilterMsg, Brimeto.PSED.LocalisedTexts.EmptySelectionText,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else doc.Window.Focus();
                    doc.Editor.SetImpliedSelection(ids);
                }
            }
            return psedRefObject;
        }

        /// <summary>
        /// User selected "Load 'match' objects" so they could manually filter
        /// </summary>
        private static PSEDAcadObject UserInputLoad(Autodesk.AutoCAD.ApplicationServices.Document doc, PSEDAcadObject psedRefObject)
        {
            Database db = doc.Database;
            // Focus moves to the drawing first so that the pick prompt goes to the editor.
            doc.Window.Focus();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptSelectionOptions pso = new PromptSelectionOptions();
                // SingleOnly ends the prompt after one pick, so only the first object of the set
                // is used.
                pso.SingleOnly = true;
                PromptSelectionResult psr = doc.Editor.GetSelection(pso);
                // On cancel or any other status the old reference is kept, and the palette is
                // shown again with it.
                if (psr.Status == PromptStatus.OK) //This means he Entities have been selected
                {
                    SelectionSet selectedObjects = psr.Value;
                    ObjectId propertyObjectId = selectedObjects[0].ObjectId;
                    DBObject pickedObject = tr.GetObject(propertyObjectId, OpenMode.ForRead);
                    psedRefObject = new PSEDAcadObject(pickedObject);
                    // The new reference is built from the picked object, but its Id is cleared to
                    // ObjectId.Null.
                    psedRefObject.Id = ObjectId.Null;
                }
                return CreateUIPalette(doc, psedRefObject);
            }
        }

        /// <summary>
        /// User selected "Refresh"
        /// </summary>
        private static PSEDAcadObject UserInputRefresh(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            // Gathers the ids of every property set definition in use in the drawing and builds a
            // new reference object from them. A drawing with none in use gives an empty
            // collection. The transaction and the definitions dictionary are both disposed after
            // the palette is shown, and nothing is committed.
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                using (DictionaryPropertySetDefinitions psetDefDict = new DictionaryPropertySetDefinitions(db))
                {
                    ObjectIdCollection ids = new ObjectIdCollection();
                    foreach (string psetDefName in psetDefDict.NamesInUse)
                    {
                        ObjectId oid = psetDefDict.GetAt(psetDefName);
                        ids.Add(oid);
                    }
                    PSEDAcadObject psedRefObject = new PSEDAcadObject(doc, ids);
                    return CreateUIPalette(doc, psedRefObject);
                }
            }
        }

        /// <summary>
        /// User selected "Cancel"
        /// </summary>
        private static void UserInputCancel()
        {
            // Requires dialog to be set. The old palette's events are unhooked before the field is
            // cleared, so a palette created later is the only one reaching these handlers.
            dialog.PropertyChanged -= Dialog_PropertyChanged;
            dialog.Closed -= Dialog_Closed;
            dialog = null;
        }

        /// <summary>
        /// Paired with EndCmd: each subscription added here is removed there.
        /// </summary>
        static void StartCmd()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve += PSED_Civil3D_Plugin.App.ResolveAssembly;

            // Register the event handler for unhandled WndProc exceptions on controls
            System.Windows.Forms.Application.ThreadException += UnhandledThreadException;

            // Add handler to handle the unhandled exceptions thrown from this application
            AppDomain.CurrentDomain.UnhandledException += UnhandledException;
        }

        /// <summary>
        /// Also called from the unhandled-exception handlers, so it can run twice for one command.
        /// Removing a handler that is not subscribed does nothing.
        /// </summary>
        static void EndCmd()
        {
            // De-register handler to unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException -= UnhandledException;

            // De-register event handler for unhandled WndProc exceptions on controls
            System.Windows.Forms.Application.ThreadException -= UnhandledThreadException;

            // Unhook event handler
            System.AppDomain.CurrentDomain.AssemblyResolve -= App.ResolveAssembly;
        }

        /// <summary>
        /// Event when controls generate unhandled exceptions
        /// </summary>
        static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Log it
            ProcessException((System.Exception)e.ExceptionObject);
            EndCmd();

        }

        /// <summary>
        /// Event when controls generate unhandled exceptions
        /// </summary>
        static void UnhandledThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Log it
            ProcessException(e.Exception);
            EndCmd();
        }

        /// <summary>
        /// Gives WPF dispatcher exceptions the same reporting, ending with EndCmd like the other
        /// handlers.
        /// </summary>
        static void UnhandledThreadException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Log it
            ProcessException(e.Exception);
            EndCmd();
        }

        /// <summary>
        /// Every exception caught or handled in this class goes through here to ReporterDialog,
        /// with null as the second argument.
        /// </summary>
        static private void ProcessException(System.Exception ex)
        {
            ReporterDialog.ReportException(ex, null);
        }

        /// <summary>
        /// The shared palette used by CreateUIPalette. It is null when no palette is being tracked.
        /// </summary>
        private static Palette dialog;
        // Globalisation Info
        private static System.Globalization.CultureInfo _Culture = System.Globalization.CultureInfo.GetCultureInfo("es");

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
