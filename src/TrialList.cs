/*
 * Holds one trial category and how many of its trials remain.
 */
namespace WpfApp1Stop_Signal_Task_WPF
{
    class TrialList
    {
        public string TrialType { get; set; }
        public string CueType { get; set; }
        public int TrialNum { get; set; }
    }
}
