/*
 * Runs one block of stop-signal trials: a High or Low cue, then a go signal and, on stop trials, a
 * stop signal after the current delay. The constructor builds the trial categories, writes a
 * header and starts BlockRun, which draws categories at random and counts them down. BlockRun and
 * the key handler share TrialType, canPress, isPressed, the stopwatch and outvar. The handler
 * scores a press, BlockRun writes one row per trial, and SSD moves after each stop trial.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;

namespace WpfApp1Stop_Signal_Task_WPF
{
    /// <summary>
    /// Interaction logic for TrialCueWindow.xaml
    /// </summary>
    public partial class TrialCueWindow : Window
    {
        /// <summary>
        /// Stop-signal delay in milliseconds; it starts at StartSSD, and each trial's outvar
        /// records the value used before it changes.
        /// </summary>
        public int SSD;
        string TrialType;
        /// <summary>
        /// Set at go onset and cleared after any key or at the end of the response window, so only
        /// a trial's first key is scored.
        /// </summary>
        bool canPress;
        /// <summary>
        /// Once the handler sets it, the end-of-window step skips feedback, so each trial gets one
        /// message.
        /// </summary>
        bool isPressed;
        bool isClosed;
        public Random rnd = new Random();
        public int currTrialNum;

        /// <summary>
        /// Restarted at go onset on Go trials and at stop onset on Stop trials.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();
        OutputVar outvar = new OutputVar();
        public TrialCueWindow(SettingsClass settings)
        {
            InitializeComponent();
            // Logic for start trials
            List<TrialList> Cases = new List<TrialList>();
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumGoHigh, TrialType = "Go",
                CueType = "High" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumStopHigh, TrialType = "Stop",
                CueType = "High" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumGoLow, TrialType = "Go",
                CueType = "Low" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumStopLow, TrialType = "Stop",
                CueType = "Low" });
            // A category set to zero trials is left out, as the countdown in BlockRun drops a
            // category only when its count reaches zero.
            Cases.RemoveAll(trial => trial.TrialNum == 0);

            SSD = settings.StartSSD;
            // Sum of the counts, e.g. 30 + 10 + 30 + 10 = 80; it bounds the trial loop and the
            // progress bar.
            int TotalTrialNum = 0;
            foreach (TrialList trial in Cases)
            {
                TotalTrialNum += trial.TrialNum;
            }
            ProgressBlock.Maximum = TotalTrialNum;
            WriteAnsToFile(settings.FileNameProb, "\nDate:" + DateTime.Now.ToString() + "\n"
                    + "Trial number||CueType||S2Type||isCorrect||isEarly||RT||SSD\n");
            // BlockRun is async void, so the constructor resumes at its first await and the trials
            // run while the window shows.
            BlockRun(TotalTrialNum, Cases, settings);
            KeyDown += (sender, e) => TrialCueWindow_KeyDown(this, e, TrialType, settings);
            Closed += (sender, e) => isClosed = true;
        }
        // Code for starting trials
        private async void BlockRun(int totaltrialNum, List<TrialList> trialLists, SettingsClass settings)
        {

            // The trials stop once the window is closed, so no rows are written for trials not run.
            for (int i = 1; i <= totaltrialNum && !isClosed; i++)
            {
                currTrialNum = i;
                // Delay that keeps the last trial's feedback up
                await Task.Run(() => { System.Threading.Thread.Sleep(settings.FeedbackTime); });
                // Clear all pics
                this.Dispatcher.Invoke(new Action(() =>
                {
                    CenterPicture.Source = null;
                    FeedbackLabel.Content = "";
                    ProgressBlock.Visibility = Visibility.Collapsed;
                }));
                // Randomize trial type
                isPressed = false;
                outvar = new OutputVar { SSD = SSD };
                // Each remaining category is equally likely whatever its count: with 10 Go and 1
                // Stop trial left, each has a one-in-two chance.
                int caseIndex = rnd.Next(trialLists.Count());
                TrialType = trialLists[caseIndex].TrialType;
                string CueType = trialLists[caseIndex].CueType;
                if (CueType=="High")
                {
                    this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = settings.High));
                } else
                {
                    this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = settings.Low));
                }

                // Query to randomiZe cue time
                int cueTime = rnd.Next(settings.minCueTime, settings.maxCueTime);
                // Delay with randomized cue time
                await Task.Run(() => { System.Threading.Thread.Sleep(cueTime); });

                // Logic for pictures to show depending on cue and stop type
                if (TrialType=="Go")
                {
                    // One dispatcher call restarts the stopwatch, shows the go picture and opens
                    // the gate together.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        stopwatch.Restart();
                        CenterPicture.Source = settings.Go;
                        canPress = true;
                    }));
                } else
                {
                    // The gate opens before the go picture, and the handler scores any press
                    // before the stop picture on a Stop trial as early.
                    canPress = true;
                    this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = settings.Go));
                    // Delay with SSD time
                    await Task.Run(() => { System.Threading.Thread.Sleep(SSD); });
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CenterPicture.Source = settings.Stop;
                        stopwatch.Restart();
                    }));
                }

                // Delay until trial is ended
                await Task.Delay(settings.S2Time, new CancellationToken(isPressed))
                    .ContinueWith(_ =>
                    {
                        // The response window is over, so keys are ignored until the next go signal.
                        canPress = false;
                        // With no key press the handler never ran Feedback, so Late! shows here.
                        if (!isPressed)
                        {
                            Feedback();
                        }
                        // The columns must match the seven-column header in the constructor.
                        // outvar is new each trial, so a trial with no key press writes False,
                        // False and 0.
                        WriteAnsToFile(settings.FileNameProb, i.ToString()+"||"
                            + CueType + "||"
                            + TrialType + "||"
                            + outvar.isCorrect.ToString() + "||"
                            + outvar.isEarly.ToString() + "||"
                            + outvar.RT.ToString() + "||"
                            + outvar.SSD.ToString()+"\n");
                    });
                // With 3 left the category keeps 2; with 1 left it is removed. The loop runs the
                // starting sum, so the list empties on the last trial.
                int tmp = trialLists[caseIndex].TrialNum - 1;
                if (tmp == 0)
                {
                    trialLists.RemoveAt(caseIndex);
                } else
                {
                    trialLists[caseIndex].TrialNum = tmp;
                }
                // Calculations of SSD changes
                if (TrialType == "Stop")
                {
                    // isCorrect is true only for Space once the stop picture shows, so an
                    // unanswered stop trial lowers SSD; e.g. 250 with steps of 50 becomes 300 or
                    // 200.
                    if (outvar.isCorrect)
                    {
                        SSD += settings.SSDCorrect;
                    } else
                    {
                        // SSD stops at zero, as a sleep cannot take a negative delay.
                        SSD = Math.Max(0, SSD - settings.SSDWrong);
                    }
                }
            }
        }
        // Code for feedback after trial
        private void Feedback()
        {
            // Feedback runs from the key handler and from the end-of-trial continuation, which can
            // run off the UI thread, so each UI change goes through Dispatcher.Invoke.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    CenterPicture.Source = null;
                }));
            if (isPressed)
            {
                if (outvar.isCorrect)
                {
                    this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Correct!"));
                } else
                {
                    this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Wrong!"));
                }
            } else
            {
                this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Late!"));
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Shows the trials done so far, e.g. 12 of 80, until the next trial hides it.
                ProgressBlock.Value = currTrialNum;
                ProgressBlock.Visibility = Visibility.Visible;
            }));

        }
        // Code for event of button pressed
        private void TrialCueWindow_KeyDown(object sender, KeyEventArgs e, 
            string TrialType, SettingsClass settings)
        {
            // canPress is cleared at the end for any key, so keys outside the response window and
            // repeats are ignored.
            if (canPress)
            if (e.IsDown)
            {
                    isPressed = true;
                    // On time means the go picture on a Go trial or the stop picture on any trial;
                    // a press during the cue is early.
                    bool isEarly = true;
                    if (CenterPicture.Source == settings.Go)
                    {
                        if (TrialType=="Go")
                        {
                            isEarly = false;
                        }
                    }
                    else if (CenterPicture.Source == settings.Stop)
                    {
                    isEarly = false;
                    }
                    bool isCorrect;
                    if (!isEarly)
                    {
                        // Go trials need G and Stop trials need Space; any other key is wrong.
                        if (TrialType == "Go")
                        {
                            isCorrect = e.Key.Equals(Key.G);
                        } else
                        {
                            isCorrect = e.Key.Equals(Key.Space);
                        }
                    outvar.isCorrect = isCorrect;
                    // Milliseconds since the last onset restart; early presses leave it 0.
                    outvar.RT = Convert.ToInt32(stopwatch.ElapsedMilliseconds);  //Timer
                    stopwatch.Stop();
                    stopwatch.Reset();

                }
                else
                    {
                        isCorrect = false;
                    }
                outvar.isEarly = isEarly;
                outvar.isCorrect = isCorrect;
                outvar.isLate = false;
                Feedback();
            }
            canPress = false;
        }
        /// <summary>
        /// Writes UTF-8 bytes at the stream's current position; GetBytes adds no byte order mark,
        /// and the stream is not flushed or closed here.
        /// </summary>
        public void WriteAnsToFile(FileStream fs, string value)
        {
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }
    }
}
