using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace VALDATO
{
	/// <summary>
	/// frmCaptureViewer : shows one frame captured from a monitor tile ("Capture/Print") with
	/// its channel title and record time, and saves it as a JPEG or BMP file or prints it.
	/// </summary>
	public class frmCaptureViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// The captured frame; the caller hands over its own clone, so this form disposes it.
		/// </summary>
		private Image m_img;
		private string m_strRecordTime;
		private string m_strChannelTitle;
		/// <summary>
		/// The date format of m_strRecordTime: 0 = MM/DD/YYYY, otherwise DD/MM/YYYY.
		/// </summary>
		private short m_sDateFormat;

		private string MsgCapture1;
		private string MsgCapture2;

		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Button butPreview;
		private System.Windows.Forms.Button butPrint;
		private System.Windows.Forms.Button butClose;
		private System.Drawing.Printing.PrintDocument printDocument1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <param name="img">The frame (a clone; owned by this form from now on).</param>
		/// <param name="recordTime">The frame's record time, already formatted by the monitor.</param>
		/// <param name="channelTitle">The channel's title.</param>
		/// <param name="jpegHeader">The recorder's header of the frame; not needed to show, save or print the picture.</param>
		/// <param name="dateFormatIndex">0 = MM/DD/YYYY, 1 = DD/MM/YYYY (the Settings date format).</param>
		/// <param name="npTerm">The recorder's video standard: true = NTSC, false = PAL.</param>
		public frmCaptureViewer(Image img, string recordTime, string channelTitle, byte[] jpegHeader, short dateFormatIndex, bool npTerm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeString();

			m_img = img;
			m_strRecordTime = (recordTime == null) ? "" : recordTime;
			m_strChannelTitle = (channelTitle == null) ? "" : channelTitle;
			m_sDateFormat = dateFormatIndex;

			picImage.Image = m_img;
			lblTitle.Text = m_strChannelTitle;
			lblTime.Text = m_strRecordTime;
			if (m_img != null)
			{
				lblSize.Text = m_img.Width.ToString() + " x " + m_img.Height.ToString() + (npTerm ? "  NTSC" : "  PAL");
			}
			else
			{
				lblSize.Text = "";
				butSave.Enabled = false;
				butPreview.Enabled = false;
				butPrint.Enabled = false;
			}
			this.Text = "Capture / Print - " + m_strChannelTitle;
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
				if (m_img != null)
				{
					picImage.Image = null;
					m_img.Dispose();
					m_img = null;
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
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblSize = new System.Windows.Forms.Label();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.butSave = new System.Windows.Forms.Button();
			this.butPreview = new System.Windows.Forms.Button();
			this.butPrint = new System.Windows.Forms.Button();
			this.butClose = new System.Windows.Forms.Button();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lblTitle);
			this.pnlTop.Controls.Add(this.lblTime);
			this.pnlTop.Controls.Add(this.lblSize);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(640, 48);
			this.pnlTop.TabIndex = 0;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(8, 4);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(624, 20);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Channel";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTime
			// 
			this.lblTime.Location = new System.Drawing.Point(8, 24);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(300, 20);
			this.lblTime.TabIndex = 1;
			this.lblTime.Text = "00/00/0000 00:00:00";
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSize
			// 
			this.lblSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSize.Location = new System.Drawing.Point(432, 24);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(200, 20);
			this.lblSize.TabIndex = 2;
			this.lblSize.Text = "0 x 0";
			this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// picImage
			// 
			this.picImage.BackColor = System.Drawing.Color.Black;
			this.picImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picImage.Location = new System.Drawing.Point(0, 48);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(640, 440);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picImage.TabIndex = 1;
			this.picImage.TabStop = false;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.butSave);
			this.pnlButtons.Controls.Add(this.butPreview);
			this.pnlButtons.Controls.Add(this.butPrint);
			this.pnlButtons.Controls.Add(this.butClose);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 488);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(640, 40);
			this.pnlButtons.TabIndex = 2;
			// 
			// butSave
			// 
			this.butSave.Location = new System.Drawing.Point(8, 7);
			this.butSave.Name = "butSave";
			this.butSave.Size = new System.Drawing.Size(96, 26);
			this.butSave.TabIndex = 0;
			this.butSave.Text = "Save...";
			this.butSave.Click += new System.EventHandler(this.butSave_Click);
			// 
			// butPreview
			// 
			this.butPreview.Location = new System.Drawing.Point(112, 7);
			this.butPreview.Name = "butPreview";
			this.butPreview.Size = new System.Drawing.Size(96, 26);
			this.butPreview.TabIndex = 1;
			this.butPreview.Text = "Print preview";
			this.butPreview.Click += new System.EventHandler(this.butPreview_Click);
			// 
			// butPrint
			// 
			this.butPrint.Location = new System.Drawing.Point(216, 7);
			this.butPrint.Name = "butPrint";
			this.butPrint.Size = new System.Drawing.Size(96, 26);
			this.butPrint.TabIndex = 2;
			this.butPrint.Text = "Print...";
			this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butClose.Location = new System.Drawing.Point(536, 7);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(96, 26);
			this.butClose.TabIndex = 3;
			this.butClose.Text = "Close";
			// 
			// printDocument1
			// 
			this.printDocument1.DocumentName = "Capture";
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// frmCaptureViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butClose;
			this.ClientSize = new System.Drawing.Size(640, 528);
			this.Controls.Add(this.picImage);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.pnlTop);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(440, 300);
			this.Name = "frmCaptureViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Capture / Print";
			this.pnlTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Message texts from the VALDATO.Viewer strings.
		/// </summary>
		private void InitializeString()
		{
			ResourceManager rm = new ResourceManager("VALDATO.Viewer", System.Reflection.Assembly.GetExecutingAssembly());
			CultureInfo ci = Thread.CurrentThread.CurrentCulture;
			MsgCapture1 = rm.GetString("frmCaptureViewerMsg1", ci);
			MsgCapture2 = rm.GetString("frmCaptureViewerMsg2", ci);
		}

		/// <summary>
		/// A file name made of the channel title and the record time, e.g. "CH1_20240131_235959".
		/// </summary>
		private string GetDefaultFileName()
		{
			string strName = m_strChannelTitle.Trim();
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				strName = strName.Replace(c, '_');
			}
			if (strName == "")
			{
				strName = "Capture";
			}

			string strFormat = (m_sDateFormat == 0) ? "MM/dd/yyyy HH:mm:ss" : "dd/MM/yyyy HH:mm:ss";
			DateTime dt;
			if (DateTime.TryParseExact(m_strRecordTime.Trim(), strFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
			{
				return strName + "_" + dt.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
			}

			// Another layout of the time: its digits in the given order.
			System.Text.StringBuilder sbDigits = new System.Text.StringBuilder();
			foreach (char c in m_strRecordTime)
			{
				if (Char.IsDigit(c))
				{
					sbDigits.Append(c);
				}
			}
			if (sbDigits.Length > 0)
			{
				strName += "_" + sbDigits.ToString();
			}
			return strName;
		}

		private void butSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "JPEG image (*.jpg)|*.jpg|Bitmap image (*.bmp)|*.bmp";
			dlg.FilterIndex = 1;
			dlg.DefaultExt = "jpg";
			dlg.AddExtension = true;
			dlg.OverwritePrompt = true;
			dlg.FileName = GetDefaultFileName();
			try
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				ImageFormat fmt = ImageFormat.Jpeg;
				if (dlg.FilterIndex == 2 || Path.GetExtension(dlg.FileName).ToLower() == ".bmp")
				{
					fmt = ImageFormat.Bmp;
				}
				// A copy is saved, so the format of the shown picture does not matter.
				using (Bitmap bmp = new Bitmap(m_img))
				{
					bmp.Save(dlg.FileName, fmt);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, MsgCapture1 + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				dlg.Dispose();
			}
		}

		private void butPreview_Click(object sender, System.EventArgs e)
		{
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			try
			{
				dlg.Document = printDocument1;
				dlg.ShowDialog(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, MsgCapture2 + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				dlg.Dispose();
			}
		}

		private void butPrint_Click(object sender, System.EventArgs e)
		{
			PrintDialog dlg = new PrintDialog();
			try
			{
				dlg.Document = printDocument1;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					printDocument1.Print();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, MsgCapture2 + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				dlg.Dispose();
			}
		}

		/// <summary>
		/// One page: the channel title and the record time at the top, then the frame as large as
		/// the margins allow, keeping its proportions.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Rectangle rcMargin = e.MarginBounds;
			float fY = rcMargin.Top;

			using (Font fontTitle = new Font("Arial", 12F, FontStyle.Bold))
			using (Font fontText = new Font("Arial", 10F))
			{
				e.Graphics.DrawString(m_strChannelTitle, fontTitle, Brushes.Black, rcMargin.Left, fY);
				fY += fontTitle.GetHeight(e.Graphics) + 4;
				e.Graphics.DrawString(m_strRecordTime, fontText, Brushes.Black, rcMargin.Left, fY);
				fY += fontText.GetHeight(e.Graphics) + 8;
			}

			if (m_img != null && m_img.Width > 0 && m_img.Height > 0)
			{
				float fWidth = rcMargin.Width;
				float fHeight = rcMargin.Bottom - fY;
				float fScale = Math.Min(fWidth / m_img.Width, fHeight / m_img.Height);
				if (fScale > 0)
				{
					e.Graphics.DrawImage(m_img, rcMargin.Left, fY, m_img.Width * fScale, m_img.Height * fScale);
				}
			}
			e.HasMorePages = false;
		}
	}
}
