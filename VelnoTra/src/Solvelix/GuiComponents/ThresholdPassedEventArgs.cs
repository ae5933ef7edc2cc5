/*
 * Carries one read-only flag with ThresholdPassed events, and the constructor is the only place
 * where Failure is set.
 */
using System;
using System.Windows.Forms;

namespace Solvelix.GuiComponents
{
    public class ThresholdPassedEventArgs : EventArgs
    {
        bool m_failure;
        public ThresholdPassedEventArgs(bool failure)
        {
            m_failure = failure;
        }

        public bool Failure
        {
            get
            {
                return m_failure;
            }
        }
    }
}
