/*
 * Lets the user view and edit a SettingsClass. Each setting has a label showing the applied value
 * and a text box for input. DefaultSettings fills both from a fresh SettingsClass. The Change
 * handler checks every box, copies the texts to the labels, and then parses the labels back into
 * the settings object. Reset builds a new settings object, so any earlier reference to the old one
 * keeps the old values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Replaced on every reset, so read this field after editing rather than keeping a
        /// reference taken earlier.
        /// </summary>
        public SettingsClass settings = new SettingsClass();
        public SettingsWindow()
        {
            InitializeComponent();
            DefaultSettings();
        }

        private void DefaultSettings()
        {
            // A new object, not reset fields, so the pictures are loaded from disk again.
            settings = new SettingsClass();
            HighGoLB.Content = settings.TrialNumGoHigh.ToString();
            HighGoTB.Text = settings.TrialNumGoHigh.ToString();
            HighStopLB.Content = settings.TrialNumStopHigh.ToString();
            HighStopTB.Text = settings.TrialNumStopHigh.ToString();
            LowGoLB.Content = settings.TrialNumGoLow.ToString();
            LowGoTB.Text = settings.TrialNumGoLow.ToString();
            LowStopLB.Content = settings.TrialNumStopLow.ToString();
            LowStopTB.Text = settings.TrialNumStopLow.ToString();
            minCueTimeLB.Content = settings.minCueTime.ToString();
            minCueTimeTB.Text = settings.minCueTime.ToString();
            maxCueTimeLB.Content = settings.maxCueTime.ToString();
            maxCueTimeTB.Text = settings.maxCueTime.ToString();
            S2TimeLB.Content = settings.S2Time.ToString();
            S2TimeTB.Text = settings.S2Time.ToString();
            StartSSDLB.Content = settings.StartSSD.ToString();
            StartSSDTB.Text = settings.StartSSD.ToString();
            SSDCorrectLB.Content = settings.SSDCorrect.ToString();
            SSDCorrectTB.Text = settings.SSDCorrect.ToString();
            SSDwrongLB.Content = settings.SSDWrong.ToString();
            SSDWrongTB.Text = settings.SSDWrong.ToString();
            FeedbackTimeLB.Content = settings.FeedbackTime.ToString();
            FeedbackTimeTB.Text = settings.FeedbackTime.ToString();
            // Forces a layout pass now, so the new label texts are measured at once.
            this.UpdateLayout();
        }

        /// <summary>
        /// Typing only digits can still overflow an int, for example 99999999999, which the Change
        /// handler rejects.
        /// </summary>
        private void PreviewTextInputOwn(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Handled set to true cancels the input: "5" goes through, while "a", "-" or "." is
            // dropped.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void ButtonChange_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing is applied unless every box holds a whole number that fits an int, and the
            // minimum cue time is not above the maximum, as the cue time draw needs.
            int value;
            foreach (TextBox box in new TextBox[] { HighGoTB, HighStopTB, LowGoTB, LowStopTB, S2TimeTB,
                StartSSDTB, SSDCorrectTB, SSDWrongTB, FeedbackTimeTB, maxCueTimeTB, minCueTimeTB })
            {
                if (!int.TryParse(box.Text, out value))
                {
                    MessageBox.Show(this, "Every setting must be a whole number.");
                    return;
                }
            }
            // Parse cannot throw here, because the loop has already parsed every box.
            if (int.Parse(minCueTimeTB.Text) > int.Parse(maxCueTimeTB.Text))
            {
                MessageBox.Show(this, "The minimum cue time must not be above the maximum.");
                return;
            }
            // Labels take the raw text, so "007" shows as 007 but is stored as 7.
            HighGoLB.Content = HighGoTB.Text;
            HighStopLB.Content = HighStopTB.Text;
            LowGoLB.Content = LowGoTB.Text;
            LowStopLB.Content = LowStopTB.Text;
            S2TimeLB.Content = S2TimeTB.Text;
            StartSSDLB.Content = StartSSDTB.Text;
            SSDCorrectLB.Content = SSDCorrectTB.Text;
            SSDwrongLB.Content = SSDWrongTB.Text;
            FeedbackTimeLB.Content = FeedbackTimeTB.Text;
            maxCueTimeLB.Content = maxCueTimeTB.Text;
            minCueTimeLB.Content = minCueTimeTB.Text;
            UpdateLayout();
            // Values are read back from the labels just set, so they match the validated box text.
            settings.minCueTime = Convert.ToInt32(minCueTimeLB.Content);
            settings.maxCueTime = Convert.ToInt32(maxCueTimeLB.Content);
            settings.S2Time = Convert.ToInt32(S2TimeLB.Content);
            settings.SSDCorrect = Convert.ToInt32(SSDCorrectLB.Content);
            settings.SSDWrong = Convert.ToInt32(SSDwrongLB.Content);
            settings.StartSSD = Convert.ToInt32(StartSSDLB.Content);
            settings.FeedbackTime = Convert.ToInt32(FeedbackTimeLB.Content);
            // Only the base high and low counts are written here. Counts that belong to
            // LatSettings are not touched.
            settings.TrialNumGoHigh = Convert.ToInt32(HighGoLB.Content);
            settings.TrialNumGoLow = Convert.ToInt32(LowGoLB.Content);
            settings.TrialNumStopHigh = Convert.ToInt32(HighStopLB.Content);
            settings.TrialNumStopLow = Convert.ToInt32(LowStopLB.Content);
        }

        private void ButtonReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Discards any typed but unapplied values, along with any values applied earlier.
            DefaultSettings();
        }

        private void TB_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects the box's text, so a typed value replaces it.
            ((TextBox)sender).SelectAll();
        }
    }
}
