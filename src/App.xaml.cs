using System.Windows;

namespace WpfApp1Stop_Signal_Task_WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
