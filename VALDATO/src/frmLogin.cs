using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace VALDATO
{
	/// <summary>
	/// frmLogin : the application login shown by Program.Main before the main window. The user
	/// name and password are checked against USER_SET (USER_ID / USER_PWD) of the settings
	/// database; Cancel ends the program.
	/// </summary>
	public class frmLogin : System.Windows.Forms.Form
	{
		/// <summary>
		/// The settings database, opened the same way as frmMain.FillDataSet does.
		/// </summary>
		private const string STR_CONN = "Provider=Microsoft.Jet.OLEDB.4.0;"
			+ "Data Source=SYBEVEL.mdb;"
			+ "Password=;"
			+ "User ID=Admin;"
			+ "Jet OLEDB:Database Password=<DATABASE_PASSWORD>";

		/// <summary>
		/// The USER_ID of the user who logged in, as stored in USER_SET; null until then.
		/// </summary>
		private string m_strUserID = null;

		private string MsgLogin1;
		private string MsgLogin2;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLogin()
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
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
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
			this.lblCaption.Text = "Please enter your user name and password.";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(16, 44);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(88, 21);
			this.lblUserName.TabIndex = 1;
			this.lblUserName.Text = "User name:";
			this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(112, 44);
			this.txtUserName.MaxLength = 16;
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(192, 21);
			this.txtUserName.TabIndex = 2;
			this.txtUserName.Text = "";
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
			this.txtPassword.MaxLength = 12;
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
			// frmLogin
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(320, 156);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EDVR Client Login";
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
			MsgLogin1 = rm.GetString("frmLoginMsg1", ci);
			MsgLogin2 = rm.GetString("frmLoginMsg2", ci);
		}

		/// <summary>
		/// The USER_ID (as stored in USER_SET) of the user who logged in. frmMain looks this row up
		/// with USER_SET.Rows.Find, so it is only set after a successful check.
		/// </summary>
		public string GetUserName()
		{
			return m_strUserID;
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			string strUser = txtUserName.Text.Trim();
			string strPwd = txtPassword.Text.Trim();
			string strFound = null;

			this.Cursor = Cursors.WaitCursor;
			try
			{
				strFound = CheckUser(strUser, strPwd);
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show(MsgLogin2 + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.Cursor = Cursors.Default;

			if (strFound == null)
			{
				MessageBox.Show(MsgLogin1, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtPassword.Text = "";
				txtPassword.Focus();
				return;
			}

			m_strUserID = strFound;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Reads the USER_SET row of strUser and compares its password. Returns the stored USER_ID
		/// when both match, otherwise null. Database errors are passed on to the caller.
		/// </summary>
		/// <remarks>User management stores both values trimmed (frmMain.btnSaveUser_Click).</remarks>
		private string CheckUser(string strUser, string strPwd)
		{
			if (strUser == "")
			{
				return null;
			}

			OleDbConnection conn = new OleDbConnection(STR_CONN);
			OleDbDataAdapter userDA = new OleDbDataAdapter("select USER_ID, USER_PWD from USER_SET where USER_ID=?;", conn);
			userDA.SelectCommand.Parameters.AddWithValue("@USER_ID", strUser);
			DataSet dsUser = new DataSet();
			try
			{
				conn.Open();
				userDA.Fill(dsUser, "USER_SET");
			}
			finally
			{
				if (conn.State == ConnectionState.Open)
				{
					conn.Close();
				}
			}

			foreach (DataRow dr in dsUser.Tables["USER_SET"].Rows)
			{
				string strStoredPwd = dr.IsNull("USER_PWD") ? "" : dr["USER_PWD"].ToString().Trim();
				if (String.Equals(strStoredPwd, strPwd, StringComparison.Ordinal))
				{
					return dr["USER_ID"].ToString();
				}
			}
			return null;
		}
	}
}
