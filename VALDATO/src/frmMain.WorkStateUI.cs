/*
 * Keeps the main form's toolbar, labels and status panels in step with the DVR held in m_dw, and
 * moves video between the split-screen monitor dm1 and the single-channel enlarged monitor dm2.
 * SetDvrWorkUI reads m_dw's work state, rights, machine code, play rate and channel count, and
 * sets each button, which it finds by tag through FindToolBarButton. DoDivision rebuilds dm1 for a
 * new layout, wires each channel's mouse handlers and queries the stream again for the current
 * state. A left click on a dm1 channel copies its address and title into dm2's channel 1 and
 * pauses dm1; a left click on dm2 closes it, reloads dm1's addresses from the first node of
 * tvStorage and resumes dm1. The dm2 context menu captures a frame into a viewer, and the login
 * menu item resets frame counters before it opens the login form.
 */
using System;  
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net;
using System.Security;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using VALDATO.Class;
using lordaTor;
using System.Web;
namespace VALDATO
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sets the toolbar, labels and status panels from m_dw in one pass, with one branch for
		/// each handled WorkState. In Live, DVRPlay, Play and Pause the branch splits on DvrRight:
		/// "0" enables the controls that fit the state, and any other value disables them all.
		/// </summary>
		private void SetDvrWorkUI()
		{
			// Any exception is caught and dropped, and the settings after it are left as they
			// were. This includes FindToolBarButton returning null for a tag the toolbar lacks.
			try
			{
				// A null m_dw and the None state share the all-disabled layout with empty status
				// texts; the division buttons are set separately further down.
				if(m_dw == null || m_dw.WorkState == DvrWorkStatus.None)
				{
					this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
					this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
					this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
					this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
					this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
					this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
					this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Backup").Enabled = false;
					this.tbtmRecord.Enabled = false;				
					this.lblWorkState.Text = "";
					this.statusBar1.Panels[3].Text = "";
					this.lblPlayRate.Text = "";
					this.dm1.DisplayRecordTime = false;
					this.dm2.DisplayRecordTime = false;
					this.FindToolBarButton(this.tbMain,"FullScreen").Enabled = false;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.Live)
				{
					// Only DvrRight "0" enables the live controls: Play (subject to the machine
					// check below), PTZ, Backup and the record button. Stop, Pause, Reward and
					// Forward stay off in live view either way.
					if (this.m_dw.DvrRight == "0")
					{
							// On machine code "1240", Play is enabled only while RecordState is
							// NoRecord. If it is not NoRecord, Play keeps whatever state it had before.
							if (this.m_dw.MachineCode == DeviceFactory.MachineCode3014)
							{
								if (this.m_dw.RecordState == DvrRecordStatus.NoRecord)
								{
									this.FindToolBarButton(this.tbMain,"Play").Enabled = true;
									this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
									this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
								}
							}
							else
							{
								this.FindToolBarButton(this.tbMain,"Play").Enabled = true;
								this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
								this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							}
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = true;
							// On MachineCode3014, Backup is disabled while the record button is
							// pushed; on other machines this branch always enables Backup.
							if ((this.m_dw.MachineCode == DeviceFactory.MachineCode3014) 
								&& this.tbtmRecord.Pushed)
								this.FindToolBarButton(this.tbMain,"Backup").Enabled = false ;
							else
								this.FindToolBarButton(this.tbMain,"Backup").Enabled = true;
							this.tbtmRecord.Enabled = true;
					}
					else
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = false;
							this.tbtmRecord.Enabled = false;

					}

					// These status settings apply to Live whatever DvrRight is. Of the handled
					// states, only Live enables FullScreen.
					this.lblWorkState.Text = this.resModeLive;	
					this.statusBar1.Panels[3].Text = "";
					this.lblPlayRate.Text = "";
					this.dm1.DisplayRecordTime = false;
					this.dm2.DisplayRecordTime = false;
					this.FindToolBarButton(this.tbMain,"FullScreen").Enabled = true;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.DVRPlay)
				{
					// In DVRPlay with DvrRight "0", only Stop and Backup are enabled. The record
					// button is disabled for MachineCode3024 and MachineCode3014 and otherwise
					// keeps its previous state.
					if (this.m_dw.DvrRight == "0")
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = true;
							if ((this.m_dw.MachineCode ==DeviceFactory.MachineCode3024) || (this.m_dw.MachineCode ==DeviceFactory.MachineCode3014))
							{
								this.tbtmRecord.Enabled = false;
							}
					}
					else
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = false;
							this.tbtmRecord.Enabled = false;
					}

					this.lblWorkState.Text = this.resModeRec;		
					// Panel 3 first gets the raw rate and is overwritten below when the rate is 0
					// or 1. For example, PlayRate 0 shows "1X" rather than "0X", and PlayRate 2
					// shows "2X" and "[Rate: 2X]".
					this.statusBar1.Panels[3].Text = this.m_dw.PlayRate.ToString() + "X";
					if(this.m_dw.PlayRate == 1 || this.m_dw.PlayRate == 0)
					{
						this.lblPlayRate.Text = "[Rate: " + "1X]" ;
						this.statusBar1.Panels[3].Text = "1X";
					}
					else
					{
						this.lblPlayRate.Text = "[Rate: " + this.m_dw.PlayRate.ToString() + "X]";
					}

					// Index 1 of cboDisplayMode2 turns on the record-time display on both
					// monitors; any other index, including -1 when nothing is chosen, turns it
					// off.
					if(this.cboDisplayMode2.SelectedIndex == 1)
					{
						this.dm1.DisplayRecordTime = true;
						this.dm2.DisplayRecordTime = true;
					}
					else
					{
						this.dm1.DisplayRecordTime = false;
						this.dm2.DisplayRecordTime = false;
					}
					this.FindToolBarButton(this.tbMain,"FullScreen").Enabled = false;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.Play)
				{

					// In Play with DvrRight "0", Pause, Stop, Reward, Forward and Backup are on.
					// Play itself is settled by the rate check further down, which overrides the
					// Enabled, ImageIndex and tooltip set here.
					if (this.m_dw.DvrRight == "0")
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = true;
							if ((this.m_dw.MachineCode ==DeviceFactory.MachineCode3024) || (this.m_dw.MachineCode ==DeviceFactory.MachineCode3014))
							{
								this.tbtmRecord.Enabled = false;
							}
					}
					else
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = false;
							this.tbtmRecord.Enabled = false;

					}

					this.lblWorkState.Text = this.resModeRec;				

					// Rates 0 and 1 count as normal speed. Rates above 1 take the forward branch,
					// and anything else, which can only be negative here, takes the rewind branch.
					if(this.m_dw.PlayRate == 1 || this.m_dw.PlayRate == 0)
					{
						this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
						this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
						this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
						this.lblPlayRate.Text = "[Rate: " + "1X]";
						this.statusBar1.Panels[3].Text = "1X";
					}
					else if(this.m_dw.PlayRate > 1)
					{
						// Play goes back to 1X, which only a user with control rights may do.
						this.FindToolBarButton(this.tbMain,"Play").Enabled = this.m_dw.DvrRight == "0";
						this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 1;
						this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip22;
						// These two machine codes show named steps instead of a multiplier. Rate 2
						// gives ":Forward 1" and rate 4 gives ":Forward 2"; any other forward
						// rate, such as 8, leaves both texts empty.
						if ((this.m_dw.MachineCode == DeviceFactory.MachineCode3024) || (this.m_dw.MachineCode == DeviceFactory.MachineCode3014))
						{
							if (this.m_dw.PlayRate == 2 )
							{
								this.lblPlayRate.Text = ":Forward 1"; 
								this.statusBar1.Panels[3].Text = "Forward 1";
							}
							else if (this.m_dw.PlayRate == 4 )
							{
								this.lblPlayRate.Text = ":Forward 2"; 
								this.statusBar1.Panels[3].Text = "Forward 2";
							}
							else
							{
								this.lblPlayRate.Text = ""; 
								this.statusBar1.Panels[3].Text = "";
							}
						}
						else
						{
							// Other machines show the raw multiplier, so PlayRate 3 gives "[Rate:
							// 3X]" and "3X".
							this.lblPlayRate.Text = "[Rate: " + this.m_dw.PlayRate.ToString() + "X]";
							this.statusBar1.Panels[3].Text = this.m_dw.PlayRate.ToString() + "X";
						}
					}
					else
					{
						// Play goes back to 1X, which only a user with control rights may do.
						this.FindToolBarButton(this.tbMain,"Play").Enabled = this.m_dw.DvrRight == "0";
						this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 1;
						this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip22;
						// Rewind on these machines follows the same scheme: -2 and -4 get named
						// steps, and any other negative rate, such as -8, leaves both texts empty.
						if ((this.m_dw.MachineCode == DeviceFactory.MachineCode3024) || (this.m_dw.MachineCode == DeviceFactory.MachineCode3014))
						{
							if (this.m_dw.PlayRate == -2 )
							{
								this.lblPlayRate.Text = "Rewind 1" ; 
								this.statusBar1.Panels[3].Text = "Rewind 1";
							}
							else if (this.m_dw.PlayRate == -4 )
							{
								this.lblPlayRate.Text = "Rewind 2" ; 
								this.statusBar1.Panels[3].Text = "Rewind 2";
							}
							else
							{
								this.lblPlayRate.Text = "" ; 
								this.statusBar1.Panels[3].Text = "";
							}
						}
						else
						{
							// The signed rate is shown as it is, so PlayRate -2 gives "[Rate:
							// -2X]" and "-2X".
							this.lblPlayRate.Text = "[Rate: " + this.m_dw.PlayRate.ToString() + "X]";
							this.statusBar1.Panels[3].Text = this.m_dw.PlayRate.ToString() + "X";
						}
					}

					if(this.cboDisplayMode2.SelectedIndex == 1)
					{
						this.dm1.DisplayRecordTime = true;
						this.dm2.DisplayRecordTime = true;
					}
					else
					{
						this.dm1.DisplayRecordTime = false;
						this.dm2.DisplayRecordTime = false;
					}
					this.FindToolBarButton(this.tbMain,"FullScreen").Enabled = false;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.Pause)
				{
					// Paused with DvrRight "0", Play is enabled with image 1 and Tip22. Reward and
					// Forward switch to images 7 and 8 with Tip26 and Tip24, while every other
					// branch uses 5 and 6 with Tip25 and Tip23.
					if (this.m_dw.DvrRight == "0")
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 1;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip22;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 7;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip26;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = true;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 8;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip24;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = true;
							if ((this.m_dw.MachineCode == DeviceFactory.MachineCode3024) || (this.m_dw.MachineCode == DeviceFactory.MachineCode3014))
							{
								this.tbtmRecord.Enabled = false;
							}
					}
					else
					{
							this.FindToolBarButton(this.tbMain,"Play").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Play").ImageIndex = 0;
							this.FindToolBarButton(this.tbMain,"Play").ToolTipText = this.Tip21;
							this.FindToolBarButton(this.tbMain,"Pause").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Stop").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Reward").ImageIndex = 5;
							this.FindToolBarButton(this.tbMain,"Reward").ToolTipText = this.Tip25;
							this.FindToolBarButton(this.tbMain,"Forward").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Forward").ImageIndex = 6;
							this.FindToolBarButton(this.tbMain,"Forward").ToolTipText = this.Tip23;
							this.FindToolBarButton(this.tbMain,"PTZ").Enabled = false;
							this.FindToolBarButton(this.tbMain,"Backup").Enabled = false;
							this.tbtmRecord.Enabled = false;
					}

					this.lblWorkState.Text = this.resModeRec;					
					this.statusBar1.Panels[3].Text = "";
					// Pause clears panel 3 and shows "[Pause]" in place of a rate.
					this.lblPlayRate.Text = "[Pause]";
					if(this.cboDisplayMode2.SelectedIndex == 1)
					{
						this.dm1.DisplayRecordTime = true;
						this.dm2.DisplayRecordTime = true;
					}
					else
					{
						this.dm1.DisplayRecordTime = false;
						this.dm2.DisplayRecordTime = false;
					}
					this.FindToolBarButton(this.tbMain,"FullScreen").Enabled = false;
				}

				// The division buttons depend only on m_dw and WorkState, not on DvrRight. All are
				// off when m_dw is null or the work is paused; otherwise Reconfigure is on and
				// each DivisionN needs at least N channels.
				if(m_dw == null || this.m_dw.WorkState == DvrWorkStatus.Pause)
				{
					this.FindToolBarButton(this.tbMain,"Reconfigure").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division1").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division4").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division6").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division8").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division9").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division10").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division13").Enabled = false;
					this.FindToolBarButton(this.tbMain,"Division16").Enabled = false;
				}
				else
				{
					this.FindToolBarButton(this.tbMain,"Reconfigure").Enabled = true;
					// With NumberOfChannels 8, Division1 through Division8 are enabled and
					// Division9, 10, 13 and 16 are disabled. With 0 channels, all of them are
					// disabled.
					this.FindToolBarButton(this.tbMain,"Division1").Enabled = this.m_dw.NumberOfChannels >= 1 ;
					this.FindToolBarButton(this.tbMain,"Division4").Enabled = this.m_dw.NumberOfChannels >= 4 ;
					this.FindToolBarButton(this.tbMain,"Division6").Enabled = this.m_dw.NumberOfChannels >= 6 ;
					this.FindToolBarButton(this.tbMain,"Division8").Enabled = this.m_dw.NumberOfChannels >= 8 ;
					this.FindToolBarButton(this.tbMain,"Division9").Enabled = this.m_dw.NumberOfChannels >= 9 ;
					this.FindToolBarButton(this.tbMain,"Division10").Enabled = this.m_dw.NumberOfChannels >= 10 ;
					this.FindToolBarButton(this.tbMain,"Division13").Enabled = this.m_dw.NumberOfChannels >= 13 ;
					this.FindToolBarButton(this.tbMain,"Division16").Enabled = this.m_dw.NumberOfChannels >= 16 ;
				}
				if(m_dw != null)
				{
					// Panel 2 shows the enum name of WorkState, such as "Live" or "Pause"; when
					// m_dw is null the panel keeps its old text.
					this.statusBar1.Panels[2].Text = this.m_dw.WorkState.ToString();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the first button whose Tag is a string equal to strTag with surrounding spaces
		/// removed, or null when none matches. Only the search key is trimmed, so a tag stored with
		/// spaces never matches. A non-string Tag becomes null through "as" and is skipped, and a
		/// null strTag throws on Trim.
		/// </summary>
		public ToolBarButton FindToolBarButton(ToolBar tb, string strTag)
		{
			for(int Idx = 0 ; Idx < tb.Buttons.Count ; Idx++)
			{
				string sTag = tb.Buttons[Idx].Tag as string;
				if(sTag == strTag.Trim())
					return tb.Buttons[Idx];
			}
			return null;
		}


		/// <summary>
		/// Rebuilds the split-screen monitor dm1 for a new layout and restarts the stream that
		/// matches the current work state; it does nothing when m_dw is null.
		/// </summary>
		private void DoDivision(DivisionMode dMode)
		{
			if(this.m_dw == null)
				return;

			// The enlarged monitor dm2 is hidden and its channels are closed first, so only dm1
			// runs after the switch.
			this.Cursor = Cursors.WaitCursor;
			dm1.Visible = true;
			dm2.Visible = false;
				
			dm2.AllClose();
			this.EndAutoScanChannels();
			// UpdNowDivisionSet runs before DivisionMode changes, so it still sees the old layout.
			// LoadNowDivisionSet runs after the mode and proxy are set, so it works against the
			// new one.
			this.UpdNowDivisionSet();
			this.dm1.DivisionMode = dMode;		// Directly Draw at here.
			dm1.WebProxy = this.m_WebProxy;

			this.LoadNowDivisionSet();

			// Each channel of the new layout gets the channel context menu and the mouse handlers;
			// a left click goes to dm1_ScreenControl_MouseDown, which opens the enlarged view.
			foreach( DivisionMonitor.Channel c in dm1.Channels )
			{
				c.ScreenControl.ContextMenu = this.ctxChannel;
				c.ScreenControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dm1_ScreenControl_MouseDown);
				c.ScreenControl.MouseEnter +=new EventHandler(this.dm1_ScreenControl_MouseEnter);
				c.ScreenControl.MouseLeave +=new EventHandler(this.dm1_ScreenControl_MouseLeave);
			}
			// The first node of tvStorage carries the DevicePacket used for the live query. A
			// query runs only when the tree has a node, and DVRPlay has no branch here, so in that
			// state the layout changes without a new query.
			if(tvStorage.Nodes.Count > 0)
			{
							DevicePacket dp = tvStorage.Nodes[0].Tag as DevicePacket;
			
				if(this.m_dw.WorkState == DvrWorkStatus.None || this.m_dw.WorkState == DvrWorkStatus.Live)
				{
					this.QueryLive(dp);
					return;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.Play)
				{
					this.QueryPlay();
					return;
				}
				else if(this.m_dw.WorkState == DvrWorkStatus.Pause)
				{
					this.QueryPause();
					return;
				}
			}
		}

		/// <summary>
		/// Opens the clicked dm1 channel in the enlarged monitor dm2, always using dm2's channel 1,
		/// and pauses every dm1 channel while dm2 is shown.
		/// </summary>
		private void dm1_ScreenControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.m_dw == null)
				return;
			if(e.Button == MouseButtons.Left)
			{
				// 左鍵放大檢視
				PictureBox p = sender as PictureBox;
				if (p != null)
				{
					dm2.WebProxy = this.m_WebProxy;
					// The picture box Tag holds the channel's index in dm1.Channels; a Tag that is
					// not a boxed int throws here.
					int idx = (int)p.Tag;
					// Nothing happens for a channel with no Uri, a closed channel, or one whose
					// DVR channel is off. ChannelsState is zero-based, so RealChannelID 3 checks
					// ChannelsState[2].
					if(this.dm1.Channels[idx].Uri == null || this.dm1.Channels[idx].ChannelState == DivisionMonitor.ChannelStatus.Close || !this.m_dw.ChannelsState[this.dm1.Channels[idx].RealChannelID-1])
						return;

					this.dm2.Channels[1].ScreenControl.ContextMenu = this.ctxDm2Channel;
					this.dm2.Channels[1].Uri = this.dm1.Channels[idx].Uri;
					this.dm2.Channels[1].RealChannelID = this.dm1.Channels[idx].RealChannelID ;
					this.dm2.Channels[1].ChannelTitle = this.dm1.Channels[idx].ChannelTitle ;

					this.dm1.Visible = false;
					this.dm1.AllPause();
					this.dm2.Visible = true;
					this.dm2.TargetMachineCode = this.m_dw.MachineCode;
					this.dm2.SupportMultiPlay = this.m_dw.SupportMultiPlay;
					this.dm2.DisplayCHFontFamily = this.dm1.DisplayCHFontFamily;
					this.dm2.ChannelsSizeMode = ImageSizeMode.Normal;
					// In None the channel is set up but not started. In Pause it is started and
					// then paused at once, so the enlarged view matches the paused split screen.
					if(this.m_dw.WorkState != DvrWorkStatus.None)
						this.dm2.Channels[1].Run();
					if(this.m_dw.WorkState == DvrWorkStatus.Pause)
						this.dm2.Channels[1].Pause();
					// Copies the last frame from the small screen, so the enlarged view shows a
					// picture before its own stream delivers one. Each screen releases the frame
					// it replaces, so the enlarged view gets its own copy.
					if(this.dm1.Channels[idx].ScreenControl.Image != null)
						this.dm2.Channels[1].ScreenControl.Image = (Image)this.dm1.Channels[idx].ScreenControl.Image.Clone();
					// Alarm detection is started on dm2 each time a channel is enlarged.
					dm2.StartDetectAlarm();

					this.statusBar1.Panels[0].Text = "Display mode : Enlarged.";
				}
			}
		}

		/// <summary>
		/// Closes the enlarged view and brings back the split screen. The dm1 channels were paused
		/// on the way in, so they are resumed here unless the DVR is paused or m_dw is null.
		/// </summary>
		private void dm2_ScreenControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.dm2.AllClose();
				this.dm2.Visible = false;
				this.dm1.Visible = true;

				// With an empty storage tree, or a first node without children, the method returns
				// after switching views and leaves dm1 paused with its old addresses.
				if(tvStorage.Nodes.Count == 0 || tvStorage.Nodes[0].Nodes.Count == 0)
					return;

				// The loop treats Channels as 1-based, running from 1 to Count inclusive. Each
				// assigned channel gets its Uri back from the tree, so RealChannelID 3 reads
				// tvStorage.Nodes[0].Nodes[2]; RealChannelID 0 is skipped.
				for(int Idx = 1 ; Idx <= this.dm1.Channels.Count ; Idx++)
				{
					if(this.dm1.Channels[Idx].RealChannelID != 0)
					{
						this.dm1.Channels[Idx].Uri = (Uri)(tvStorage.Nodes[0].Nodes[this.dm1.Channels[Idx].RealChannelID-1].Tag);
					}
				}

				if(this.m_dw != null && this.m_dw.WorkState != DvrWorkStatus.Pause)
					this.dm1.AllRun(true,false);

				// The layout is shown as the numeric value of the DivisionMode enum.
				this.statusBar1.Panels[0].Text = "Display mode : " + ((int)dm1.DivisionMode).ToString() + " divisions.";
			}
		}

		/// <summary>
		/// Captures the current frame of the enlarged channel whose dm2 context menu was opened,
		/// and shows it in a capture viewer.
		/// </summary>
		private void miCapture2_Click(object sender, System.EventArgs e)
		{
            PictureBox p = this.ctxDm2Channel.SourceControl as PictureBox;
			if (p !=null)
			{
					this.statusBar1.Panels[0].Text = "Capture/Print";
                    string imgTime = "";
                    string channelname = "";
                    Image img = null;
                    byte[] header = null;

                    // The time, title, a clone of the image and the JPEG header are all read under
                    // one lock on the picture box. The clone stays with the viewer whatever later
                    // happens to p.Image.
                    lock (p)
                    {
                        imgTime = this.dm2.Channels[(int)p.Tag].ImageRecordTime;
                        channelname = this.dm2.Channels[(int)p.Tag].ChannelTitle;
                        img = (Image)p.Image.Clone();
                        header = this.dm2.Channels[(int)p.Tag].JPEGHeader;
                    }

                    // With an empty record time, no viewer opens and the cloned image goes unused.
                    if (imgTime != "")
                    {
                        // The combo index is passed narrowed to short. The viewer is modal and is
                        // disposed as soon as it closes, and the field is cleared in both cases.
                        fCViewer = new frmCaptureViewer(img, imgTime, channelname, header, (short)this.cboDisplayMode3.SelectedIndex, this.m_dw.NPterm);
                        fCViewer.ShowDialog(this);
                        fCViewer.Dispose();
                    }
                    fCViewer = null;
            }
		}

		/// <summary>
		/// Calls UpdWkDevice(false) first, then resets the FPS count and its decided flag, and only
		/// then opens the login form. The session that follows therefore starts with a zero count
		/// and an undecided flag.
		/// </summary>
		private void miLoginDVR_Click(object sender, System.EventArgs e)
		{
            UpdWkDevice(false);

            miFPScount = 0;
            bFPSdecided = false;
            this.CallLoginForm(false);
		}
	}
}
