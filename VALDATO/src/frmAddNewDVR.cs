using System;
using System.Drawing;
using System.ComponentModel;
using System.Net;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using VALDATO.Class;

namespace VALDATO
{
	/// <summary>
	/// frmAddNewDVR : the "Specify a EDVR" dialog. The user types the recorder's IP address or
	/// DNS name and its port; a DNS name is resolved here, so GetIP always gives the address to
	/// connect to.
	/// </summary>
	public class frmAddNewDVR : System.Windows.Forms.Form
	{
		private IPAddress m_IPAddress = null;
		private ushort m_usPort = 80;
		private string m_strDNS = "";
		private string m_strMachineCode = null;

		private string MsgAddNewDVR1;
		private string MsgAddNewDVR2;
		private string MsgAddNewDVR3;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAddNewDVR()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeString();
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
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblAddress = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(16, 12);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(328, 20);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "Enter the IP address or DNS name of the EDVR and its port.";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(16, 44);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(136, 21);
			this.lblAddress.TabIndex = 1;
			this.lblAddress.Text = "IP address / DNS name:";
			this.lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(160, 44);
			this.txtAddress.MaxLength = 255;
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(184, 21);
			this.txtAddress.TabIndex = 2;
			this.txtAddress.Text = "";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(16, 76);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(136, 21);
			this.lblPort.TabIndex = 3;
			this.lblPort.Text = "Port:";
			this.lblPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(160, 76);
			this.txtPort.MaxLength = 5;
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(64, 21);
			this.txtPort.TabIndex = 4;
			this.txtPort.Text = "80";
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(168, 116);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(84, 26);
			this.butOK.TabIndex = 5;
			this.butOK.Text = "OK";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(260, 116);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(84, 26);
			this.butCancel.TabIndex = 6;
			this.butCancel.Text = "Cancel";
			// 
			// frmAddNewDVR
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(360, 156);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.txtAddress);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddNewDVR";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Specify a EDVR";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Message texts from the VALDATO.Viewer strings.
		/// </summary>
		private void InitializeString()
		{
			ResourceManager rm = new ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
			System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentCulture;
			MsgAddNewDVR1 = rm.GetString("frmAddNewDVRMsg1", ci);
			MsgAddNewDVR2 = rm.GetString("frmAddNewDVRMsg2", ci);
			MsgAddNewDVR3 = rm.GetString("frmAddNewDVRMsg3", ci);
		}

		/// <summary>
		/// The recorder's IPv4 address: the one typed, or the one the DNS name resolved to.
		/// </summary>
		public IPAddress GetIP()
		{
			return m_IPAddress;
		}

		/// <summary>
		/// The recorder's port (1-65535).
		/// </summary>
		public ushort GetPort()
		{
			return m_usPort;
		}

		/// <summary>
		/// The DNS name typed, or "" when an IP address was typed.
		/// </summary>
		public string GetDNS()
		{
			return m_strDNS;
		}

		/// <summary>
		/// The recorder's machine code; set by frmMain once the recorder has answered.
		/// </summary>
		public string MachineCode
		{
			get { return m_strMachineCode; }
			set { m_strMachineCode = value; }
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			string strAddress = txtAddress.Text.Trim();
			if (strAddress == "")
			{
				MessageBox.Show(this, MsgAddNewDVR1, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtAddress.Focus();
				return;
			}

			ushort usPort;
			if (!UInt16.TryParse(txtPort.Text.Trim(), out usPort) || usPort == 0)
			{
				MessageBox.Show(this, MsgAddNewDVR3, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtPort.Focus();
				txtPort.SelectAll();
				return;
			}

			if (IsIPv4Text(strAddress))
			{
				m_IPAddress = IPAddress.Parse(strAddress);
				m_strDNS = "";
			}
			else
			{
				ResDnsData resDns = new ResDnsData();
				resDns.StrDNS = strAddress;
				this.Cursor = Cursors.WaitCursor;
				new DNStoIP().SearchDNStoIp(resDns);
				this.Cursor = Cursors.Default;
				if (!resDns.bSearchIP)
				{
					MessageBox.Show(this, MsgAddNewDVR2 + strAddress, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtAddress.Focus();
					txtAddress.SelectAll();
					return;
				}
				m_IPAddress = IPAddress.Parse(resDns.StrNetIP);
				m_strDNS = strAddress;
			}

			m_usPort = usPort;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// True for a dotted IPv4 address such as "192.168.0.10" (four numbers 0-255). Anything
		/// else is taken as a DNS name.
		/// </summary>
		private static bool IsIPv4Text(string strText)
		{
			string[] astrParts = strText.Split('.');
			if (astrParts.Length != 4)
			{
				return false;
			}
			foreach (string strPart in astrParts)
			{
				byte bt;
				if (strPart.Length == 0 || strPart.Length > 3 || !Byte.TryParse(strPart, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out bt))
				{
					return false;
				}
			}
			return true;
		}
	}
}
