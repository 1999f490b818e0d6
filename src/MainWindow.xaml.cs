using System.IO;
using System.Windows;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Settings of the cue task: the ones SettingsWindow held when it last closed.
        /// </summary>
        SettingsClass settings;
        // Opened once for the whole run and never closed, so they are unbuffered (buffer size 1)
        // and every row reaches the file when it is written.
        FileStream fileNameProb = new FileStream("ResultsProb.txt", FileMode.Append, FileAccess.Write, FileShare.Read, 1);
        FileStream fileNameLat = new FileStream("ResultsLat.txt", FileMode.Append, FileAccess.Write, FileShare.Read, 1);

        public MainWindow()
        {
            InitializeComponent();
        }

        private void ButtonSettings_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settingsWindow = new SettingsWindow();
            settingsWindow.ShowDialog();
            settings = settingsWindow.settings;
        }

        private void ButtonCue_Click(object sender, RoutedEventArgs e)
        {
            settings = settings ?? new SettingsClass();
            settings.FileNameProb = fileNameProb;
            new InstructionsWindowCue(settings).Show();
        }

        private void ButtonLat_Click(object sender, RoutedEventArgs e)
        {
            LatSettings latSettings = new LatSettings();
            latSettings.FileNameLat = fileNameLat;
            new InstructionsWindowLat(latSettings).Show();
        }
    }
}
