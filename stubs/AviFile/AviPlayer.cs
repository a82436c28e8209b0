// Stands in for the AviFile wrapper of the Windows AVIFile API (avifil32.dll). AviPlayer shows the
// frames of a video stream in a PictureBox at the stream's rate, from a background thread.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace AviFile
{
	/// <summary>
	/// Plays a video stream into a PictureBox and writes the 0-based frame number into a Label.
	/// </summary>
	public class AviPlayer
	{
		private delegate void ShowFrameInvoker(Bitmap bmp, int iFrame);

		private VideoStream m_stream;
		private PictureBox m_picture;
		private Label m_lblFrameIndex;
		private Thread m_thread;
		private volatile bool m_bRunning;
		private volatile bool m_bStop;
		private int m_iStoppedRaised;
		private Image m_imgShown;
		private readonly AutoResetEvent m_evShown = new AutoResetEvent(false);

		/// <summary>
		/// Raised once when playback reaches the end (on the UI thread when possible) or is stopped
		/// (on the thread that called Stop).
		/// </summary>
		public event EventHandler Stopped;

		public AviPlayer(VideoStream stream, PictureBox picture, Label frameIndexLabel)
		{
			m_stream = stream;
			m_picture = picture;
			m_lblFrameIndex = frameIndexLabel;
		}

		public bool IsRunning
		{
			get { return m_bRunning; }
		}

		/// <summary>
		/// Starts playback from frame 0 on a background thread.
		/// </summary>
		public void Start()
		{
			if (m_bRunning)
				return;
			m_bStop = false;
			m_iStoppedRaised = 0;
			m_evShown.Reset();
			m_bRunning = true;
			m_thread = new Thread(new ThreadStart(Run));
			m_thread.IsBackground = true;
			m_thread.Name = "AviPlayer";
			m_thread.Start();
		}

		/// <summary>
		/// Stops playback and waits for the thread, which never blocks on the UI thread.
		/// </summary>
		public void Stop()
		{
			if (!m_bRunning)
				return;
			m_bStop = true;
			if (m_thread != null && m_thread != Thread.CurrentThread)
				m_thread.Join(5000);
			m_bRunning = false;
			RaiseStopped();
		}

		private void Run()
		{
			try
			{
				Stopwatch sw = Stopwatch.StartNew();
				double dMsPerFrame = 1000.0 / m_stream.FrameRate;
				int iCount = m_stream.CountFrames;
				for (int i = 0; i < iCount && !m_bStop; i++)
				{
					Bitmap bmp = m_stream.GetBitmap(i);
					while (!m_bStop && sw.Elapsed.TotalMilliseconds < i * dMsPerFrame)
						Thread.Sleep((int)Math.Max(1, Math.Min(20, i * dMsPerFrame - sw.Elapsed.TotalMilliseconds)));
					if (m_bStop)
					{
						bmp.Dispose();
						break;
					}
					// BeginInvoke, then wait for the UI to show it, so frames never pile up and the
					// thread can always see the stop flag.
					m_picture.BeginInvoke(new ShowFrameInvoker(ShowFrame), new object[] { bmp, i });
					while (!m_bStop && !m_evShown.WaitOne(50, false))
					{
					}
				}
			}
			catch (Exception)
			{
				// A closed stream or a disposed window ends playback.
			}
			if (m_bStop)
				return;
			m_bRunning = false;
			try
			{
				m_picture.BeginInvoke(new MethodInvoker(RaiseStopped));
			}
			catch (Exception)
			{
				RaiseStopped();
			}
		}

		/// <summary>
		/// Runs on the UI thread: shows the frame and writes its number.
		/// </summary>
		private void ShowFrame(Bitmap bmp, int iFrame)
		{
			try
			{
				if (m_picture.IsDisposed)
				{
					bmp.Dispose();
					return;
				}
				Image imgOld = m_imgShown;
				m_picture.Image = bmp;
				m_imgShown = bmp;
				if (imgOld != null)
					imgOld.Dispose();
				if (!m_lblFrameIndex.IsDisposed)
					m_lblFrameIndex.Text = iFrame.ToString();
			}
			finally
			{
				m_evShown.Set();
			}
		}

		private void RaiseStopped()
		{
			if (Interlocked.Exchange(ref m_iStoppedRaised, 1) != 0)
				return;
			EventHandler handler = Stopped;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
