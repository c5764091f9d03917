// Stand-in for the maker's AuthAPI licence and sign-in client. Its licence server always
// refuses: no lease is ever granted, so LeaseState.MayUse stays false. The sign-in window is
// not rebuilt.
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace Brimeto.AuthAPI
{
    public class ProductSettings
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        public void SetProductSetting(string name, string value) => settings[name] = value;
    }

    public class LeaseState
    {
        public bool MayUse { get; internal set; }
    }

    public class LeaseManager
    {
        internal LeaseManager(string version)
        {
            Version = version;
        }

        public ProductSettings Settings { get; } = new ProductSettings();

        public string Version { get; }

        public LeaseState LeaseState { get; } = new LeaseState();

        /// <summary>
        /// Asks the licence server for a lease, which it refuses.
        /// </summary>
        public Task CheckLicense()
        {
            LeaseState.MayUse = false;
            return Task.CompletedTask;
        }
    }

    public class UserStatus
    {
        public static UserStatus Status { get; } = new UserStatus();

        public LeaseManager LeaseManagerFromAssembly(string appName, Assembly assembly, string appLicInfo, bool flag) =>
            new LeaseManager(assembly.GetName().Version.ToString());
    }

    /// <summary>
    /// Shows the lease's state in the app's window; the stand-in shows nothing.
    /// </summary>
    public class LeaseManagerGUIHelper
    {
        public LeaseManagerGUIHelper(LeaseManager lease, Window window)
        {
        }
    }

    /// <summary>
    /// The maker's themes are not part of the stand-in, so the window keeps WPF's own look.
    /// </summary>
    public static class CMLResources
    {
        public static void InitialiseResources(ResourceDictionary resources)
        {
        }
    }
}
