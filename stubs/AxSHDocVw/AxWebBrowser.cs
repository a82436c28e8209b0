// Stand-in for AxSHDocVw.AxWebBrowser and mshtml.IHTMLDocument2, the Internet Explorer ActiveX
// control that frmMain's web viewer tab shows the recorder's own web page in. A renderer is not
// rebuilt here: the control takes the address, raises StatusTextChange and NavigateComplete2,
// holds the document title, and draws the address and title as plain text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mshtml
{
	/// <summary>
	/// Imitates Internet Explorer's WebBrowser control: navigating stores the address, blanks the
	/// title and paints them as text; no page is loaded.
	/// </summary>
	public interface IHTMLDocument2
	{
		string title { get; set; }
		string url { get; }
	}
}

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_StatusTextChangeEvent
	{
		public string text;

		public DWebBrowserEvents2_StatusTextChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class DWebBrowserEvents2_NavigateComplete2Event
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);
	public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private class HTMLDocument : mshtml.IHTMLDocument2
		{
			public string m_strTitle = "";
			public string m_strUrl = "";

			public string title
			{
				get { return m_strTitle; }
				set { m_strTitle = value; }
			}

			public string url
			{
				get { return m_strUrl; }
			}
		}

		private HTMLDocument m_document = new HTMLDocument();
		private ContainerControl m_containingControl;
		private AxHost.State m_ocxState;

		public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
		public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;

		public AxWebBrowser()
		{
			BackColor = Color.White;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public ContainerControl ContainingControl
		{
			get { return m_containingControl; }
			set { m_containingControl = value; }
		}

		public AxHost.State OcxState
		{
			get { return m_ocxState; }
			set { m_ocxState = value; }
		}

		public object Document
		{
			get { return m_document; }
		}

		public string LocationURL
		{
			get { return m_document.m_strUrl; }
		}

		/// <summary>
		/// Raises both events before returning and ignores the ref arguments, unlike the real
		/// control, which loads asynchronously and raises NavigateComplete2 later.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			m_document.m_strUrl = URL;
			m_document.m_strTitle = "";
			if(StatusTextChange != null)
			{
				StatusTextChange(this, new DWebBrowserEvents2_StatusTextChangeEvent(URL));
			}
			if(NavigateComplete2 != null)
			{
				NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(this, URL));
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(m_document.m_strUrl + "\n" + m_document.m_strTitle, Font, Brushes.Black, 8, 8);
		}
	}
}
