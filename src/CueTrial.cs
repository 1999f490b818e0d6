/*
 * Declares an empty class with no members or behavior.
 */
using System.Windows;
using System.Windows.Controls;


namespace WpfApp1Stop_Signal_Task_WPF
{
    class CueTrial
    {
    }
}
