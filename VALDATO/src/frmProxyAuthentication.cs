/*
 * A modal dialog that collects proxy settings when a proxy server asks for authentication. Ticking
 * the no-proxy box disables the whole proxy group. On OK, the address and port boxes are cleaned
 * up and checked before the dialog closes with DialogResult.OK; if a check fails, a warning
 * appears and the dialog stays open. Cancel closes through CancelButton without any checks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace VALDATO
{
	/// <summary>
	/// frmProxyAuthentication : shown when a proxy server asks for authentication. The user either
	/// chooses to use no proxy, or gives the proxy's address, port and credentials.
	/// </summary>
	/// <remarks>
	/// After OK the caller reads defineproxy and the text boxes directly: it builds
	/// new WebProxy(txtProxyAddr.Text, int.Parse(txtProxyPort.Text)) and a NetworkCredential of
	/// the trimmed user name, the password and (when not blank) the trimmed domain. OK therefore
	/// only closes with a host name and a numeric port in those boxes.
	/// </remarks>
	public class frmProxyAuthentication : System.Windows.Forms.Form
	{
		/// <summary>
		/// True when the user chose "Do not use a proxy server"; set on OK.
		/// </summary>
		public bool defineproxy = false;

		/// <summary>
		/// MsgProxy1 warns about a bad address and MsgProxy2 about a bad port; both are loaded once
		/// in the constructor.
		/// </summary>
		private string MsgProxy1;
		private string MsgProxy2;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.CheckBox chkNoProxy;
		private System.Windows.Forms.GroupBox gbProxy;
		private System.Windows.Forms.Label lblProxyAddr;
		public System.Windows.Forms.TextBox txtProxyAddr;
		private System.Windows.Forms.Label lblProxyPort;
		public System.Windows.Forms.TextBox txtProxyPort;
		private System.Windows.Forms.Label lblDomain;
		public System.Windows.Forms.TextBox txtDomain;
		private System.Windows.Forms.Label lblUserName;
		public System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblPassword;
		public System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmProxyAuthentication()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// This must run before the user can press OK, because butOK_Click shows these strings.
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
			this.chkNoProxy = new System.Windows.Forms.CheckBox();
			this.gbProxy = new System.Windows.Forms.GroupBox();
			this.lblProxyAddr = new System.Windows.Forms.Label();
			this.txtProxyAddr = new System.Windows.Forms.TextBox();
			this.lblProxyPort = new System.Windows.Forms.Label();
			this.txtProxyPort = new System.Windows.Forms.TextBox();
			this.lblDomain = new System.Windows.Forms.Label();
			this.txtDomain = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.gbProxy.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(16, 8);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(328, 36);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "The proxy server asks for authentication. Enter the proxy settings given by your system administrator.";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkNoProxy
			// 
			this.chkNoProxy.Location = new System.Drawing.Point(16, 48);
			this.chkNoProxy.Name = "chkNoProxy";
			this.chkNoProxy.Size = new System.Drawing.Size(328, 22);
			this.chkNoProxy.TabIndex = 1;
			this.chkNoProxy.Text = "Do not use a proxy server";
			this.chkNoProxy.CheckedChanged += new System.EventHandler(this.chkNoProxy_CheckedChanged);
			// 
			// gbProxy
			// 
			this.gbProxy.Controls.Add(this.lblProxyAddr);
			this.gbProxy.Controls.Add(this.txtProxyAddr);
			this.gbProxy.Controls.Add(this.lblProxyPort);
			this.gbProxy.Controls.Add(this.txtProxyPort);
			this.gbProxy.Controls.Add(this.lblDomain);
			this.gbProxy.Controls.Add(this.txtDomain);
			this.gbProxy.Controls.Add(this.lblUserName);
			this.gbProxy.Controls.Add(this.txtUserName);
			this.gbProxy.Controls.Add(this.lblPassword);
			this.gbProxy.Controls.Add(this.txtPassword);
			this.gbProxy.Location = new System.Drawing.Point(16, 76);
			this.gbProxy.Name = "gbProxy";
			this.gbProxy.Size = new System.Drawing.Size(328, 176);
			this.gbProxy.TabIndex = 2;
			this.gbProxy.TabStop = false;
			this.gbProxy.Text = "Proxy server";
			// 
			// lblProxyAddr
			// 
			this.lblProxyAddr.Location = new System.Drawing.Point(12, 22);
			this.lblProxyAddr.Name = "lblProxyAddr";
			this.lblProxyAddr.Size = new System.Drawing.Size(96, 21);
			this.lblProxyAddr.TabIndex = 0;
			this.lblProxyAddr.Text = "Address:";
			this.lblProxyAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtProxyAddr
			// 
			this.txtProxyAddr.Location = new System.Drawing.Point(112, 22);
			this.txtProxyAddr.Name = "txtProxyAddr";
			this.txtProxyAddr.Size = new System.Drawing.Size(200, 21);
			this.txtProxyAddr.TabIndex = 1;
			this.txtProxyAddr.Text = "";
			// 
			// lblProxyPort
			// 
			this.lblProxyPort.Location = new System.Drawing.Point(12, 52);
			this.lblProxyPort.Name = "lblProxyPort";
			this.lblProxyPort.Size = new System.Drawing.Size(96, 21);
			this.lblProxyPort.TabIndex = 2;
			this.lblProxyPort.Text = "Port:";
			this.lblProxyPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtProxyPort
			// 
			this.txtProxyPort.Location = new System.Drawing.Point(112, 52);
			this.txtProxyPort.MaxLength = 5;
			this.txtProxyPort.Name = "txtProxyPort";
			this.txtProxyPort.Size = new System.Drawing.Size(64, 21);
			this.txtProxyPort.TabIndex = 3;
			this.txtProxyPort.Text = "";
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(12, 82);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(96, 21);
			this.lblDomain.TabIndex = 4;
			this.lblDomain.Text = "Domain:";
			this.lblDomain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDomain
			// 
			this.txtDomain.Location = new System.Drawing.Point(112, 82);
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(200, 21);
			this.txtDomain.TabIndex = 5;
			this.txtDomain.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(12, 112);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(96, 21);
			this.lblUserName.TabIndex = 6;
			this.lblUserName.Text = "User name:";
			this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(112, 112);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(200, 21);
			this.txtUserName.TabIndex = 7;
			this.txtUserName.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 142);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(96, 21);
			this.lblPassword.TabIndex = 8;
			this.lblPassword.Text = "Password:";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(112, 142);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(200, 21);
			this.txtPassword.TabIndex = 9;
			this.txtPassword.Text = "";
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(168, 264);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(84, 26);
			this.butOK.TabIndex = 3;
			this.butOK.Text = "OK";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(260, 264);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(84, 26);
			this.butCancel.TabIndex = 4;
			this.butCancel.Text = "Cancel";
			// 
			// frmProxyAuthentication
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(360, 304);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.chkNoProxy);
			this.Controls.Add(this.gbProxy);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProxyAuthentication";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Proxy Authentication";
			this.gbProxy.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Message texts from the VALDATO.Viewer strings.
		/// </summary>
		private void InitializeString()
		{
			ResourceManager rm = new ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
			// Strings are looked up for the thread's formatting culture (CurrentCulture), not
			// CurrentUICulture.
			System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentCulture;
			MsgProxy1 = rm.GetString("frmProxyAuthenticationMsg1", ci);
			MsgProxy2 = rm.GetString("frmProxyAuthenticationMsg2", ci);
		}

		private void chkNoProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the group box disables every box inside it, but the text already typed
			// there is kept.
			gbProxy.Enabled = !chkNoProxy.Checked;
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			defineproxy = chkNoProxy.Checked;
			if (!defineproxy)
			{
				// The caller makes "http://<address>:<port>" of these boxes, so a typed scheme or
				// port is taken off the address and the boxes are left trimmed.
				string strAddr = txtProxyAddr.Text.Trim();
				int iScheme = strAddr.IndexOf("://");
				if (iScheme >= 0)
				{
					strAddr = strAddr.Substring(iScheme + 3);
				}
				strAddr = strAddr.TrimEnd('/');
				int iColon = strAddr.LastIndexOf(':');
				// The port is split off only when the text has exactly one colon, not at position
				// 0. An IPv6 address with several colons is left whole.
				if (iColon > 0 && strAddr.IndexOf(':') == iColon)
				{
					// A port typed in the port box wins over one written in the address.
					if (txtProxyPort.Text.Trim() == "")
					{
						txtProxyPort.Text = strAddr.Substring(iColon + 1);
					}
					strAddr = strAddr.Substring(0, iColon);
				}
				txtProxyAddr.Text = strAddr;

				// CheckHostName accepts DNS names, IPv4 and IPv6 forms, and returns Unknown for
				// text such as "my proxy".
				if (strAddr == "" || Uri.CheckHostName(strAddr) == UriHostNameType.Unknown)
				{
					MessageBox.Show(this, MsgProxy1, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtProxyAddr.Focus();
					txtProxyAddr.SelectAll();
					return;
				}

				ushort usPort;
				txtProxyPort.Text = txtProxyPort.Text.Trim();
				if (!UInt16.TryParse(txtProxyPort.Text, out usPort) || usPort == 0)
				{
					MessageBox.Show(this, MsgProxy2, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtProxyPort.Focus();
					txtProxyPort.SelectAll();
					return;
				}
				txtProxyPort.Text = usPort.ToString();
			}
			// This is reached only with no proxy chosen or with both boxes valid; setting
			// DialogResult closes the modal dialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
