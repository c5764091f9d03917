// Stand-in for the maker's AuthAPI app kinds and Office template lookup.
using System;
using System.Collections.Generic;
using System.IO;

namespace Brimeto.AuthAPI
{
    public enum AppType
    {
        Windows,
        AutoCAD,
        Revit,
        Civil3D,
        ExcelTemplate
    }

    public static class OfficeUpdater
    {
        /// <summary>
        /// The user's Office template folders.
        /// </summary>
        public static IEnumerable<string> GetOfficeTemplateLocations(bool flag, bool otherFlag)
        {
            yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Microsoft", "Templates");
            yield return Environment.GetFolderPath(Environment.SpecialFolder.Templates, Environment.SpecialFolderOption.DoNotVerify);
        }
    }
}
