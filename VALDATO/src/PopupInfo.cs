using System;
using System.Drawing;
using System.Windows.Forms;

namespace VALDATO
{
	/// <summary>
	/// One pop-up box of PopupMessageHandler. It shows itself when created; a click calls the
	/// delegate on the receiver with its argument and disables the box, which takes it out of the
	/// handler's queue.
	/// </summary>
	public class PopupInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblText;
		private PIDelegate m_pd;
		private Control m_receiver;
		private object m_arg;

		public PopupInfo(string text, PIDelegate pd, Control receiver, object arg)
		{
			m_pd = pd;
			m_receiver = receiver;
			m_arg = arg;
			InitializeComponent();
			lblText.Text = text;
			Show();
		}

		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblText.Click += new System.EventHandler(this.lblText_Click);
			// 
			// PopupInfo
			// 
			this.BackColor = System.Drawing.Color.LightYellow;
			this.ClientSize = new System.Drawing.Size(200, 80);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Click += new System.EventHandler(this.lblText_Click);
			this.ResumeLayout(false);
		}

		private void lblText_Click(object sender, System.EventArgs e)
		{
			if(m_pd != null && m_receiver != null)
			{
				m_receiver.BeginInvoke(m_pd, new object[] { m_arg });
			}
			this.Enabled = false;
		}

		public void DisposeHandler()
		{
			this.Close();
			this.Dispose();
		}

		public void SetLocationHandler(object data)
		{
			this.Location = (Point)data;
		}
	}
}
