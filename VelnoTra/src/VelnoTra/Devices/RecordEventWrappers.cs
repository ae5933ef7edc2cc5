/*
 * Two wrappers each subscribe an optional handler and re-raise every incoming progress or
 * statistics event with the wrapper, not the original source, as sender. ServerEventHandler is the
 * method to attach to the source event.
 */
using VelnoTra.Devices.Shared.DeviceArgs;
using VelnoTra.Devices.Shared.DeviceTypes;

namespace VelnoTra.Devices {

    public class RecordProgressEventWrapper {

        public event RecordProgressEventHandler MyEvent;

        public RecordProgressEventWrapper() {
        }

        public RecordProgressEventWrapper(RecordProgressEventHandler handler) {
            // A null handler is skipped, so the event simply starts empty.
            if (handler != null)
                MyEvent += handler;
        }

        public void ServerEventHandler(object sender, RecordProgressEventArgs e) {
            // With no handler subscribed, incoming events are dropped silently.
            if (MyEvent != null)
                MyEvent(this, e);
        }
    }

    public class RecordStatEventWrapper {

        public event RecordStatEventHandler MyEvent;

        public RecordStatEventWrapper() {
        }

        public RecordStatEventWrapper(RecordStatEventHandler handler) {
            if (handler != null)
                MyEvent += handler;
        }

        public void ServerEventHandler(object sender, RecordStatEventArgs e) {
            if (MyEvent != null)
                MyEvent(this, e);
        }
    }
}
