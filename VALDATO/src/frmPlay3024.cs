/*
 * A dialog that plays recordings from one DVR connection, chosen from a device play list or found
 * by a date and time search. A list fetch always follows the same path. StartGetList clears the
 * grid's table and starts a named worker thread. GetListThreadWorker reads that name to decide
 * whether to page, fetches the list into dsPlayList1, and queues UpdateHddNum and UpdatePlayList
 * back onto the UI thread. mfBeginDownloadUI disables the buttons before each fetch, and
 * mfAfterDownloadUI enables them again only when a disk number and a list were obtained.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Globalization;
using System.Threading;

using System.Xml.Serialization;

using VALDATO.Class;

namespace VALDATO 
{
	/// <summary>
	/// frmPlay3024 : 	Provide user select play mode on DVR
	/// 			and display playlist for user select one entry to play.
	/// </summary>
	public class frmPlay3024 : System.Windows.Forms.Form   
	{
		/// <summary>
		/// Zero picks a month-first date picker and label; any other value picks day-first. The
		/// value is also passed to GetPlayList.
		/// </summary>
		private short m_DisplayNPterm;
		/// <summary>
		/// The single list worker. Its Name carries the request: "PageUp" and "PageDown" move the
		/// device's page first, and any other name just fetches.
		/// </summary>
		private Thread tdPlayList;
		/// <summary>
		/// The worker replaces this with m_dw.PlayList, or with null when there is no list. Null
		/// leaves the grid unbound and keeps the buttons disabled.
		/// </summary>
		private dsPlayList dsPlayList1;
		private System.Windows.Forms.Button butConfirm;
		private System.Windows.Forms.TextBox txtCaption;
		private System.Windows.Forms.GroupBox gbPlay;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button butRefresh;
		private System.Windows.Forms.Button butNextPage;
		private System.Windows.Forms.Button butPrePage;
		private System.Windows.Forms.PictureBox picDownload;
		private System.Windows.Forms.Button butCancel;
		private IDvrWorkOrg m_dw;
		private Button butSearch;
		private DateTimePicker dateTimePicker1;
		private TabControl tabControl1;
		private TabPage tbPlayRecord;
		private TabPage tbTimeSearch;
		private GroupBox gbSearch;
		private Button butCancel1;
		private DateTimePicker dateTimePicker2;
		private Label lblHddNum;
		private Label label4;
		private Label label3;
		private ResourceManager rm;
		private CultureInfo ci;
		private string MsgbutConfirm;
		private string MsgbutSearch;
		/// <summary>
		/// Localized texts loaded by InitializeString. Ui14 and Ui15 are the two date-order labels,
		/// and Ui21 is the prefix shown before the disk number.
		/// </summary>
		private string Ui1;
		private string Ui2;
		private string Ui3;
		private string Ui4;
		private string Ui5;
		private string Ui6;
		private string Ui7;
		private string Ui8;
		private string Ui9;
		private string Ui10;
		private string Ui11;
		private string Ui12;
		private string Ui13;
		private string Ui14;
		private string Ui15;
		private string Ui16;
		private string Ui17;
		private string Ui18;
		private string Ui19;
		private string Ui20;
		private string Ui21;
		private System.ComponentModel.Container components = null;

		public frmPlay3024(IDvrWorkOrg dw,short DisplayNPterm)
		{
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();
			// This runs after InitializeComponent because it writes control texts. It runs before
			// the branch below because that branch reads Ui14 and Ui15.
			InitializeString();

			m_DisplayNPterm = DisplayNPterm;

            if (DisplayNPterm == 0)
            {
                this.label3.Text = Ui14;
                this.dateTimePicker1.CustomFormat = "MM/dd/yyyy";
            }
            else
            {
                this.label3.Text = Ui15;
                this.dateTimePicker1.CustomFormat = "dd/MM/yyyy";
            }

			m_dw = dw;
		}

		//
		// Clean up any resources being used.		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			// Not from the finalizer: there Mono's Form.Dispose takes the dialog from its
			// owner on the finalizer thread, which lays out the owner's controls and fails.
			if( disposing )
				base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		//
		// This method is required for Windows Form Designer support.
		// Do not modify the contents of this method with the code editor.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPlay3024));
			this.dsPlayList1 = new VALDATO.dsPlayList();
			this.butConfirm = new System.Windows.Forms.Button();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.gbPlay = new System.Windows.Forms.GroupBox();
			this.lblHddNum = new System.Windows.Forms.Label();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.butRefresh = new System.Windows.Forms.Button();
			this.butNextPage = new System.Windows.Forms.Button();
			this.butPrePage = new System.Windows.Forms.Button();
			this.picDownload = new System.Windows.Forms.PictureBox();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.butSearch = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tbPlayRecord = new System.Windows.Forms.TabPage();
			this.tbTimeSearch = new System.Windows.Forms.TabPage();
			this.butCancel1 = new System.Windows.Forms.Button();
			this.gbSearch = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
			((System.ComponentModel.ISupportInitialize)(this.dsPlayList1)).BeginInit();
			this.gbPlay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tbPlayRecord.SuspendLayout();
			this.tbTimeSearch.SuspendLayout();
			this.gbSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// dsPlayList1
			// 
			this.dsPlayList1.DataSetName = "dsPlayList";
			this.dsPlayList1.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// butConfirm
			// 
			this.butConfirm.BackColor = System.Drawing.Color.PowderBlue;
			this.butConfirm.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butConfirm.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.butConfirm.ForeColor = System.Drawing.Color.DarkGreen;
			this.butConfirm.Image = ((System.Drawing.Image)(resources.GetObject("butConfirm.Image")));
			this.butConfirm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butConfirm.Location = new System.Drawing.Point(200, 304);
			this.butConfirm.Name = "butConfirm";
			this.butConfirm.Size = new System.Drawing.Size(96, 23);
			this.butConfirm.TabIndex = 15;
			this.butConfirm.Text = "Play";
			this.butConfirm.Click += new System.EventHandler(this.butConfirm_Click);
			// 
			// txtCaption
			// 
			this.txtCaption.BackColor = System.Drawing.Color.PowderBlue;
			this.txtCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtCaption.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtCaption.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.txtCaption.Location = new System.Drawing.Point(0, 0);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.ReadOnly = true;
			this.txtCaption.Size = new System.Drawing.Size(600, 22);
			this.txtCaption.TabIndex = 14;
			this.txtCaption.TabStop = false;
			this.txtCaption.Text = "Please choose a play entry to play the DVR and channels to show the images on the" +
				" monitor.";
			// 
			// gbPlay
			// 
			this.gbPlay.Controls.Add(this.lblHddNum);
			this.gbPlay.Controls.Add(this.dataGrid1);
			this.gbPlay.Controls.Add(this.panel1);
			this.gbPlay.Controls.Add(this.picDownload);
			this.gbPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbPlay.ForeColor = System.Drawing.Color.Olive;
			this.gbPlay.Location = new System.Drawing.Point(8, 8);
			this.gbPlay.Name = "gbPlay";
			this.gbPlay.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.gbPlay.Size = new System.Drawing.Size(552, 288);
			this.gbPlay.TabIndex = 17;
			this.gbPlay.TabStop = false;
			this.gbPlay.Text = "?.?.?.?";
			// 
			// lblHddNum
			// 
			this.lblHddNum.Location = new System.Drawing.Point(8, 16);
			this.lblHddNum.Name = "lblHddNum";
			this.lblHddNum.Size = new System.Drawing.Size(80, 24);
			this.lblHddNum.TabIndex = 17;
			this.lblHddNum.Text = "No H.D.D";
			this.lblHddNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dataGrid1
			// 
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.dataGrid1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dataGrid1.BackgroundColor = System.Drawing.Color.LightGray;
			this.dataGrid1.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
			this.dataGrid1.CaptionForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGrid1.CaptionText = "Play Entries";
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dataGrid1.FlatMode = true;
			this.dataGrid1.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dataGrid1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGrid1.GridLineColor = System.Drawing.Color.Gainsboro;
			this.dataGrid1.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dataGrid1.HeaderBackColor = System.Drawing.Color.MidnightBlue;
			this.dataGrid1.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.dataGrid1.HeaderForeColor = System.Drawing.Color.WhiteSmoke;
			this.dataGrid1.LinkColor = System.Drawing.Color.Teal;
			this.dataGrid1.Location = new System.Drawing.Point(3, 45);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ParentRowsBackColor = System.Drawing.Color.Gainsboro;
			this.dataGrid1.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGrid1.SelectionBackColor = System.Drawing.Color.CadetBlue;
			this.dataGrid1.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
			this.dataGrid1.Size = new System.Drawing.Size(546, 208);
			this.dataGrid1.TabIndex = 14;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGrid1;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1,
																												  this.dataGridTextBoxColumn2,
																												  this.dataGridTextBoxColumn3});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "PlayList";
			this.dataGridTableStyle1.SelectionBackColor = System.Drawing.Color.CadetBlue;
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "Serial Number";
			this.dataGridTextBoxColumn1.MappingName = "RecordNumber";
			this.dataGridTextBoxColumn1.NullText = "";
			this.dataGridTextBoxColumn1.ReadOnly = true;
			this.dataGridTextBoxColumn1.Width = 110;
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "Start Time";
			this.dataGridTextBoxColumn2.MappingName = "StartTime";
			this.dataGridTextBoxColumn2.NullText = "Error Time";
			this.dataGridTextBoxColumn2.ReadOnly = true;
			this.dataGridTextBoxColumn2.Width = 175;
			// 
			// dataGridTextBoxColumn3
			// 
			this.dataGridTextBoxColumn3.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "Record by";
			this.dataGridTextBoxColumn3.MappingName = "Recordby";
			this.dataGridTextBoxColumn3.NullText = "REC ...";
			this.dataGridTextBoxColumn3.ReadOnly = true;
			this.dataGridTextBoxColumn3.Width = 175;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightGray;
			this.panel1.Controls.Add(this.butRefresh);
			this.panel1.Controls.Add(this.butNextPage);
			this.panel1.Controls.Add(this.butPrePage);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(3, 253);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(546, 32);
			this.panel1.TabIndex = 15;
			// 
			// butRefresh
			// 
			this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRefresh.ForeColor = System.Drawing.Color.Black;
			this.butRefresh.Location = new System.Drawing.Point(456, 5);
			this.butRefresh.Name = "butRefresh";
			this.butRefresh.TabIndex = 4;
			this.butRefresh.Text = "Refresh";
			this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
			// 
			// butNextPage
			// 
			this.butNextPage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butNextPage.ForeColor = System.Drawing.Color.Black;
			this.butNextPage.Location = new System.Drawing.Point(120, 5);
			this.butNextPage.Name = "butNextPage";
			this.butNextPage.Size = new System.Drawing.Size(96, 24);
			this.butNextPage.TabIndex = 1;
			this.butNextPage.Text = "Next page";
			this.butNextPage.Click += new System.EventHandler(this.butNextPage_Click);
			// 
			// butPrePage
			// 
			this.butPrePage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butPrePage.ForeColor = System.Drawing.Color.Black;
			this.butPrePage.Location = new System.Drawing.Point(8, 5);
			this.butPrePage.Name = "butPrePage";
			this.butPrePage.Size = new System.Drawing.Size(104, 24);
			this.butPrePage.TabIndex = 0;
			this.butPrePage.Text = "Previous page";
			this.butPrePage.Click += new System.EventHandler(this.butPrePage_Click);
			// 
			// picDownload
			// 
			this.picDownload.Image = ((System.Drawing.Image)(resources.GetObject("picDownload.Image")));
			this.picDownload.Location = new System.Drawing.Point(368, 16);
			this.picDownload.Name = "picDownload";
			this.picDownload.Size = new System.Drawing.Size(176, 24);
			this.picDownload.TabIndex = 16;
			this.picDownload.TabStop = false;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.CustomFormat = "MM/dd/yyyy";
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new System.Drawing.Point(130, 24);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(128, 21);
			this.dateTimePicker1.TabIndex = 0;
			// 
			// butSearch
			// 
			this.butSearch.BackColor = System.Drawing.Color.PowderBlue;
			this.butSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butSearch.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.butSearch.ForeColor = System.Drawing.Color.DarkGreen;
			this.butSearch.Image = ((System.Drawing.Image)(resources.GetObject("butSearch.Image")));
			this.butSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butSearch.Location = new System.Drawing.Point(184, 88);
			this.butSearch.Name = "butSearch";
			this.butSearch.Size = new System.Drawing.Size(96, 23);
			this.butSearch.TabIndex = 0;
			this.butSearch.Text = "Search";
			this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
			// 
			// butCancel
			// 
			this.butCancel.BackColor = System.Drawing.Color.PowderBlue;
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butCancel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.butCancel.ForeColor = System.Drawing.Color.DarkGreen;
			this.butCancel.Image = ((System.Drawing.Image)(resources.GetObject("butCancel.Image")));
			this.butCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butCancel.Location = new System.Drawing.Point(304, 304);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(96, 23);
			this.butCancel.TabIndex = 16;
			this.butCancel.Text = "Cancel";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tbPlayRecord);
			this.tabControl1.Controls.Add(this.tbTimeSearch);
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(576, 360);
			this.tabControl1.TabIndex = 18;
			// 
			// tbPlayRecord
			// 
			this.tbPlayRecord.Controls.Add(this.gbPlay);
			this.tbPlayRecord.Controls.Add(this.butConfirm);
			this.tbPlayRecord.Controls.Add(this.butCancel);
			this.tbPlayRecord.Location = new System.Drawing.Point(4, 24);
			this.tbPlayRecord.Name = "tbPlayRecord";
			this.tbPlayRecord.Size = new System.Drawing.Size(568, 332);
			this.tbPlayRecord.TabIndex = 0;
			this.tbPlayRecord.Text = "Play record";
			// 
			// tbTimeSearch
			// 
			this.tbTimeSearch.Controls.Add(this.butCancel1);
			this.tbTimeSearch.Controls.Add(this.gbSearch);
			this.tbTimeSearch.Controls.Add(this.butSearch);
			this.tbTimeSearch.Location = new System.Drawing.Point(4, 24);
			this.tbTimeSearch.Name = "tbTimeSearch";
			this.tbTimeSearch.Size = new System.Drawing.Size(568, 332);
			this.tbTimeSearch.TabIndex = 1;
			this.tbTimeSearch.Text = "Time search";
			// 
			// butCancel1
			// 
			this.butCancel1.BackColor = System.Drawing.Color.PowderBlue;
			this.butCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butCancel1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.butCancel1.ForeColor = System.Drawing.Color.DarkGreen;
			this.butCancel1.Image = ((System.Drawing.Image)(resources.GetObject("butCancel1.Image")));
			this.butCancel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butCancel1.Location = new System.Drawing.Point(296, 88);
			this.butCancel1.Name = "butCancel1";
			this.butCancel1.Size = new System.Drawing.Size(96, 23);
			this.butCancel1.TabIndex = 1;
			this.butCancel1.Text = "Cancel";
			this.butCancel1.Click += new System.EventHandler(this.butCancel1_Click);
			// 
			// gbSearch
			// 
			this.gbSearch.Controls.Add(this.label4);
			this.gbSearch.Controls.Add(this.label3);
			this.gbSearch.Controls.Add(this.dateTimePicker1);
			this.gbSearch.Controls.Add(this.dateTimePicker2);
			this.gbSearch.ForeColor = System.Drawing.Color.Olive;
			this.gbSearch.Location = new System.Drawing.Point(8, 16);
			this.gbSearch.Name = "gbSearch";
			this.gbSearch.Size = new System.Drawing.Size(552, 56);
			this.gbSearch.TabIndex = 18;
			this.gbSearch.TabStop = false;
			this.gbSearch.Text = "????";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(300, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(90, 24);
			this.label4.TabIndex = 24;
			this.label4.Text = "HH/MM/SS";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(30, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 24);
			this.label3.TabIndex = 23;
			this.label3.Text = "MM/DD/YYYY";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dateTimePicker2
			// 
			this.dateTimePicker2.CustomFormat = "HH:mm:ss";
			this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker2.Location = new System.Drawing.Point(400, 24);
			this.dateTimePicker2.Name = "dateTimePicker2";
			this.dateTimePicker2.ShowUpDown = true;
			this.dateTimePicker2.Size = new System.Drawing.Size(128, 21);
			this.dateTimePicker2.TabIndex = 1;
			// 
			// frmPlay3024
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(600, 414);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.txtCaption);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmPlay3024";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DVR play";
			this.Load += new System.EventHandler(this.frmPlay3024_Load);
			((System.ComponentModel.ISupportInitialize)(this.dsPlayList1)).EndInit();
			this.gbPlay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tbPlayRecord.ResumeLayout(false);
			this.tbTimeSearch.ResumeLayout(false);
			this.gbSearch.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The device address becomes the title of both group boxes. "Load" is not a paging name,
		/// so it performs a plain fetch.
		/// </summary>
		private void frmPlay3024_Load(object sender, System.EventArgs e)
		{
			gbPlay.Text = m_dw.IPAddress;
			gbSearch.Text = m_dw.IPAddress;
			mfBeginDownloadUI();
			StartGetList("Load");
		}


		private void StartGetList(string strThreadName)
		{
			// Application.DoEvents lets the emptied grid repaint and pending messages run before
			// the UI thread may block in AbortGetList.
			dsPlayList1.Tables[0].Rows.Clear();
			//
			// Neccessary instruction to go back to the caller and chat with him
			//
			Application.DoEvents();
			// A previous worker is stopped before a new one starts, so only one thread writes
			// dsPlayList1 at a time.
			AbortGetList();
			tdPlayList = new Thread( new ThreadStart(GetListThreadWorker) );
			// Background threads do not keep the process alive, so closing the program never waits
			// for a pending fetch.
			tdPlayList.IsBackground = true;
			tdPlayList.Name = strThreadName;
			tdPlayList.Start();
		}


		/// <summary>
		/// Thread.Interrupt only takes effect while the thread waits, sleeps or joins. The loop
		/// therefore blocks the caller in one-second joins until the worker really exits.
		/// </summary>
		private void AbortGetList()
		{
			if ( tdPlayList != null )
			{
				while (tdPlayList.IsAlive)
				{
					tdPlayList.Interrupt();
					tdPlayList.Join(1000);
				}
			}
		}


		private void GetListThreadWorker()
		{
			// Names are compared exactly, so "" and "Load" fall through to a plain fetch. Paging
			// needs m_dw to be a DvrWork3024, or the cast throws.
			if (tdPlayList.Name == "PageUp")
			{
				((DvrWork3024)m_dw).PlayListPageup();
			}
			else if (tdPlayList.Name == "PageDown")
			{
				((DvrWork3024)m_dw).PlayListPagedown();
			}

			if (m_dw.GetPlayList(0, 0, 0, m_DisplayNPterm))
			{
				dsPlayList1 = m_dw.PlayList;
			}
			else
			{
				dsPlayList1 = null;
			}

			// Only the disk numbers "01" and "02" are accepted. Any other value discards the list,
			// even after a successful fetch. Both updates are posted with BeginInvoke because
			// controls belong to the UI thread. They are queued in this order so the label is set
			// before mfAfterDownloadUI checks it.
			if (m_dw.HardNumber == "01" || m_dw.HardNumber == "02")
			{
				MethodInvoker updateHddNum = new MethodInvoker(UpdateHddNum);
				this.BeginInvoke(updateHddNum);
			}
			else
			{
				dsPlayList1 = null;
			}

			MethodInvoker updateUI = new MethodInvoker(UpdatePlayList);
			this.BeginInvoke(updateUI);
		}

		private void UpdateHddNum()
		{
			// Substring(1,1) takes the second character, so "02" shows as Ui21 followed by "2".
			lblHddNum.Text = Ui21 + m_dw.HardNumber.Substring(1,1);
		}

		private void mfBeginDownloadUI()
		{
			picDownload.Visible = true;
			butConfirm.Enabled = false;
			butSearch.Enabled = false;
			butPrePage.Enabled = false;
			butNextPage.Enabled = false;
			butRefresh.Enabled = false;
		}
		
		private void mfAfterDownloadUI()
		{
			picDownload.Visible = false;
			// The check compares the label with the literal "No H.D.D". It passes only after
			// UpdateHddNum has changed the text and a list exists.
			if (lblHddNum.Text != "No H.D.D" && dsPlayList1 != null)
			{
				butConfirm.Enabled = true;
				butSearch.Enabled = true;
				butPrePage.Enabled = true;
				butNextPage.Enabled = true;
				butRefresh.Enabled = true;
			}
		}


		/// <summary>
		/// Copies the grid's colours onto its table style so bound rows keep them. Columns 1 and 2
		/// are formatted with the invariant "g" pattern, a short date and time.
		/// </summary>
		private void UpdatePlayList()
		{
			//
			// Configure data grid table style
			//
			DataGridTableStyle ts = dataGrid1.TableStyles[0];

			ts.AlternatingBackColor = dataGrid1.AlternatingBackColor;
			ts.BackColor = dataGrid1.BackColor;
			ts.ForeColor = dataGrid1.ForeColor;
			ts.GridLineColor = dataGrid1.GridLineColor;
			ts.HeaderBackColor = dataGrid1.HeaderBackColor;
			ts.HeaderForeColor = dataGrid1.HeaderForeColor;
			ts.LinkColor = dataGrid1.LinkColor;
			ts.SelectionBackColor = dataGrid1.SelectionBackColor;
			ts.SelectionForeColor = dataGrid1.SelectionForeColor;

			//
			// Format DateTime columns
			//
			((DataGridTextBoxColumn)ts.GridColumnStyles[1]).FormatInfo = DateTimeFormatInfo.InvariantInfo;
			((DataGridTextBoxColumn)ts.GridColumnStyles[1]).Format = "g";
			((DataGridTextBoxColumn)ts.GridColumnStyles[2]).FormatInfo = DateTimeFormatInfo.InvariantInfo;
			((DataGridTextBoxColumn)ts.GridColumnStyles[2]).Format = "g";

			if (dsPlayList1 != null)
			{
				DataView dsPlayView = dsPlayList1.Tables[0].DefaultView;
				dsPlayView.AllowDelete = false;
				dsPlayView.AllowEdit = false;
				dsPlayView.AllowNew = false;
				// Sorting by RecordNumber descending puts the highest serial number first.
				// Selecting row 0 makes it the current row that Play uses.
				dsPlayView.Sort = "RecordNumber Desc";
				dataGrid1.DataSource = dsPlayView;
				if (dsPlayView.Count != 0)
				{
					dataGrid1.Select(0);
				}
			}

			mfAfterDownloadUI();
		}
	
		private void butPrePage_Click(object sender, System.EventArgs e)
		{
			mfBeginDownloadUI();
			StartGetList("PageUp");
		}
	
		private void butNextPage_Click(object sender, System.EventArgs e)
		{
			mfBeginDownloadUI();
			StartGetList("PageDown");
		}

		private void butRefresh_Click(object sender, System.EventArgs e)
		{
			mfBeginDownloadUI();
			StartGetList("");
		}
	
	
		/// <summary>
		/// Left empty: butCancel and butCancel1 close the dialog through the Cancel DialogResult
		/// set on them in InitializeComponent.
		/// </summary>
		private void butCancel_Click(object sender, System.EventArgs e)
		{
		}
	

		/// <summary>
		/// butConfirm's DialogResult is OK, so a click closes the dialog with OK. Only a failure
		/// below switches the result to Cancel.
		/// </summary>
		private void butConfirm_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DataView dv = (DataView)dataGrid1.DataSource;
			// Column 3 is a fourth table column that the three grid column styles don't display.
			// An empty list has no current row, and fails like a refused play.
			string soNum = (dataGrid1.CurrentRowIndex < 0) ? "" : dv[dataGrid1.CurrentRowIndex][3].ToString().Trim();
			
			// The serial number is sent with the argument "0". An empty number or a refused play
			// both show the same warning.
			if (soNum == "" || !m_dw.DoPlay("0",soNum))
			{
				MessageBox.Show(MsgbutConfirm,
					"Play Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				
				this.DialogResult = DialogResult.Cancel;
			}

			this.Cursor = Cursors.Default;
		}


		private void butSearch_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Builds month, day, year, hour, minute and second, separated by colons, whatever the
			// displayed date order. Each field is zero-padded, so month 3 becomes "03".
			string soSearchTime = dateTimePicker1.Value.Month.ToString("00") + ":" +  
				dateTimePicker1.Value.Day.ToString("00") + ":" +
				dateTimePicker1.Value.Year.ToString("0000") + ":" +
				dateTimePicker2.Value.Hour.ToString("00")+ ":" +
				dateTimePicker2.Value.Minute.ToString("00")+ ":" +
				dateTimePicker2.Value.Second.ToString("00") ;

			if (!m_dw.DoSearch(soSearchTime))
			{
				MessageBox.Show(MsgbutSearch,
					"Time search Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.None);
			}
			else
			{
				// The search button has no preset DialogResult. After a failure the dialog stays
				// open; after success it closes with OK and the device is marked as playing.
				m_dw.WorkState = DvrWorkStatus.Play;

				this.DialogResult = DialogResult.OK;
			}

			this.Cursor = Cursors.Default;
		}

		private void butCancel1_Click(object sender, EventArgs e)
		{
		}

		private void InitializeString()
		{
			// Texts come from the "VALDATO.Viewer" resources in this assembly, looked up for the
			// current thread's culture.
			rm = new ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
			ci = Thread.CurrentThread.CurrentCulture;
			MsgbutConfirm = rm.GetString("frmPlay3024Msg1",ci);
			MsgbutSearch = rm.GetString("frmPlay3024Msg2",ci);
			Ui1 = rm.GetString("frmPlay3024Ui1",ci);
			this.butConfirm.Text = Ui1;
			Ui2 = rm.GetString("frmPlay3024Ui2",ci);
			this.txtCaption.Text = Ui2;
			Ui3 = rm.GetString("frmPlay3024Ui3",ci);
			this.lblHddNum.Text = Ui3;
			Ui4 = rm.GetString("frmPlay3024Ui4", ci);
			this.butRefresh.Text = Ui4;
			Ui5 = rm.GetString("frmPlay3024Ui5", ci);
			this.butNextPage.Text = Ui5;
			Ui6 = rm.GetString("frmPlay3024Ui6", ci);
			this.butPrePage.Text = Ui6;
			Ui7 = rm.GetString("frmPlay3024Ui7", ci);
			this.butSearch.Text = Ui7;
			Ui8 = rm.GetString("frmPlay3024Ui8", ci);
            this.butCancel.Text = Ui8;
			Ui9 = rm.GetString("frmPlay3024Ui9", ci);
			this.tbPlayRecord.Text = Ui9;
			Ui10 = rm.GetString("frmPlay3024Ui10", ci);
			this.tbTimeSearch.Text = Ui10;
			Ui11 = rm.GetString("frmPlay3024Ui11", ci);
			this.butCancel1.Text = Ui11;
			Ui12 = rm.GetString("frmPlay3024Ui12", ci);
			this.Text = Ui12;
			Ui13 = rm.GetString("frmPlay3024Ui13", ci);

            Ui14 = rm.GetString("frmPlay3024Ui14", ci);
            Ui15 = rm.GetString("frmPlay3024Ui15", ci);

			Ui16 = rm.GetString("frmPlay3024Ui16", ci);
			this.label4.Text = Ui16;
			Ui17 = rm.GetString("frmPlay3024Ui17", ci);
			this.dataGrid1.CaptionText = Ui17;
			Ui18 = rm.GetString("frmPlay3024Ui18", ci);
			this.dataGridTextBoxColumn1.HeaderText = Ui18;
			Ui19 = rm.GetString("frmPlay3024Ui19", ci);
			this.dataGridTextBoxColumn2.HeaderText = Ui19;
			Ui20 = rm.GetString("frmPlay3024Ui20", ci);
			this.dataGridTextBoxColumn3.HeaderText = Ui20;
			Ui21 = rm.GetString("frmPlay3024Ui21", ci);
		}
	}
}
