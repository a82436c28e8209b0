/*
 * Loads and saves the current user's view settings and opens that user's DVR devices. Layout,
 * display mode, colors, buzzer and refresh intervals are read from the USER_SET row keyed by
 * msUSER_ID and applied to the form and to both monitors, dm1 and dm2. Each settings handler
 * writes its change back to that same in-memory row and pushes it to both monitors. The two
 * preview boxes redraw a sample word from their labels' colors. The device part fills lvAvDevices
 * from the user's OWNER_DVR rows, then opens the row marked WORK_DVR: it queries the machine code,
 * may ask for a proxy, creates m_dw through DeviceFactory and sets the division mode.
 */
namespace VALDATO
{
	#region Using

	using System;
	using System.Drawing;
	
	using System.Windows.Forms;

	using System.Net;
	using System.Net.Sockets;
	using System.Resources;
	using System.Media;
	

	using System.Data;
	using System.Data.OleDb;
	using System.Collections;
	using VALDATO.Class;
	#endregion

	public partial class frmMain : System.Windows.Forms.Form
	{

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted DataTable.Select filter
		/// literal; for example ab'c becomes ab''c. Null stays null, and concatenating null into
		/// the filter adds nothing.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			return value==null ? null : value.Replace("'","''");
		}

		private void LoadInitForm()
		{
			// Every cast below needs this row to exist and needs WIN_MAX, DISPLAY_CH_MODE,
			// DISPLAY_RTIME, DISPLAY_RDATA, ALARM_BUZZER, WD_REFRESH_INTERVAL and USE-style flag
			// columns to be non-null, because casting DBNull throws InvalidCastException.
			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);

			if((bool)dr[this.ds.USER_SET.WIN_MAXColumn])
			{
				this.WindowState =System.Windows.Forms.FormWindowState.Maximized;
			}
			else
			{
				// Saved bounds are used only when all four values are present; any missing value
				// falls back to maximized.
				if(dr[this.ds.USER_SET.WIN_POS_XColumn]!=DBNull.Value&&dr[this.ds.USER_SET.WIN_POS_YColumn]!=DBNull.Value&&dr[this.ds.USER_SET.WIN_WIDTHColumn]!=DBNull.Value&&dr[this.ds.USER_SET.WIN_HEIGHTColumn]!=DBNull.Value)
				{
					// Only X is checked: a saved X of 0 or less, such as -8, maximizes the window
					// even when Y, width and height are valid.
					if((int)dr[this.ds.USER_SET.WIN_POS_XColumn]>0)
					{
						this.WindowState =System.Windows.Forms.FormWindowState.Normal;
						this.Location = new System.Drawing.Point((int)dr[this.ds.USER_SET.WIN_POS_XColumn],(int)dr[this.ds.USER_SET.WIN_POS_YColumn]);
						this.Size = new System.Drawing.Size((int)dr[this.ds.USER_SET.WIN_WIDTHColumn],(int)dr[this.ds.USER_SET.WIN_HEIGHTColumn]);

					}
					else
					{
						this.WindowState =System.Windows.Forms.FormWindowState.Maximized;
					}
				}
				else
				{
					this.WindowState =System.Windows.Forms.FormWindowState.Maximized;
				}
			}

			if(dr[this.ds.USER_SET.KEY_PANLE_HEIGHTColumn]!=DBNull.Value)
			{
				this.pnlAvailable.Height = (int)dr[this.ds.USER_SET.KEY_PANLE_HEIGHTColumn];
			}

			ToolBarButton tb = FindToolBarButton(this.tbMain,"Shrink");

			// A stored width other than 25 is remembered in miLeftTabWidth and gives the button
			// image 12 and Tip20. Exactly 25 gives image 13 and Tip19 and leaves miLeftTabWidth
			// unchanged.
			if(dr[this.ds.USER_SET.KEY_TAB_WIDTHColumn]!=DBNull.Value)
			{
				this.tabDevices.Width = (int)dr[this.ds.USER_SET.KEY_TAB_WIDTHColumn];
				if(this.tabDevices.Width!=25)
				{				
					this.miLeftTabWidth=this.tabDevices.Width;
					tb.ImageIndex = 12;
					tb.ToolTipText = this.Tip20;
				}
				else
				{
					tb.ImageIndex = 13;
					tb.ToolTipText = this.Tip19;
				}
			}
			else
			{
				this.tabDevices.Width = miLeftTabWidth;
				tb.ImageIndex = 12;
				tb.ToolTipText = this.Tip20;
			}

			// The same integer is the combo index and the DisplayChannelMode value, so it must lie
			// within the combo's item range or SelectedIndex throws.
			int dispMode=(int)dr[this.ds.USER_SET.DISPLAY_CH_MODEColumn];
			this.cboDisplayMode.SelectedIndex =dispMode;
			
			this.dm1.DisplayCHMode =(lordaTor.DisplayChannelMode)dispMode;
			this.dm2.DisplayCHMode =(lordaTor.DisplayChannelMode)dispMode;
			// The stored value is the color as picked, and the label shows it unchanged. The
			// monitors always get an alpha of 125 out of 255. For example, stored opaque red
			// reaches dm1 and dm2 semi-transparent while the label stays opaque.
			if(dr[this.ds.USER_SET.DISPLAY_CH_COLORColumn]!=DBNull.Value)
			{
				Color c = System.Drawing.Color.FromArgb((int)dr[this.ds.USER_SET.DISPLAY_CH_COLORColumn]);
				if(c.A !=125)
				{
					this.dm1.DisplayCHColor= System.Drawing.Color.FromArgb(125,c);
					this.dm2.DisplayCHColor= System.Drawing.Color.FromArgb(125,c);
				}
				else
				{
					this.dm1.DisplayCHColor=c;
					this.dm2.DisplayCHColor=c;
				}
				this.lblFillColor.BackColor=c;

			}
			else
			{
				// With nothing stored, the label takes the monitor's current color and both
				// monitors are reset to that color at alpha 125.
				Color c1 = this.dm1.DisplayCHColor;
				this.lblFillColor.BackColor=this.dm1.DisplayCHColor;
				this.dm1.DisplayCHColor= System.Drawing.Color.FromArgb(125,c1);
				this.dm2.DisplayCHColor= System.Drawing.Color.FromArgb(125,c1);
			}			
		
			// The label first shows the monitor's existing border color and is replaced only when
			// a stored border color exists. Border colors are never forced to alpha 125.
			this.lblBorderColor.BackColor=this.dm1.DisplayCHBorderColor;
			if(dr[this.ds.USER_SET.DISPLAY_CH_BORDER_COLORColumn]!=DBNull.Value)
			{
				Color c = System.Drawing.Color.FromArgb((int)dr[this.ds.USER_SET.DISPLAY_CH_BORDER_COLORColumn]);
				this.dm1.DisplayCHBorderColor=c;
				this.dm2.DisplayCHBorderColor=c;
				this.lblBorderColor.BackColor=c;
			}

			// This only selects the combo entry. The monitors' DisplayRecordTime is changed by
			// cboDisplayMode2_SelectedIndexChanged, and only while playing or paused.
			bool DisplayRT=(bool)dr[this.ds.USER_SET.DISPLAY_RTIMEColumn];
			if(!DisplayRT)
			{
				this.cboDisplayMode2.SelectedIndex=0;
			}
			else
			{
				this.cboDisplayMode2.SelectedIndex=1;
			}

			// The column must hold an Int16 for this cast. Both branches pass the raw value to the
			// monitors, so a stored 2 selects combo index 1 while the monitors receive 2.
			short RecordData=(short)dr[this.ds.USER_SET.DISPLAY_RDATAColumn];
			if(RecordData==0)
			{
				this.cboDisplayMode3.SelectedIndex=0;		
				this.dm1.DisplayRecordData = RecordData;
				this.dm2.DisplayRecordData = RecordData;
			}				
			else
			{
				this.cboDisplayMode3.SelectedIndex=1;
				this.dm1.DisplayRecordData = RecordData;
				this.dm2.DisplayRecordData = RecordData;
			}			
			
			if(dr[this.ds.USER_SET.RTIME_COLORColumn]!=DBNull.Value)
			{
				Color c = System.Drawing.Color.FromArgb((int)dr[this.ds.USER_SET.RTIME_COLORColumn]);
				if(c.A !=125)
				{
					this.dm1.DisplayRTColor= System.Drawing.Color.FromArgb(125,c);
					this.dm2.DisplayRTColor= System.Drawing.Color.FromArgb(125,c);
				}
				else
				{
					this.dm1.DisplayRTColor=c;
					this.dm2.DisplayRTColor=c;
				}
				this.lblFillColor2.BackColor=c;
			}
			else
			{
				Color c1 =this.dm1.DisplayRTColor;
				this.lblFillColor2.BackColor=c1;
				this.dm1.DisplayRTColor= System.Drawing.Color.FromArgb(125,c1);
				this.dm2.DisplayRTColor= System.Drawing.Color.FromArgb(125,c1);
			}
			this.lblBorderColor2.BackColor=this.dm1.DisplayRTBorderColor;
			if(dr[this.ds.USER_SET.RTIME_BORDER_COLORColumn]!=DBNull.Value)
			{
				Color c = System.Drawing.Color.FromArgb((int)dr[this.ds.USER_SET.RTIME_BORDER_COLORColumn]);
				this.dm1.DisplayRTBorderColor=c;
				this.dm2.DisplayRTBorderColor=c;
				this.lblBorderColor2.BackColor=c;
			}

			bool alarmBuzzer=(bool)dr[this.ds.USER_SET.ALARM_BUZZERColumn];
			if(alarmBuzzer)
			{
				this.rdoAlarmBuzzerOn.Checked=true;
				this.dm1.AlarmBuzzerOn=true;
				this.dm2.AlarmBuzzerOn=true;
			}
			else
			{
				this.rdoAlarmBuzzerOff.Checked=true;
				this.dm1.AlarmBuzzerOn=false;
				this.dm2.AlarmBuzzerOn=false;
			}

			// NumericUpDown.Value throws if the stored number is outside Minimum and Maximum. This
			// line has no guard, while the next one falls back to Minimum on any failure,
			// including a null or out-of-range value.
			this.numWDInterval.Value=(int)dr[this.ds.USER_SET.WD_REFRESH_INTERVALColumn];			

			try
			{
				this.numADInterval.Value=(int)dr[this.ds.USER_SET.AD_REFRESH_INTERVALColumn];
			}
			catch
			{
				this.numADInterval.Value=numADInterval.Minimum;
			}

			// The control holds seconds and the timer needs milliseconds; for example, 5 becomes
			// 5000.
			this.timerUDPScan.Interval = (int)(this.numADInterval.Value*1000);

			// The comparison lowercases the id first, so Admin and ADMIN also show the user group
			// box.
			if(this.msUSER_ID.ToLower()=="admin")
			{
				this.gbUsers.Visible =true;
			}
			else
			{
				this.gbUsers.Visible =false;
			}

			LoadSupportMachToMenuItems();
		}

		private void cboDisplayMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Writes the chosen index into the user row, then applies it as DisplayChannelMode to
			// both monitors.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			int disp=this.cboDisplayMode.SelectedIndex;

			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
			dr[ds.USER_SET.DISPLAY_CH_MODEColumn]=disp;
			
			this.dm1.DisplayCHMode =(lordaTor.DisplayChannelMode)disp;
			this.dm2.DisplayCHMode =(lordaTor.DisplayChannelMode)disp;

			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void butFillColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.AllowFullOpen=true;
			cdlg.AnyColor=true;
			cdlg.Color= this.lblFillColor.BackColor;
			if( cdlg.ShowDialog() == DialogResult.OK )
			{
				Color c ;
				// The alpha of 125 is applied only to the monitors' copy. The label and the row
				// keep the picked color, so LoadInitForm reapplies the same rule on the next
				// start.
				if(cdlg.Color.A !=125)
				{
					c = System.Drawing.Color.FromArgb(125,cdlg.Color);
				}
				else
				{
					c=cdlg.Color;
				}

				this.dm1.DisplayCHColor=c;
				this.dm2.DisplayCHColor=c;

				this.lblFillColor.BackColor= cdlg.Color;
					DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
				dr[ds.USER_SET.DISPLAY_CH_COLORColumn]=cdlg.Color.ToArgb();
			} 

			// Runs even when the dialog is cancelled, so the preview is redrawn either way.
			this.picDemo1.Refresh();
				
		}

		private void butBorderColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.AllowFullOpen=true;
			cdlg.AnyColor=true;
			cdlg.Color= this.lblBorderColor.BackColor;
			if( cdlg.ShowDialog() == DialogResult.OK )
			{
				// Border colors go to the monitors unchanged, with no alpha adjustment.
				this.dm1.DisplayCHBorderColor=cdlg.Color;
				this.dm2.DisplayCHBorderColor=cdlg.Color;

				this.lblBorderColor.BackColor= cdlg.Color;
				DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
				dr[ds.USER_SET.DISPLAY_CH_BORDER_COLORColumn]=cdlg.Color.ToArgb();
			} 

			this.picDemo1.Refresh();			
		}

		private void picDemo1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The preview reads its colors from the labels, so each label's BackColor is what the
			// sample word shows.
			Graphics myGraphics =e.Graphics ;
			Color c=lblFillColor.BackColor;
			Color c2=lblBorderColor.BackColor;
			DisplayDemoWord(myGraphics,c,c2);
	

		}

		/// <summary>
		/// Builds an outline path of the word and fills it, then strokes it, so the border is drawn
		/// over the fill. AddString treats the font size of 14 as an em size in the Graphics'
		/// units. Every GDI+ object created here is disposed before returning.
		/// </summary>
		private void DisplayDemoWord(Graphics myGraphics,Color clrFill,Color clrBorder)
		{
			

			StringFormat sf = new StringFormat();

			Font demoFont = new Font("Arial Black",14);

			string s="Demo";

			SolidBrush fillBrush = new SolidBrush(clrFill);

			PointF p=new PointF(1,1);

			 System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			gp.AddString(s,demoFont.FontFamily,(int)demoFont.Style,demoFont.Size ,p,sf);
			myGraphics.FillPath(fillBrush,gp);
		  
			System.Drawing.Pen borderPen =new Pen( clrBorder );
			myGraphics.DrawPath(borderPen , gp);

			borderPen.Dispose();
			gp.Dispose();
			fillBrush.Dispose();
			demoFont.Dispose();
			sf.Dispose();
		}

		private void cboDisplayMode2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			int disp=this.cboDisplayMode2.SelectedIndex;
			// Index 1 means show and any other index means hide.
			bool showRT = false;
			if(disp==1)showRT=true;

			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
			dr[ds.USER_SET.DISPLAY_RTIMEColumn]=showRT;

			// The row is always updated, but the monitors change only when a device exists and is
			// in Play or Pause. Otherwise they keep their previous value.
			if(this.m_dw!=null)
			{
				if(this.m_dw.WorkState ==DvrWorkStatus.Play || m_dw.WorkState ==DvrWorkStatus.Pause)
				{
					this.dm1.DisplayRecordTime =showRT;
					this.dm2.DisplayRecordTime =showRT;
				}
			}

			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void cboDisplayMode3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			int disp=this.cboDisplayMode3.SelectedIndex;
			// Index 1 stores 1 and any other index stores 0. Unlike the record-time setting, the
			// monitors are updated whenever m_dw exists, whatever its work state.
			Int16 showRData = 0;
			if(disp==1)showRData=1;

			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);			

			dr[ds.USER_SET.DISPLAY_RDATAColumn]=showRData;

			if(this.m_dw!=null)
			{
					this.dm1.DisplayRecordData = showRData;
					this.dm2.DisplayRecordData = showRData;
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void butFillColor2_Click(object sender, System.EventArgs e)
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.AllowFullOpen=true;
			cdlg.AnyColor=true;
			cdlg.Color= this.lblFillColor2.BackColor;
			if( cdlg.ShowDialog() == DialogResult.OK )
			{
				Color c ;
				// The fill color follows the same rule as butFillColor_Click: the monitors get
				// alpha 125, while the label and RTIME_COLOR keep the picked color.
				if(cdlg.Color.A !=125)
				{
					c = System.Drawing.Color.FromArgb(125,cdlg.Color);
				}
				else
				{
					c=cdlg.Color;
				}

				this.dm1.DisplayRTColor=c;
				this.dm2.DisplayRTColor=c;

				this.lblFillColor2.BackColor= cdlg.Color;

				DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
				dr[ds.USER_SET.RTIME_COLORColumn]=cdlg.Color.ToArgb();
			} 

			this.picDemo2.Refresh();
		}

		private void butBorderColor2_Click(object sender, System.EventArgs e)
		{
			ColorDialog cdlg = new ColorDialog();
			cdlg.AllowFullOpen=true;
			cdlg.AnyColor=true;
			cdlg.Color= this.lblBorderColor2.BackColor;
			if( cdlg.ShowDialog() == DialogResult.OK )
			{
				// The record-time border color is applied as picked, with no alpha change, and
				// picDemo2 is redrawn afterwards even on cancel.
				this.dm1.DisplayRTBorderColor=cdlg.Color;
				this.dm2.DisplayRTBorderColor=cdlg.Color;
				this.lblBorderColor2.BackColor= cdlg.Color;

				DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
				dr[ds.USER_SET.RTIME_BORDER_COLORColumn]=cdlg.Color.ToArgb();
			} 

			this.picDemo2.Refresh();					
		}

		private void rdoAlarmBuzzerOn_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			// This runs on both checking and unchecking of the On button. If Off is in the same
			// radio group, selecting it unchecks On and stores false here.
			bool alarmBuzzer=this.rdoAlarmBuzzerOn.Checked;

			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
			dr[ds.USER_SET.ALARM_BUZZERColumn]= alarmBuzzer;

			this.dm1.AlarmBuzzerOn=alarmBuzzer;
			this.dm2.AlarmBuzzerOn=alarmBuzzer;
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void picDemo2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics myGraphics =e.Graphics ;
			Color c=lblFillColor2.BackColor;
			Color c2=lblBorderColor2.BackColor;
			DisplayDemoWord(myGraphics,c,c2);			
		}

		private void numWDInterval_ValueChanged(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
		
			// Only the row is updated here; no timer or monitor is changed.
			dr[ds.USER_SET.WD_REFRESH_INTERVALColumn]=(int)this.numWDInterval.Value;
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void numADInterval_ValueChanged(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);
			// The timer changes immediately. The row stores the integer part: with decimals
			// enabled, 2.5 gives a 2500 ms interval but saves 2.
			this.timerUDPScan.Interval = (int)(this.numADInterval.Value*1000);
			dr[ds.USER_SET.AD_REFRESH_INTERVALColumn]=(int)this.numADInterval.Value;
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Copies the current layout back into the user row, as the reverse of LoadInitForm.
		/// </summary>
		private void UpdInitForm()
		{
			DataRow dr=this.ds.USER_SET.Rows.Find(this.msUSER_ID);

			// Position and size are saved only for a normal window. A maximized window keeps its
			// last normal bounds.
			if(this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
			{
				dr[this.ds.USER_SET.WIN_MAXColumn]=true;
			}
			else
			{
				dr[this.ds.USER_SET.WIN_MAXColumn]=false; 
				dr[this.ds.USER_SET.WIN_POS_XColumn]=this.Location.X;  
				dr[this.ds.USER_SET.WIN_POS_YColumn]=this.Location.Y;  

				dr[this.ds.USER_SET.WIN_WIDTHColumn]=this.Width;  
				dr[this.ds.USER_SET.WIN_HEIGHTColumn]=this.Height;  

			}
			// The panel height and tab width are saved whatever the window state.
			dr[this.ds.USER_SET.KEY_PANLE_HEIGHTColumn]=this.pnlAvailable.Height;  
			dr[this.ds.USER_SET.KEY_TAB_WIDTHColumn]=this.tabDevices.Width;  
		}

		/// <summary>
		/// Rebuilds the device list. It stops the live checkers, hides the device menu items and
		/// resets the supported set from the checked menu items. It then adds one list item for
		/// each of the user's OWNER_DVR rows, sorted by DVR_IP, whose machine code is supported.
		/// </summary>
		private void LoadInitAvDevices()
		{
			foreach ( GetRemoteNetDevice i in this.ALgetIsDeviceLive)
			{
				i.Stop();
			}

			// Every item is hidden here. LoadEnableDevices later shows again only the
			// TELLALIXMenuItem entries whose machine code matches one of the user's rows.
			foreach(System.Windows.Forms.MenuItem subMenus in this.ctxADevice.MenuItems)
			{
				subMenus.Visible = false;
			}

			DataRow [] rows= this.ds.OWNER_DVR.Select("USER_ID='" + EscapeFilterValue(this.msUSER_ID)  + "'","DVR_IP");
			// The reset must come before the loop so the supported set reflects only the items
			// checked now.
			VALDATO.Class.DeviceFactory.ResetSupportedDevices();


			foreach(MenuItem mItem in this.ctxADevice.MenuItems)
			{
				// The type is compared by its exact full name, so a subclass of TELLALIXMenuItem
				// does not match.
				if(mItem.GetType().ToString() =="VALDATO.Class.TELLALIXMenuItem")
				{											
					TELLALIXMenuItem tellalixItem =(TELLALIXMenuItem)mItem;
					if(mItem.Checked) 
					{
						AddSupportMachRecord(tellalixItem.MachineCode);
						VALDATO.Class.DeviceFactory.AddSupportedDevice(tellalixItem.MachineCode,tellalixItem.Text);
					}
					else
						DelSupportMachRecord(tellalixItem.MachineCode);
				}
			}
			
			NetInfo netInfo = new NetInfo();
			ArrayList PCNetData = netInfo.GetIP();
			

			foreach (DataRow dvrRef in rows)
			{
				// IPAddress.Parse throws for a DVR_IP that is not a literal address, and ToUInt16
				// throws for a port above 65535 or one that is not numeric.
				DevicePacket devPk = new DevicePacket(System.Net.IPAddress.Parse(dvrRef[ds.OWNER_DVR.DVR_IPColumn].ToString().Trim()),System.Convert.ToUInt16(dvrRef[ds.OWNER_DVR.DVR_PORTColumn].ToString()),dvrRef[ds.OWNER_DVR.DVR_DNSColumn].ToString().Trim());
				devPk.UserName =dvrRef[ds.OWNER_DVR.DVR_IDColumn].ToString().Trim() ;
				devPk.UserPassword=dvrRef[ds.OWNER_DVR.DVR_PWDColumn].ToString().Trim();
				devPk.DNS=dvrRef[ds.OWNER_DVR.DVR_DNSColumn].ToString().Trim();

				devPk.MachineCode =dvrRef[ds.OWNER_DVR.MACHINE_CODEColumn].ToString().Trim();

				this.ds.OWNER_DVR.MACHINE_CODEColumn.AllowDBNull= true;
				// A null column gives a null MachineCode. LoadEnableDevices then shows only items
				// whose MachineCode is also null.
				if(dvrRef.IsNull(ds.OWNER_DVR.MACHINE_CODEColumn))
				{
					devPk.MachineCode =null;
				}
				else
				{
					devPk.MachineCode =dvrRef[ds.OWNER_DVR.MACHINE_CODEColumn].ToString().Trim();
				}
			

				LoadEnableDevices(devPk.MachineCode);
				
				if(VALDATO.Class.DeviceFactory.IsSupported(dvrRef[ds.OWNER_DVR.MACHINE_CODEColumn].ToString().Trim()))
				{

					System.Windows.Forms.ListViewItem lvi = new ListViewItem();
					// The label prefers DNS over the IP and appends the port unless it is exactly
					// 80. For example, a row with no DNS and port 8080 shows the IP followed by
					// :8080.
					if(dvrRef[ds.OWNER_DVR.DVR_DNSColumn].ToString().Trim()=="")
					{
						if(dvrRef[ds.OWNER_DVR.DVR_PORTColumn].ToString().Trim()=="80")
						{
							lvi.Text = dvrRef[ds.OWNER_DVR.DVR_IPColumn].ToString().Trim();
						}
						else
						{
							lvi.Text = dvrRef[ds.OWNER_DVR.DVR_IPColumn].ToString().Trim()+":"+dvrRef[ds.OWNER_DVR.DVR_PORTColumn].ToString().Trim();
						}
					}
					else
					{
						if(dvrRef[ds.OWNER_DVR.DVR_PORTColumn].ToString().Trim()=="80")
						{
							lvi.Text=dvrRef[ds.OWNER_DVR.DVR_DNSColumn].ToString().Trim();
						}
						else
						{
							lvi.Text=dvrRef[ds.OWNER_DVR.DVR_DNSColumn].ToString().Trim()+":"+dvrRef[ds.OWNER_DVR.DVR_PORTColumn].ToString().Trim();
						}
					}


					lvi.Tag = devPk;
					// The item starts with image 10. It is switched to 8 if any local address and
					// subnet pair reports the device as not local. With two adapters where only
					// one shares the subnet, the item still gets 8.
					lvi.ImageIndex = 10;
					foreach(PCNetDataInfo pcDt in PCNetData)
					{
						// Indexes IPSubnet with the same counter, so each entry needs at least as
						// many subnets as addresses.
						for(int i=0; i< pcDt.IPAddress.Length;i++)
						{
							bool isLocal =isLocalIP(dvrRef[ds.OWNER_DVR.DVR_IPColumn].ToString().Trim(),pcDt.IPAddress[i],pcDt.IPSubnet[i]);
							if(!isLocal)
							{
								lvi.ImageIndex = 8;
							}
						}
					}

					this.lvAvDevices.Items.Add(lvi);

				}					

			}

		}

		/// <summary>
		/// Only shows items. It uses a case-sensitive ordinal match on MachineCode and never hides
		/// anything, so the caller must hide all items first.
		/// </summary>
		private void LoadEnableDevices(string tmpMachineCode)
		{

				foreach(MenuItem mItem in this.ctxADevice.MenuItems)
				{
					if(mItem.GetType().ToString() =="VALDATO.Class.TELLALIXMenuItem")
					{											
						TELLALIXMenuItem tellalixItem =(TELLALIXMenuItem)mItem;
						if(tmpMachineCode==tellalixItem.MachineCode)
						{
							tellalixItem.Visible=true;
						}
					}
				}
		}

		private void LoadInitWkDevice()
		{
			bool connectErrorStatus=false;
	
			// Only the first row flagged WORK_DVR is used if several match. With no match, only
			// lblRecState is cleared.
			DataRow[]  dr= this.ds.OWNER_DVR.Select("USER_ID='" + EscapeFilterValue(this.msUSER_ID)  + "' and WORK_DVR=true");

			if(dr.Length>0)
			{
				string workIPAddress=dr[0][ds.OWNER_DVR.DVR_IPColumn].ToString().Trim();
				// UInt16.Parse throws for an empty, non-numeric or out-of-range port.
				UInt16 workPort = UInt16.Parse(dr[0][ds.OWNER_DVR.DVR_PORTColumn].ToString());
				string workUserID=dr[0][ds.OWNER_DVR.DVR_IDColumn].ToString();
				string workUserPwd=dr[0][ds.OWNER_DVR.DVR_PWDColumn].ToString();
				string workDNS=dr[0][ds.OWNER_DVR.DVR_DNSColumn].ToString();
				
			
				// A non-empty DNS name is resolved, and the stored IP is replaced only when the
				// lookup succeeds.
				if(workDNS!="")
				{
					ResDnsData	resDns = new ResDnsData();
					resDns.StrDNS=workDNS;
					DNStoIP ds1 = new DNStoIP();
					ds1.SearchDNStoIp(resDns);
					if(resDns.bSearchIP)
					{
						workIPAddress =resDns.StrNetIP;
						EditWkDevice(dr,workIPAddress);
					}
				}

				lordaTor.DVRNetRequest dvr = new lordaTor.DVRNetRequest(workIPAddress, workPort, this.m_WebProxy);				
				dvr.SpecifiedRespType ="text/html";
				string machineCode = dvr.WaitRequest("/vb.htm?", "getmachinecode",out connectErrorStatus);

				// The stored machine code is the fallback when the device reply is unusable.
				string qsMachCode =dr[0][ds.OWNER_DVR.MACHINE_CODEColumn].ToString(); 
				


				// When the first request fails, the user can set or clear a proxy. The request is
				// then repeated with whatever m_WebProxy now holds, even if the dialog was
				// cancelled.
				if(connectErrorStatus)
				{
					frmProxyAuthentication frmPA = new frmProxyAuthentication();
					if(frmPA.ShowDialog(this)==DialogResult.OK)
					{
						if(frmPA.defineproxy)
						{
							this.m_WebProxy=null;
						}
						else
						{							
							
							// int.Parse throws if the port box is not numeric. Domain credentials
							// are used only when a domain is entered.
							this.m_WebProxy = new System.Net.WebProxy(frmPA.txtProxyAddr.Text,int.Parse(frmPA.txtProxyPort.Text));
							if(frmPA.txtDomain.Text.Trim()!="")
							{
								this.m_WebProxy.Credentials = new NetworkCredential(frmPA.txtUserName.Text.Trim(),frmPA.txtPassword.Text,frmPA.txtDomain.Text.Trim());
							}
							else
							{
								this.m_WebProxy.Credentials = new NetworkCredential(frmPA.txtUserName.Text.Trim(),frmPA.txtPassword.Text);
							}
							
						}

						this.dm1.WebProxy =m_WebProxy;
						this.dm2.WebProxy =m_WebProxy;
						// The scanner is created only once. Any failure while creating or starting
						// it is swallowed, so opening the device continues.
						if(this.scaner==null)
						{
							try
							{
								this.scaner= new ScanNetDevices();
								this.scaner.OnDeviceFound += scaner_OnDeviceFound;
								this.scaner.Scan();	
                                this.toolTip1.SetToolTip(this.lblC2,"Scan UDP Port : " + this.scaner.UdpPort);
							}
							catch
							{}
						}
					}

					lordaTor.DVRNetRequest dvr1 = new lordaTor.DVRNetRequest(workIPAddress, workPort, this.m_WebProxy);				
					dvr1.SpecifiedRespType ="text/html";
					machineCode = dvr1.WaitRequest("/vb.htm?", "getmachinecode");
				}

				// The reply must start with OK and be longer than 2 characters. It is split on
				// '=', newline and NUL, and the second token becomes the code; for example, OK
				// x=ABC followed by a newline yields ABC. A returned 1341 is replaced by 1340
				// before lookup.
				if(machineCode!="" && machineCode.Length>2 && machineCode.Substring(0,2)=="OK")
				{					
                    char[] splitChar ={'=', '\n', '\0' };
                    string [] strTemp= machineCode.Split(splitChar);
                    if (strTemp.Length >= 2)
					{
						if(strTemp[1]=="1341")strTemp[1]="1340";         
                        qsMachCode =strTemp[1];
					}
				}
            
				// An unknown code leaves m_dw null and returns early, so later handlers that test
				// m_dw skip the monitors and lblRecState keeps its text.
				this.m_dw = VALDATO.Class.DeviceFactory.CreateDevice(qsMachCode);
				if(this.m_dw ==null)
				{
					this.statusBar1.Panels[0].Text = "DVR is not supported by the viewer.";
					return;
				}
				
				if(this.m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3014 || this.m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3024)
				{
					this.cmbMode.Enabled =false;
				}


				// USE_MULTIPLAY must be non-null for this cast. True selects index 0 and false
				// selects index 1.
				if((bool)dr[0][ds.OWNER_DVR.USE_MULTIPLAYColumn])
				{
					this.cmbMode.SelectedIndex =0;
				}
				else
				{
					cmbMode.SelectedIndex =1;
				}


				this.m_dw.DvrRight=dr[0][ds.OWNER_DVR.DVR_RIGHTColumn].ToString();


				// The IP passed on may be the one resolved from DNS rather than the stored DVR_IP.
				LoadWkDeviceDivMode(workIPAddress);


				QueryLive(System.Net.IPAddress.Parse(workIPAddress),
					workPort,
					workDNS,
					workUserID,
					workUserPwd);					

				this.lblRecState.Text = this.resRecordOff;
			}
			else
			{
				this.lblRecState.Text = "";
			}
		}


		private void LoadWkDeviceDivMode(string strDVR_IP)
		{
			// If DNS resolution changed the address, no row matches the stored DVR_IP, and the
			// mode comes from the device's channel count.
			DataRow[] drDt=this.ds.OWNER_DVR.Select("USER_ID='" + EscapeFilterValue(this.msUSER_ID)  + "' and DVR_IP='"+EscapeFilterValue(strDVR_IP)+"'");
			if(drDt.Length==0&&m_dw==null)
			{
				return;
			}

			// Division16 is also the result for a DIVISION_CODE that matches none of the cases
			// below.
			lordaTor.DivisionMode divMode = lordaTor.DivisionMode.Division16;
			if(drDt.Length==0)
			{
				// The channel count is cast straight to DivisionMode, so a count of 16 becomes
				// whatever member has the value 16.
				divMode =(lordaTor.DivisionMode)m_dw.NumberOfChannels;
			}
			else if(!drDt[0].IsNull(this.ds.OWNER_DVR.DIVISION_CODEColumn))
			{
                m_dw.DvrRight = drDt[0][this.ds.OWNER_DVR.DVR_RIGHTColumn].ToString();
				switch (drDt[0][ds.OWNER_DVR.DIVISION_CODEColumn].ToString().Trim())
				{
					case "D16":
						divMode=lordaTor.DivisionMode.Division16;
						break;
					case "D9":
						divMode=lordaTor.DivisionMode.Division9;
						break;
					case "D4":
						divMode=lordaTor.DivisionMode.Division4;
						break;
					case "D1":
						divMode=lordaTor.DivisionMode.Division1;
						break;
					case "D6":
						divMode=lordaTor.DivisionMode.Division6;
						break;
					case "D8":
						divMode=lordaTor.DivisionMode.Division8;
						break;
					case "D10":
						divMode=lordaTor.DivisionMode.Division10;
						break;
					case "D13":
						divMode=lordaTor.DivisionMode.Division13;
						break;
				}
			}
			else
			{	
				divMode =(lordaTor.DivisionMode)m_dw.NumberOfChannels;
			}

			// The caps compare enum values by order: these three models are limited to Division4
			// and the model below to Division9. A saved D16, for example, shows as D4 on them.
			if(m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3014 || m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3024 || m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3004)
			{
				if(divMode > lordaTor.DivisionMode.Division4) divMode =lordaTor.DivisionMode.Division4;
			}

			if(m_dw.MachineCode ==VALDATO.Class.DeviceFactory.MachineCode3009 )
			{
				if(divMode > lordaTor.DivisionMode.Division9)divMode =lordaTor.DivisionMode.Division9;
			}
			
			
			this.dm1.DivisionMode=divMode;
			this.dm1.WebProxy =m_WebProxy;
			// Each channel's screen gets the channel context menu and the form's mouse handlers
			// once the division mode has set up the channels.
			foreach( lordaTor.DivisionMonitor.Channel ch in this.dm1.Channels)
			{
				
				ch.ScreenControl.ContextMenu =this.ctxChannel;

				ch.ScreenControl.MouseDown +=new MouseEventHandler(dm1_ScreenControl_MouseDown);

				ch.ScreenControl.MouseEnter +=new EventHandler(dm1_ScreenControl_MouseEnter);
				ch.ScreenControl.MouseLeave +=new EventHandler(dm1_ScreenControl_MouseLeave);
			}
		}
	}
}
