// Stand-in for MaterialDesignExtensions' MaterialWindow: a plain WPF window without the
// library's styling.
using System.Windows;

namespace MaterialDesignExtensions.Controls
{
    public class MaterialWindow : Window
    {
    }
}
