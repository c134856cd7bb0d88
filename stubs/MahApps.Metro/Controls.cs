// Stand-in for the MahApps.Metro assembly (a WPF look-and-feel library), which no package registry
// here serves. It holds only the two controls ActivationWindow.xaml uses, as plain WPF controls
// without the Metro styling.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A plain window in place of the styled Metro window.
    /// </summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>
    /// A plain progress bar in place of the Metro progress bar.
    /// </summary>
    public class MetroProgressBar : ProgressBar
    {
    }
}
