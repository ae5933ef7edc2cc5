using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace VelnoTraServiceController
{
	public delegate void MessageReceivedHandler(CIpcServer.Client client, string message);

	/// <summary>
	/// The named pipe the VelnoTra server connects to (with its CIpcClient). Messages are lines of
	/// text both ways: each line a client sends is raised as MessageReceived, and SendMessage
	/// sends a line to every connected client.
	/// </summary>
	public class CIpcServer
	{
		public class Client
		{
			public NamedPipeServerStream pipe;
			public StreamWriter writer;
		}

		public event MessageReceivedHandler MessageReceived;

		string m_PipeName;
		bool m_Running;
		Thread m_ListenThread;
		NamedPipeServerStream m_Listening;
		List<Client> m_Clients = new List<Client>();

		public CIpcServer(string pipeName)
		{
			// The name comes in its Win32 form (\\.\pipe\name); the pipe classes take the last part.
			m_PipeName = pipeName.Substring(pipeName.LastIndexOf('\\') + 1);
		}

		public void Start()
		{
			m_Running = true;
			m_ListenThread = new Thread(new ThreadStart(ListenForClients));
			m_ListenThread.IsBackground = true;
			m_ListenThread.Name = "CIpcServer - ListenThread";
			m_ListenThread.Start();
		}

		public void QuitServer()
		{
			m_Running = false;
			if( m_Listening != null )
			{
				m_Listening.Close();
			}
			lock( m_Clients )
			{
				foreach( Client client in m_Clients )
				{
					client.pipe.Close();
				}
				m_Clients.Clear();
			}
		}

		public void SendMessage(string message)
		{
			lock( m_Clients )
			{
				foreach( Client client in m_Clients )
				{
					try
					{
						client.writer.WriteLine(message);
						client.writer.Flush();
					}
					catch( IOException )
					{
						// The client has gone; its read thread removes it.
					}
				}
			}
		}

		void ListenForClients()
		{
			while( m_Running )
			{
				Client client = new Client();
				try
				{
					m_Listening = new NamedPipeServerStream(m_PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
					m_Listening.WaitForConnection();
					client.pipe = m_Listening;
					client.writer = new StreamWriter(client.pipe);
				}
				catch( Exception )
				{
					// QuitServer closed the pipe that was waiting.
					break;
				}

				lock( m_Clients )
				{
					m_Clients.Add(client);
				}
				Thread readThread = new Thread(new ParameterizedThreadStart(Read));
				readThread.IsBackground = true;
				readThread.Name = "CIpcServer - ReadThread";
				readThread.Start(client);
			}
		}

		void Read(object clientObj)
		{
			Client client = (Client)clientObj;
			StreamReader reader = new StreamReader(client.pipe);
			try
			{
				string message;
				while( (message = reader.ReadLine()) != null )
				{
					if( MessageReceived != null )
					{
						MessageReceived(client, message);
					}
				}
			}
			catch( IOException )
			{
				// The pipe was broken or closed.
			}
			catch( ObjectDisposedException )
			{
			}

			lock( m_Clients )
			{
				m_Clients.Remove(client);
			}
			client.pipe.Close();
		}
	}
}
