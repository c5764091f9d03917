/*
 * A check-box view whose DataContext is a single property value.
 */
using PSED_Civil3D_Plugin.Model;
using System.Windows.Controls;

namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Lógica de interacción para PSEDBoolean.xaml
    /// </summary>
    public partial class PSEDBoolean : UserControl
    {
        public PSEDBoolean()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The data-bound constructor chains to the parameterless one, so the XAML is loaded before
        /// the binding source is set.
        /// </summary>
        public PSEDBoolean(PSEDPropertyData psedData) : this()
        {
            this.DataContext = psedData;
        }
    }
}
