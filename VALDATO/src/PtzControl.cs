/*
 * A panel of label-buttons that sends pan, tilt, zoom, focus, aperture, preset and pattern
 * commands to a recorder over HTTP. Each handler passes a numeric code to DoPTZCommand, which adds
 * the current channel and sends it through doRequest to /api.htm. InitPTZWork stores the address,
 * port and proxy, and SetcboChannel or SetChannel then picks a channel and enables the panel.
 * Until InitPTZWork runs, or after ClearPTZWork, requests are built with a null address and port
 * 0. Movement buttons send a start code on mouse down and a stop code on mouse up, while the
 * preset and pattern buttons send one code per click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;


namespace VALDATO
{
	/// <summary>
	/// Summary description for PtzControl.
	/// </summary>
	public class PtzControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Labels 12 to 43 have no event handlers; their text, images and positions come only from
		/// the resource file.
		/// </summary>
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label43;
		/// <summary>
		/// Every "btn" field is a Label used as a button: it gets a hand cursor and a mouse or
		/// click handler in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Label btnzoomin;
		private System.Windows.Forms.Label btnzoomout;
		private System.Windows.Forms.Label btnaperturein;
		private System.Windows.Forms.Label btnapertureout;
		private System.Windows.Forms.Label btnup;
		private System.Windows.Forms.Label btndown;
		private System.Windows.Forms.Label btnleft;
		private System.Windows.Forms.Label btnright;
		private System.Windows.Forms.Label btnfocusin;
		private System.Windows.Forms.Label btnfocusout;
		private System.Windows.Forms.Label btnset1;
		private System.Windows.Forms.Label btnset2;
		private System.Windows.Forms.Label btnset3;
		private System.Windows.Forms.Label btnset4;
		private System.Windows.Forms.Label btnset5;
		private System.Windows.Forms.Label btnset6;
		private System.Windows.Forms.Label btnset7;
		private System.Windows.Forms.Label btnset8;
		private System.Windows.Forms.Label btnset9;
		private System.Windows.Forms.Label btnset10;
		private System.Windows.Forms.Label btngoto1;
		private System.Windows.Forms.Label btngoto2;
		private System.Windows.Forms.Label btngoto3;
		private System.Windows.Forms.Label btngoto4;
		private System.Windows.Forms.Label btngoto5;
		private System.Windows.Forms.Label btngoto6;
		private System.Windows.Forms.Label btngoto7;
		private System.Windows.Forms.Label btngoto8;
		private System.Windows.Forms.Label btngoto9;
		private System.Windows.Forms.Label btngoto10;
		private System.Windows.Forms.Label btnpattern1;
		private System.Windows.Forms.Label btnpattern2;
		private System.Windows.Forms.Label btnpattern3;

		/// <summary>
		/// Stays 0 until SetChannel or a list selection sets a base-1 channel.
		/// </summary>
		private int		m_iChannel = 0;

		/// <summary>
		/// Read again by doRequest on every command, so changing them redirects the next command
		/// without rebuilding anything.
		/// </summary>
		private string	m_sDvrIP	= null;
		private int		m_iDvrPort	= 0;

		/// <summary>
		/// Passed unchanged to each request; ClearPTZWork does not reset it.
		/// </summary>
		private System.Net.WebProxy m_WebProxy = null;

		/// <summary>
		/// One entry per channel, 16 in all. The property can replace the whole array; nothing
		/// reads it.
		/// </summary>
		private bool[] m_bPTZChannelsState = new bool[16];
		private System.Windows.Forms.Label channeltext;
		/// <summary>
		/// A drop-down list, so the user can only pick the numbers SetcboChannel added.
		/// </summary>
		private System.Windows.Forms.ComboBox cboChannel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls; no address or channel is set yet.
		/// </summary>
		public PtzControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null here and the base
				// call disposes the child controls.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PtzControl));
			this.btnzoomin = new System.Windows.Forms.Label();
			this.btnzoomout = new System.Windows.Forms.Label();
			this.btnaperturein = new System.Windows.Forms.Label();
			this.btnapertureout = new System.Windows.Forms.Label();
			this.btnup = new System.Windows.Forms.Label();
			this.btndown = new System.Windows.Forms.Label();
			this.btnleft = new System.Windows.Forms.Label();
			this.btnright = new System.Windows.Forms.Label();
			this.btnfocusin = new System.Windows.Forms.Label();
			this.btnfocusout = new System.Windows.Forms.Label();
			this.btnset1 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.btnset2 = new System.Windows.Forms.Label();
			this.btnset3 = new System.Windows.Forms.Label();
			this.btnset4 = new System.Windows.Forms.Label();
			this.btnset5 = new System.Windows.Forms.Label();
			this.btnset6 = new System.Windows.Forms.Label();
			this.btnset7 = new System.Windows.Forms.Label();
			this.btnset8 = new System.Windows.Forms.Label();
			this.btnset9 = new System.Windows.Forms.Label();
			this.btnset10 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.btngoto1 = new System.Windows.Forms.Label();
			this.btngoto2 = new System.Windows.Forms.Label();
			this.btngoto3 = new System.Windows.Forms.Label();
			this.btngoto4 = new System.Windows.Forms.Label();
			this.btngoto5 = new System.Windows.Forms.Label();
			this.btngoto6 = new System.Windows.Forms.Label();
			this.btngoto7 = new System.Windows.Forms.Label();
			this.btngoto8 = new System.Windows.Forms.Label();
			this.btngoto9 = new System.Windows.Forms.Label();
			this.btngoto10 = new System.Windows.Forms.Label();
			this.label38 = new System.Windows.Forms.Label();
			this.label39 = new System.Windows.Forms.Label();
			this.btnpattern1 = new System.Windows.Forms.Label();
			this.btnpattern2 = new System.Windows.Forms.Label();
			this.btnpattern3 = new System.Windows.Forms.Label();
			this.label43 = new System.Windows.Forms.Label();
			this.channeltext = new System.Windows.Forms.Label();
			this.cboChannel = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnzoomin
			// 
			this.btnzoomin.AccessibleDescription = resources.GetString("btnzoomin.AccessibleDescription");
			this.btnzoomin.AccessibleName = resources.GetString("btnzoomin.AccessibleName");
			this.btnzoomin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnzoomin.Anchor")));
			this.btnzoomin.AutoSize = ((bool)(resources.GetObject("btnzoomin.AutoSize")));
			this.btnzoomin.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnzoomin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnzoomin.Dock")));
			this.btnzoomin.Enabled = ((bool)(resources.GetObject("btnzoomin.Enabled")));
			this.btnzoomin.Font = ((System.Drawing.Font)(resources.GetObject("btnzoomin.Font")));
			this.btnzoomin.Image = ((System.Drawing.Image)(resources.GetObject("btnzoomin.Image")));
			this.btnzoomin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnzoomin.ImageAlign")));
			this.btnzoomin.ImageIndex = ((int)(resources.GetObject("btnzoomin.ImageIndex")));
			this.btnzoomin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnzoomin.ImeMode")));
			this.btnzoomin.Location = ((System.Drawing.Point)(resources.GetObject("btnzoomin.Location")));
			this.btnzoomin.Name = "btnzoomin";
			this.btnzoomin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnzoomin.RightToLeft")));
			this.btnzoomin.Size = ((System.Drawing.Size)(resources.GetObject("btnzoomin.Size")));
			this.btnzoomin.TabIndex = ((int)(resources.GetObject("btnzoomin.TabIndex")));
			this.btnzoomin.Text = resources.GetString("btnzoomin.Text");
			this.btnzoomin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnzoomin.TextAlign")));
			this.btnzoomin.Visible = ((bool)(resources.GetObject("btnzoomin.Visible")));
			this.btnzoomin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnzoomin_MouseUp);
			this.btnzoomin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnzoomin_MouseDown);
			// 
			// btnzoomout
			// 
			this.btnzoomout.AccessibleDescription = resources.GetString("btnzoomout.AccessibleDescription");
			this.btnzoomout.AccessibleName = resources.GetString("btnzoomout.AccessibleName");
			this.btnzoomout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnzoomout.Anchor")));
			this.btnzoomout.AutoSize = ((bool)(resources.GetObject("btnzoomout.AutoSize")));
			this.btnzoomout.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnzoomout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnzoomout.Dock")));
			this.btnzoomout.Enabled = ((bool)(resources.GetObject("btnzoomout.Enabled")));
			this.btnzoomout.Font = ((System.Drawing.Font)(resources.GetObject("btnzoomout.Font")));
			this.btnzoomout.Image = ((System.Drawing.Image)(resources.GetObject("btnzoomout.Image")));
			this.btnzoomout.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnzoomout.ImageAlign")));
			this.btnzoomout.ImageIndex = ((int)(resources.GetObject("btnzoomout.ImageIndex")));
			this.btnzoomout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnzoomout.ImeMode")));
			this.btnzoomout.Location = ((System.Drawing.Point)(resources.GetObject("btnzoomout.Location")));
			this.btnzoomout.Name = "btnzoomout";
			this.btnzoomout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnzoomout.RightToLeft")));
			this.btnzoomout.Size = ((System.Drawing.Size)(resources.GetObject("btnzoomout.Size")));
			this.btnzoomout.TabIndex = ((int)(resources.GetObject("btnzoomout.TabIndex")));
			this.btnzoomout.Text = resources.GetString("btnzoomout.Text");
			this.btnzoomout.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnzoomout.TextAlign")));
			this.btnzoomout.Visible = ((bool)(resources.GetObject("btnzoomout.Visible")));
			this.btnzoomout.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnzoomout_MouseUp);
			this.btnzoomout.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnzoomout_MouseDown);
			// 
			// btnaperturein
			// 
			this.btnaperturein.AccessibleDescription = resources.GetString("btnaperturein.AccessibleDescription");
			this.btnaperturein.AccessibleName = resources.GetString("btnaperturein.AccessibleName");
			this.btnaperturein.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnaperturein.Anchor")));
			this.btnaperturein.AutoSize = ((bool)(resources.GetObject("btnaperturein.AutoSize")));
			this.btnaperturein.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnaperturein.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnaperturein.Dock")));
			this.btnaperturein.Enabled = ((bool)(resources.GetObject("btnaperturein.Enabled")));
			this.btnaperturein.Font = ((System.Drawing.Font)(resources.GetObject("btnaperturein.Font")));
			this.btnaperturein.Image = ((System.Drawing.Image)(resources.GetObject("btnaperturein.Image")));
			this.btnaperturein.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnaperturein.ImageAlign")));
			this.btnaperturein.ImageIndex = ((int)(resources.GetObject("btnaperturein.ImageIndex")));
			this.btnaperturein.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnaperturein.ImeMode")));
			this.btnaperturein.Location = ((System.Drawing.Point)(resources.GetObject("btnaperturein.Location")));
			this.btnaperturein.Name = "btnaperturein";
			this.btnaperturein.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnaperturein.RightToLeft")));
			this.btnaperturein.Size = ((System.Drawing.Size)(resources.GetObject("btnaperturein.Size")));
			this.btnaperturein.TabIndex = ((int)(resources.GetObject("btnaperturein.TabIndex")));
			this.btnaperturein.Text = resources.GetString("btnaperturein.Text");
			this.btnaperturein.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnaperturein.TextAlign")));
			this.btnaperturein.Visible = ((bool)(resources.GetObject("btnaperturein.Visible")));
			this.btnaperturein.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnaperturein_MouseUp);
			this.btnaperturein.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnaperturein_MouseDown);
			// 
			// btnapertureout
			// 
			this.btnapertureout.AccessibleDescription = resources.GetString("btnapertureout.AccessibleDescription");
			this.btnapertureout.AccessibleName = resources.GetString("btnapertureout.AccessibleName");
			this.btnapertureout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnapertureout.Anchor")));
			this.btnapertureout.AutoSize = ((bool)(resources.GetObject("btnapertureout.AutoSize")));
			this.btnapertureout.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnapertureout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnapertureout.Dock")));
			this.btnapertureout.Enabled = ((bool)(resources.GetObject("btnapertureout.Enabled")));
			this.btnapertureout.Font = ((System.Drawing.Font)(resources.GetObject("btnapertureout.Font")));
			this.btnapertureout.Image = ((System.Drawing.Image)(resources.GetObject("btnapertureout.Image")));
			this.btnapertureout.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnapertureout.ImageAlign")));
			this.btnapertureout.ImageIndex = ((int)(resources.GetObject("btnapertureout.ImageIndex")));
			this.btnapertureout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnapertureout.ImeMode")));
			this.btnapertureout.Location = ((System.Drawing.Point)(resources.GetObject("btnapertureout.Location")));
			this.btnapertureout.Name = "btnapertureout";
			this.btnapertureout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnapertureout.RightToLeft")));
			this.btnapertureout.Size = ((System.Drawing.Size)(resources.GetObject("btnapertureout.Size")));
			this.btnapertureout.TabIndex = ((int)(resources.GetObject("btnapertureout.TabIndex")));
			this.btnapertureout.Text = resources.GetString("btnapertureout.Text");
			this.btnapertureout.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnapertureout.TextAlign")));
			this.btnapertureout.Visible = ((bool)(resources.GetObject("btnapertureout.Visible")));
			this.btnapertureout.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnapertureout_MouseUp);
			this.btnapertureout.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnapertureout_MouseDown);
			// 
			// btnup
			// 
			this.btnup.AccessibleDescription = resources.GetString("btnup.AccessibleDescription");
			this.btnup.AccessibleName = resources.GetString("btnup.AccessibleName");
			this.btnup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnup.Anchor")));
			this.btnup.AutoSize = ((bool)(resources.GetObject("btnup.AutoSize")));
			this.btnup.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnup.Dock")));
			this.btnup.Enabled = ((bool)(resources.GetObject("btnup.Enabled")));
			this.btnup.Font = ((System.Drawing.Font)(resources.GetObject("btnup.Font")));
			this.btnup.Image = ((System.Drawing.Image)(resources.GetObject("btnup.Image")));
			this.btnup.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnup.ImageAlign")));
			this.btnup.ImageIndex = ((int)(resources.GetObject("btnup.ImageIndex")));
			this.btnup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnup.ImeMode")));
			this.btnup.Location = ((System.Drawing.Point)(resources.GetObject("btnup.Location")));
			this.btnup.Name = "btnup";
			this.btnup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnup.RightToLeft")));
			this.btnup.Size = ((System.Drawing.Size)(resources.GetObject("btnup.Size")));
			this.btnup.TabIndex = ((int)(resources.GetObject("btnup.TabIndex")));
			this.btnup.Text = resources.GetString("btnup.Text");
			this.btnup.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnup.TextAlign")));
			this.btnup.Visible = ((bool)(resources.GetObject("btnup.Visible")));
			this.btnup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnup_MouseUp);
			this.btnup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnup_MouseDown);
			// 
			// btndown
			// 
			this.btndown.AccessibleDescription = resources.GetString("btndown.AccessibleDescription");
			this.btndown.AccessibleName = resources.GetString("btndown.AccessibleName");
			this.btndown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btndown.Anchor")));
			this.btndown.AutoSize = ((bool)(resources.GetObject("btndown.AutoSize")));
			this.btndown.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btndown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btndown.Dock")));
			this.btndown.Enabled = ((bool)(resources.GetObject("btndown.Enabled")));
			this.btndown.Font = ((System.Drawing.Font)(resources.GetObject("btndown.Font")));
			this.btndown.Image = ((System.Drawing.Image)(resources.GetObject("btndown.Image")));
			this.btndown.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btndown.ImageAlign")));
			this.btndown.ImageIndex = ((int)(resources.GetObject("btndown.ImageIndex")));
			this.btndown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btndown.ImeMode")));
			this.btndown.Location = ((System.Drawing.Point)(resources.GetObject("btndown.Location")));
			this.btndown.Name = "btndown";
			this.btndown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btndown.RightToLeft")));
			this.btndown.Size = ((System.Drawing.Size)(resources.GetObject("btndown.Size")));
			this.btndown.TabIndex = ((int)(resources.GetObject("btndown.TabIndex")));
			this.btndown.Text = resources.GetString("btndown.Text");
			this.btndown.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btndown.TextAlign")));
			this.btndown.Visible = ((bool)(resources.GetObject("btndown.Visible")));
			this.btndown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btndown_MouseUp);
			this.btndown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btndown_MouseDown);
			// 
			// btnleft
			// 
			this.btnleft.AccessibleDescription = resources.GetString("btnleft.AccessibleDescription");
			this.btnleft.AccessibleName = resources.GetString("btnleft.AccessibleName");
			this.btnleft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnleft.Anchor")));
			this.btnleft.AutoSize = ((bool)(resources.GetObject("btnleft.AutoSize")));
			this.btnleft.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnleft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnleft.Dock")));
			this.btnleft.Enabled = ((bool)(resources.GetObject("btnleft.Enabled")));
			this.btnleft.Font = ((System.Drawing.Font)(resources.GetObject("btnleft.Font")));
			this.btnleft.Image = ((System.Drawing.Image)(resources.GetObject("btnleft.Image")));
			this.btnleft.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnleft.ImageAlign")));
			this.btnleft.ImageIndex = ((int)(resources.GetObject("btnleft.ImageIndex")));
			this.btnleft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnleft.ImeMode")));
			this.btnleft.Location = ((System.Drawing.Point)(resources.GetObject("btnleft.Location")));
			this.btnleft.Name = "btnleft";
			this.btnleft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnleft.RightToLeft")));
			this.btnleft.Size = ((System.Drawing.Size)(resources.GetObject("btnleft.Size")));
			this.btnleft.TabIndex = ((int)(resources.GetObject("btnleft.TabIndex")));
			this.btnleft.Text = resources.GetString("btnleft.Text");
			this.btnleft.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnleft.TextAlign")));
			this.btnleft.Visible = ((bool)(resources.GetObject("btnleft.Visible")));
			this.btnleft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnleft_MouseUp);
			this.btnleft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnleft_MouseDown);
			// 
			// btnright
			// 
			this.btnright.AccessibleDescription = resources.GetString("btnright.AccessibleDescription");
			this.btnright.AccessibleName = resources.GetString("btnright.AccessibleName");
			this.btnright.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnright.Anchor")));
			this.btnright.AutoSize = ((bool)(resources.GetObject("btnright.AutoSize")));
			this.btnright.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnright.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnright.Dock")));
			this.btnright.Enabled = ((bool)(resources.GetObject("btnright.Enabled")));
			this.btnright.Font = ((System.Drawing.Font)(resources.GetObject("btnright.Font")));
			this.btnright.Image = ((System.Drawing.Image)(resources.GetObject("btnright.Image")));
			this.btnright.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnright.ImageAlign")));
			this.btnright.ImageIndex = ((int)(resources.GetObject("btnright.ImageIndex")));
			this.btnright.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnright.ImeMode")));
			this.btnright.Location = ((System.Drawing.Point)(resources.GetObject("btnright.Location")));
			this.btnright.Name = "btnright";
			this.btnright.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnright.RightToLeft")));
			this.btnright.Size = ((System.Drawing.Size)(resources.GetObject("btnright.Size")));
			this.btnright.TabIndex = ((int)(resources.GetObject("btnright.TabIndex")));
			this.btnright.Text = resources.GetString("btnright.Text");
			this.btnright.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnright.TextAlign")));
			this.btnright.Visible = ((bool)(resources.GetObject("btnright.Visible")));
			this.btnright.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnright_MouseUp);
			this.btnright.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnright_MouseDown);
			// 
			// btnfocusin
			// 
			this.btnfocusin.AccessibleDescription = resources.GetString("btnfocusin.AccessibleDescription");
			this.btnfocusin.AccessibleName = resources.GetString("btnfocusin.AccessibleName");
			this.btnfocusin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnfocusin.Anchor")));
			this.btnfocusin.AutoSize = ((bool)(resources.GetObject("btnfocusin.AutoSize")));
			this.btnfocusin.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnfocusin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnfocusin.Dock")));
			this.btnfocusin.Enabled = ((bool)(resources.GetObject("btnfocusin.Enabled")));
			this.btnfocusin.Font = ((System.Drawing.Font)(resources.GetObject("btnfocusin.Font")));
			this.btnfocusin.Image = ((System.Drawing.Image)(resources.GetObject("btnfocusin.Image")));
			this.btnfocusin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnfocusin.ImageAlign")));
			this.btnfocusin.ImageIndex = ((int)(resources.GetObject("btnfocusin.ImageIndex")));
			this.btnfocusin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnfocusin.ImeMode")));
			this.btnfocusin.Location = ((System.Drawing.Point)(resources.GetObject("btnfocusin.Location")));
			this.btnfocusin.Name = "btnfocusin";
			this.btnfocusin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnfocusin.RightToLeft")));
			this.btnfocusin.Size = ((System.Drawing.Size)(resources.GetObject("btnfocusin.Size")));
			this.btnfocusin.TabIndex = ((int)(resources.GetObject("btnfocusin.TabIndex")));
			this.btnfocusin.Text = resources.GetString("btnfocusin.Text");
			this.btnfocusin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnfocusin.TextAlign")));
			this.btnfocusin.Visible = ((bool)(resources.GetObject("btnfocusin.Visible")));
			this.btnfocusin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnfocusin_MouseUp);
			this.btnfocusin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnfocusin_MouseDown);
			// 
			// btnfocusout
			// 
			this.btnfocusout.AccessibleDescription = resources.GetString("btnfocusout.AccessibleDescription");
			this.btnfocusout.AccessibleName = resources.GetString("btnfocusout.AccessibleName");
			this.btnfocusout.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnfocusout.Anchor")));
			this.btnfocusout.AutoSize = ((bool)(resources.GetObject("btnfocusout.AutoSize")));
			this.btnfocusout.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnfocusout.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnfocusout.Dock")));
			this.btnfocusout.Enabled = ((bool)(resources.GetObject("btnfocusout.Enabled")));
			this.btnfocusout.Font = ((System.Drawing.Font)(resources.GetObject("btnfocusout.Font")));
			this.btnfocusout.Image = ((System.Drawing.Image)(resources.GetObject("btnfocusout.Image")));
			this.btnfocusout.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnfocusout.ImageAlign")));
			this.btnfocusout.ImageIndex = ((int)(resources.GetObject("btnfocusout.ImageIndex")));
			this.btnfocusout.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnfocusout.ImeMode")));
			this.btnfocusout.Location = ((System.Drawing.Point)(resources.GetObject("btnfocusout.Location")));
			this.btnfocusout.Name = "btnfocusout";
			this.btnfocusout.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnfocusout.RightToLeft")));
			this.btnfocusout.Size = ((System.Drawing.Size)(resources.GetObject("btnfocusout.Size")));
			this.btnfocusout.TabIndex = ((int)(resources.GetObject("btnfocusout.TabIndex")));
			this.btnfocusout.Text = resources.GetString("btnfocusout.Text");
			this.btnfocusout.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnfocusout.TextAlign")));
			this.btnfocusout.Visible = ((bool)(resources.GetObject("btnfocusout.Visible")));
			this.btnfocusout.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnfocusout_MouseUp);
			this.btnfocusout.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnfocusout_MouseDown);
			// 
			// btnset1
			// 
			this.btnset1.AccessibleDescription = resources.GetString("btnset1.AccessibleDescription");
			this.btnset1.AccessibleName = resources.GetString("btnset1.AccessibleName");
			this.btnset1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset1.Anchor")));
			this.btnset1.AutoSize = ((bool)(resources.GetObject("btnset1.AutoSize")));
			this.btnset1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset1.Dock")));
			this.btnset1.Enabled = ((bool)(resources.GetObject("btnset1.Enabled")));
			this.btnset1.Font = ((System.Drawing.Font)(resources.GetObject("btnset1.Font")));
			this.btnset1.Image = ((System.Drawing.Image)(resources.GetObject("btnset1.Image")));
			this.btnset1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset1.ImageAlign")));
			this.btnset1.ImageIndex = ((int)(resources.GetObject("btnset1.ImageIndex")));
			this.btnset1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset1.ImeMode")));
			this.btnset1.Location = ((System.Drawing.Point)(resources.GetObject("btnset1.Location")));
			this.btnset1.Name = "btnset1";
			this.btnset1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset1.RightToLeft")));
			this.btnset1.Size = ((System.Drawing.Size)(resources.GetObject("btnset1.Size")));
			this.btnset1.TabIndex = ((int)(resources.GetObject("btnset1.TabIndex")));
			this.btnset1.Text = resources.GetString("btnset1.Text");
			this.btnset1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset1.TextAlign")));
			this.btnset1.Visible = ((bool)(resources.GetObject("btnset1.Visible")));
			this.btnset1.Click += new System.EventHandler(this.btnset1_Click);
			// 
			// label12
			// 
			this.label12.AccessibleDescription = resources.GetString("label12.AccessibleDescription");
			this.label12.AccessibleName = resources.GetString("label12.AccessibleName");
			this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label12.Anchor")));
			this.label12.AutoSize = ((bool)(resources.GetObject("label12.AutoSize")));
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label12.Dock")));
			this.label12.Enabled = ((bool)(resources.GetObject("label12.Enabled")));
			this.label12.Font = ((System.Drawing.Font)(resources.GetObject("label12.Font")));
			this.label12.Image = ((System.Drawing.Image)(resources.GetObject("label12.Image")));
			this.label12.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.ImageAlign")));
			this.label12.ImageIndex = ((int)(resources.GetObject("label12.ImageIndex")));
			this.label12.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label12.ImeMode")));
			this.label12.Location = ((System.Drawing.Point)(resources.GetObject("label12.Location")));
			this.label12.Name = "label12";
			this.label12.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label12.RightToLeft")));
			this.label12.Size = ((System.Drawing.Size)(resources.GetObject("label12.Size")));
			this.label12.TabIndex = ((int)(resources.GetObject("label12.TabIndex")));
			this.label12.Text = resources.GetString("label12.Text");
			this.label12.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label12.TextAlign")));
			this.label12.Visible = ((bool)(resources.GetObject("label12.Visible")));
			// 
			// label13
			// 
			this.label13.AccessibleDescription = resources.GetString("label13.AccessibleDescription");
			this.label13.AccessibleName = resources.GetString("label13.AccessibleName");
			this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label13.Anchor")));
			this.label13.AutoSize = ((bool)(resources.GetObject("label13.AutoSize")));
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label13.Dock")));
			this.label13.Enabled = ((bool)(resources.GetObject("label13.Enabled")));
			this.label13.Font = ((System.Drawing.Font)(resources.GetObject("label13.Font")));
			this.label13.Image = ((System.Drawing.Image)(resources.GetObject("label13.Image")));
			this.label13.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label13.ImageAlign")));
			this.label13.ImageIndex = ((int)(resources.GetObject("label13.ImageIndex")));
			this.label13.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label13.ImeMode")));
			this.label13.Location = ((System.Drawing.Point)(resources.GetObject("label13.Location")));
			this.label13.Name = "label13";
			this.label13.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label13.RightToLeft")));
			this.label13.Size = ((System.Drawing.Size)(resources.GetObject("label13.Size")));
			this.label13.TabIndex = ((int)(resources.GetObject("label13.TabIndex")));
			this.label13.Text = resources.GetString("label13.Text");
			this.label13.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label13.TextAlign")));
			this.label13.Visible = ((bool)(resources.GetObject("label13.Visible")));
			// 
			// label14
			// 
			this.label14.AccessibleDescription = resources.GetString("label14.AccessibleDescription");
			this.label14.AccessibleName = resources.GetString("label14.AccessibleName");
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label14.Anchor")));
			this.label14.AutoSize = ((bool)(resources.GetObject("label14.AutoSize")));
			this.label14.BackColor = System.Drawing.Color.Transparent;
			this.label14.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label14.Dock")));
			this.label14.Enabled = ((bool)(resources.GetObject("label14.Enabled")));
			this.label14.Font = ((System.Drawing.Font)(resources.GetObject("label14.Font")));
			this.label14.Image = ((System.Drawing.Image)(resources.GetObject("label14.Image")));
			this.label14.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label14.ImageAlign")));
			this.label14.ImageIndex = ((int)(resources.GetObject("label14.ImageIndex")));
			this.label14.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label14.ImeMode")));
			this.label14.Location = ((System.Drawing.Point)(resources.GetObject("label14.Location")));
			this.label14.Name = "label14";
			this.label14.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label14.RightToLeft")));
			this.label14.Size = ((System.Drawing.Size)(resources.GetObject("label14.Size")));
			this.label14.TabIndex = ((int)(resources.GetObject("label14.TabIndex")));
			this.label14.Text = resources.GetString("label14.Text");
			this.label14.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label14.TextAlign")));
			this.label14.Visible = ((bool)(resources.GetObject("label14.Visible")));
			// 
			// label15
			// 
			this.label15.AccessibleDescription = resources.GetString("label15.AccessibleDescription");
			this.label15.AccessibleName = resources.GetString("label15.AccessibleName");
			this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label15.Anchor")));
			this.label15.AutoSize = ((bool)(resources.GetObject("label15.AutoSize")));
			this.label15.BackColor = System.Drawing.Color.Transparent;
			this.label15.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label15.Dock")));
			this.label15.Enabled = ((bool)(resources.GetObject("label15.Enabled")));
			this.label15.Font = ((System.Drawing.Font)(resources.GetObject("label15.Font")));
			this.label15.Image = ((System.Drawing.Image)(resources.GetObject("label15.Image")));
			this.label15.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label15.ImageAlign")));
			this.label15.ImageIndex = ((int)(resources.GetObject("label15.ImageIndex")));
			this.label15.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label15.ImeMode")));
			this.label15.Location = ((System.Drawing.Point)(resources.GetObject("label15.Location")));
			this.label15.Name = "label15";
			this.label15.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label15.RightToLeft")));
			this.label15.Size = ((System.Drawing.Size)(resources.GetObject("label15.Size")));
			this.label15.TabIndex = ((int)(resources.GetObject("label15.TabIndex")));
			this.label15.Text = resources.GetString("label15.Text");
			this.label15.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label15.TextAlign")));
			this.label15.Visible = ((bool)(resources.GetObject("label15.Visible")));
			// 
			// btnset2
			// 
			this.btnset2.AccessibleDescription = resources.GetString("btnset2.AccessibleDescription");
			this.btnset2.AccessibleName = resources.GetString("btnset2.AccessibleName");
			this.btnset2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset2.Anchor")));
			this.btnset2.AutoSize = ((bool)(resources.GetObject("btnset2.AutoSize")));
			this.btnset2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset2.Dock")));
			this.btnset2.Enabled = ((bool)(resources.GetObject("btnset2.Enabled")));
			this.btnset2.Font = ((System.Drawing.Font)(resources.GetObject("btnset2.Font")));
			this.btnset2.Image = ((System.Drawing.Image)(resources.GetObject("btnset2.Image")));
			this.btnset2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset2.ImageAlign")));
			this.btnset2.ImageIndex = ((int)(resources.GetObject("btnset2.ImageIndex")));
			this.btnset2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset2.ImeMode")));
			this.btnset2.Location = ((System.Drawing.Point)(resources.GetObject("btnset2.Location")));
			this.btnset2.Name = "btnset2";
			this.btnset2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset2.RightToLeft")));
			this.btnset2.Size = ((System.Drawing.Size)(resources.GetObject("btnset2.Size")));
			this.btnset2.TabIndex = ((int)(resources.GetObject("btnset2.TabIndex")));
			this.btnset2.Text = resources.GetString("btnset2.Text");
			this.btnset2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset2.TextAlign")));
			this.btnset2.Visible = ((bool)(resources.GetObject("btnset2.Visible")));
			this.btnset2.Click += new System.EventHandler(this.btnset2_Click);
			// 
			// btnset3
			// 
			this.btnset3.AccessibleDescription = resources.GetString("btnset3.AccessibleDescription");
			this.btnset3.AccessibleName = resources.GetString("btnset3.AccessibleName");
			this.btnset3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset3.Anchor")));
			this.btnset3.AutoSize = ((bool)(resources.GetObject("btnset3.AutoSize")));
			this.btnset3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset3.Dock")));
			this.btnset3.Enabled = ((bool)(resources.GetObject("btnset3.Enabled")));
			this.btnset3.Font = ((System.Drawing.Font)(resources.GetObject("btnset3.Font")));
			this.btnset3.Image = ((System.Drawing.Image)(resources.GetObject("btnset3.Image")));
			this.btnset3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset3.ImageAlign")));
			this.btnset3.ImageIndex = ((int)(resources.GetObject("btnset3.ImageIndex")));
			this.btnset3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset3.ImeMode")));
			this.btnset3.Location = ((System.Drawing.Point)(resources.GetObject("btnset3.Location")));
			this.btnset3.Name = "btnset3";
			this.btnset3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset3.RightToLeft")));
			this.btnset3.Size = ((System.Drawing.Size)(resources.GetObject("btnset3.Size")));
			this.btnset3.TabIndex = ((int)(resources.GetObject("btnset3.TabIndex")));
			this.btnset3.Text = resources.GetString("btnset3.Text");
			this.btnset3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset3.TextAlign")));
			this.btnset3.Visible = ((bool)(resources.GetObject("btnset3.Visible")));
			this.btnset3.Click += new System.EventHandler(this.btnset3_Click);
			// 
			// btnset4
			// 
			this.btnset4.AccessibleDescription = resources.GetString("btnset4.AccessibleDescription");
			this.btnset4.AccessibleName = resources.GetString("btnset4.AccessibleName");
			this.btnset4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset4.Anchor")));
			this.btnset4.AutoSize = ((bool)(resources.GetObject("btnset4.AutoSize")));
			this.btnset4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset4.Dock")));
			this.btnset4.Enabled = ((bool)(resources.GetObject("btnset4.Enabled")));
			this.btnset4.Font = ((System.Drawing.Font)(resources.GetObject("btnset4.Font")));
			this.btnset4.Image = ((System.Drawing.Image)(resources.GetObject("btnset4.Image")));
			this.btnset4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset4.ImageAlign")));
			this.btnset4.ImageIndex = ((int)(resources.GetObject("btnset4.ImageIndex")));
			this.btnset4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset4.ImeMode")));
			this.btnset4.Location = ((System.Drawing.Point)(resources.GetObject("btnset4.Location")));
			this.btnset4.Name = "btnset4";
			this.btnset4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset4.RightToLeft")));
			this.btnset4.Size = ((System.Drawing.Size)(resources.GetObject("btnset4.Size")));
			this.btnset4.TabIndex = ((int)(resources.GetObject("btnset4.TabIndex")));
			this.btnset4.Text = resources.GetString("btnset4.Text");
			this.btnset4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset4.TextAlign")));
			this.btnset4.Visible = ((bool)(resources.GetObject("btnset4.Visible")));
			this.btnset4.Click += new System.EventHandler(this.btnset4_Click);
			// 
			// btnset5
			// 
			this.btnset5.AccessibleDescription = resources.GetString("btnset5.AccessibleDescription");
			this.btnset5.AccessibleName = resources.GetString("btnset5.AccessibleName");
			this.btnset5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset5.Anchor")));
			this.btnset5.AutoSize = ((bool)(resources.GetObject("btnset5.AutoSize")));
			this.btnset5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset5.Dock")));
			this.btnset5.Enabled = ((bool)(resources.GetObject("btnset5.Enabled")));
			this.btnset5.Font = ((System.Drawing.Font)(resources.GetObject("btnset5.Font")));
			this.btnset5.Image = ((System.Drawing.Image)(resources.GetObject("btnset5.Image")));
			this.btnset5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset5.ImageAlign")));
			this.btnset5.ImageIndex = ((int)(resources.GetObject("btnset5.ImageIndex")));
			this.btnset5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset5.ImeMode")));
			this.btnset5.Location = ((System.Drawing.Point)(resources.GetObject("btnset5.Location")));
			this.btnset5.Name = "btnset5";
			this.btnset5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset5.RightToLeft")));
			this.btnset5.Size = ((System.Drawing.Size)(resources.GetObject("btnset5.Size")));
			this.btnset5.TabIndex = ((int)(resources.GetObject("btnset5.TabIndex")));
			this.btnset5.Text = resources.GetString("btnset5.Text");
			this.btnset5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset5.TextAlign")));
			this.btnset5.Visible = ((bool)(resources.GetObject("btnset5.Visible")));
			this.btnset5.Click += new System.EventHandler(this.btnset5_Click);
			// 
			// btnset6
			// 
			this.btnset6.AccessibleDescription = resources.GetString("btnset6.AccessibleDescription");
			this.btnset6.AccessibleName = resources.GetString("btnset6.AccessibleName");
			this.btnset6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset6.Anchor")));
			this.btnset6.AutoSize = ((bool)(resources.GetObject("btnset6.AutoSize")));
			this.btnset6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset6.Dock")));
			this.btnset6.Enabled = ((bool)(resources.GetObject("btnset6.Enabled")));
			this.btnset6.Font = ((System.Drawing.Font)(resources.GetObject("btnset6.Font")));
			this.btnset6.Image = ((System.Drawing.Image)(resources.GetObject("btnset6.Image")));
			this.btnset6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset6.ImageAlign")));
			this.btnset6.ImageIndex = ((int)(resources.GetObject("btnset6.ImageIndex")));
			this.btnset6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset6.ImeMode")));
			this.btnset6.Location = ((System.Drawing.Point)(resources.GetObject("btnset6.Location")));
			this.btnset6.Name = "btnset6";
			this.btnset6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset6.RightToLeft")));
			this.btnset6.Size = ((System.Drawing.Size)(resources.GetObject("btnset6.Size")));
			this.btnset6.TabIndex = ((int)(resources.GetObject("btnset6.TabIndex")));
			this.btnset6.Text = resources.GetString("btnset6.Text");
			this.btnset6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset6.TextAlign")));
			this.btnset6.Visible = ((bool)(resources.GetObject("btnset6.Visible")));
			this.btnset6.Click += new System.EventHandler(this.btnset6_Click);
			// 
			// btnset7
			// 
			this.btnset7.AccessibleDescription = resources.GetString("btnset7.AccessibleDescription");
			this.btnset7.AccessibleName = resources.GetString("btnset7.AccessibleName");
			this.btnset7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset7.Anchor")));
			this.btnset7.AutoSize = ((bool)(resources.GetObject("btnset7.AutoSize")));
			this.btnset7.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset7.Dock")));
			this.btnset7.Enabled = ((bool)(resources.GetObject("btnset7.Enabled")));
			this.btnset7.Font = ((System.Drawing.Font)(resources.GetObject("btnset7.Font")));
			this.btnset7.Image = ((System.Drawing.Image)(resources.GetObject("btnset7.Image")));
			this.btnset7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset7.ImageAlign")));
			this.btnset7.ImageIndex = ((int)(resources.GetObject("btnset7.ImageIndex")));
			this.btnset7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset7.ImeMode")));
			this.btnset7.Location = ((System.Drawing.Point)(resources.GetObject("btnset7.Location")));
			this.btnset7.Name = "btnset7";
			this.btnset7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset7.RightToLeft")));
			this.btnset7.Size = ((System.Drawing.Size)(resources.GetObject("btnset7.Size")));
			this.btnset7.TabIndex = ((int)(resources.GetObject("btnset7.TabIndex")));
			this.btnset7.Text = resources.GetString("btnset7.Text");
			this.btnset7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset7.TextAlign")));
			this.btnset7.Visible = ((bool)(resources.GetObject("btnset7.Visible")));
			this.btnset7.Click += new System.EventHandler(this.btnset7_Click);
			// 
			// btnset8
			// 
			this.btnset8.AccessibleDescription = resources.GetString("btnset8.AccessibleDescription");
			this.btnset8.AccessibleName = resources.GetString("btnset8.AccessibleName");
			this.btnset8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset8.Anchor")));
			this.btnset8.AutoSize = ((bool)(resources.GetObject("btnset8.AutoSize")));
			this.btnset8.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset8.Dock")));
			this.btnset8.Enabled = ((bool)(resources.GetObject("btnset8.Enabled")));
			this.btnset8.Font = ((System.Drawing.Font)(resources.GetObject("btnset8.Font")));
			this.btnset8.Image = ((System.Drawing.Image)(resources.GetObject("btnset8.Image")));
			this.btnset8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset8.ImageAlign")));
			this.btnset8.ImageIndex = ((int)(resources.GetObject("btnset8.ImageIndex")));
			this.btnset8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset8.ImeMode")));
			this.btnset8.Location = ((System.Drawing.Point)(resources.GetObject("btnset8.Location")));
			this.btnset8.Name = "btnset8";
			this.btnset8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset8.RightToLeft")));
			this.btnset8.Size = ((System.Drawing.Size)(resources.GetObject("btnset8.Size")));
			this.btnset8.TabIndex = ((int)(resources.GetObject("btnset8.TabIndex")));
			this.btnset8.Text = resources.GetString("btnset8.Text");
			this.btnset8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset8.TextAlign")));
			this.btnset8.Visible = ((bool)(resources.GetObject("btnset8.Visible")));
			this.btnset8.Click += new System.EventHandler(this.btnset8_Click);
			// 
			// btnset9
			// 
			this.btnset9.AccessibleDescription = resources.GetString("btnset9.AccessibleDescription");
			this.btnset9.AccessibleName = resources.GetString("btnset9.AccessibleName");
			this.btnset9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset9.Anchor")));
			this.btnset9.AutoSize = ((bool)(resources.GetObject("btnset9.AutoSize")));
			this.btnset9.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset9.Dock")));
			this.btnset9.Enabled = ((bool)(resources.GetObject("btnset9.Enabled")));
			this.btnset9.Font = ((System.Drawing.Font)(resources.GetObject("btnset9.Font")));
			this.btnset9.Image = ((System.Drawing.Image)(resources.GetObject("btnset9.Image")));
			this.btnset9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset9.ImageAlign")));
			this.btnset9.ImageIndex = ((int)(resources.GetObject("btnset9.ImageIndex")));
			this.btnset9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset9.ImeMode")));
			this.btnset9.Location = ((System.Drawing.Point)(resources.GetObject("btnset9.Location")));
			this.btnset9.Name = "btnset9";
			this.btnset9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset9.RightToLeft")));
			this.btnset9.Size = ((System.Drawing.Size)(resources.GetObject("btnset9.Size")));
			this.btnset9.TabIndex = ((int)(resources.GetObject("btnset9.TabIndex")));
			this.btnset9.Text = resources.GetString("btnset9.Text");
			this.btnset9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset9.TextAlign")));
			this.btnset9.Visible = ((bool)(resources.GetObject("btnset9.Visible")));
			this.btnset9.Click += new System.EventHandler(this.btnset9_Click);
			// 
			// btnset10
			// 
			this.btnset10.AccessibleDescription = resources.GetString("btnset10.AccessibleDescription");
			this.btnset10.AccessibleName = resources.GetString("btnset10.AccessibleName");
			this.btnset10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnset10.Anchor")));
			this.btnset10.AutoSize = ((bool)(resources.GetObject("btnset10.AutoSize")));
			this.btnset10.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnset10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnset10.Dock")));
			this.btnset10.Enabled = ((bool)(resources.GetObject("btnset10.Enabled")));
			this.btnset10.Font = ((System.Drawing.Font)(resources.GetObject("btnset10.Font")));
			this.btnset10.Image = ((System.Drawing.Image)(resources.GetObject("btnset10.Image")));
			this.btnset10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset10.ImageAlign")));
			this.btnset10.ImageIndex = ((int)(resources.GetObject("btnset10.ImageIndex")));
			this.btnset10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnset10.ImeMode")));
			this.btnset10.Location = ((System.Drawing.Point)(resources.GetObject("btnset10.Location")));
			this.btnset10.Name = "btnset10";
			this.btnset10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnset10.RightToLeft")));
			this.btnset10.Size = ((System.Drawing.Size)(resources.GetObject("btnset10.Size")));
			this.btnset10.TabIndex = ((int)(resources.GetObject("btnset10.TabIndex")));
			this.btnset10.Text = resources.GetString("btnset10.Text");
			this.btnset10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnset10.TextAlign")));
			this.btnset10.Visible = ((bool)(resources.GetObject("btnset10.Visible")));
			this.btnset10.Click += new System.EventHandler(this.btnset10_Click);
			// 
			// label25
			// 
			this.label25.AccessibleDescription = resources.GetString("label25.AccessibleDescription");
			this.label25.AccessibleName = resources.GetString("label25.AccessibleName");
			this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label25.Anchor")));
			this.label25.AutoSize = ((bool)(resources.GetObject("label25.AutoSize")));
			this.label25.BackColor = System.Drawing.Color.Transparent;
			this.label25.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label25.Dock")));
			this.label25.Enabled = ((bool)(resources.GetObject("label25.Enabled")));
			this.label25.Font = ((System.Drawing.Font)(resources.GetObject("label25.Font")));
			this.label25.Image = ((System.Drawing.Image)(resources.GetObject("label25.Image")));
			this.label25.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label25.ImageAlign")));
			this.label25.ImageIndex = ((int)(resources.GetObject("label25.ImageIndex")));
			this.label25.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label25.ImeMode")));
			this.label25.Location = ((System.Drawing.Point)(resources.GetObject("label25.Location")));
			this.label25.Name = "label25";
			this.label25.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label25.RightToLeft")));
			this.label25.Size = ((System.Drawing.Size)(resources.GetObject("label25.Size")));
			this.label25.TabIndex = ((int)(resources.GetObject("label25.TabIndex")));
			this.label25.Text = resources.GetString("label25.Text");
			this.label25.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label25.TextAlign")));
			this.label25.Visible = ((bool)(resources.GetObject("label25.Visible")));
			// 
			// label26
			// 
			this.label26.AccessibleDescription = resources.GetString("label26.AccessibleDescription");
			this.label26.AccessibleName = resources.GetString("label26.AccessibleName");
			this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label26.Anchor")));
			this.label26.AutoSize = ((bool)(resources.GetObject("label26.AutoSize")));
			this.label26.BackColor = System.Drawing.Color.Transparent;
			this.label26.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label26.Dock")));
			this.label26.Enabled = ((bool)(resources.GetObject("label26.Enabled")));
			this.label26.Font = ((System.Drawing.Font)(resources.GetObject("label26.Font")));
			this.label26.Image = ((System.Drawing.Image)(resources.GetObject("label26.Image")));
			this.label26.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label26.ImageAlign")));
			this.label26.ImageIndex = ((int)(resources.GetObject("label26.ImageIndex")));
			this.label26.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label26.ImeMode")));
			this.label26.Location = ((System.Drawing.Point)(resources.GetObject("label26.Location")));
			this.label26.Name = "label26";
			this.label26.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label26.RightToLeft")));
			this.label26.Size = ((System.Drawing.Size)(resources.GetObject("label26.Size")));
			this.label26.TabIndex = ((int)(resources.GetObject("label26.TabIndex")));
			this.label26.Text = resources.GetString("label26.Text");
			this.label26.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label26.TextAlign")));
			this.label26.Visible = ((bool)(resources.GetObject("label26.Visible")));
			// 
			// label27
			// 
			this.label27.AccessibleDescription = resources.GetString("label27.AccessibleDescription");
			this.label27.AccessibleName = resources.GetString("label27.AccessibleName");
			this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label27.Anchor")));
			this.label27.AutoSize = ((bool)(resources.GetObject("label27.AutoSize")));
			this.label27.BackColor = System.Drawing.Color.Transparent;
			this.label27.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label27.Dock")));
			this.label27.Enabled = ((bool)(resources.GetObject("label27.Enabled")));
			this.label27.Font = ((System.Drawing.Font)(resources.GetObject("label27.Font")));
			this.label27.Image = ((System.Drawing.Image)(resources.GetObject("label27.Image")));
			this.label27.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label27.ImageAlign")));
			this.label27.ImageIndex = ((int)(resources.GetObject("label27.ImageIndex")));
			this.label27.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label27.ImeMode")));
			this.label27.Location = ((System.Drawing.Point)(resources.GetObject("label27.Location")));
			this.label27.Name = "label27";
			this.label27.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label27.RightToLeft")));
			this.label27.Size = ((System.Drawing.Size)(resources.GetObject("label27.Size")));
			this.label27.TabIndex = ((int)(resources.GetObject("label27.TabIndex")));
			this.label27.Text = resources.GetString("label27.Text");
			this.label27.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label27.TextAlign")));
			this.label27.Visible = ((bool)(resources.GetObject("label27.Visible")));
			// 
			// btngoto1
			// 
			this.btngoto1.AccessibleDescription = resources.GetString("btngoto1.AccessibleDescription");
			this.btngoto1.AccessibleName = resources.GetString("btngoto1.AccessibleName");
			this.btngoto1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto1.Anchor")));
			this.btngoto1.AutoSize = ((bool)(resources.GetObject("btngoto1.AutoSize")));
			this.btngoto1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto1.Dock")));
			this.btngoto1.Enabled = ((bool)(resources.GetObject("btngoto1.Enabled")));
			this.btngoto1.Font = ((System.Drawing.Font)(resources.GetObject("btngoto1.Font")));
			this.btngoto1.Image = ((System.Drawing.Image)(resources.GetObject("btngoto1.Image")));
			this.btngoto1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto1.ImageAlign")));
			this.btngoto1.ImageIndex = ((int)(resources.GetObject("btngoto1.ImageIndex")));
			this.btngoto1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto1.ImeMode")));
			this.btngoto1.Location = ((System.Drawing.Point)(resources.GetObject("btngoto1.Location")));
			this.btngoto1.Name = "btngoto1";
			this.btngoto1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto1.RightToLeft")));
			this.btngoto1.Size = ((System.Drawing.Size)(resources.GetObject("btngoto1.Size")));
			this.btngoto1.TabIndex = ((int)(resources.GetObject("btngoto1.TabIndex")));
			this.btngoto1.Text = resources.GetString("btngoto1.Text");
			this.btngoto1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto1.TextAlign")));
			this.btngoto1.Visible = ((bool)(resources.GetObject("btngoto1.Visible")));
			this.btngoto1.Click += new System.EventHandler(this.btngoto1_Click);
			// 
			// btngoto2
			// 
			this.btngoto2.AccessibleDescription = resources.GetString("btngoto2.AccessibleDescription");
			this.btngoto2.AccessibleName = resources.GetString("btngoto2.AccessibleName");
			this.btngoto2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto2.Anchor")));
			this.btngoto2.AutoSize = ((bool)(resources.GetObject("btngoto2.AutoSize")));
			this.btngoto2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto2.Dock")));
			this.btngoto2.Enabled = ((bool)(resources.GetObject("btngoto2.Enabled")));
			this.btngoto2.Font = ((System.Drawing.Font)(resources.GetObject("btngoto2.Font")));
			this.btngoto2.Image = ((System.Drawing.Image)(resources.GetObject("btngoto2.Image")));
			this.btngoto2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto2.ImageAlign")));
			this.btngoto2.ImageIndex = ((int)(resources.GetObject("btngoto2.ImageIndex")));
			this.btngoto2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto2.ImeMode")));
			this.btngoto2.Location = ((System.Drawing.Point)(resources.GetObject("btngoto2.Location")));
			this.btngoto2.Name = "btngoto2";
			this.btngoto2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto2.RightToLeft")));
			this.btngoto2.Size = ((System.Drawing.Size)(resources.GetObject("btngoto2.Size")));
			this.btngoto2.TabIndex = ((int)(resources.GetObject("btngoto2.TabIndex")));
			this.btngoto2.Text = resources.GetString("btngoto2.Text");
			this.btngoto2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto2.TextAlign")));
			this.btngoto2.Visible = ((bool)(resources.GetObject("btngoto2.Visible")));
			this.btngoto2.Click += new System.EventHandler(this.btngoto2_Click);
			// 
			// btngoto3
			// 
			this.btngoto3.AccessibleDescription = resources.GetString("btngoto3.AccessibleDescription");
			this.btngoto3.AccessibleName = resources.GetString("btngoto3.AccessibleName");
			this.btngoto3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto3.Anchor")));
			this.btngoto3.AutoSize = ((bool)(resources.GetObject("btngoto3.AutoSize")));
			this.btngoto3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto3.Dock")));
			this.btngoto3.Enabled = ((bool)(resources.GetObject("btngoto3.Enabled")));
			this.btngoto3.Font = ((System.Drawing.Font)(resources.GetObject("btngoto3.Font")));
			this.btngoto3.Image = ((System.Drawing.Image)(resources.GetObject("btngoto3.Image")));
			this.btngoto3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto3.ImageAlign")));
			this.btngoto3.ImageIndex = ((int)(resources.GetObject("btngoto3.ImageIndex")));
			this.btngoto3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto3.ImeMode")));
			this.btngoto3.Location = ((System.Drawing.Point)(resources.GetObject("btngoto3.Location")));
			this.btngoto3.Name = "btngoto3";
			this.btngoto3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto3.RightToLeft")));
			this.btngoto3.Size = ((System.Drawing.Size)(resources.GetObject("btngoto3.Size")));
			this.btngoto3.TabIndex = ((int)(resources.GetObject("btngoto3.TabIndex")));
			this.btngoto3.Text = resources.GetString("btngoto3.Text");
			this.btngoto3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto3.TextAlign")));
			this.btngoto3.Visible = ((bool)(resources.GetObject("btngoto3.Visible")));
			this.btngoto3.Click += new System.EventHandler(this.btngoto3_Click);
			// 
			// btngoto4
			// 
			this.btngoto4.AccessibleDescription = resources.GetString("btngoto4.AccessibleDescription");
			this.btngoto4.AccessibleName = resources.GetString("btngoto4.AccessibleName");
			this.btngoto4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto4.Anchor")));
			this.btngoto4.AutoSize = ((bool)(resources.GetObject("btngoto4.AutoSize")));
			this.btngoto4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto4.Dock")));
			this.btngoto4.Enabled = ((bool)(resources.GetObject("btngoto4.Enabled")));
			this.btngoto4.Font = ((System.Drawing.Font)(resources.GetObject("btngoto4.Font")));
			this.btngoto4.Image = ((System.Drawing.Image)(resources.GetObject("btngoto4.Image")));
			this.btngoto4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto4.ImageAlign")));
			this.btngoto4.ImageIndex = ((int)(resources.GetObject("btngoto4.ImageIndex")));
			this.btngoto4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto4.ImeMode")));
			this.btngoto4.Location = ((System.Drawing.Point)(resources.GetObject("btngoto4.Location")));
			this.btngoto4.Name = "btngoto4";
			this.btngoto4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto4.RightToLeft")));
			this.btngoto4.Size = ((System.Drawing.Size)(resources.GetObject("btngoto4.Size")));
			this.btngoto4.TabIndex = ((int)(resources.GetObject("btngoto4.TabIndex")));
			this.btngoto4.Text = resources.GetString("btngoto4.Text");
			this.btngoto4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto4.TextAlign")));
			this.btngoto4.Visible = ((bool)(resources.GetObject("btngoto4.Visible")));
			this.btngoto4.Click += new System.EventHandler(this.btngoto4_Click);
			// 
			// btngoto5
			// 
			this.btngoto5.AccessibleDescription = resources.GetString("btngoto5.AccessibleDescription");
			this.btngoto5.AccessibleName = resources.GetString("btngoto5.AccessibleName");
			this.btngoto5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto5.Anchor")));
			this.btngoto5.AutoSize = ((bool)(resources.GetObject("btngoto5.AutoSize")));
			this.btngoto5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto5.Dock")));
			this.btngoto5.Enabled = ((bool)(resources.GetObject("btngoto5.Enabled")));
			this.btngoto5.Font = ((System.Drawing.Font)(resources.GetObject("btngoto5.Font")));
			this.btngoto5.Image = ((System.Drawing.Image)(resources.GetObject("btngoto5.Image")));
			this.btngoto5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto5.ImageAlign")));
			this.btngoto5.ImageIndex = ((int)(resources.GetObject("btngoto5.ImageIndex")));
			this.btngoto5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto5.ImeMode")));
			this.btngoto5.Location = ((System.Drawing.Point)(resources.GetObject("btngoto5.Location")));
			this.btngoto5.Name = "btngoto5";
			this.btngoto5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto5.RightToLeft")));
			this.btngoto5.Size = ((System.Drawing.Size)(resources.GetObject("btngoto5.Size")));
			this.btngoto5.TabIndex = ((int)(resources.GetObject("btngoto5.TabIndex")));
			this.btngoto5.Text = resources.GetString("btngoto5.Text");
			this.btngoto5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto5.TextAlign")));
			this.btngoto5.Visible = ((bool)(resources.GetObject("btngoto5.Visible")));
			this.btngoto5.Click += new System.EventHandler(this.btngoto5_Click);
			// 
			// btngoto6
			// 
			this.btngoto6.AccessibleDescription = resources.GetString("btngoto6.AccessibleDescription");
			this.btngoto6.AccessibleName = resources.GetString("btngoto6.AccessibleName");
			this.btngoto6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto6.Anchor")));
			this.btngoto6.AutoSize = ((bool)(resources.GetObject("btngoto6.AutoSize")));
			this.btngoto6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto6.Dock")));
			this.btngoto6.Enabled = ((bool)(resources.GetObject("btngoto6.Enabled")));
			this.btngoto6.Font = ((System.Drawing.Font)(resources.GetObject("btngoto6.Font")));
			this.btngoto6.Image = ((System.Drawing.Image)(resources.GetObject("btngoto6.Image")));
			this.btngoto6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto6.ImageAlign")));
			this.btngoto6.ImageIndex = ((int)(resources.GetObject("btngoto6.ImageIndex")));
			this.btngoto6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto6.ImeMode")));
			this.btngoto6.Location = ((System.Drawing.Point)(resources.GetObject("btngoto6.Location")));
			this.btngoto6.Name = "btngoto6";
			this.btngoto6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto6.RightToLeft")));
			this.btngoto6.Size = ((System.Drawing.Size)(resources.GetObject("btngoto6.Size")));
			this.btngoto6.TabIndex = ((int)(resources.GetObject("btngoto6.TabIndex")));
			this.btngoto6.Text = resources.GetString("btngoto6.Text");
			this.btngoto6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto6.TextAlign")));
			this.btngoto6.Visible = ((bool)(resources.GetObject("btngoto6.Visible")));
			this.btngoto6.Click += new System.EventHandler(this.btngoto6_Click);
			// 
			// btngoto7
			// 
			this.btngoto7.AccessibleDescription = resources.GetString("btngoto7.AccessibleDescription");
			this.btngoto7.AccessibleName = resources.GetString("btngoto7.AccessibleName");
			this.btngoto7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto7.Anchor")));
			this.btngoto7.AutoSize = ((bool)(resources.GetObject("btngoto7.AutoSize")));
			this.btngoto7.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto7.Dock")));
			this.btngoto7.Enabled = ((bool)(resources.GetObject("btngoto7.Enabled")));
			this.btngoto7.Font = ((System.Drawing.Font)(resources.GetObject("btngoto7.Font")));
			this.btngoto7.Image = ((System.Drawing.Image)(resources.GetObject("btngoto7.Image")));
			this.btngoto7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto7.ImageAlign")));
			this.btngoto7.ImageIndex = ((int)(resources.GetObject("btngoto7.ImageIndex")));
			this.btngoto7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto7.ImeMode")));
			this.btngoto7.Location = ((System.Drawing.Point)(resources.GetObject("btngoto7.Location")));
			this.btngoto7.Name = "btngoto7";
			this.btngoto7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto7.RightToLeft")));
			this.btngoto7.Size = ((System.Drawing.Size)(resources.GetObject("btngoto7.Size")));
			this.btngoto7.TabIndex = ((int)(resources.GetObject("btngoto7.TabIndex")));
			this.btngoto7.Text = resources.GetString("btngoto7.Text");
			this.btngoto7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto7.TextAlign")));
			this.btngoto7.Visible = ((bool)(resources.GetObject("btngoto7.Visible")));
			this.btngoto7.Click += new System.EventHandler(this.btngoto7_Click);
			// 
			// btngoto8
			// 
			this.btngoto8.AccessibleDescription = resources.GetString("btngoto8.AccessibleDescription");
			this.btngoto8.AccessibleName = resources.GetString("btngoto8.AccessibleName");
			this.btngoto8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto8.Anchor")));
			this.btngoto8.AutoSize = ((bool)(resources.GetObject("btngoto8.AutoSize")));
			this.btngoto8.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto8.Dock")));
			this.btngoto8.Enabled = ((bool)(resources.GetObject("btngoto8.Enabled")));
			this.btngoto8.Font = ((System.Drawing.Font)(resources.GetObject("btngoto8.Font")));
			this.btngoto8.Image = ((System.Drawing.Image)(resources.GetObject("btngoto8.Image")));
			this.btngoto8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto8.ImageAlign")));
			this.btngoto8.ImageIndex = ((int)(resources.GetObject("btngoto8.ImageIndex")));
			this.btngoto8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto8.ImeMode")));
			this.btngoto8.Location = ((System.Drawing.Point)(resources.GetObject("btngoto8.Location")));
			this.btngoto8.Name = "btngoto8";
			this.btngoto8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto8.RightToLeft")));
			this.btngoto8.Size = ((System.Drawing.Size)(resources.GetObject("btngoto8.Size")));
			this.btngoto8.TabIndex = ((int)(resources.GetObject("btngoto8.TabIndex")));
			this.btngoto8.Text = resources.GetString("btngoto8.Text");
			this.btngoto8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto8.TextAlign")));
			this.btngoto8.Visible = ((bool)(resources.GetObject("btngoto8.Visible")));
			this.btngoto8.Click += new System.EventHandler(this.btngoto8_Click);
			// 
			// btngoto9
			// 
			this.btngoto9.AccessibleDescription = resources.GetString("btngoto9.AccessibleDescription");
			this.btngoto9.AccessibleName = resources.GetString("btngoto9.AccessibleName");
			this.btngoto9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto9.Anchor")));
			this.btngoto9.AutoSize = ((bool)(resources.GetObject("btngoto9.AutoSize")));
			this.btngoto9.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto9.Dock")));
			this.btngoto9.Enabled = ((bool)(resources.GetObject("btngoto9.Enabled")));
			this.btngoto9.Font = ((System.Drawing.Font)(resources.GetObject("btngoto9.Font")));
			this.btngoto9.Image = ((System.Drawing.Image)(resources.GetObject("btngoto9.Image")));
			this.btngoto9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto9.ImageAlign")));
			this.btngoto9.ImageIndex = ((int)(resources.GetObject("btngoto9.ImageIndex")));
			this.btngoto9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto9.ImeMode")));
			this.btngoto9.Location = ((System.Drawing.Point)(resources.GetObject("btngoto9.Location")));
			this.btngoto9.Name = "btngoto9";
			this.btngoto9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto9.RightToLeft")));
			this.btngoto9.Size = ((System.Drawing.Size)(resources.GetObject("btngoto9.Size")));
			this.btngoto9.TabIndex = ((int)(resources.GetObject("btngoto9.TabIndex")));
			this.btngoto9.Text = resources.GetString("btngoto9.Text");
			this.btngoto9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto9.TextAlign")));
			this.btngoto9.Visible = ((bool)(resources.GetObject("btngoto9.Visible")));
			this.btngoto9.Click += new System.EventHandler(this.btngoto9_Click);
			// 
			// btngoto10
			// 
			this.btngoto10.AccessibleDescription = resources.GetString("btngoto10.AccessibleDescription");
			this.btngoto10.AccessibleName = resources.GetString("btngoto10.AccessibleName");
			this.btngoto10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btngoto10.Anchor")));
			this.btngoto10.AutoSize = ((bool)(resources.GetObject("btngoto10.AutoSize")));
			this.btngoto10.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btngoto10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btngoto10.Dock")));
			this.btngoto10.Enabled = ((bool)(resources.GetObject("btngoto10.Enabled")));
			this.btngoto10.Font = ((System.Drawing.Font)(resources.GetObject("btngoto10.Font")));
			this.btngoto10.Image = ((System.Drawing.Image)(resources.GetObject("btngoto10.Image")));
			this.btngoto10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto10.ImageAlign")));
			this.btngoto10.ImageIndex = ((int)(resources.GetObject("btngoto10.ImageIndex")));
			this.btngoto10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btngoto10.ImeMode")));
			this.btngoto10.Location = ((System.Drawing.Point)(resources.GetObject("btngoto10.Location")));
			this.btngoto10.Name = "btngoto10";
			this.btngoto10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btngoto10.RightToLeft")));
			this.btngoto10.Size = ((System.Drawing.Size)(resources.GetObject("btngoto10.Size")));
			this.btngoto10.TabIndex = ((int)(resources.GetObject("btngoto10.TabIndex")));
			this.btngoto10.Text = resources.GetString("btngoto10.Text");
			this.btngoto10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btngoto10.TextAlign")));
			this.btngoto10.Visible = ((bool)(resources.GetObject("btngoto10.Visible")));
			this.btngoto10.Click += new System.EventHandler(this.btngoto10_Click);
			// 
			// label38
			// 
			this.label38.AccessibleDescription = resources.GetString("label38.AccessibleDescription");
			this.label38.AccessibleName = resources.GetString("label38.AccessibleName");
			this.label38.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label38.Anchor")));
			this.label38.AutoSize = ((bool)(resources.GetObject("label38.AutoSize")));
			this.label38.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label38.Dock")));
			this.label38.Enabled = ((bool)(resources.GetObject("label38.Enabled")));
			this.label38.Font = ((System.Drawing.Font)(resources.GetObject("label38.Font")));
			this.label38.Image = ((System.Drawing.Image)(resources.GetObject("label38.Image")));
			this.label38.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label38.ImageAlign")));
			this.label38.ImageIndex = ((int)(resources.GetObject("label38.ImageIndex")));
			this.label38.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label38.ImeMode")));
			this.label38.Location = ((System.Drawing.Point)(resources.GetObject("label38.Location")));
			this.label38.Name = "label38";
			this.label38.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label38.RightToLeft")));
			this.label38.Size = ((System.Drawing.Size)(resources.GetObject("label38.Size")));
			this.label38.TabIndex = ((int)(resources.GetObject("label38.TabIndex")));
			this.label38.Text = resources.GetString("label38.Text");
			this.label38.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label38.TextAlign")));
			this.label38.Visible = ((bool)(resources.GetObject("label38.Visible")));
			// 
			// label39
			// 
			this.label39.AccessibleDescription = resources.GetString("label39.AccessibleDescription");
			this.label39.AccessibleName = resources.GetString("label39.AccessibleName");
			this.label39.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label39.Anchor")));
			this.label39.AutoSize = ((bool)(resources.GetObject("label39.AutoSize")));
			this.label39.BackColor = System.Drawing.Color.Transparent;
			this.label39.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label39.Dock")));
			this.label39.Enabled = ((bool)(resources.GetObject("label39.Enabled")));
			this.label39.Font = ((System.Drawing.Font)(resources.GetObject("label39.Font")));
			this.label39.Image = ((System.Drawing.Image)(resources.GetObject("label39.Image")));
			this.label39.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label39.ImageAlign")));
			this.label39.ImageIndex = ((int)(resources.GetObject("label39.ImageIndex")));
			this.label39.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label39.ImeMode")));
			this.label39.Location = ((System.Drawing.Point)(resources.GetObject("label39.Location")));
			this.label39.Name = "label39";
			this.label39.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label39.RightToLeft")));
			this.label39.Size = ((System.Drawing.Size)(resources.GetObject("label39.Size")));
			this.label39.TabIndex = ((int)(resources.GetObject("label39.TabIndex")));
			this.label39.Text = resources.GetString("label39.Text");
			this.label39.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label39.TextAlign")));
			this.label39.Visible = ((bool)(resources.GetObject("label39.Visible")));
			// 
			// btnpattern1
			// 
			this.btnpattern1.AccessibleDescription = resources.GetString("btnpattern1.AccessibleDescription");
			this.btnpattern1.AccessibleName = resources.GetString("btnpattern1.AccessibleName");
			this.btnpattern1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnpattern1.Anchor")));
			this.btnpattern1.AutoSize = ((bool)(resources.GetObject("btnpattern1.AutoSize")));
			this.btnpattern1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnpattern1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnpattern1.Dock")));
			this.btnpattern1.Enabled = ((bool)(resources.GetObject("btnpattern1.Enabled")));
			this.btnpattern1.Font = ((System.Drawing.Font)(resources.GetObject("btnpattern1.Font")));
			this.btnpattern1.Image = ((System.Drawing.Image)(resources.GetObject("btnpattern1.Image")));
			this.btnpattern1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern1.ImageAlign")));
			this.btnpattern1.ImageIndex = ((int)(resources.GetObject("btnpattern1.ImageIndex")));
			this.btnpattern1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnpattern1.ImeMode")));
			this.btnpattern1.Location = ((System.Drawing.Point)(resources.GetObject("btnpattern1.Location")));
			this.btnpattern1.Name = "btnpattern1";
			this.btnpattern1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnpattern1.RightToLeft")));
			this.btnpattern1.Size = ((System.Drawing.Size)(resources.GetObject("btnpattern1.Size")));
			this.btnpattern1.TabIndex = ((int)(resources.GetObject("btnpattern1.TabIndex")));
			this.btnpattern1.Text = resources.GetString("btnpattern1.Text");
			this.btnpattern1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern1.TextAlign")));
			this.btnpattern1.Visible = ((bool)(resources.GetObject("btnpattern1.Visible")));
			this.btnpattern1.Click += new System.EventHandler(this.btnpattern1_Click);
			// 
			// btnpattern2
			// 
			this.btnpattern2.AccessibleDescription = resources.GetString("btnpattern2.AccessibleDescription");
			this.btnpattern2.AccessibleName = resources.GetString("btnpattern2.AccessibleName");
			this.btnpattern2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnpattern2.Anchor")));
			this.btnpattern2.AutoSize = ((bool)(resources.GetObject("btnpattern2.AutoSize")));
			this.btnpattern2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnpattern2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnpattern2.Dock")));
			this.btnpattern2.Enabled = ((bool)(resources.GetObject("btnpattern2.Enabled")));
			this.btnpattern2.Font = ((System.Drawing.Font)(resources.GetObject("btnpattern2.Font")));
			this.btnpattern2.Image = ((System.Drawing.Image)(resources.GetObject("btnpattern2.Image")));
			this.btnpattern2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern2.ImageAlign")));
			this.btnpattern2.ImageIndex = ((int)(resources.GetObject("btnpattern2.ImageIndex")));
			this.btnpattern2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnpattern2.ImeMode")));
			this.btnpattern2.Location = ((System.Drawing.Point)(resources.GetObject("btnpattern2.Location")));
			this.btnpattern2.Name = "btnpattern2";
			this.btnpattern2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnpattern2.RightToLeft")));
			this.btnpattern2.Size = ((System.Drawing.Size)(resources.GetObject("btnpattern2.Size")));
			this.btnpattern2.TabIndex = ((int)(resources.GetObject("btnpattern2.TabIndex")));
			this.btnpattern2.Text = resources.GetString("btnpattern2.Text");
			this.btnpattern2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern2.TextAlign")));
			this.btnpattern2.Visible = ((bool)(resources.GetObject("btnpattern2.Visible")));
			this.btnpattern2.Click += new System.EventHandler(this.btnpattern2_Click);
			// 
			// btnpattern3
			// 
			this.btnpattern3.AccessibleDescription = resources.GetString("btnpattern3.AccessibleDescription");
			this.btnpattern3.AccessibleName = resources.GetString("btnpattern3.AccessibleName");
			this.btnpattern3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnpattern3.Anchor")));
			this.btnpattern3.AutoSize = ((bool)(resources.GetObject("btnpattern3.AutoSize")));
			this.btnpattern3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnpattern3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnpattern3.Dock")));
			this.btnpattern3.Enabled = ((bool)(resources.GetObject("btnpattern3.Enabled")));
			this.btnpattern3.Font = ((System.Drawing.Font)(resources.GetObject("btnpattern3.Font")));
			this.btnpattern3.Image = ((System.Drawing.Image)(resources.GetObject("btnpattern3.Image")));
			this.btnpattern3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern3.ImageAlign")));
			this.btnpattern3.ImageIndex = ((int)(resources.GetObject("btnpattern3.ImageIndex")));
			this.btnpattern3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnpattern3.ImeMode")));
			this.btnpattern3.Location = ((System.Drawing.Point)(resources.GetObject("btnpattern3.Location")));
			this.btnpattern3.Name = "btnpattern3";
			this.btnpattern3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnpattern3.RightToLeft")));
			this.btnpattern3.Size = ((System.Drawing.Size)(resources.GetObject("btnpattern3.Size")));
			this.btnpattern3.TabIndex = ((int)(resources.GetObject("btnpattern3.TabIndex")));
			this.btnpattern3.Text = resources.GetString("btnpattern3.Text");
			this.btnpattern3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnpattern3.TextAlign")));
			this.btnpattern3.Visible = ((bool)(resources.GetObject("btnpattern3.Visible")));
			this.btnpattern3.Click += new System.EventHandler(this.btnpattern3_Click);
			// 
			// label43
			// 
			this.label43.AccessibleDescription = resources.GetString("label43.AccessibleDescription");
			this.label43.AccessibleName = resources.GetString("label43.AccessibleName");
			this.label43.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label43.Anchor")));
			this.label43.AutoSize = ((bool)(resources.GetObject("label43.AutoSize")));
			this.label43.BackColor = System.Drawing.Color.Transparent;
			this.label43.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label43.Dock")));
			this.label43.Enabled = ((bool)(resources.GetObject("label43.Enabled")));
			this.label43.Font = ((System.Drawing.Font)(resources.GetObject("label43.Font")));
			this.label43.Image = ((System.Drawing.Image)(resources.GetObject("label43.Image")));
			this.label43.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label43.ImageAlign")));
			this.label43.ImageIndex = ((int)(resources.GetObject("label43.ImageIndex")));
			this.label43.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label43.ImeMode")));
			this.label43.Location = ((System.Drawing.Point)(resources.GetObject("label43.Location")));
			this.label43.Name = "label43";
			this.label43.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label43.RightToLeft")));
			this.label43.Size = ((System.Drawing.Size)(resources.GetObject("label43.Size")));
			this.label43.TabIndex = ((int)(resources.GetObject("label43.TabIndex")));
			this.label43.Text = resources.GetString("label43.Text");
			this.label43.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label43.TextAlign")));
			this.label43.Visible = ((bool)(resources.GetObject("label43.Visible")));
			// 
			// channeltext
			// 
			this.channeltext.AccessibleDescription = resources.GetString("channeltext.AccessibleDescription");
			this.channeltext.AccessibleName = resources.GetString("channeltext.AccessibleName");
			this.channeltext.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("channeltext.Anchor")));
			this.channeltext.AutoSize = ((bool)(resources.GetObject("channeltext.AutoSize")));
			this.channeltext.BackColor = System.Drawing.Color.Transparent;
			this.channeltext.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("channeltext.Dock")));
			this.channeltext.Enabled = ((bool)(resources.GetObject("channeltext.Enabled")));
			this.channeltext.Font = ((System.Drawing.Font)(resources.GetObject("channeltext.Font")));
			this.channeltext.Image = ((System.Drawing.Image)(resources.GetObject("channeltext.Image")));
			this.channeltext.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("channeltext.ImageAlign")));
			this.channeltext.ImageIndex = ((int)(resources.GetObject("channeltext.ImageIndex")));
			this.channeltext.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("channeltext.ImeMode")));
			this.channeltext.Location = ((System.Drawing.Point)(resources.GetObject("channeltext.Location")));
			this.channeltext.Name = "channeltext";
			this.channeltext.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("channeltext.RightToLeft")));
			this.channeltext.Size = ((System.Drawing.Size)(resources.GetObject("channeltext.Size")));
			this.channeltext.TabIndex = ((int)(resources.GetObject("channeltext.TabIndex")));
			this.channeltext.Text = resources.GetString("channeltext.Text");
			this.channeltext.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("channeltext.TextAlign")));
			this.channeltext.Visible = ((bool)(resources.GetObject("channeltext.Visible")));
			// 
			// cboChannel
			// 
			this.cboChannel.AccessibleDescription = resources.GetString("cboChannel.AccessibleDescription");
			this.cboChannel.AccessibleName = resources.GetString("cboChannel.AccessibleName");
			this.cboChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboChannel.Anchor")));
			this.cboChannel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboChannel.BackgroundImage")));
			this.cboChannel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboChannel.Dock")));
			this.cboChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboChannel.Enabled = ((bool)(resources.GetObject("cboChannel.Enabled")));
			this.cboChannel.Font = ((System.Drawing.Font)(resources.GetObject("cboChannel.Font")));
			this.cboChannel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboChannel.ImeMode")));
			this.cboChannel.IntegralHeight = ((bool)(resources.GetObject("cboChannel.IntegralHeight")));
			this.cboChannel.ItemHeight = ((int)(resources.GetObject("cboChannel.ItemHeight")));
			this.cboChannel.Location = ((System.Drawing.Point)(resources.GetObject("cboChannel.Location")));
			this.cboChannel.MaxDropDownItems = ((int)(resources.GetObject("cboChannel.MaxDropDownItems")));
			this.cboChannel.MaxLength = ((int)(resources.GetObject("cboChannel.MaxLength")));
			this.cboChannel.Name = "cboChannel";
			this.cboChannel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboChannel.RightToLeft")));
			this.cboChannel.Size = ((System.Drawing.Size)(resources.GetObject("cboChannel.Size")));
			this.cboChannel.TabIndex = ((int)(resources.GetObject("cboChannel.TabIndex")));
			this.cboChannel.Text = resources.GetString("cboChannel.Text");
			this.cboChannel.Visible = ((bool)(resources.GetObject("cboChannel.Visible")));
			this.cboChannel.SelectedIndexChanged += new System.EventHandler(this.cboChannel_SelectedIndexChanged);
			// 
			// PtzControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.cboChannel);
			this.Controls.Add(this.channeltext);
			this.Controls.Add(this.label43);
			this.Controls.Add(this.btnpattern3);
			this.Controls.Add(this.btnpattern2);
			this.Controls.Add(this.btnpattern1);
			this.Controls.Add(this.label39);
			this.Controls.Add(this.label38);
			this.Controls.Add(this.btngoto10);
			this.Controls.Add(this.btngoto9);
			this.Controls.Add(this.btngoto8);
			this.Controls.Add(this.btngoto7);
			this.Controls.Add(this.btngoto6);
			this.Controls.Add(this.btngoto5);
			this.Controls.Add(this.btngoto4);
			this.Controls.Add(this.btngoto3);
			this.Controls.Add(this.btngoto2);
			this.Controls.Add(this.btngoto1);
			this.Controls.Add(this.label27);
			this.Controls.Add(this.label26);
			this.Controls.Add(this.label25);
			this.Controls.Add(this.btnset10);
			this.Controls.Add(this.btnset9);
			this.Controls.Add(this.btnset8);
			this.Controls.Add(this.btnset7);
			this.Controls.Add(this.btnset6);
			this.Controls.Add(this.btnset5);
			this.Controls.Add(this.btnset4);
			this.Controls.Add(this.btnset3);
			this.Controls.Add(this.btnset2);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.btnset1);
			this.Controls.Add(this.btnfocusout);
			this.Controls.Add(this.btnfocusin);
			this.Controls.Add(this.btnright);
			this.Controls.Add(this.btnleft);
			this.Controls.Add(this.btndown);
			this.Controls.Add(this.btnup);
			this.Controls.Add(this.btnapertureout);
			this.Controls.Add(this.btnaperturein);
			this.Controls.Add(this.btnzoomout);
			this.Controls.Add(this.btnzoomin);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PtzControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion


		// =============================================
		// Property
		// =============================================
		public bool[] PTZChannelsState 
		{
			// Returns the stored array itself, so a caller that changes an entry changes this
			// control's array.
			get { return m_bPTZChannelsState; }
			// Any array is accepted, including null or one whose length is not 16.
			set { m_bPTZChannelsState = value; }
		}


		// =============================================
		// PTZ commands
		// =============================================
		public bool DoPTZCommand(string strCommand) 
		{
			// The request body is "ptz.set=<channel>:<command>". For example, channel 3 with
			// command "1" sends "ptz.set=3:1" to /api.htm?.
			string	s = doRequest("/api.htm?", 
				"ptz.set="+m_iChannel.ToString()+
				":"+strCommand);
			// A reply of two characters or fewer counts as failure, so a bare "OK" returns false.
			// Only a longer reply that starts with "OK" counts as success.
			if( s.Length <= 2 )
				return false;

			// For example, a reply of "OK\r\n" has four characters and starts with "OK", so the
			// command counts as sent.
			if( s.Substring(0,2)=="OK" )
				return true;
			else
				return false;
		}
		/// <summary>
		/// Every call builds a new request object from the current address, port and proxy. A
		/// change made by InitPTZWork therefore applies from the next command on.
		/// </summary>
		private string	doRequest(string strPath, string strReq) 
		{
			// A new request object is built for each command, so no connection state is kept
			// between calls.
			lordaTor.DVRNetRequest request = 
				new lordaTor.DVRNetRequest(m_sDvrIP, m_iDvrPort, m_WebProxy );		
			request.SpecifiedRespType = "text/html";
			// The reply string goes straight back to DoPTZCommand, which only checks its length
			// and first two characters.
			return request.WaitRequest(strPath, strReq);
		}


		/// <summary>
		/// The address is trimmed before use. The channel list is cleared so that the next
		/// SetcboChannel call fills it again for this recorder. The panel stays disabled until
		/// SetChannel or SetcboChannel enables it.
		/// </summary>
		public void InitPTZWork(string strDvrIP, int intDvrPort, System.Net.WebProxy wp)
		{
			// Calling Trim on a null address throws, and it does so before any field is changed.
			m_sDvrIP	= strDvrIP.Trim();
			m_iDvrPort	= intDvrPort;

			// A null proxy is stored as given and passed on to each request.
			m_WebProxy	= wp;
			cboChannel.Items.Clear();
			this.Enabled = false;
		}
		/// <summary>
		/// Only the address and port are reset here. The proxy, the channel list and the selected
		/// channel keep their values.
		/// </summary>
		public void ClearPTZWork()
		{
			// Commands sent after this go out with a null address and port 0 until InitPTZWork
			// runs again.
			m_sDvrIP = null;
			m_iDvrPort = 0;
		}


		/// <summary>
		/// The index is not checked against the list; for example, 20 becomes channel 21 even when
		/// only 4 channels are listed.
		/// </summary>
		public void SetChannel(int intChannel) 
		{
			// The caller passes a zero-based index, but commands carry base-1 numbers. For
			// example, 0 becomes channel 1.
			m_iChannel = intChannel+1;		// base-1
			cboChannel.Text = m_iChannel.ToString();
			// The panel is enabled even if the channel list is still empty.
			this.Enabled = true;
		}

		public void SetcboChannel(string strMCode) 
		{
			// The list is filled only when it is empty, so repeated calls keep the first count
			// until InitPTZWork clears it.
			if( cboChannel.Items.Count==0) 
			{
				// Stays 0 only until one of the three branches below sets 16, 9 or 4.
				int iMaxc = 0;
				// Code "2234" gives 16 channels, "2235" gives 9, and any other value, including
				// null, gives 4.
				if( strMCode == Class.DeviceFactory.MachineCode3016 )
					iMaxc = 16;
				else if( strMCode == Class.DeviceFactory.MachineCode3009 )
					iMaxc = 9;
				else
					iMaxc = 4;
				// Items are the strings "1" to the count; for example, 9 channels gives "1"
				// through "9".
				for(int i=1; i<=iMaxc; i++ ) 
					cboChannel.Items.Add(i.ToString());	
				// Setting the index raises SelectedIndexChanged, which sets the current channel to
				// 1.
				cboChannel.SelectedIndex = 0;
			}
			// The block above always adds at least 4 items, so every call reaches this line with a
			// non-empty list and enables the panel.
			if( cboChannel.Items.Count!= 0 ) 
				this.Enabled = true;
		}

		/// <summary>
		/// Convert.ToInt16 turns the selected item text into the channel number; for example, "12"
		/// becomes channel 12.
		/// </summary>
		private void cboChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Items hold the text "1" to "n", so the channel sent equals the shown number, base-1,
			// matching SetChannel.
			m_iChannel = System.Convert.ToInt16(
						cboChannel.Items[cboChannel.SelectedIndex]);
		}

		/// <summary>
		/// Movement controls act while the mouse is held. MouseDown starts the motion and MouseUp
		/// sends the matching stop code for that axis.
		/// </summary>
		private void btnup_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse button starts the motion because e.Button is not checked, and the true or
			// false result is ignored here as in every handler.
			DoPTZCommand("1");
		}

		private void btnup_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Up and down share stop code "12".
			DoPTZCommand("12");
		}


		private void btndown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Down sends "2"; its mouse-up sends the same stop code as up.
			DoPTZCommand("2");
		}

		private void btndown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("12");
		}

		private void btnleft_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Left sends "3" and right sends "4".
			DoPTZCommand("3");
		}

		private void btnleft_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Left and right share stop code "11".
			DoPTZCommand("11");
		}

		private void btnright_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("4");
		}

		private void btnright_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("11");
		}

		private void btnzoomin_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Zoom in sends "6" while zoom out sends "5", so these codes run opposite to the
			// button order.
			DoPTZCommand("6");
		}

		private void btnzoomin_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Zoom in and zoom out share stop code "13".
			DoPTZCommand("13");
		}

		private void btnzoomout_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("5");
		}

		private void btnzoomout_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("13");
		}

		private void btnfocusin_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Focus in sends "7" and focus out sends "8".
			DoPTZCommand("7");
		}

		private void btnfocusin_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Both focus directions share stop code "15".
			DoPTZCommand("15");
		}

		private void btnfocusout_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("8");
		}

		private void btnfocusout_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("15");
		}

		private void btnaperturein_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Aperture in sends "9" and aperture out sends "10".
			DoPTZCommand("9");
		}

		private void btnaperturein_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Both aperture directions share stop code "14".
			DoPTZCommand("14");
		}

		private void btnapertureout_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("10");
		}

		private void btnapertureout_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DoPTZCommand("14");
		}

		/// <summary>
		/// Store buttons 1 to 10 send codes 41 to 50, which is the button number plus 40.
		/// </summary>
		private void btnset1_Click(object sender, System.EventArgs e)
		{
			// Store buttons act on Click, so they send one code and no stop code follows.
			DoPTZCommand("41");
		}

		private void btnset2_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("42");
		}

		private void btnset3_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("43");
		}

		private void btnset4_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("44");
		}

		private void btnset5_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("45");
		}

		private void btnset6_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("46");
		}

		private void btnset7_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("47");
		}

		private void btnset8_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("48");
		}

		private void btnset9_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("49");
		}

		private void btnset10_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("50");
		}

		/// <summary>
		/// Recall buttons 1 to 10 send codes 21 to 30, which is the button number plus 20.
		/// </summary>
		private void btngoto1_Click(object sender, System.EventArgs e)
		{
			// Recall codes 21 to 30 sit apart from store codes 41 to 50, so store slot n and
			// recall slot n differ by 20.
			DoPTZCommand("21");
		}

		private void btngoto2_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("22");
		}

		private void btngoto3_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("23");
		}

		private void btngoto4_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("24");
		}

		private void btngoto5_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("25");
		}

		private void btngoto6_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("26");
		}

		private void btngoto7_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("27");
		}

		private void btngoto8_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("28");
		}

		private void btngoto9_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("29");
		}

		private void btngoto10_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("30");
		}

		/// <summary>
		/// Pattern buttons 1 to 3 send codes 101 to 103, which is the button number plus 100.
		/// </summary>
		private void btnpattern1_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("101");
		}

		private void btnpattern2_Click(object sender, System.EventArgs e)
		{
			DoPTZCommand("102");
		}

		private void btnpattern3_Click(object sender, System.EventArgs e)
		{
			// Like the store and recall buttons, pattern buttons send a single code per click, and
			// nothing here stops a running pattern.
			DoPTZCommand("103");
		}



	}
}
