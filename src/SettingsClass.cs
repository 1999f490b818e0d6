/*
 * Holds the task's settings: go and stop trial counts for high and low trials, timing values, the
 * starting stop-signal delay and its two step sizes, four pictures and an output file stream. The
 * constructor loads each picture from the Pictures folder under the current working directory and
 * then sets defaults. The settings window edits these public members, the cue instructions window
 * shows the pictures, and LatSettings derives from this class and reloads some of them.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public class SettingsClass
    {
        public int TrialNumGoHigh { get; set; }
        public int TrialNumGoLow { get; set; }
        public int TrialNumStopHigh { get; set; }
        public int TrialNumStopLow { get; set; }
        public int S2Time { get; set; }
        public int FeedbackTime { get; set; }
        public int minCueTime { get; set; }
        public int maxCueTime { get; set; }
        public int StartSSD { get; set; }
        public int SSDWrong { get; set; }
        public int SSDCorrect { get; set; }

        /// <summary>
        /// Public fields rather than properties. Each is frozen once loaded, so the image is
        /// read-only, but the field can still be replaced, as LatSettings does.
        /// </summary>
        public BitmapImage Low, High, Go, Stop;

        public FileStream FileNameProb { get; set; }

        public SettingsClass()
        {
            Go = new BitmapImage();
            Go.BeginInit();
            // OnLoad decodes the whole file inside EndInit and then releases it. IgnoreImageCache
            // forces a fresh read instead of reusing a cached copy of the same URI.
            Go.CacheOption = BitmapCacheOption.OnLoad;
            Go.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            // The path is resolved against the current working directory, not the executable's
            // folder. A missing file makes EndInit throw, so constructing settings fails.
            Go.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Go.bmp"));
            Go.EndInit();
            // Freezing makes the image read-only, so it can be used from other threads and shared
            // by several windows.
            Go.Freeze();


            Stop = new BitmapImage();
            Stop.BeginInit();
            Stop.CacheOption = BitmapCacheOption.OnLoad;
            Stop.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            Stop.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Stop.bmp"));
            Stop.EndInit();
            Stop.Freeze();

            High = new BitmapImage();
            High.BeginInit();
            High.CacheOption = BitmapCacheOption.OnLoad;
            High.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            High.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\High.bmp"));
            High.EndInit();
            High.Freeze();

            Low = new BitmapImage();
            Low.BeginInit();
            Low.CacheOption = BitmapCacheOption.OnLoad;
            Low.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            Low.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Low.bmp"));
            Low.EndInit();
            Low.Freeze();

            FeedbackTime = 1000;
            S2Time = 1000;
            // With these defaults there are 100 high and 100 low trials: 50 of the 100 high trials
            // are stop trials, and 10 of the 100 low trials are.
            TrialNumGoHigh = 50;
            TrialNumGoLow = 90;
            TrialNumStopHigh = 50;
            TrialNumStopLow = 10;
            // Cue times range from 900 to 1400. The settings window rejects a minimum above the
            // maximum.
            minCueTime = 900;
            maxCueTime = 1400;
            StartSSD = 250;
            SSDCorrect = 20;
            SSDWrong = 30;
        }
    }
}
