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
	/// frmLoginDVR : asks for the user name and password of a recorder and logs in to it through
	/// IDvrWorkOrg.DoLogin. The dialog closes with OK only when the login succeeded.
	/// </summary>
	/// <remarks>
	/// With bCanAuto the caller (frmMain.CallLoginForm) fills in the stored name and password
	/// after construction; the dialog then tries them once as soon as it is shown and closes by
	/// itself when they are accepted.
	/// </remarks>
	public class frmLoginDVR : System.Windows.Forms.Form
	{
		private string m_strDvrIP;
		private ushort m_usDvrPort;
		private bool m_bCanAuto;
		private IDvrWorkOrg m_dw;
		private WebProxy m_WebProxy;

		private string MsgLoginDVR1;
		private string MsgLoginDVR2;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblUsername;
		public System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label lblPassword;
		public System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLoginDVR(string strDvrIP, ushort usDvrPort, bool bCanAuto, IDvrWorkOrg dw, WebProxy wp)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeString();

			m_strDvrIP = strDvrIP;
			m_usDvrPort = usDvrPort;
			m_bCanAuto = bCanAuto;
			m_dw = dw;
			m_WebProxy = wp;

			this.Text = "Login EDVR: " + strDvrIP;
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
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(16, 12);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(288, 20);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "Please enter the user name and password of the EDVR.";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUsername
			// 
			this.lblUsername.Location = new System.Drawing.Point(16, 44);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(88, 21);
			this.lblUsername.TabIndex = 1;
			this.lblUsername.Text = "User name:";
			this.lblUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(112, 44);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(192, 21);
			this.txtUsername.TabIndex = 2;
			this.txtUsername.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(16, 76);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(88, 21);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "Password:";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(112, 76);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(192, 21);
			this.txtPassword.TabIndex = 4;
			this.txtPassword.Text = "";
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(128, 116);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(84, 26);
			this.butOK.TabIndex = 5;
			this.butOK.Text = "OK";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(220, 116);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(84, 26);
			this.butCancel.TabIndex = 6;
			this.butCancel.Text = "Cancel";
			// 
			// frmLoginDVR
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(320, 156);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLoginDVR";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Login EDVR";
			this.Shown += new System.EventHandler(this.frmLoginDVR_Shown);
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
			MsgLoginDVR1 = rm.GetString("frmLoginDVRMsg1", ci);
			MsgLoginDVR2 = rm.GetString("frmLoginDVRMsg2", ci);
		}

		/// <summary>
		/// Sets the dialog's caption, e.g. "Login EDVR: 192.168.0.10".
		/// </summary>
		public void SetLoginCaption(string strCaption)
		{
			this.Text = strCaption;
		}

		/// <summary>
		/// Auto-login: the stored name and password are filled in by the caller between the
		/// constructor and ShowDialog, so they are tried here, once the dialog is on screen.
		/// </summary>
		private void frmLoginDVR_Shown(object sender, System.EventArgs e)
		{
			if (!m_bCanAuto || txtUsername.Text.Trim() == "")
			{
				return;
			}

			this.Refresh();
			butOK_Click(sender, e);
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			if (txtUsername.Text.Trim() == "")
			{
				MessageBox.Show(this, MsgLoginDVR2, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtUsername.Focus();
				return;
			}

			if (DoLoginWork())
			{
				this.DialogResult = DialogResult.OK;
				return;
			}
			MessageBox.Show(this, MsgLoginDVR1, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			txtPassword.Focus();
			txtPassword.SelectAll();
		}

		/// <summary>
		/// Logs in to the recorder with the typed name and password (a synchronous request).
		/// The recorder object is pointed at this dialog's address first when it works with
		/// another one. Returns true when the recorder accepted the login.
		/// </summary>
		private bool DoLoginWork()
		{
			if (m_dw == null)
			{
				return false;
			}

			bool bOK = false;
			this.Cursor = Cursors.WaitCursor;
			butOK.Enabled = false;
			butCancel.Enabled = false;
			try
			{
				if (m_dw.IPAddress != m_strDvrIP || m_dw.NetPort != m_usDvrPort)
				{
					m_dw.StartWork(m_strDvrIP, m_usDvrPort, m_WebProxy, m_dw.DvrDns);
				}
				bOK = m_dw.DoLogin(txtUsername.Text.Trim(), txtPassword.Text.Trim());
			}
			catch (Exception)
			{
				// A network failure counts as a failed login; the user may try again.
				bOK = false;
			}
			finally
			{
				butOK.Enabled = true;
				butCancel.Enabled = true;
				this.Cursor = Cursors.Default;
			}
			return bOK;
		}
	}
}
