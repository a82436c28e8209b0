/*
 * A loopback HTTP/1.0 server for the tests. An accept thread hands each connection to the thread
 * pool, where Serve reads one request, asks Handler for a Reply and writes it back before closing
 * the connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SYBEVEL.Tests
{
	/// <summary>
	/// A one-request-per-connection HTTP server on 127.0.0.1 for the tests; Handler maps the
	/// request target (path and query) to a reply.
	/// </summary>
	public class LoopbackHttp : IDisposable
	{
		public class Reply
		{
			/// <summary>
			/// Reply defaults to 200, text/html, an empty body and no delay.
			/// </summary>
			public int Status = 200;
			public string ContentType = "text/html";
			public byte[] Body = new byte[0];
			public int DelayMs = 0;

			public static Reply Text(string text)
			{
				Reply r = new Reply();
				r.Body = Encoding.ASCII.GetBytes(text);
				return r;
			}
		}

		private TcpListener m_listener;
		public Func<string, Reply> Handler;
		public string LastTarget;

		public LoopbackHttp(Func<string, Reply> handler)
		{
			Handler = handler;
			// Port 0 lets the system choose a free port, which Port reads back.
			m_listener = new TcpListener(IPAddress.Loopback, 0);
			m_listener.Start();
			Thread t = new Thread(AcceptLoop);
			t.IsBackground = true;
			t.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
		}

		private void AcceptLoop()
		{
			try
			{
				// Runs until Dispose stops the listener; the exception from AcceptTcpClient then
				// ends the thread.
				while (true)
				{
					TcpClient client = m_listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(Serve, client);
				}
			}
			catch (Exception)
			{
			}
		}

		private void Serve(object state)
		{
			using (TcpClient client = (TcpClient)state)
			{
				try
				{
					NetworkStream ns = client.GetStream();
					StreamReader reader = new StreamReader(ns, Encoding.ASCII);
					string requestLine = reader.ReadLine();
					// Skips the headers up to the blank line; a request body is never read.
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					// The target is the second token of the request line, path plus query.
					string target = requestLine.Split(' ')[1];
					// Written by each served connection, so with parallel requests it holds the
					// last one served.
					LastTarget = target;
					Reply reply = Handler(target);
					if (reply.DelayMs > 0)
					{
						// The delay comes before any byte is sent, so a client sees a slow reply.
						Thread.Sleep(reply.DelayMs);
					}
					// The reason phrase is a placeholder, and Content-Length plus Connection:
					// close tell the client where the body ends.
					string head = "HTTP/1.0 " + reply.Status + " X\r\nContent-Type: " + reply.ContentType
						+ "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
					byte[] bHead = Encoding.ASCII.GetBytes(head);
					ns.Write(bHead, 0, bHead.Length);
					ns.Write(reply.Body, 0, reply.Body.Length);
					ns.Flush();
				}
				catch (Exception)
				{
				}
			}
		}

		public void Dispose()
		{
			m_listener.Stop();
		}
	}
}
