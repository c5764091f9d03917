/*
 * A view for one property set that adds a row for each of its property values.
 */
using PSED_Civil3D_Plugin.Model;
using System.Windows;
using System.Windows.Controls;


namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Lógica de interacción para PropertySet.xaml
    /// </summary>
    public partial class PropertySet : UserControl
    {
        public PropertySet()
        {
            InitializeComponent();
        }
        public PropertySet(PSEDPropertySet psedPset) : this()
        {
            this.DataContext = psedPset;
            // Docking each row to the top stacks the rows in the same order as the set's data
            // entries.
            foreach (PSEDPropertyData psedData in psedPset.PsedDataEntries)
            {
                var propertyData = new PropertyData(psedData);
                DockPanel.SetDock(propertyData, Dock.Top);
                panel.Children.Add(propertyData);
            }
        }
    }
}
