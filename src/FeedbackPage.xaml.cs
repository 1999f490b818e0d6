/*
 * Builds a page whose label reports one trial's outcome from an OutputVar: a pressed key reads as
 * correct or wrong, and no press reads as late.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfApp1Stop_Signal_Task_WPF
{
    public partial class FeedbackPage : Page
    {
        public FeedbackPage(OutputVar outputVar)
        {
            InitializeComponent();
            // isPressed is tested first, so isCorrect has no effect when no key was pressed.
            if (outputVar.isPressed == true)
            {
                if (outputVar.isCorrect == true)
                {
                    Text.Content = "Correct!";
                }
                else
                {
                    Text.Content = "Wrong!";
                }
            }
            else
            {
                Text.Content = "Late!";
            }
        }
    }
}
