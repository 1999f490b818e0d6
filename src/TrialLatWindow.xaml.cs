/*
 * Runs one block of lateral stop-signal trials: a Left or Right cue shows in the centre, then the
 * go signal appears on that side. On stop trials it changes to a stop signal after the current
 * delay. The constructor builds the four categories, writes an eight-column header and starts
 * BlockRun, which draws categories at random and counts them down. BlockRun and the key handler
 * share TrialType, CueType, canPress, isPressed, the stopwatch and outvar. The handler scores the
 * first key and records its name, BlockRun writes one row per trial, and SSD moves after each stop
 * trial.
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
    /// Interaction logic for TrialLatWindow.xaml
    /// </summary>
    public partial class TrialLatWindow : Window
    {
        /// <summary>
        /// Stop-signal delay in milliseconds; it starts at StartSSD and is stamped into each
        /// trial's outvar before it changes.
        /// </summary>
        public int SSD;
        string TrialType;
        /// <summary>
        /// Opened at go onset and cleared after any key or at the end of the response window, so
        /// only the first key counts.
        /// </summary>
        bool canPress;
        /// <summary>
        /// Reset each trial; the handler sets it so the end-of-window step does not give feedback
        /// again.
        /// </summary>
        bool isPressed;
        bool isClosed;
        public Random rnd = new Random();
        /// <summary>
        /// "Left" or "Right" for the running trial; the handler uses it to pick the correct go key.
        /// </summary>
        string CueType;
        public int currTrialNum;

        Stopwatch stopwatch = new Stopwatch();
        OutputVar outvar = new OutputVar();
        public TrialLatWindow(LatSettings settings)
        {
            InitializeComponent();
            // Logic for start trials
            List<TrialList> Cases = new List<TrialList>();
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumGoLeft, TrialType = "Go", CueType = "Left" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumStopLeft, TrialType = "Stop", CueType = "Left" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumGoRight, TrialType = "Go", CueType = "Right" });
            Cases.Add(new TrialList
            { TrialNum = settings.TrialNumStopRight, TrialType = "Stop", CueType = "Right" });

            SSD = settings.StartSSD;
            // Sum of the four counts, e.g. 20 + 5 + 20 + 5 = 50; it bounds the trial loop and the
            // progress bar.
            int TotalTrialNum = 0;
            foreach (TrialList trial in Cases)
            {
                TotalTrialNum += trial.TrialNum;
            }
            ProgressBlock.Maximum = TotalTrialNum;
            // Each block adds its own date line and header to the same stream; PressedButton is
            // the extra column, filled from outvar.PressedKey.
            WriteAnsToFile(settings.FileNameLat, "\nDate:" + DateTime.Now.ToString() + "\n"
                    + "Trial number||CueType||S2Type||isCorrect||PressedButton||isEarly||RT||SSD\n");
            // BlockRun is async void, so the constructor resumes at its first await and attaches
            // the key and Closed handlers while trials run.
            BlockRun(TotalTrialNum, Cases, settings);
            // TrialType and CueType are read when a key arrives, so the handler always sees the
            // trial that is running now.
            KeyDown += (sender, e) => TrialLatWindow_KeyDown(this, e, TrialType, settings, CueType);
            Closed += (sender, e) => isClosed = true;
        }
        // TrialRunning
        private async void BlockRun(int totaltrialNum, List<TrialList> trialLists, LatSettings settings)
        {

            // The trials stop once the window is closed, so no rows are written for trials not run.
            for (int i = 1; i <= totaltrialNum && !isClosed; i++)
            {
                currTrialNum = i;
                // Delay that keeps the last trial's feedback up
                await Task.Run(() => { System.Threading.Thread.Sleep(settings.FeedbackTime); });
                // Clears all three pictures and the last feedback before the next cue.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    CenterPicture.Source = null;
                    RightPicture.Source = null;
                    LeftPicture.Source = null;
                    FeedbackLabel.Content = "";
                    ProgressBlock.Visibility = Visibility.Collapsed;
                }));
                // Randomize trial type
                isPressed = false;
                outvar = new OutputVar { SSD = SSD };
                // Each remaining category is equally likely whatever its count, e.g. with 10
                // Go-Left and 1 Stop-Right trials left, each is drawn half the time.
                int caseIndex = rnd.Next(trialLists.Count());
                TrialType = trialLists[caseIndex].TrialType;
                CueType = trialLists[caseIndex].CueType;
                if (CueType == "Right")
                {
                    this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = settings.Right));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = settings.Left));
                }

                // Query to randomiZe cue time
                int cueTime = rnd.Next(settings.minCueTime, settings.maxCueTime);
                // Delay with randomized cue time
                await Task.Run(() => { System.Threading.Thread.Sleep(cueTime); });

                // The cue leaves the centre before the go picture appears on the cued side, so
                // only one picture shows at a time.
                this.Dispatcher.Invoke(new Action(() => CenterPicture.Source = null));
                // Logic for pictures to show depending on cue and stop type
                if (TrialType == "Go")
                {
                    if (CueType == "Right")
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // RT counts from go onset; on Stop trials the stop signal restarts
                            // the stopwatch, so RT counts from the stop signal there.
                            stopwatch.Restart();
                            RightPicture.Source = settings.Go;
                            canPress = true;
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            stopwatch.Restart();
                            LeftPicture.Source = settings.Go;
                            canPress = true;
                        }));
                    }
                }
                else
                {
                    // A Stop trial opens the gate with the go picture; a press before that picture
                    // changes to stop counts as early in the handler.
                    if (CueType == "Right")
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            stopwatch.Restart();
                            RightPicture.Source = settings.Go;
                            canPress = true;
                        }));

                        // Delay with SSD time
                        await Task.Run(() => { System.Threading.Thread.Sleep(SSD); });
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            stopwatch.Restart();
                            RightPicture.Source = settings.Stop;
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            stopwatch.Restart();
                            LeftPicture.Source = settings.Go;
                            canPress = true;
                        }));
                        await Task.Run(() => { System.Threading.Thread.Sleep(SSD); });
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            stopwatch.Restart();
                            LeftPicture.Source = settings.Stop;
                        }));
                    }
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
                        // outvar is new each trial, so a trial with no key press writes False,
                        // False and 0.
                        WriteAnsToFile(settings.FileNameLat, i.ToString() + "||"
                            + CueType + "||"
                            + TrialType + "||"
                            + outvar.isCorrect.ToString() + "||"
                            + outvar.PressedKey + "||"
                            + outvar.isEarly.ToString() + "||"
                            + outvar.RT.ToString() + "||"
                            + outvar.SSD.ToString() + "\n");
                    });
                // With 3 left the category keeps 2; with 1 left it is removed so it is not drawn
                // again.
                int tmp = trialLists[caseIndex].TrialNum - 1;
                if (tmp == 0)
                {
                    trialLists.RemoveAt(caseIndex);
                }
                else
                {
                    trialLists[caseIndex].TrialNum = tmp;
                }
                // Calculations of SSD changes
                if (TrialType == "Stop")
                {
                    // isCorrect is true only for Space once the stop picture shows, so a stop
                    // trial with no press lowers SSD; e.g. 250 with steps of 50 becomes 300 or
                    // 200.
                    if (outvar.isCorrect)
                    {
                        SSD += settings.SSDCorrect;
                    }
                    else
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
            // run off the UI thread, so every UI change goes through Dispatcher.Invoke.
            this.Dispatcher.Invoke(new Action(() =>
            {
                CenterPicture.Source = null;
                RightPicture.Source = null;
                LeftPicture.Source = null;
            }));
            // Correct! or Wrong! follow the handler's scoring; Late! means no key came in the
            // response window.
            if (isPressed)
            {
                if (outvar.isCorrect)
                {
                    this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Correct!"));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Wrong!"));
                }
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() => FeedbackLabel.Content = "Late!"));
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Shows the trials done so far, e.g. 12 of 50, until the next trial hides it.
                ProgressBlock.Value = currTrialNum;
                ProgressBlock.Visibility = Visibility.Visible;
            }));

        }
        // Code for event of button pressed
        private void TrialLatWindow_KeyDown(object sender, KeyEventArgs e,
            string TrialType, LatSettings settings, string CueType)
        {
            // The gate is cleared at the end for every key, so keys outside the response window
            // and repeats are ignored.
            if (canPress)
                if (e.IsDown)
                {
                    isPressed = true;
                    // Recorded before scoring, so early and wrong presses still log the key name,
                    // e.g. "K" or "Space".
                    outvar.PressedKey = e.Key.ToString();
                    bool isEarly = true;
                    // On time means the go picture on either side during a Go trial, or the stop
                    // picture on either side; a press during the cue or on a Stop trial's go
                    // picture is early.
                    if (RightPicture.Source == settings.Go || LeftPicture.Source == settings.Go)
                    {
                        if (TrialType == "Go")
                        {
                            isEarly = false;
                        }
                    }
                    else if (RightPicture.Source == settings.Stop || LeftPicture.Source == settings.Stop)
                    {
                        isEarly = false;
                    }
                    bool isCorrect;
                    if (!isEarly)
                    {
                        if (TrialType == "Go")
                        {
                            // Go trials need the key on the cued side, K for Right and D for Left;
                            // Stop trials need Space, and any other key is wrong.
                            if (CueType == "Right")
                            {
                                isCorrect = e.Key.Equals(Key.K);
                            }
                            else
                            {
                                isCorrect = e.Key.Equals(Key.D);
                            }
                        }
                        else
                        {
                            isCorrect = e.Key.Equals(Key.Space);
                        }
                        outvar.isCorrect = isCorrect;
                        // RT is taken only for on-time presses, so an early press leaves RT 0.
                        outvar.RT = Convert.ToInt32(stopwatch.ElapsedMilliseconds);
                        stopwatch.Stop();
                        // Reset leaves the stopwatch at zero until the next onset restarts it.
                        stopwatch.Reset();
                    }
                    else
                    {
                        isCorrect = false;
                    }
                    outvar.isEarly = isEarly;
                    outvar.isCorrect = isCorrect;
                    outvar.isLate = false;
                    // Feedback shows at once, before the response window ends.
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
