/*
 * Shows the four pictures held by the shared settings as instructions. On a key press, it opens
 * the cue trial window with the same settings object and closes itself.
 */
using System.Windows;
using System.Windows.Input;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public partial class InstructionsWindowCue : Window
    {
        public InstructionsWindowCue(SettingsClass settings)
        {
            InitializeComponent();
            low.Source = settings.Low;
            high.Source = settings.High;
            go.Source = settings.Go;
            stop.Source = settings.Stop;
            // The lambda captures settings so that the handler can pass the same object on to the
            // trial window.
            KeyDown += (sender, e) => InstructionsWindowCue_KeyDown(this, e, settings);
        }

        private void InstructionsWindowCue_KeyDown(object sender, KeyEventArgs e, SettingsClass settings)
        {
            // Any key that goes down starts the trials, not one particular key.
            if (e.IsDown)
            {
                TrialCueWindow  trial = new TrialCueWindow (settings);
                trial.Show();
                this.Close();
            }
        }
    }
}
