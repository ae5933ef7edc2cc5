/*
 * Two TextWriter sinks: one copies every character written to it into each writer in a shared
 * list, and the other appends text to a Windows Forms text box. MultiWriter sends writes, flushes
 * and closes through one locked helper. That helper applies the operation to each registered
 * writer and drops any that report being disposed. TextBoxWriter moves each append onto the text
 * box's own thread, so it can serve as one of MultiWriter's targets even when writes come from a
 * worker thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace VelnoTra.Components.Shared
{
    public class MultiWriter : TextWriter
    {
        private delegate void WriterOperation(TextWriter writer);

        /// <summary>
        /// Guarded by locking on the list itself; Add, Remove and every pass over the writers take
        /// this same lock, so the list never changes during a pass.
        /// </summary>
        private List<TextWriter> m_writers;

        public MultiWriter()
        {
            m_writers = new List<TextWriter>();
        }

        public MultiWriter(IEnumerable<TextWriter> collection)
        {
            // Copies the sequence into a new list, so later changes to the caller's collection are
            // not seen here.
            m_writers = new List<TextWriter>(collection);
        }

        public void Add(TextWriter item)
        {
            lock (m_writers)
            {
                m_writers.Add(item);
            }
        }

        public void Remove(TextWriter item)
        {
            lock (m_writers)
            {
                m_writers.Remove(item);
            }
        }

        public override Encoding Encoding
        {
            get
            {
                // Reports the first writer's encoding; with no writers it falls back to the system
                // default.
                if (m_writers.Count > 0)
                {
                    return m_writers[0].Encoding;
                }
                else
                {
                    return Encoding.Default;
                }
            }
        }

        /// <summary>
        /// This overload is forwarded; the base TextWriter routes its other Write methods
        /// through here, and a single character is passed on as a one-character buffer, so each
        /// writer sees the same characters.
        /// </summary>
        public override void Write(char value)
        {
            this.Write(new char[] { value }, 0, 1);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            this.PerformOperations(delegate(TextWriter writer)
            {
                writer.Write(buffer, index, count);
            });
        }

        public override void Close()
        {
            this.PerformOperations(delegate(TextWriter writer)
            {
                writer.Close();
            });
        }

        public override void Flush()
        {
            this.PerformOperations(delegate(TextWriter writer)
            {
                writer.Flush();
            });
        }

        private void PerformOperations(WriterOperation operation)
        {
            lock (m_writers)
            {
                // Removal waits for a second loop because removing from a List inside its foreach
                // would throw. Any exception other than ObjectDisposedException leaves the loop at
                // once, so later writers are skipped and nothing is removed.
                List<TextWriter> disposedWriters = new List<TextWriter>();

                foreach (TextWriter writer in m_writers)
                {
                    try
                    {
                        operation(writer);
                    }
                    catch (ObjectDisposedException)
                    {
                        disposedWriters.Add(writer);
                    }
                }

                foreach (TextWriter writer in disposedWriters)
                {
                    m_writers.Remove(writer);
                }
            }
        }
    }

    public class TextBoxWriter : TextWriter
    {
        private TextBox m_textBox;

        public TextBoxWriter(TextBox textBox)
        {
            m_textBox = textBox;
        }

        public override Encoding Encoding
        {
            get
            {
                return Encoding.Default;
            }
        }

        public override void Write(char value)
        {
            this.Write(new char[] { value }, 0, 1);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            // Invoke blocks until the text box's UI thread runs the append, so text appears in
            // write order.
            m_textBox.Invoke((MethodInvoker)delegate
            {
                m_textBox.AppendText(new string(buffer, index, count));
            });
        }

        /// <summary>
        /// Nothing to flush: each write is appended to the text box at once.
        /// </summary>
        public override void Flush()
        {
        }
    }
}
