/*
 * Keeps the shared DVR work-state object m_dw and the form's status display in step with events
 * from the two division monitors dm1 and dm2, loads the settings database into typed DataSets, and
 * runs the add, edit and delete screen for user accounts. The monitor handlers write the new state
 * into m_dw, holding a lock for most kinds of event, and then queue a UI refresh with BeginInvoke
 * so the handler returns without waiting for the form. FillDataSet must run before the user
 * screen, because LoadUsersToDataGrid binds to dsUsers and the save and delete handlers push grid
 * edits back through alluserDA.
 */
namespace VALDATO
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;
	using lordaTor;
	using VALDATO.Class;

	/// <summary>
	/// SYBEVEL Main
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stores the new disk-full state on every event but queues UpdateDiskFullUI only when the
		/// state really changed, so repeated reports of the same state cost no repaint.
		/// </summary>
		private void dm2_WorkStateDiskFullChanged(object sender, lordaTor.DivisionMonitor.WorkStateDiskFullChangedEventArgs e)
		{
			// All handlers that write m_dw and take a lock use this same type object, so updates
			// arriving from dm1 and dm2 at once are applied one at a time.
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.DiskFullState = (DvrDiskFullStatus)e.NewDiskFullWorkState;
				// The state is written before the change test, so the UI method queued below reads
				// the new value from m_dw.
				if(e.NewDiskFullWorkState!=e.OldDiskFullWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateDiskFullUI); 
					// The "OK" argument only fills the single parameter the UpdateUIInvoker
					// delegate requires.
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		/// <summary>
		/// Same pattern as the disk-full handler: store the disk-error state, and refresh only on a
		/// change from old to new.
		/// </summary>
		private void dm1_WorkStateDiskErrorChanged(object sender, lordaTor.DivisionMonitor.WorkStateDiskErrorChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.DiskErrorState = (DvrDiskErrorStatus)e.NewDiskErrorWorkState;
				if(e.NewDiskErrorWorkState!=e.OldDiskErrorWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateDiskErrorUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		/// <summary>
		/// Identical to the dm1 handler, so whichever monitor raises the event updates the one
		/// shared m_dw.
		/// </summary>
		private void dm2_WorkStateDiskErrorChanged(object sender, lordaTor.DivisionMonitor.WorkStateDiskErrorChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.DiskErrorState = (DvrDiskErrorStatus)e.NewDiskErrorWorkState;
				if(e.NewDiskErrorWorkState!=e.OldDiskErrorWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateDiskErrorUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		/// <summary>
		/// Motion and sensor alarms both refresh through UpdateAlarmUI, so one alarm display
		/// reflects both kinds of state.
		/// </summary>
		private void dm1_WorkStateMotionAlarmChanged(object sender, lordaTor.DivisionMonitor.WorkStateMotionAlarmChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.MotionAlarmState = (DvrMotionAlarmStatus)e.NewMotionAlarmWorkState;
				if(e.NewMotionAlarmWorkState!=e.OldMotionAlarmWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateAlarmUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		private void dm2_WorkStateMotionAlarmChanged(object sender, lordaTor.DivisionMonitor.WorkStateMotionAlarmChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.MotionAlarmState = (DvrMotionAlarmStatus)e.NewMotionAlarmWorkState;
				if(e.NewMotionAlarmWorkState!=e.OldMotionAlarmWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateAlarmUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		/// <summary>
		/// Sensor-alarm counterpart of the motion handlers; it also ends in UpdateAlarmUI.
		/// </summary>
		private void dm1_WorkStateSensorAlarmChanged(object sender, lordaTor.DivisionMonitor.WorkStateSensorAlarmChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.SensorAlarmState = (DvrSensorAlarmStatus)e.NewSensorAlarmWorkState;
				if(e.NewSensorAlarmWorkState!=e.OldSensorAlarmWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateAlarmUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		private void dm2_WorkStateSensorAlarmChanged(object sender, lordaTor.DivisionMonitor.WorkStateSensorAlarmChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw==null)
				{
					return;
				}
				m_dw.SensorAlarmState = (DvrSensorAlarmStatus)e.NewSensorAlarmWorkState;
				if(e.NewSensorAlarmWorkState!=e.OldSensorAlarmWorkState)
				{
					object[] paras = new object[1];
					paras[0] = "OK";
					UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateAlarmUI); 
					this.BeginInvoke(updateUI, paras);
				}
			}
		}

		private void dm1_WorkStateVlossChanged(object sender, lordaTor.DivisionMonitor.WorkStateVlossChangedEventArgs e)
		{
			// Video-loss state is applied only for the two machine codes tested here; events from
			// other machines are ignored. This handler takes no lock and refreshes on every event,
			// even when nothing changed.
			if(m_dw.MachineCode==VALDATO.Class.DeviceFactory.MachineCode3024 || m_dw.MachineCode==VALDATO.Class.DeviceFactory.MachineCode3014)
			{
				m_dw.SetChannelsState(e.NewVlossWorkState);			
				object[] paras = new object[1];
				paras[0] = "OK";
				UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateVlossUI); 
				this.BeginInvoke(updateUI, paras);
			}
		}

		/// <summary>
		/// Same machine-code filter and refresh as the dm1 video-loss handler.
		/// </summary>
		private void dm2_WorkStateVlossChanged(object sender, lordaTor.DivisionMonitor.WorkStateVlossChangedEventArgs e)
		{
			if(m_dw.MachineCode==VALDATO.Class.DeviceFactory.MachineCode3024 || m_dw.MachineCode==VALDATO.Class.DeviceFactory.MachineCode3014)
			{
				m_dw.SetChannelsState(e.NewVlossWorkState);
				object[] paras = new object[1];
				paras[0] = "OK";
				UpdateUIInvoker updateUI = new UpdateUIInvoker(this.UpdateVlossUI); 
				this.BeginInvoke(updateUI, paras);
			}
		}


		private void dm1_PlayRateChanged(object sender, lordaTor.DivisionMonitor.PlayRateChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				// The comparison and the write happen inside the lock, so two monitors that report
				// the same rate produce only one SetDvrWorkUI refresh.
				if(m_dw.PlayRate!=e.NewPlayRate)
				{
					m_dw.PlayRate = e.NewPlayRate;
					MethodInvoker del = new MethodInvoker(this.SetDvrWorkUI);
					this.BeginInvoke(del);
				}
			}
		}

		private void dm2_PlayRateChanged(object sender, lordaTor.DivisionMonitor.PlayRateChangedEventArgs e)
		{
			lock(typeof(IDvrWorkOrg))
			{
				if(m_dw.PlayRate!=e.NewPlayRate)
				{
					m_dw.PlayRate = e.NewPlayRate;
					MethodInvoker del = new MethodInvoker(this.SetDvrWorkUI);
					this.BeginInvoke(del);
				}
			}
		}

		/// <summary>
		/// Passes the monitor's end message on to ToEndHappenedUI, which runs on the form's thread.
		/// </summary>
		private void dm1_ToEndHappened(object sender, lordaTor.DivisionMonitor.ToEndHappenedEventArgs e)
		{
			object[] paras = new object[1];
			paras[0] = e.EndInfo;
			UpdateEndUIInvoker updateUI = new UpdateEndUIInvoker(this.ToEndHappenedUI); 
			this.BeginInvoke(updateUI, paras);
		}

		private void dm2_ToEndHappened(object sender, lordaTor.DivisionMonitor.ToEndHappenedEventArgs e)
		{
			object[] paras = new object[1];
			paras[0] = e.EndInfo;
			UpdateEndUIInvoker updateUI = new UpdateEndUIInvoker(this.ToEndHappenedUI); 
			this.BeginInvoke(updateUI, paras);
		}

        private void ToEndHappenedUI(string sInfo)
        {
            // Only the visible monitor is paused, and dm1 wins if both are visible.
            if (dm1.Visible)
                dm1.AllPause();
            else if (dm2.Visible)
                dm2.AllPause();

            // The end message replaces both the status-bar panel at index 3 and the play-rate
            // label until the next update writes them.
            statusBar1.Panels[3].Text = sInfo;
            lblPlayRate.Text = sInfo;
        }


		/// <summary>
		/// 填入DataSet
		/// </summary>
		private void FillDataSet()
		{
			string STR_conn = "Provider=Microsoft.Jet.OLEDB.4.0;"
				+ "Data Source=SYBEVEL.mdb;"
				+ "Password=;"
				+ "User ID=Admin;"
				+ "Jet OLEDB:Database Password=<DATABASE_PASSWORD>";
			conn = new OleDbConnection(STR_conn);
			ds = new dsSetting();					// 不能放在DA後, 因為dvrDA_RowUpdated里有ds.Columns
			// ds holds the signed-in user's own rows, while dsUsers holds every account for the
			// user-management grid.
			dsUsers = new dsSetting();

			// A null user id becomes an empty string, so the filtered queries simply return no
			// rows instead of failing on a null parameter.
			string userId = msUSER_ID ?? "";
			// OleDb binds "?" placeholders by position, not by name, so each adapter gets exactly
			// one parameter in the order its "?" appears.
			string strUR = "select * from USER_SET where USER_ID=?;";
			string strDM = "select * from DIVISION_MODE ;";
			string strMC = "select * from MACHINE;";
			string strDR = "select * from OWNER_DVR where USER_ID=?;";
			string strDI = "select * from DIVISION_SET where OWNER_ID in (select OWNER_ID from OWNER_DVR where USER_ID=?);";
			string strAU = "select * from USER_SET ;";
			string strSU = "select * from SUPPORT_MACH where USER_ID=?;";
			userDA = new OleDbDataAdapter(strUR, conn);
			userDA.SelectCommand.Parameters.AddWithValue("@USER_ID", userId);
			modeDA = new OleDbDataAdapter(strDM, conn);
			mcDA = new OleDbDataAdapter(strMC, conn);
			dvrDA = new OleDbDataAdapter(strDR, conn);
			dvrDA.SelectCommand.Parameters.AddWithValue("@USER_ID", userId);
            divDA = new OleDbDataAdapter(strDI, conn);
			divDA.SelectCommand.Parameters.AddWithValue("@USER_ID", userId);
			alluserDA = new OleDbDataAdapter(strAU, conn);
			supportDA = new OleDbDataAdapter(strSU, conn);
			supportDA.SelectCommand.Parameters.AddWithValue("@USER_ID", userId);

			try
			{
				// Opening the connection once lets all the Fill calls share it, instead of each
				// adapter opening and closing it for itself.
				conn.Open();
				userDA.Fill(ds, "USER_SET");
				modeDA.Fill(ds, "DIVISION_MODE");
				mcDA.Fill(ds, "MACHINE");
				dvrDA.Fill(ds, "OWNER_DVR");
				// The RowUpdated handler is attached only after OWNER_DVR is filled, so it fires
				// on later Update calls and not during loading.
				dvrDA.RowUpdated+= new OleDbRowUpdatedEventHandler(dvrDA_RowUpdated);
				divDA.Fill(ds, "DIVISION_SET");
				
				// 顯示使用者模式
				alluserDA.Fill(dsUsers, "USER_SET");
				supportDA.Fill(ds, "SUPPORT_MACH");

				// create commandbuilder
				OleDbCommandBuilder userCMD = new OleDbCommandBuilder(userDA);
				OleDbCommandBuilder modeCMD = new OleDbCommandBuilder(modeDA);
				OleDbCommandBuilder mcCMD = new OleDbCommandBuilder(mcDA);
				OleDbCommandBuilder dvrCMD = new OleDbCommandBuilder(dvrDA);
				OleDbCommandBuilder divCMD = new OleDbCommandBuilder(divDA);
				
				OleDbCommandBuilder alluserCMD = new OleDbCommandBuilder(alluserDA);
				OleDbCommandBuilder supportCMD = new OleDbCommandBuilder(supportDA);
				conn.Close();
			}
			catch(OleDbException ex)
			{
				// Only OleDbException is caught here; in that case the DataSets may be only partly
				// filled, and the adapters created above are kept.
				MessageBox.Show(MsgFillDataSet+ex.Message, "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
				if (conn.State == ConnectionState.Open)
					conn.Close();
			}
		}

		#region 顯示資料庫中所有的使用者
		/// <summary>
		/// 顯示資料庫中所有的使用者
		/// </summary>
		private void LoadUsersToDataGrid()
		{			
			// The check for an existing table style makes the binding and styling run only once,
			// however often the user screen is shown.
			if (!dataGrid1.TableStyles.Contains("USER_SET"))
			{
				DataView dv = dsUsers.USER_SET.DefaultView;
				dv.AllowEdit = false;
				dv.AllowNew = false;
				dv.AllowDelete = false;
				// Sorting on USER_ID is what makes dv.Find(findID) work in the save and delete
				// handlers, because DataView.Find searches the sort column.
				dv.Sort = "USER_ID";
				dataGrid1.DataSource = dv;

				DataGridTableStyle ts1 = new DataGridTableStyle();
				// The style applies only because this mapping name matches the name of the bound
				// table.
				ts1.MappingName = "USER_SET";
				// Create two DataGridTextBoxColumn objects.
			
				DataGridTextBoxColumn Column1 = new DataGridTextBoxColumn();
				Column1.HeaderText = Ui55;//"User Name";
				Column1.MappingName = "USER_ID";
				Column1.NullText = "";
				Column1.Width = 150;
               
				DataGridTextBoxColumn Column2 = new DataGridTextBoxColumn();
				Column2.HeaderText = Ui56;// "User PWD";
				Column2.MappingName = "USER_PWD";
				Column2.NullText = "";
				Column2.Width = 110;

				ts1.GridColumnStyles.Add(Column1);
				ts1.GridColumnStyles.Add(Column2);
				dataGrid1.TableStyles.Add(ts1);

				// Index 0 is the style just added, since the check above ensures no other style
				// existed before it.
				dataGrid1.TableStyles[0].SelectionBackColor = Color.Teal;
				dataGrid1.TableStyles[0].SelectionForeColor = Color.PaleGreen;
				dataGrid1.TableStyles[0].AlternatingBackColor = Color.GhostWhite;
				dataGrid1.TableStyles[0].BackColor = Color.GhostWhite;
				dataGrid1.TableStyles[0].GridLineColor = Color.RoyalBlue;
				dataGrid1.TableStyles[0].LinkColor = Color.Teal;
				dataGrid1.TableStyles[0].HeaderBackColor = Color.MidnightBlue;
				dataGrid1.TableStyles[0].HeaderForeColor = Color.Lavender;
			}	
		}

		/// <summary>
		/// 選擇的使用者資料顯示於Edit
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGrid1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Cells 0 and 1 are the ID and password columns, in the order their column styles were
			// added.
			int rownum = dataGrid1.CurrentCell.RowNumber;
			txtUSER_ID.Text = dataGrid1[rownum,0].ToString().Trim();	// Index 在User編輯中只有2個Cell
			txtUSER_PWD.Text = dataGrid1[rownum,1].ToString().Trim();	

			gbEditUser.Text = Ui44;
			// The admin account, matched without regard to case, can be neither deleted nor
			// renamed, so both controls are disabled for it.
			if (txtUSER_ID.Text.ToLower( ) == "admin")
			{
				btnDelUser.Enabled = false;
				txtUSER_ID.Enabled = false;
			}
			else
			{
				btnDelUser.Enabled = true;
				txtUSER_ID.Enabled = true;
			}
		}

		/// <summary>
		/// 選範DataGrid Row
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Highlights the whole row whenever the current cell moves, so the row that will be
			// edited or deleted is plain to see.
			dataGrid1.Select(dataGrid1.CurrentCell.RowNumber);
		}

		/// <summary>
		/// 取消編輯使用者內容按鈕
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancelEditUser_Click(object sender, System.EventArgs e)
		{
			// The Ui45 caption puts the editor back into add mode; btnSaveUser_Click reads the
			// caption to choose between insert and update.
			gbEditUser.Text = Ui45;
			txtUSER_ID.Text = "";
			txtUSER_PWD.Text = "";
			btnDelUser.Enabled = false;
			txtUSER_ID.Enabled = true;
		}

		/// <summary>
		/// 存檔, 含新增及修改
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSaveUser_Click(object sender, System.EventArgs e)
		{
			// A blank or whitespace-only ID is rejected before any row is touched.
			if (txtUSER_ID.Text.Trim( ) == "")
			{
				MessageBox.Show(MsgSaveUser, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}			
			Cursor = Cursors.WaitCursor;
			DataView dv =(DataView)dataGrid1.DataSource;

			// The group-box caption acts as the mode flag: Ui45 means a new user, Ui44 means
			// editing the row loaded by dataGrid1_MouseUp.
			if (gbEditUser.Text == Ui45)
			{
				// 新增允許
				dv.AllowNew = true;
				// The view is read-only except during these brief windows; AllowNew is switched on
				// just long enough to add the row.
				DataRowView myRow = dv.AddNew( );
				try 
				{
					myRow.BeginEdit( );
					myRow["USER_ID"] = txtUSER_ID.Text.Trim( );
					myRow["USER_PWD"] = txtUSER_PWD.Text.Trim( );
					myRow.EndEdit( );
					// Update writes the new row to the database, and AcceptChanges then marks it
					// unchanged so a later Update does not insert it again.
					alluserDA.Update(dsUsers, "USER_SET");
					dsUsers.AcceptChanges();

					// 新增預設權限
					int r;
					string mach;
					// The new user is granted every machine code in ds.MACHINE: with three machine
					// rows, three SUPPORT_MACH rows are inserted, and with none, nothing is
					// inserted.
					if (ds.MACHINE.Rows.Count != 0)
					{
						conn.Open( );
						for (r=0; r<=ds.MACHINE.Rows.Count-1; r=r+1 )
						{
							mach = ds.MACHINE.Rows[r]["MACHINE_CODE"].ToString();

							OleDbCommand cmd = new OleDbCommand("insert into SUPPORT_MACH(" +
								"USER_ID," +
								"MACHINE_CODE) " +
								"Values(?,?)", conn);
							cmd.Parameters.AddWithValue("@USER_ID", txtUSER_ID.Text.Trim( ));
							cmd.Parameters.AddWithValue("@MACHINE_CODE", mach);
							cmd.ExecuteNonQuery( );
						}
						conn.Close( );
					}
				}
				catch( System.Data.ConstraintException )
				{
					myRow.CancelEdit( );
					MessageBox.Show("Column 'User Name' is constrained to be unique.  Value '" + txtUSER_ID.Text.Trim() + "' is already present.",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch( OleDbException ex )
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch( Exception ex )
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					// A failed insert leaves the connection open; later Opens need it closed.
					conn.Close( );
				}
				dv.AllowNew = false;		// 關閉編輯權限
			}
			else if (gbEditUser.Text == Ui44)
			{
				// The row is found again by its ID through the sorted view, not by grid position,
				// so the edit reaches the right DataRow.
				int rn = dataGrid1.CurrentCell.RowNumber;
				string findID = dataGrid1[rn,0].ToString().Trim( );
				DataRowView EditRow = dv[dv.Find(findID)];
				
				if (EditRow != null)
				{
					dv.AllowEdit = true;
					try 
					{
						EditRow.BeginEdit( );
						// The ID itself can be changed here, and the change goes through the
						// generated update command together with the password.
						EditRow["USER_ID"] = txtUSER_ID.Text.Trim( );
						EditRow["USER_PWD"] = txtUSER_PWD.Text.Trim( );
						EditRow.EndEdit( );
						alluserDA.Update(dsUsers, "USER_SET");
						dsUsers.AcceptChanges();
					}
					catch( System.Data.ConstraintException )
					{
						EditRow.CancelEdit( );
						MessageBox.Show(MsgSaveUserCatch3+txtUSER_ID.Text.Trim()+MsgSaveUserCatch4,
							"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					catch( OleDbException ex )
					{
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					catch( Exception ex )
					{
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					dv.AllowEdit = false;		// 關閉編輯權限
				}
			}
			// Reusing the cancel handler resets the editor to add mode whether the save succeeded
			// or failed.
			btnCancelEditUser_Click(sender, e);
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// 刪除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelUser_Click(object sender, System.EventArgs e)
		{
			int rn = dataGrid1.CurrentCell.RowNumber;
			DataView dv =(DataView)dataGrid1.DataSource;
			string findID = dataGrid1[rn,0].ToString().Trim( );
			// The dialog defaults to Cancel (Button2), so pressing Enter does not delete.
			DialogResult result = MessageBox.Show(MsgDelUser+findID+"'?",
				"Delete Confirm", MessageBoxButtons.OKCancel,MessageBoxIcon.Question	,
				MessageBoxDefaultButton.Button2);
			if(result == DialogResult.OK)
			{
				Cursor = Cursors.WaitCursor;
			
				DataRowView EditRow = dv[dv.Find(findID)];
				if (EditRow != null)
				{
					dv.AllowDelete = true;
					try
					{
						EditRow.Delete( );
						// Delete only marks the row; Update sends the delete to the database, and
						// AcceptChanges then removes the row from dsUsers.
						alluserDA.Update(dsUsers, "USER_SET");
						dsUsers.AcceptChanges();
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					dv.AllowDelete = false;
				}
				
				// After a confirmed delete, the editor is cleared and returned to add mode even if
				// the database call failed.
				txtUSER_ID.Text = "";
				txtUSER_PWD.Text = "";
				gbEditUser.Text = Ui45;
				btnDelUser.Enabled = false;
				this.Cursor = Cursors.Default;
			}
		}
		#endregion
		// end of dataGrid with User ID
	}	// end of frmMain
}	// end of namespace
