/*
 * A view bound to a single filter.
 */
using PSED_Civil3D_Plugin.Model;
using System.Windows.Controls;

namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Lógica de interacción para PSEDFilter.xaml
    /// </summary>
    public partial class PSEDFilter : UserControl
    {
        public PSEDFilter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the XAML is loaded before the filter becomes
        /// the DataContext.
        /// </summary>
        public PSEDFilter(IPSEDFilter filter) : this()
        {
            this.DataContext = filter;
        }
    }
}
