/*
 * Starts a named companion app from outside its host program. GetAppLauncher finds the concrete
 * launcher whose AppName matches a given name by scanning this assembly with reflection, and the
 * caller then calls Start on it. The AutoCAD, Civil 3D and Revit branches look up the newest
 * installed host and run its executable through StartWithExe. StartWithExe appends a "--"
 * separator and a run switch that carries AppName. The Excel branch instead opens a template file
 * through the shell. Each concrete class supplies only AppName, plus TemplateName for the template
 * launcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Brimeto.AuthAPI;

namespace Brimeto.Launcher
{
    internal abstract class AbstractAppLauncher
    {
        /// <summary>
        /// GetAppLauncher matches on this name, and it is passed on in the run switch. It is
        /// separate from the class name: _3DMeasureLauncher returns "3DMeasure".
        /// </summary>
        internal abstract string AppName { get; }

        internal abstract AppType AppType { get; }

        /// <summary>
        /// A Windows launcher keeps this default, so it starts nothing and reports false. The
        /// AutoCAD, Revit and template branches override it.
        /// </summary>
        internal virtual bool Start(string[] args = null) => false;

        /// <summary>
        /// Returns false without starting anything when exe is null or blank, which is how a
        /// missing installation reaches the caller. Otherwise it returns true once Process.Start
        /// returns. An exception from starting the process is not caught here.
        /// </summary>
        internal bool StartWithExe(string exe, IEnumerable<string> args = null)
        {
            if (string.IsNullOrWhiteSpace(exe))
                return false;

            var arguments = new List<string>();
            if (args != null && args.Any())
                arguments.AddRange(args);
            // A "--" already in the caller's arguments is reused rather than doubled, so the run
            // switch always follows a separator. With no arguments, as from a Revit launcher
            // called without args, the list becomes "--" then "/NORRALINRun:LeGen".
            if (!arguments.Contains("--"))
                arguments.Add("--");
            arguments.Add("/NORRALINRun:" + AppName);

            // Each argument is handed on as one, so a value containing a space stays whole. For
            // example, the AutoCAD launcher passes "/Product ACAD -- a /NORRALINRun:PlotMan".
            var startInfo = new ProcessStartInfo(exe, arguments) { UseShellExecute = false };
            Process.Start(startInfo);
            return true;
        }

        /// <summary>
        /// Returns null for a blank name or when no launcher matches. A new instance is created for
        /// each candidate type until one matches, so every concrete launcher needs a parameterless
        /// constructor.
        /// </summary>
        internal static AbstractAppLauncher GetAppLauncher(string appName)
        {
            if (string.IsNullOrWhiteSpace(appName))
                return null;

            // Only non-null, concrete subclasses of this type are kept. The null check covers the
            // partial type list that GetTypes can return.
            var launcherTypes = GetTypes(Assembly.GetExecutingAssembly())
                .Where(t => t != null && !t.IsAbstract && typeof(AbstractAppLauncher).IsAssignableFrom(t));

            foreach (Type type in launcherTypes)
            {
                var launcher = Activator.CreateInstance(type) as AbstractAppLauncher;
                // The text before the first '-' is taken, "NORRALIN" is removed, and the result is
                // compared without case. For example, "NORRALINPSED-x" becomes "psed" and matches
                // PSEDLauncher. The first match in type order wins.
                if (launcher.AppName.ToLower() == appName.Split('-').First().Replace("NORRALIN", "").ToLower())
                    return launcher;
            }

            return null;
        }

        /// <summary>
        /// When some types fail to load, the exception's Types array is returned instead. It still
        /// lists the loaded types, with null entries for the ones that failed.
        /// </summary>
        internal static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types;
            }
        }
    }

    internal abstract class AbstractWindowsAppLauncher : AbstractAppLauncher
    {
        internal override AppType AppType => AppType.Windows;
    }

    internal abstract class AbstractAutoCADAppLauncher : AbstractAppLauncher
    {
        internal virtual string AcadVariant => "";

        internal override AppType AppType => AppType.AutoCAD;

        internal override bool Start(string[] args = null)
        {
            // GetLatest is given the variant, so an empty AcadVariant looks up the plain product.
            // A null result leaves the exe null, and StartWithExe then returns false.
            OwnACCL.AutoCADInstallation installation = OwnACCL.AutoCADFinder.GetLatest(AcadVariant);

            // An empty variant becomes "ACAD" for the /Product switch. Caller arguments get their
            // own "--" first, so StartWithExe finds it and adds none. With no caller arguments
            // nothing is added here, and StartWithExe supplies the separator itself.
            var arguments = new List<string>
            {
                "/Product",
                string.IsNullOrWhiteSpace(AcadVariant) ? "ACAD" : AcadVariant
            };
            if (args != null && args.Length != 0)
            {
                arguments.Add("--");
                arguments.AddRange(args);
            }

            return StartWithExe(installation?.AcadExe, arguments);
        }
    }

    internal abstract class AbstractRevitAppLauncher : AbstractAppLauncher
    {
        internal override AppType AppType => AppType.Revit;

        internal override bool Start(string[] args = null)
        {
            // Caller arguments go straight to StartWithExe with no product switch. A missing
            // installation gives a null exe and a false result.
            OwnACCL.RevitInstallation installation = OwnACCL.RevitFinder.GetLatest();
            return StartWithExe(installation?.RevitExe, args);
        }
    }

    internal abstract class AbstractCivil3DAppLauncher : AbstractAutoCADAppLauncher
    {
        /// <summary>
        /// This changes both the installation lookup and the /Product value in the inherited Start.
        /// The AppType override marks the launcher as Civil3D rather than AutoCAD.
        /// </summary>
        internal override string AcadVariant => OwnACCL.AutoCADInstallation.Variants.Civil3D;

        internal override AppType AppType => AppType.Civil3D;
    }

    internal abstract class AbstractExcelTemplateAppLauncher : AbstractAppLauncher
    {
        internal abstract string TemplateName { get; }

        internal override AppType AppType => AppType.ExcelTemplate;

        internal override bool Start(string[] args = null)
        {
            // Locations are tried in the order returned, and the first one holding TemplateName
            // wins. The file is opened through the shell with no arguments, so caller args and the
            // run switch are not used. False means no location had the file.
            foreach (string location in OfficeUpdater.GetOfficeTemplateLocations(false, false))
            {
                string templatePath = Path.Combine(location, TemplateName);
                if (File.Exists(templatePath))
                {
                    var startInfo = new ProcessStartInfo(templatePath) { UseShellExecute = true };
                    Process.Start(startInfo);
                    return true;
                }
            }

            return false;
        }
    }

    internal class AttManLauncher : AbstractExcelTemplateAppLauncher
    {
        internal override string AppName => "AttMan";

        internal override string TemplateName => "attman.xltx";
    }

    internal class BlockSwapperLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "BlockSwapper";
    }

    internal class CodifyLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "Codify";
    }

    internal class DWGridLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "DWGrid";
    }

    internal class PlotManLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "PlotMan";
    }

    internal class RefManLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "RefMan";
    }

    internal class faCADesLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "faCADes";
    }

    internal class XYTLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "XYT";
    }

    internal class PSEDLauncher : AbstractCivil3DAppLauncher
    {
        internal override string AppName => "PSED";
    }

    internal class _3DMeasureLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "3DMeasure";
    }

    internal class CDC_PrefabLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "CDC_Prefab";
    }

    internal class LeGenLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "LeGen";
    }

    internal class OverRideLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "OverRide";
    }

    internal class SectionCreatorLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "SectionCreator";
    }

    internal class CommandFinderLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "CommandFinder";
    }

    internal class DynaOneLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "DynaOne";
    }

    internal class HolmesLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Holmes";
    }

    internal class InternalLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Internal";
    }

    internal class QuickFamilyLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "QuickFamily";
    }

    internal class SheeetsLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Sheeets";
    }
}
