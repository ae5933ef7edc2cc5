/*
 * Event data holding one read-only flag, fixed at construction, that tells handlers whether the
 * threshold pass failed.
 */
using System;

namespace VelnoTra.Components.Shared
{
    public class ThresholdPassedEventArgs : EventArgs
    {
        private bool failure;

        public ThresholdPassedEventArgs(bool failure)
        {
            this.failure = failure;
        }

        public bool Failure
        {
            get { return failure; }
        }
    }
}
