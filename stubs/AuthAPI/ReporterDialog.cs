// Stand-in for the maker's AuthAPI exception reporter: the report goes to standard error instead
// of the maker's dialog and server.
using System;
using System.Windows;

namespace Brimeto.AuthAPI.View
{
    public static class ReporterDialog
    {
        public static void ReportException(Exception exception, Window owner) => Console.Error.WriteLine(exception);
    }
}
