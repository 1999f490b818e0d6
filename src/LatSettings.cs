/*
 * Extends the base settings with left and right pictures and per-side trial counts. The base
 * constructor runs first: it loads Go, Stop, High and Low and sets the base defaults. This
 * constructor then loads Go and Stop again in the same way, loads Left and Right, and overwrites
 * the timing values. The base high and low trial counts are not overwritten, so they keep their
 * base defaults.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public class LatSettings : SettingsClass
    {
        /// <summary>
        /// Public fields, each frozen after loading, so its pixels can't change but the field
        /// itself can be reassigned.
        /// </summary>
        public BitmapImage Left, Right;
        public FileStream FileNameLat { get; set; }
        public int TrialNumGoLeft { get; set; }
        public int TrialNumGoRight { get; set; }
        public int TrialNumStopLeft { get; set; }
        public int TrialNumStopRight { get; set; }

        public LatSettings() : base()
        {
            Go = new BitmapImage();
            Go.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file isn't held open afterwards.
            // IgnoreImageCache reads from disk rather than reusing a cached image with the same
            // URI.
            Go.CacheOption = BitmapCacheOption.OnLoad;
            Go.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            Go.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Go.bmp"));
            Go.EndInit();
            // Freezing makes the image read-only, which lets it be shared across threads.
            Go.Freeze();

            Stop = new BitmapImage();
            Stop.BeginInit();
            Stop.CacheOption = BitmapCacheOption.OnLoad;
            Stop.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            Stop.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Stop.bmp"));
            Stop.EndInit();
            Stop.Freeze();

            Left = new BitmapImage();
            Left.BeginInit();
            Left.CacheOption = BitmapCacheOption.OnLoad;
            Left.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            // The path is built from Environment.CurrentDirectory, so the Pictures folder must sit
            // in the working directory at startup.
            Left.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Left.bmp"));
            Left.EndInit();
            Left.Freeze();

            Right = new BitmapImage();
            Right.BeginInit();
            Right.CacheOption = BitmapCacheOption.OnLoad;
            Right.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            Right.UriSource = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "Pictures\\Right.bmp"));
            Right.EndInit();
            Right.Freeze();

            FeedbackTime = 1000;
            S2Time = 1000;
            // With these defaults each side gets 75 go and 25 stop trials, 200 trials in all.
            TrialNumGoLeft = 75;
            TrialNumGoRight = 75;
            TrialNumStopLeft = 25;
            TrialNumStopRight = 25;
            minCueTime = 900;
            maxCueTime = 1400;
            StartSSD = 250;
            SSDCorrect = 20;
            SSDWrong = 30;
        }
    }
}
