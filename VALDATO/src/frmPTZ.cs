using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using VALDATO.Class;

namespace VALDATO
{
	/// <summary>
	/// frmPTZ : the PTZ dialog of the toolbar's "PTZ" button. It holds a PtzControl set up for the
	/// working recorder the same way as the main form's "PTZ Control" panel.
	/// </summary>
	public class frmPTZ : System.Windows.Forms.Form
	{
		private IDvrWorkOrg m_dw;

		private VALDATO.PtzControl ptzControl1;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button butClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPTZ(IDvrWorkOrg dw)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_dw = dw;

			// As frmMain.QueryLive and onGetInfo do for the side panel: the recorder's address,
			// then its PTZ channels and the channel list of its model.
			if (m_dw != null && m_dw.IPAddress != null && m_dw.IPAddress.Trim() != "")
			{
				if (m_dw.DvrDns != null && m_dw.DvrDns.Trim() != "")
				{
					this.Text = "PTZ Control - " + m_dw.DvrDns.Trim();
				}
				else
				{
					this.Text = "PTZ Control - " + m_dw.IPAddress;
				}
				ptzControl1.InitPTZWork(m_dw.IPAddress, m_dw.NetPort, m_dw.WebProxy);
				if (m_dw.PTZChannelsState != null)
				{
					ptzControl1.PTZChannelsState = m_dw.PTZChannelsState;
				}
				ptzControl1.SetcboChannel(m_dw.MachineCode);
			}
			else
			{
				ptzControl1.Enabled = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Not from the finalizer: there Mono's Form.Dispose takes the dialog from its
			// owner on the finalizer thread, which lays out the owner's controls and fails.
			if( disposing )
				base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ptzControl1 = new VALDATO.PtzControl();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.butClose = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// ptzControl1
			// 
			this.ptzControl1.AutoScroll = true;
			this.ptzControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ptzControl1.Location = new System.Drawing.Point(0, 0);
			this.ptzControl1.Name = "ptzControl1";
			this.ptzControl1.Size = new System.Drawing.Size(232, 576);
			this.ptzControl1.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.butClose);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 576);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(232, 40);
			this.pnlButtons.TabIndex = 1;
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butClose.Location = new System.Drawing.Point(140, 7);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(84, 26);
			this.butClose.TabIndex = 0;
			this.butClose.Text = "Close";
			// 
			// frmPTZ
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butClose;
			this.ClientSize = new System.Drawing.Size(232, 616);
			this.Controls.Add(this.ptzControl1);
			this.Controls.Add(this.pnlButtons);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(200, 200);
			this.Name = "frmPTZ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "PTZ Control";
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
