using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Solvelix.Misc
{
    /// <summary>
    /// The client end of the service controller's named pipe (its CIpcServer). It connects in the
    /// background and again whenever the pipe is lost, so the server runs with or without the
    /// controller. Messages are lines of text both ways: each line the controller sends is raised
    /// as MessageReceived.
    /// </summary>
    public class CIpcClient
    {
        public delegate void MessageReceivedHandler(string message);
        public event MessageReceivedHandler MessageReceived;

        private string m_PipeName;
        private Thread m_ReadThread;
        private StreamWriter m_Writer;

        public CIpcClient(string pipeName)
        {
            // The name comes in its Win32 form (\\.\pipe\name); the pipe classes take the last part.
            m_PipeName = pipeName.Substring(pipeName.LastIndexOf('\\') + 1);

            m_ReadThread = new Thread(new ThreadStart(ReadThread));
            m_ReadThread.IsBackground = true;
            m_ReadThread.Name = "CIpcClient - ReadThread";
            m_ReadThread.Start();
        }

        /// <summary>
        /// Sends one message to the controller. Returns false while no controller is connected.
        /// </summary>
        public bool SendMessage(string message)
        {
            StreamWriter writer = m_Writer;
            if (writer == null)
            {
                return false;
            }
            try
            {
                lock (writer)
                {
                    writer.WriteLine(message);
                    writer.Flush();
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private void ReadThread()
        {
            while (true)
            {
                try
                {
                    using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", m_PipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
                    {
                        pipe.Connect(1000);
                        StreamReader reader = new StreamReader(pipe);
                        m_Writer = new StreamWriter(pipe);

                        string message;
                        while ((message = reader.ReadLine()) != null)
                        {
                            MessageReceivedHandler handler = MessageReceived;
                            if (handler != null)
                            {
                                handler(message);
                            }
                        }
                    }
                }
                catch (TimeoutException)
                {   // No controller running
                }
                catch (IOException)
                {   // The controller has gone
                }
                m_Writer = null;
                Thread.Sleep(1000);
            }
        }
    }
}
