/*
 * Shows the left, right, go and stop pictures from the lateralized settings as instructions. On a
 * key press, it opens the lateralized trial window with the same settings object and closes
 * itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public partial class InstructionsWindowLat : Window
    {
        public InstructionsWindowLat(LatSettings settings)
        {
            InitializeComponent();
            // The lambda captures settings so that the handler can hand the same object to the
            // trial window.
            KeyDown += (sender, e) => InstructionsWindowLat_KeyDown(this, e, settings);
            left.Source = settings.Left;
            right.Source = settings.Right;
            go.Source = settings.Go;
            // The same Go picture fills both go slots.
            go2.Source = settings.Go;
            stop.Source = settings.Stop;
        }

        private void InstructionsWindowLat_KeyDown(object sender, KeyEventArgs e, LatSettings settings)
        {
            if (e.IsDown)
            {
                TrialLatWindow trial = new TrialLatWindow(settings);
                trial.Show();
                this.Close();
            }
        }
    }
}
