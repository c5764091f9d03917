// Stand-in for the maker's OwnACCL finders: they look for the host's installations in the
// "<product> <year>" folders under <ProgramFiles>/Autodesk, where ProgramFiles is the environment
// variable of that name. The newest year wins.
using System;
using System.IO;
using System.Linq;

namespace OwnACCL
{
    public class AutoCADInstallation
    {
        public static class Variants
        {
            public const string Civil3D = "C3D";
        }

        internal AutoCADInstallation(string acadExe)
        {
            AcadExe = acadExe;
        }

        public string AcadExe { get; }
    }

    public class RevitInstallation
    {
        internal RevitInstallation(string revitExe)
        {
            RevitExe = revitExe;
        }

        public string RevitExe { get; }
    }

    public static class AutoCADFinder
    {
        /// <summary>
        /// The newest AutoCAD that holds acad.exe and, for a variant, the variant's folder; null
        /// when there is none.
        /// </summary>
        public static AutoCADInstallation GetLatest(string variant)
        {
            string folder = Installations.Latest("AutoCAD", "acad.exe", variant);
            return folder == null ? null : new AutoCADInstallation(Path.Combine(folder, "acad.exe"));
        }
    }

    public static class RevitFinder
    {
        public static RevitInstallation GetLatest()
        {
            string folder = Installations.Latest("Revit", "Revit.exe", "");
            return folder == null ? null : new RevitInstallation(Path.Combine(folder, "Revit.exe"));
        }
    }

    internal static class Installations
    {
        internal static string Latest(string product, string exe, string variant)
        {
            string programFiles = Environment.GetEnvironmentVariable("ProgramFiles");
            if (string.IsNullOrEmpty(programFiles))
                return null;
            string autodesk = Path.Combine(programFiles, "Autodesk");
            if (!Directory.Exists(autodesk))
                return null;

            return Directory.GetDirectories(autodesk, product + " *")
                .Select(folder => (folder, year: int.TryParse(Path.GetFileName(folder).Substring(product.Length + 1), out int year) ? year : -1))
                .Where(f => f.year >= 0 && File.Exists(Path.Combine(f.folder, exe))
                    && (string.IsNullOrEmpty(variant) || Directory.Exists(Path.Combine(f.folder, variant))))
                .OrderByDescending(f => f.year)
                .Select(f => f.folder)
                .FirstOrDefault();
        }
    }
}
