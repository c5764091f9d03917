// Stand-in for the maker's AuthAPI assembly resolver.
using System;
using System.IO;
using System.Reflection;

namespace Brimeto.AuthAPI
{
    public static class AssemblyResolver
    {
        /// <summary>
        /// Loads the asked-for assembly from the folder that holds this one; null when it is not
        /// there.
        /// </summary>
        public static Assembly ResolveBrimetoAssembly(ResolveEventArgs args, bool flag)
        {
            string folder = Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location);
            string path = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
