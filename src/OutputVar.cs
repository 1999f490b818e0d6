/*
 * Holds one trial's recorded outcome: response time, pressed key, correctness, whether any key was
 * pressed, early and late flags, and the stop-signal delay.
 */
namespace WpfApp1Stop_Signal_Task_WPF
{
    public class OutputVar
    {
        public int RT { get; set; }
        public bool isCorrect { get; set; }
        public bool isPressed { get; set; }
        public int SSD { get; set; }
        public bool isEarly { get; set; }
        public bool isLate { get; set; }
        public string PressedKey { get; set; }
    }
}
