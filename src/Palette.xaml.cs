/*
 * A window that shows one view per property set of the bound object and records which button the
 * user pressed in UserInput. The constructor gives the object a lease manager before binding it,
 * because AppInfo reads it back from the DataContext. When the window loads, the license check
 * runs through that lease manager. IsAuthorised then reports whether the lease allows use.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using Autodesk.AutoCAD.Runtime;
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using Brimeto.PSED;
using MaterialDesignExtensions.Controls;
using PSED_Civil3D_Plugin.Model;

namespace PSED_Civil3D_Plugin
{
    /// <summary>
    /// Lógica de interacción para Palette.xaml
    /// </summary>
    public partial class Palette : MaterialWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Every set raises a change, so each press of a button runs its action once.
        /// </summary>
        UserInput _userInput = UserInput.Cancel;
        public UserInput UserInput
        {
            get { return _userInput; }
            // The setter does not compare values, so pressing the same button twice raises two
            // notices.
            set
            {
                _userInput = value;
                NotifyPropertyChanged();
            }
        }

        public Palette(PSEDObject psedObject)
        {
            // Resources are set up before InitializeComponent, so the XAML can use them when it
            // loads.
            CMLResources.InitialiseResources(Resources);
            // This must come before DataContext is set. AppInfo, Window_Loaded and IsAuthorised
            // all reach the lease manager only through the bound object.
            psedObject.AppInfo = GetAppInfo();
            InitializeComponent();
            this.DataContext = psedObject;
        }

        /// <summary>
        /// Shows one view for each property set of the new data context.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old views are cleared first, so a new context replaces the panel's contents
            // rather than adding to them.
            psetsPanel.Children.Clear();
            // Casts the new value directly. A null or non-PSEDObject context throws instead of
            // leaving the panel empty.
            foreach (PSEDPropertySet psedPset in ((PSEDObject)e.NewValue).PsedPsetEntries)
            {
                psetsPanel.Children.Add(new View.PropertySet(psedPset));
            }
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            UserInput = UserInput.Ok;
        }

        private void Load_Button_Click(object sender, RoutedEventArgs e)
        {
            UserInput = UserInput.LoadFromObject;
        }


        private void Refresh_Button_Click(object sender, RoutedEventArgs e)
        {
            UserInput = UserInput.Refresh;
        }


        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        LeaseManagerGUIHelper LeaseManagerGUIHelper;
        /// <summary>
        /// This is null when the DataContext is not a PSEDObject, and IsAuthorised treats that as
        /// not authorised.
        /// </summary>
        public LeaseManager AppInfo => (this.DataContext as PSEDObject)?.AppInfo;

        private LeaseManager GetAppInfo()
        {
            var appLicInfo = @"{""e"":""AQAB"",""kid"":""<PRODUCT_KEY_ID>"",""kty"":""RSA"",""n"":""<RSA_PUBLIC_KEY_MODULUS>""}";
            // Builds the lease manager for product "PSED" from the running assembly and the JSON
            // key text above.
            return UserStatus.Status.LeaseManagerFromAssembly("PSED", System.Reflection.Assembly.GetExecutingAssembly(), appLicInfo, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The helper is tied to this window and to the lease manager of the bound object.
            LeaseManagerGUIHelper = new LeaseManagerGUIHelper(AppInfo, this); ;
            CheckLicense();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            LeaseManagerGUIHelper = null; ;
        }
        private async void CheckLicense()
        {
            // The assembly version is stored in the product settings before the license check is
            // awaited.
            var regSettings = AppInfo.Settings;
            regSettings.SetProductSetting("Version", AppInfo.Version);
            await AppInfo.CheckLicense();
        }
        /// <summary>
        /// Returns whether the application is authorised or not.
        /// </summary>
        public bool IsAuthorised => AppInfo != null && AppInfo.LeaseState.MayUse;

    }
}
