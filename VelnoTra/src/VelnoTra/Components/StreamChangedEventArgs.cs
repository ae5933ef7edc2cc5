/*
 * Event data derived from EventArgs, carrying one settable StreamSelection value.
 */
using System;

namespace VelnoTra.Components
{
    public class StreamChangedEventArgs : EventArgs
    {
        public StreamSelection Stream { get; set; }
    }
}
