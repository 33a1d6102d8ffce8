// Stand-in for the MahApps.Metro library (not available here), holding only the members
// PoolTournament2 calls: the window and tab control types its XAML and code derive from.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>Plain WPF window; base class of the application's windows.</summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>Plain WPF tab control.</summary>
    public class MetroTabControl : TabControl
    {
    }

    /// <summary>Plain WPF tab control (no animation, tab headers wrap as usual).</summary>
    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }
}
