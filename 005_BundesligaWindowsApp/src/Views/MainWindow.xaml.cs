using Prism.Mvvm;
using System.Windows;

namespace Bundesliga.Windows.App.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created through the container in CreateShell; AutoWireViewModel in the XAML attaches
        /// MainWindowViewModel.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
