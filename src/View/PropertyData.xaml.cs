using PSED_Civil3D_Plugin.Model;
using System.Windows;
using System.Windows.Controls;

namespace PSED_Civil3D_Plugin.View
{
    /// <summary>
    /// Lógica de interacción para PropertyData.xaml
    /// </summary>
    public partial class PropertyData : UserControl
    {

        public PropertyData()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Binds directly to the given property data; the parameterless form is for the designer.
        /// </summary>
        public PropertyData(PSEDPropertyData psedData) : this()
        {
            this.DataContext = psedData;
            // Boolean values get a check box in place of the text box.
            if (psedData.DataType == DataTypes.Boolean)
            {
                contentCtrl.Content = new PSEDBoolean(psedData);
            }
        }
    }
}
