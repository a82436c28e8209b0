/*
 * A modal dialog that loads a DVR's recorded entries page by page on a background thread, and lets
 * the user play one entry or search by date and time. Every load goes through StartGetList, which
 * waits out any running worker in AbortGetList before starting GetListThreadWorker. The worker
 * reads disk information, the record total and one page of at most MAX_COUNT entries from m_dw,
 * then posts UpdatePlayList, or an error through ErrorHandler, back to the UI thread with
 * BeginInvoke. miNowHDDIndex, miNowStartIndex, miTotalRecords and dsPlayList1 are shared between
 * the worker and the UI thread. The disk combo, page combo and page buttons change the two indexes
 * and then restart the load.
 */
namespace VALDATO
{
	// Form for DVR play back.
	// Show the play list, and cotrol the play.

	using System;
	using System.Threading;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using System.Resources;
	using System.Reflection;
	using System.Globalization;
	using VALDATO.Class;

	public class frmPlay : System.Windows.Forms.Form
	{
		/// <summary>
		/// Page size: the number of entries fetched per load, the step between page offsets in
		/// miNowStartIndex, and the number shown in the Previous and Next button texts.
		/// </summary>
		private const int MAX_COUNT = 50;

		/// <summary>
		/// The current list worker. Only StartGetList creates one, and only after the previous
		/// worker has ended.
		/// </summary>
		private Thread tdPlayList;
		private DvrWork3016 m_dw;
		/// <summary>
		/// Record total for the selected disk. The worker writes it, and UpdatePlayList and
		/// mfEndDownloadUI read it on the UI thread to build the page list and choose which
		/// controls to enable.
		/// </summary>
		private int miTotalRecords;

		/// <summary>
		/// Date order flag given to the constructor. It picks the picker format there and is passed
		/// unchanged to GetPlayList.
		/// </summary>
		private short m_DisplayNPterm = 0;
		private System.Windows.Forms.ComboBox cboHDD;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butConfirm;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.GroupBox gbPlay;
		private System.Windows.Forms.TextBox txtCaption;
		private System.Windows.Forms.DataGrid dataGrid1;
		/// <summary>
		/// The worker may replace this with m_dw.PlayList; UpdatePlayList then binds the first
		/// table of whatever instance is current.
		/// </summary>
		private dsPlayList dsPlayList1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button butPrePage;
		private System.Windows.Forms.Button butNextPage;
		private System.Windows.Forms.ComboBox cboPages;
		private System.Windows.Forms.Button butRefresh;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox picDownload;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Button butSearch;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.GroupBox gbSearch;
		private System.Windows.Forms.TabPage tbPlayRecord;
		private System.Windows.Forms.TabPage tbTimeSearch;
		private System.Windows.Forms.Button butCancel1;
		private System.Windows.Forms.DateTimePicker dateTimePicker2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		/// <summary>
		/// Zero-based disk index, -1 until the worker reads LastHDDNo.
		/// </summary>
		private int miNowHDDIndex = -1;
		/// <summary>
		/// Offset from the newest record, always a multiple of MAX_COUNT.
		/// </summary>
		private int miNowStartIndex = 0;

		/// <summary>
		/// Used only by InitializeString, to look up localized texts for the current thread's
		/// culture.
		/// </summary>
		private System.Resources.ResourceManager rm;
		private System.Globalization.CultureInfo ci;

		private string MsgPlayListException;
		private string MsgbutConfirm;
		private string MsgbutSearch;
		/// <summary>
		/// Ui14 to Ui17 are kept to rebuild the page button texts on every load, and Ui18 and Ui19
		/// feed the date label chosen in the constructor; the rest are applied to controls once.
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
		private string Ui22;
		private string Ui23;
		private string Ui24;
		private string Ui25;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPlay(
			DvrWork3016 dw,
			short DisplayNPterm)
		{
			InitializeComponent();

			// This must follow InitializeComponent, because it writes texts into the controls
			// created there. It must also come before the date label choice below, which reads
			// Ui18 or Ui19.
			InitializeString();

			m_DisplayNPterm = DisplayNPterm;

			// 0 selects month-first date entry, and any other value day-first. The same value is
			// passed to GetPlayList.
			if ( DisplayNPterm == 0 )
			{
				this.label3.Text = Ui18;
				this.dateTimePicker1.CustomFormat = "MM/dd/yyyy";
			}
			else
			{
				this.label3.Text = Ui19;
				this.dateTimePicker1.CustomFormat = "dd/MM/yyyy";
			}

			// Nothing here talks to the device; the first request is made from the Load handler.
			m_dw = dw;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPlay));
			this.cboHDD = new System.Windows.Forms.ComboBox();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.butConfirm = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.gbPlay = new System.Windows.Forms.GroupBox();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.butRefresh = new System.Windows.Forms.Button();
			this.cboPages = new System.Windows.Forms.ComboBox();
			this.butNextPage = new System.Windows.Forms.Button();
			this.butPrePage = new System.Windows.Forms.Button();
			this.picDownload = new System.Windows.Forms.PictureBox();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.butSearch = new System.Windows.Forms.Button();
			this.dsPlayList1 = new dsPlayList();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tbPlayRecord = new System.Windows.Forms.TabPage();
			this.tbTimeSearch = new System.Windows.Forms.TabPage();
			this.butCancel1 = new System.Windows.Forms.Button();
			this.gbSearch = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
			this.gbPlay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dsPlayList1)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tbPlayRecord.SuspendLayout();
			this.tbTimeSearch.SuspendLayout();
			this.gbSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboHDD
			// 
			this.cboHDD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHDD.Location = new System.Drawing.Point(152, 18);
			this.cboHDD.Name = "cboHDD";
			this.cboHDD.Size = new System.Drawing.Size(88, 23);
			this.cboHDD.TabIndex = 0;
			this.cboHDD.SelectedIndexChanged += new System.EventHandler(this.cboHDD_SelectedIndexChanged);
			// 
			// txtCaption
			// 
			this.txtCaption.BackColor = System.Drawing.Color.PowderBlue;
			this.txtCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtCaption.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
			this.txtCaption.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.txtCaption.Location = new System.Drawing.Point(0, 0);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.ReadOnly = true;
			this.txtCaption.Size = new System.Drawing.Size(658, 22);
			this.txtCaption.TabIndex = 6;
			this.txtCaption.TabStop = false;
			this.txtCaption.Text = "Please choose a play entry to play the DVR and channels to show the images on the" +
				" monitor.";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(136)));
			this.label1.ForeColor = System.Drawing.Color.Brown;
			this.label1.Location = new System.Drawing.Point(9, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(135, 23);
			this.label1.TabIndex = 7;
			this.label1.Text = "Hard disk device :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// butConfirm
			// 
			this.butConfirm.BackColor = System.Drawing.Color.PowderBlue;
			this.butConfirm.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butConfirm.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(136)));
			this.butConfirm.ForeColor = System.Drawing.Color.DarkGreen;
			this.butConfirm.Image = ((System.Drawing.Image)(resources.GetObject("butConfirm.Image")));
			this.butConfirm.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.butConfirm.Location = new System.Drawing.Point(192, 320);
			this.butConfirm.Name = "butConfirm";
			this.butConfirm.Size = new System.Drawing.Size(120, 23);
			this.butConfirm.TabIndex = 10;
			this.butConfirm.Text = "Play";
			this.butConfirm.Click += new System.EventHandler(this.butConfirm_Click);
			// 
			// butCancel
			// 
			this.butCancel.BackColor = System.Drawing.Color.PowderBlue;
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butCancel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(136)));
			this.butCancel.ForeColor = System.Drawing.Color.DarkGreen;
			this.butCancel.Image = ((System.Drawing.Image)(resources.GetObject("butCancel.Image")));
			this.butCancel.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.butCancel.Location = new System.Drawing.Point(320, 320);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(120, 23);
			this.butCancel.TabIndex = 11;
			this.butCancel.Text = "Cancel";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// gbPlay
			// 
			this.gbPlay.Controls.Add(this.dataGrid1);
			this.gbPlay.Controls.Add(this.panel1);
			this.gbPlay.Controls.Add(this.label1);
			this.gbPlay.Controls.Add(this.cboHDD);
			this.gbPlay.Controls.Add(this.picDownload);
			this.gbPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbPlay.ForeColor = System.Drawing.Color.Olive;
			this.gbPlay.Location = new System.Drawing.Point(8, 8);
			this.gbPlay.Name = "gbPlay";
			this.gbPlay.Size = new System.Drawing.Size(632, 304);
			this.gbPlay.TabIndex = 13;
			this.gbPlay.TabStop = false;
			this.gbPlay.Text = "?.?.?.?";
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
			this.dataGrid1.Size = new System.Drawing.Size(626, 224);
			this.dataGrid1.TabIndex = 14;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});
			this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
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
			this.dataGridTextBoxColumn1.HeaderText = "Record Number";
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
			this.dataGridTextBoxColumn3.HeaderText = "End Time";
			this.dataGridTextBoxColumn3.MappingName = "EndTime";
			this.dataGridTextBoxColumn3.NullText = "REC ...";
			this.dataGridTextBoxColumn3.ReadOnly = true;
			this.dataGridTextBoxColumn3.Width = 175;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightGray;
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.butRefresh);
			this.panel1.Controls.Add(this.cboPages);
			this.panel1.Controls.Add(this.butNextPage);
			this.panel1.Controls.Add(this.butPrePage);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(3, 269);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(626, 32);
			this.panel1.TabIndex = 15;
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(296, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "Last entries";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// butRefresh
			// 
			this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRefresh.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
			this.butRefresh.ForeColor = System.Drawing.Color.Black;
			this.butRefresh.Location = new System.Drawing.Point(512, 5);
			this.butRefresh.Name = "butRefresh";
			this.butRefresh.Size = new System.Drawing.Size(112, 23);
			this.butRefresh.TabIndex = 4;
			this.butRefresh.Text = "Refresh";
			this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
			// 
			// cboPages
			// 
			this.cboPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPages.Location = new System.Drawing.Point(424, 5);
			this.cboPages.Name = "cboPages";
			this.cboPages.Size = new System.Drawing.Size(88, 23);
			this.cboPages.TabIndex = 2;
			this.cboPages.SelectedIndexChanged += new System.EventHandler(this.cboPages_SelectedIndexChanged);
			// 
			// butNextPage
			// 
			this.butNextPage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butNextPage.ForeColor = System.Drawing.Color.Black;
			this.butNextPage.Location = new System.Drawing.Point(148, 5);
			this.butNextPage.Name = "butNextPage";
			this.butNextPage.Size = new System.Drawing.Size(142, 24);
			this.butNextPage.TabIndex = 1;
			this.butNextPage.Text = "Next ? entries";
			this.butNextPage.Click += new System.EventHandler(this.butNextPage_Click);
			// 
			// butPrePage
			// 
			this.butPrePage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butPrePage.ForeColor = System.Drawing.Color.Black;
			this.butPrePage.Location = new System.Drawing.Point(4, 5);
			this.butPrePage.Name = "butPrePage";
			this.butPrePage.Size = new System.Drawing.Size(140, 24);
			this.butPrePage.TabIndex = 0;
			this.butPrePage.Text = "Previous ? entries";
			this.butPrePage.Click += new System.EventHandler(this.butPrePage_Click);
			// 
			// picDownload
			// 
			this.picDownload.Image = ((System.Drawing.Image)(resources.GetObject("picDownload.Image")));
			this.picDownload.Location = new System.Drawing.Point(367, 19);
			this.picDownload.Name = "picDownload";
			this.picDownload.Size = new System.Drawing.Size(176, 24);
			this.picDownload.TabIndex = 16;
			this.picDownload.TabStop = false;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.CustomFormat = "MM/dd/yyyy";
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new System.Drawing.Point(123, 24);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(128, 21);
			this.dateTimePicker1.TabIndex = 0;
			// 
			// butSearch
			// 
			this.butSearch.BackColor = System.Drawing.Color.PowderBlue;
			this.butSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butSearch.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(136)));
			this.butSearch.ForeColor = System.Drawing.Color.DarkGreen;
			this.butSearch.Image = ((System.Drawing.Image)(resources.GetObject("butSearch.Image")));
			this.butSearch.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.butSearch.Location = new System.Drawing.Point(192, 84);
			this.butSearch.Name = "butSearch";
			this.butSearch.Size = new System.Drawing.Size(120, 23);
			this.butSearch.TabIndex = 0;
			this.butSearch.Text = "Search";
			this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
			// 
			// dsPlayList1
			// 
			this.dsPlayList1.DataSetName = "dsPlayList";
			this.dsPlayList1.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tbPlayRecord);
			this.tabControl1.Controls.Add(this.tbTimeSearch);
			this.tabControl1.Location = new System.Drawing.Point(8, 32);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(648, 380);
			this.tabControl1.TabIndex = 14;
			// 
			// tbPlayRecord
			// 
			this.tbPlayRecord.Controls.Add(this.gbPlay);
			this.tbPlayRecord.Controls.Add(this.butConfirm);
			this.tbPlayRecord.Controls.Add(this.butCancel);
			this.tbPlayRecord.Location = new System.Drawing.Point(4, 24);
			this.tbPlayRecord.Name = "tbPlayRecord";
			this.tbPlayRecord.Size = new System.Drawing.Size(640, 352);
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
			this.tbTimeSearch.Size = new System.Drawing.Size(640, 352);
			this.tbTimeSearch.TabIndex = 1;
			this.tbTimeSearch.Text = "Time search";
			// 
			// butCancel1
			// 
			this.butCancel1.BackColor = System.Drawing.Color.PowderBlue;
			this.butCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butCancel1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(136)));
			this.butCancel1.ForeColor = System.Drawing.Color.DarkGreen;
			this.butCancel1.Image = ((System.Drawing.Image)(resources.GetObject("butCancel1.Image")));
			this.butCancel1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.butCancel1.Location = new System.Drawing.Point(320, 84);
			this.butCancel1.Name = "butCancel1";
			this.butCancel1.Size = new System.Drawing.Size(120, 23);
			this.butCancel1.TabIndex = 1;
			this.butCancel1.Text = "Cancel";
			this.butCancel1.Click += new System.EventHandler(this.butCancel1_Click);
			// 
			// gbSearch
			// 
			this.gbSearch.Controls.Add(this.label4);
			this.gbSearch.Controls.Add(this.label3);
			this.gbSearch.Controls.Add(this.dateTimePicker2);
			this.gbSearch.Controls.Add(this.dateTimePicker1);
			this.gbSearch.ForeColor = System.Drawing.Color.Olive;
			this.gbSearch.Location = new System.Drawing.Point(8, 10);
			this.gbSearch.Name = "gbSearch";
			this.gbSearch.Size = new System.Drawing.Size(616, 56);
			this.gbSearch.TabIndex = 0;
			this.gbSearch.TabStop = false;
			this.gbSearch.Text = "????";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(307, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 24);
			this.label4.TabIndex = 21;
			this.label4.Text = "HH/MM/SS";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(30, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 24);
			this.label3.TabIndex = 20;
			this.label3.Text = "MM/DD/YYYY";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// dateTimePicker2
			// 
			this.dateTimePicker2.CustomFormat = "HH:mm:ss";
			this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker2.Location = new System.Drawing.Point(384, 24);
			this.dateTimePicker2.Name = "dateTimePicker2";
			this.dateTimePicker2.ShowUpDown = true;
			this.dateTimePicker2.Size = new System.Drawing.Size(128, 21);
			this.dateTimePicker2.TabIndex = 1;
			// 
			// frmPlay
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(658, 416);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.txtCaption);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPlay";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DVR play";
			this.Load += new System.EventHandler(this.frmPlay_Load);
			this.gbPlay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dsPlayList1)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tbPlayRecord.ResumeLayout(false);
			this.tbTimeSearch.ResumeLayout(false);
			this.gbSearch.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the DVR address as the caption of both tab groups, then starts the first load,
		/// with the disk index still -1 and the offset still 0.
		/// </summary>
		private void frmPlay_Load(object sender, System.EventArgs e)
		{
			this.gbPlay.Text = m_dw.IPAddress;
			this.gbSearch.Text = m_dw.IPAddress;

			StartGetList();
		}

		/// <summary>
		/// Runs on the UI thread and is the single entry point for every reload: first load,
		/// refresh, disk change and page change.
		/// </summary>
		private void StartGetList()
		{
			mfBeginDownloadUI();

			// The old page is cleared at once, so no stale rows or page entries stay visible while
			// the new page downloads.
			dsPlayList1.Tables[0].Rows.Clear();
			cboPages.Items.Clear();
			// Lets the cleared list and disabled controls paint before this thread may block in
			// AbortGetList.
			Application.DoEvents();

			// The old worker must end before a new one starts, because both write miTotalRecords
			// and dsPlayList1.
			AbortGetList();

			// A background thread, so a worker still running does not keep the process alive after
			// the dialog closes.
			tdPlayList = new Thread(new ThreadStart(GetListThreadWorker));
			tdPlayList.IsBackground = true;
			tdPlayList.Name = "PlayList Thread ";
			tdPlayList.Start();
		}

		/// <summary>
		/// Returns only once no worker is alive. Until then the UI thread blocks, in steps of up to
		/// one second.
		/// </summary>
		private void AbortGetList()
		{
			if ( tdPlayList != null )
			{
				// Interrupt only takes effect when the worker blocks in a wait, sleep or join. So
				// this can loop until the worker finishes on its own. The worker only posts to the
				// UI thread with BeginInvoke and never waits on it, so blocking here cannot
				// deadlock with it.
				while ( tdPlayList.IsAlive )
				{
					tdPlayList.Interrupt();
					tdPlayList.Join(1000);
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread. It touches the controls only through BeginInvoke, via
		/// UpdatePlayList or ErrorHandler.
		/// </summary>
		private void GetListThreadWorker()
		{
			// Up to three attempts. A failed step skips to the next attempt, and only the third
			// failure is reported. A successful pass reaches the break at the end and leaves the
			// loop.
			for ( int i = 1; i <= 3; i++ )
			{
				try
				{
					// Hard disk information is fetched only while cboHDD is still empty.
					// UpdatePlayList fills it once after the first successful load.
					if ( cboHDD.Items.Count == 0 )
					{
						if ( !m_dw.GetHDDInfo() )
						{
							if ( i < 3 ) continue;
							this.ErrorHandler(new Exception("Can't get hard disk information from EDVR!"));
							break;
						}
						// The first list shown is for the disk m_dw reports as LastHDDNo.
						miNowHDDIndex = m_dw.LastHDDNo;
					}

					// The total is requested only when at least one of the first three disks is
					// marked present. Otherwise miTotalRecords takes whatever TotalEntriesInOneHDD
					// already holds.
					if ( m_dw.HDDsState[0] || m_dw.HDDsState[1]  || m_dw.HDDsState[2] )
					{
						if ( !m_dw.GetPlayTotal(miNowHDDIndex) )
						{
							if ( i < 3 ) continue;
							this.ErrorHandler(new Exception("Can't get Play List from EDVR!"));
							break;
						}
					}

					// Read after the optional GetPlayTotal call, so it holds the total for
					// miNowHDDIndex whenever that call was made.
					miTotalRecords = m_dw.TotalEntriesInOneHDD;
					if ( miTotalRecords > 0 )
					{
						// This is miTotalRecords minus the current offset. After the clamp below it
						// holds how many entries this page has, at most MAX_COUNT. For example, 120
						// records at offset 0 give 50 and 70, and at offset 100 they give 20 and 0.
						int iStartIndex = miTotalRecords - miNowStartIndex;
						int iEndIndex = miTotalRecords - (miNowStartIndex + MAX_COUNT);
						// On the last, partial page this bound goes below zero, so it is clamped.
						if ( iEndIndex < 0 ) iEndIndex = 0;

						iStartIndex = (iStartIndex > MAX_COUNT) ? MAX_COUNT : iStartIndex;

						// At offset 50 with 120 records, this call receives an end bound of 20 and
						// a start bound of 50.
						if ( !m_dw.GetPlayList(miNowHDDIndex, iEndIndex, iStartIndex, m_DisplayNPterm )  )
						{
							if ( i < 3 ) continue;
							this.ErrorHandler(new Exception("Can't get Play List from EDVR!"));
							break;
						}

						// With no disk present the list is left empty; UpdatePlayList and the next
						// load both read dsPlayList1.
						if ( !m_dw.HDDsState[0] && !m_dw.HDDsState[1]  && !m_dw.HDDsState[2] )
							dsPlayList1.Tables[0].Rows.Clear();
						else
							dsPlayList1 = m_dw.PlayList;
					}

					// The UI update is posted even when there are no records, so the controls
					// leave the downloading state.
					MethodInvoker method = new MethodInvoker(this.UpdatePlayList);
					// Posts without waiting, so the worker can end while the UI update is still
					// queued.
					this.BeginInvoke(method);
				}
				catch(Exception ex)
				{
					if ( i < 3 ) continue;
					ErrorHandler(ex);
				}
				// Reached after a successful pass, and after the third exception has been
				// reported.
				break;
			}

		}

		/// <summary>
		/// Posts the message to PlayListException on the UI thread, through the ExceptionInvoker
		/// delegate.
		/// </summary>
		private void ErrorHandler(Exception e)
		{
			try
			{
				// BeginInvoke throws if the form's handle no longer exists. Such exceptions are
				// swallowed so the worker thread never dies on them.
				object[] args = {e.Message};
				ExceptionInvoker invoker = new ExceptionInvoker(this.PlayListException);
				this.BeginInvoke(invoker, args);
			}
			catch(Exception){}
		}

		/// <summary>
		/// Runs on the UI thread after a successful load. It fills the disk list once, styles and
		/// binds the grid, rebuilds the page list and restores the controls.
		/// </summary>
		private void UpdatePlayList()
		{
			if ( cboHDD.Items.Count == 0 )
			{
				int index = 0;
				// Every disk slot is checked, and only the present ones are added, so a combo
				// position need not equal a disk index.
				for ( int i = 0; i < m_dw.HDDsState.Length; i++ )
				{
					if ( m_dw.HDDsState[i] )
					{
						// Items are one-based disk numbers, so disk index 0 shows as 1. Setting
						// SelectedIndex raises cboHDD_SelectedIndexChanged. No reload follows,
						// because the value matches miNowHDDIndex.
						cboHDD.Items.Add( i + 1 );
						if ( m_dw.LastHDDNo == i ) cboHDD.SelectedIndex = index;
						index++;
					}
				}
			}


			// The grid draws the PlayList table with this table style's colors, so the grid's own
			// colors are copied onto it.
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

			// Set the FormatInfo property to the InvariantInfo
			// of the current culture.
			((DataGridTextBoxColumn)ts.GridColumnStyles[1]).FormatInfo =
				System.Globalization.DateTimeFormatInfo.InvariantInfo;
			// Set the Format property to general date and time format.
			((DataGridTextBoxColumn)ts.GridColumnStyles[1]).Format = "g";

			// Set the FormatInfo property to the InvariantInfo
			// of the current culture.
			((DataGridTextBoxColumn)ts.GridColumnStyles[2]).FormatInfo =
				System.Globalization.DateTimeFormatInfo.InvariantInfo;
			// Set the Format property to general date and time format.
			((DataGridTextBoxColumn)ts.GridColumnStyles[2]).Format = "g";

			// A read-only view of the first table; butConfirm_Click later reads the selected row
			// back through it.
			DataView dv = dsPlayList1.Tables[0].DefaultView;
			dv.AllowDelete = false;
			dv.AllowEdit = false;
			dv.AllowNew = false;
			// Newest record first, which matches the offset counting down from the total.
			dv.Sort = "RecordNumber Desc";
			dataGrid1.DataSource = dv;
			// Selects the first row so that Play has a current row without the user clicking.
			if ( dv.Count != 0 ) dataGrid1.Select(0);

			if ( miTotalRecords != 0 )
			{
				int start = 0;
				int end = 0;
				// more then 50 entries
				for ( int i = miTotalRecords; i > 0; i = i - MAX_COUNT)
				{
					// For 120 records the loop adds "1 - 50", "51 - 100" and "101 - 120", one
					// entry per page.
					start = end + 1;
					end += ( i > MAX_COUNT ) ? MAX_COUNT : i;
					cboPages.Items.Add( start.ToString() + " - " + end.ToString() );
				}

				// This raises cboPages_SelectedIndexChanged, but the index equals the current
				// page, so nothing reloads.
				cboPages.SelectedIndex = miNowStartIndex / MAX_COUNT;
			}

			mfEndDownloadUI();
		}

		/// <summary>
		/// Matches PlayListException, so BeginInvoke can pass the message as its single argument.
		/// </summary>
		public delegate void ExceptionInvoker(string strExceptionMessage);

		/// <summary>
		/// Runs on the UI thread. It shows the localized error text and then closes the dialog, so
		/// one failed load ends the dialog.
		/// </summary>
		private void PlayListException(string strExceptionMessage)
		{
			// The Cancel buttons set DialogResult before their Click handlers run. So an error
			// arriving after cancel is not shown.
			if ( this.DialogResult == DialogResult.Cancel ) return;
			MessageBox.Show(MsgPlayListException + "\n",
				"Download Error",
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
			mfEndDownloadUI();
			this.DialogResult = DialogResult.None;
			this.Close();
		}

		/// <summary>
		/// Disables every control that could start another load or act on a half-loaded list, and
		/// shows the download picture.
		/// </summary>
		private void mfBeginDownloadUI()
		{
			// Bar and button
			picDownload.Visible = true;
			butConfirm.Enabled = false;
			butSearch.Enabled = false;
			cboHDD.Enabled = false;
			butPrePage.Enabled = false;
			butNextPage.Enabled = false;
			cboPages.Enabled = false;
			butRefresh.Enabled = false;
			// The button texts are rebuilt from the localized parts and MAX_COUNT, for example
			// Ui14, a space, 50, then Ui15.
			butPrePage.Text = Ui14 + " " + MAX_COUNT.ToString() + Ui15;
			butNextPage.Text = Ui16 + " " + MAX_COUNT.ToString() + Ui17;
		}

		/// <summary>
		/// Called after a load or an error. It picks the control state from miTotalRecords and the
		/// current offset.
		/// </summary>
		private void mfEndDownloadUI()
		{
			if ( miTotalRecords > 0 )
			{
				// Bar and button
				butConfirm.Enabled = true;
				butSearch.Enabled = true;
				picDownload.Visible = false;
				cboHDD.Enabled = true;
				butPrePage.Enabled = true;
				butNextPage.Enabled = true;

				if ( miNowStartIndex == 0 ) butPrePage.Enabled = false;
				// (pages - 1) * MAX_COUNT is the offset of the last page. With three pages that is
				// 100, and Next is disabled there.
				if ( miNowStartIndex == ( cboPages.Items.Count - 1 ) * MAX_COUNT) butNextPage.Enabled = false;

				cboPages.Enabled = true;
				butRefresh.Enabled = true;
				butConfirm.Focus();
			}
			else
			{
				// Bar and button
				butConfirm.Enabled = false;
				butSearch.Enabled = false;
				picDownload.Visible = false;
				cboHDD.Enabled = true;
				butPrePage.Enabled = false;
				butNextPage.Enabled = false;
				cboPages.Enabled = false;
				butRefresh.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps a whole row highlighted as the current cell moves, so the highlighted row is the
		/// one butConfirm_Click reads through CurrentRowIndex.
		/// </summary>
		private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			dataGrid1.Select(dataGrid1.CurrentCell.RowNumber);
		}

		private void cboHDD_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Item minus one gives the zero-based disk index. Choosing another disk returns to the
			// first page.
			if ( miNowHDDIndex != ((int)cboHDD.Items[cboHDD.SelectedIndex]) -1)
			{
				miNowHDDIndex = ((int)cboHDD.Items[cboHDD.SelectedIndex]) -1;
				miNowStartIndex = 0;
				// Restarts the load for the new disk at offset 0.
				StartGetList();
			}
		}

		private void cboPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reloads only when the page really changed, since UpdatePlayList also sets this index
			// from code.
			if ( miNowStartIndex / MAX_COUNT != cboPages.SelectedIndex )
			{
				miNowStartIndex = cboPages.SelectedIndex * MAX_COUNT;
				StartGetList();
			}
		}

		/// <summary>
		/// Reloads the same disk and page. The disk list is not rebuilt, because cboHDD already has
		/// items.
		/// </summary>
		private void butRefresh_Click(object sender, System.EventArgs e)
		{
			StartGetList();
		}

		private void butPrePage_Click(object sender, System.EventArgs e)
		{
			// Goes through cboPages so its handler does the reload. The Previous and Next buttons
			// are disabled at the ends, which keeps the index in range.
			cboPages.SelectedIndex = (miNowStartIndex - MAX_COUNT) / MAX_COUNT;
		}

		private void butNextPage_Click(object sender, System.EventArgs e)
		{
			// For example, offset 50 gives index 2. The cboPages handler then sets the offset to
			// 100 and reloads.
			cboPages.SelectedIndex = (miNowStartIndex + MAX_COUNT) / MAX_COUNT;
		}

		private void butCancel_Click(object sender, System.EventArgs e)
		{
			// The Cancel button's DialogResult closes the form. The worker is stopped first.
			AbortGetList();
		}

		/// <summary>
		/// butConfirm carries DialogResult.OK, so the dialog closes after this handler unless a
		/// failure resets it to None.
		/// </summary>
		private void butConfirm_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			DataView dv = (DataView)dataGrid1.DataSource;

			try
			{
				// The disk index is zero-based and padded to two digits, so disk 1 becomes "00".
				string strHDDNo = ((int)cboHDD.Items[cboHDD.SelectedIndex] - 1).ToString().PadLeft(2, '0');
				// Column 3 of the view row holds the record number sent to the device. The grid
				// itself shows only three columns.
				string strRecordNumber = dv[dataGrid1.CurrentRowIndex][3].ToString().Trim();
 
				// DoPlay receives the two-digit disk index and the trimmed record number, both as
				// strings.
				if ( !m_dw.DoPlay( strHDDNo, strRecordNumber ) )
				{
					MessageBox.Show(MsgbutConfirm,
						"Play Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					// Clears the OK set by the button so the dialog stays open after a failed
					// play.
					this.DialogResult = DialogResult.None;

					this.Cursor = Cursors.Default;
				}
			}
			catch
			{
				MessageBox.Show(MsgbutConfirm,
					"Play Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				this.DialogResult = DialogResult.None;

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Builds a timestamp from the two pickers and asks m_dw to search for it; no list load is
		/// involved.
		/// </summary>
		private void butSearch_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				string strSearchTime;
				// Four-digit year, then two-digit month, day, hour, minute and second, joined by
				// colons. The date comes from dateTimePicker1 and the time from dateTimePicker2.
				strSearchTime = dateTimePicker1.Value.Year.ToString("0000")
					+ ":" + dateTimePicker1.Value.Month.ToString("00")
					+ ":" + dateTimePicker1.Value.Day.ToString("00")
					+ ":" + dateTimePicker2.Value.Hour.ToString("00")
					+ ":" + dateTimePicker2.Value.Minute.ToString("00")
					+ ":" + dateTimePicker2.Value.Second.ToString("00");

				if ( !m_dw.DoSearch(strSearchTime) )
				{
					MessageBox.Show(MsgbutSearch,
						"Time search Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.None);
				}
				else
				{
					// butSearch has no DialogResult of its own, so the dialog closes only on a
					// successful search.
					m_dw.WorkState = DvrWorkStatus.Play;
					this.DialogResult = DialogResult.OK;
				}
				this.Cursor = Cursors.Default;
			}
			catch
			{
				MessageBox.Show(MsgbutSearch,
					"Time search Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.None);
				// Keeps the dialog open after an exception, as on a plain failure.
				this.DialogResult = DialogResult.None;

				this.Cursor = Cursors.Default;
			}
		}

		private void butCancel1_Click(object sender, System.EventArgs e)
		{
			// Same as butCancel_Click: the worker is stopped first, and the button's Cancel result
			// closes the dialog.
			AbortGetList();
		}

		/// <summary>
		/// Loads every localized text for the current thread's culture and replaces the designer
		/// texts with them.
		/// </summary>
		private void InitializeString()
		{
			rm = new System.Resources.ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
			ci = System.Threading.Thread.CurrentThread.CurrentCulture;
			MsgPlayListException = rm.GetString("frmPlayMsg1", ci);
			MsgbutConfirm = rm.GetString("frmPlayMsg2", ci);
			MsgbutSearch = rm.GetString("frmPlayMsg3", ci);
			Ui1 = rm.GetString("frmPlayUi1", ci);
			this.txtCaption.Text = Ui1;
			Ui2 = rm.GetString("frmPlayUi2", ci);
			this.label1.Text = Ui2;
			Ui3 = rm.GetString("frmPlayUi3", ci);
			this.butConfirm.Text = Ui3;
			Ui4 = rm.GetString("frmPlayUi4", ci);
			this.butCancel.Text = Ui4;
			Ui5 = rm.GetString("frmPlayUi5", ci);
			this.label2.Text = Ui5;
			Ui6 = rm.GetString("frmPlayUi6", ci);
			this.butRefresh.Text = Ui6;
			Ui7 = rm.GetString("frmPlayUi7", ci);
			this.butNextPage.Text = Ui7;
			Ui8 = rm.GetString("frmPlayUi8", ci);
			this.butPrePage.Text = Ui8;
			Ui9 = rm.GetString("frmPlayUi9", ci);
			this.butSearch.Text = Ui9;
			Ui10 = rm.GetString("frmPlayUi10", ci);
			this.tbPlayRecord.Text = Ui10;
			Ui11 = rm.GetString("frmPlayUi11", ci);
			this.tbTimeSearch.Text = Ui11;
			Ui12 = rm.GetString("frmPlayUi12", ci);
			this.butCancel1.Text = Ui12;
			Ui13 = rm.GetString("frmPlayUi13", ci);
			this.Text = Ui13;
			Ui14 = rm.GetString("frmPlayUi14", ci);
			Ui15 = rm.GetString("frmPlayUi15", ci);
			Ui16 = rm.GetString("frmPlayUi16", ci);
			Ui17 = rm.GetString("frmPlayUi17", ci);
			Ui18 = rm.GetString("frmPlayUi18", ci);
			Ui19 = rm.GetString("frmPlayUi19", ci);
			Ui20 = rm.GetString("frmPlayUi20", ci);
			this.label4.Text = Ui20;
			Ui21 = rm.GetString("frmPlayUi21", ci);
			this.dataGridTextBoxColumn1.HeaderText = Ui21;
			Ui22 = rm.GetString("frmPlayUi22", ci);
			this.dataGridTextBoxColumn2.HeaderText = Ui22;
			Ui23 = rm.GetString("frmPlayUi23", ci);
			this.dataGridTextBoxColumn3.HeaderText = Ui23;
			Ui24 = rm.GetString("frmPlayUi24", ci);
			this.dataGrid1.CaptionText = Ui24;
			Ui25 = rm.GetString("frmPlayUi25", ci);
			// Shown in the End Time column for rows with no end value, in place of the designer
			// text.
			this.dataGridTextBoxColumn3.NullText = Ui25;
		}
	}
}
