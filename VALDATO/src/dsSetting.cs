using System;
using System.Data;

namespace VALDATO
{
	/// <summary>
	/// The settings kept in SYBEVEL.mdb (the schema is SYBEVEL.sql), as the typed DataSet the main
	/// window fills and saves: only the tables, columns, rows and methods the code uses. Columns are
	/// in the database's order, since some are read by index.
	/// </summary>
	public class dsSetting : DataSet
	{
		public dsSetting()
		{
			DataSetName = "dsSetting";
			USER_SET = new USER_SETDataTable();
			OWNER_DVR = new OWNER_DVRDataTable();
			DIVISION_SET = new DIVISION_SETDataTable();
			SUPPORT_MACH = new SUPPORT_MACHDataTable();
			MACHINE = new DataTable("MACHINE");
			MACHINE.Columns.Add("MACHINE_CODE", typeof(string));
			MACHINE.Columns.Add("MACHINE_DESC", typeof(string));	// [1]: the menu item's MachineDesc
			MACHINE.Columns.Add("MACHINE_NAME", typeof(string));	// [2]: the menu item's text
			MACHINE.Columns.Add("SORT", typeof(int));
			DIVISION_MODE = new DataTable("DIVISION_MODE");
			DIVISION_MODE.Columns.Add("DIVISION_CODE", typeof(string));
			DIVISION_MODE.Columns.Add("SCREEN_COUNT", typeof(int));
			Tables.Add(USER_SET);
			Tables.Add(OWNER_DVR);
			Tables.Add(DIVISION_SET);
			Tables.Add(SUPPORT_MACH);
			Tables.Add(MACHINE);
			Tables.Add(DIVISION_MODE);

			// A user's recorders (AddOWNER_DVRRow takes the user's row); no constraint.
			Relations.Add(new DataRelation("USER_SET_OWNER_DVR", USER_SET.USER_IDColumn, OWNER_DVR.USER_IDColumn, false));
			// A recorder's layouts. A new recorder has a temporary OWNER_ID until the database gives
			// it one (dvrDA_RowUpdated); the cascade carries the real one to its layout rows.
			DataRelation rel = new DataRelation("OWNER_DVR_DIVISION_SET", OWNER_DVR.OWNER_IDColumn, DIVISION_SET.OWNER_IDColumn);
			Relations.Add(rel);
			rel.ChildKeyConstraint.UpdateRule = Rule.Cascade;
			rel.ChildKeyConstraint.DeleteRule = Rule.Cascade;
		}

		public USER_SETDataTable USER_SET { get; }

		public OWNER_DVRDataTable OWNER_DVR { get; }

		public DIVISION_SETDataTable DIVISION_SET { get; }

		public SUPPORT_MACHDataTable SUPPORT_MACH { get; }

		/// <summary>
		/// The recorder models: MACHINE_CODE, MACHINE_DESC, MACHINE_NAME, SORT.
		/// </summary>
		public DataTable MACHINE { get; }

		/// <summary>
		/// The division layouts; filled, not read.
		/// </summary>
		public DataTable DIVISION_MODE { get; }

		/// <summary>
		/// Adds a column; a default makes a new user's row whole, since those columns are cast
		/// without a null check.
		/// </summary>
		private static DataColumn AddColumn(DataTable table, string strName, Type type, object defaultValue)
		{
			DataColumn col = table.Columns.Add(strName, type);
			if (defaultValue != null)
			{
				col.DefaultValue = defaultValue;
				col.AllowDBNull = false;
			}
			return col;
		}

		/// <summary>
		/// One row per user: the login and the main window's settings.
		/// </summary>
		public class USER_SETDataTable : DataTable
		{
			public USER_SETDataTable() : base("USER_SET")
			{
				USER_IDColumn = AddColumn(this, "USER_ID", typeof(string), null);
				AddColumn(this, "USER_PWD", typeof(string), null);
				WIN_MAXColumn = AddColumn(this, "WIN_MAX", typeof(bool), false);
				WIN_POS_XColumn = AddColumn(this, "WIN_POS_X", typeof(int), null);
				WIN_POS_YColumn = AddColumn(this, "WIN_POS_Y", typeof(int), null);
				WIN_WIDTHColumn = AddColumn(this, "WIN_WIDTH", typeof(int), null);
				WIN_HEIGHTColumn = AddColumn(this, "WIN_HEIGHT", typeof(int), null);
				KEY_PANLE_HEIGHTColumn = AddColumn(this, "KEY_PANLE_HEIGHT", typeof(int), null);
				KEY_TAB_WIDTHColumn = AddColumn(this, "KEY_TAB_WIDTH", typeof(int), null);
				DISPLAY_CH_MODEColumn = AddColumn(this, "DISPLAY_CH_MODE", typeof(int), 3);
				DISPLAY_CH_COLORColumn = AddColumn(this, "DISPLAY_CH_COLOR", typeof(int), null);
				DISPLAY_CH_BORDER_COLORColumn = AddColumn(this, "DISPLAY_CH_BORDER_COLOR", typeof(int), null);
				DISPLAY_RTIMEColumn = AddColumn(this, "DISPLAY_RTIME", typeof(bool), true);
				DISPLAY_RDATAColumn = AddColumn(this, "DISPLAY_RDATA", typeof(short), (short)0);
				RTIME_COLORColumn = AddColumn(this, "RTIME_COLOR", typeof(int), null);
				RTIME_BORDER_COLORColumn = AddColumn(this, "RTIME_BORDER_COLOR", typeof(int), null);
				ALARM_BUZZERColumn = AddColumn(this, "ALARM_BUZZER", typeof(bool), true);
				WD_REFRESH_INTERVALColumn = AddColumn(this, "WD_REFRESH_INTERVAL", typeof(int), 1);
				AD_REFRESH_INTERVALColumn = AddColumn(this, "AD_REFRESH_INTERVAL", typeof(int), 60);
				PrimaryKey = new DataColumn[] { USER_IDColumn };
			}

			public DataColumn USER_IDColumn { get; }
			public DataColumn WIN_MAXColumn { get; }
			public DataColumn WIN_POS_XColumn { get; }
			public DataColumn WIN_POS_YColumn { get; }
			public DataColumn WIN_WIDTHColumn { get; }
			public DataColumn WIN_HEIGHTColumn { get; }
			public DataColumn KEY_PANLE_HEIGHTColumn { get; }
			public DataColumn KEY_TAB_WIDTHColumn { get; }
			public DataColumn DISPLAY_CH_MODEColumn { get; }
			public DataColumn DISPLAY_CH_COLORColumn { get; }
			public DataColumn DISPLAY_CH_BORDER_COLORColumn { get; }
			public DataColumn DISPLAY_RTIMEColumn { get; }
			public DataColumn DISPLAY_RDATAColumn { get; }
			public DataColumn RTIME_COLORColumn { get; }
			public DataColumn RTIME_BORDER_COLORColumn { get; }
			public DataColumn ALARM_BUZZERColumn { get; }
			public DataColumn WD_REFRESH_INTERVALColumn { get; }
			public DataColumn AD_REFRESH_INTERVALColumn { get; }

			protected override Type GetRowType()
			{
				return typeof(USER_SETRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new USER_SETRow(builder);
			}
		}

		public class USER_SETRow : DataRow
		{
			internal USER_SETRow(DataRowBuilder builder) : base(builder)
			{
			}
		}

		/// <summary>
		/// The recorders a user has used, one row each.
		/// </summary>
		public class OWNER_DVRDataTable : DataTable
		{
			public OWNER_DVRDataTable() : base("OWNER_DVR")
			{
				OWNER_IDColumn = Columns.Add("OWNER_ID", typeof(int));
				// Temporary ids count down from -1, clear of the database's.
				OWNER_IDColumn.AutoIncrement = true;
				OWNER_IDColumn.AutoIncrementSeed = -1;
				OWNER_IDColumn.AutoIncrementStep = -1;
				USER_IDColumn = Columns.Add("USER_ID", typeof(string));
				DVR_IPColumn = Columns.Add("DVR_IP", typeof(string));
				DVR_PORTColumn = Columns.Add("DVR_PORT", typeof(int));
				MACHINE_CODEColumn = Columns.Add("MACHINE_CODE", typeof(string));
				DVR_IDColumn = Columns.Add("DVR_ID", typeof(string));
				DVR_PWDColumn = Columns.Add("DVR_PWD", typeof(string));
				WORK_DVRColumn = AddColumn(this, "WORK_DVR", typeof(bool), false);
				DIVISION_CODEColumn = Columns.Add("DIVISION_CODE", typeof(string));
				USE_MULTIPLAYColumn = AddColumn(this, "USE_MULTIPLAY", typeof(bool), false);
				DVR_RIGHTColumn = Columns.Add("DVR_RIGHT", typeof(string));
				DVR_DNSColumn = Columns.Add("DVR_DNS", typeof(string));
				PrimaryKey = new DataColumn[] { OWNER_IDColumn };
			}

			public DataColumn OWNER_IDColumn { get; }
			public DataColumn USER_IDColumn { get; }
			public DataColumn DVR_IPColumn { get; }
			public DataColumn DVR_PORTColumn { get; }
			public DataColumn MACHINE_CODEColumn { get; }
			public DataColumn DVR_IDColumn { get; }
			public DataColumn DVR_PWDColumn { get; }
			public DataColumn WORK_DVRColumn { get; }
			public DataColumn DIVISION_CODEColumn { get; }
			public DataColumn USE_MULTIPLAYColumn { get; }
			public DataColumn DVR_RIGHTColumn { get; }
			public DataColumn DVR_DNSColumn { get; }

			/// <summary>
			/// Adds a recorder for the user of userRow; OWNER_ID is a temporary one until saved.
			/// </summary>
			public OWNER_DVRRow AddOWNER_DVRRow(USER_SETRow userRow, string strDvrIP, int iDvrPort, string strMachineCode,
				string strDvrID, string strDvrPwd, bool bWorkDvr, string strDivisionCode, bool bUseMultiPlay,
				string strDvrRight, string strDvrDns)
			{
				return (OWNER_DVRRow)Rows.Add(null, userRow == null ? null : userRow["USER_ID"], strDvrIP, iDvrPort,
					strMachineCode, strDvrID, strDvrPwd, bWorkDvr, strDivisionCode, bUseMultiPlay, strDvrRight, strDvrDns);
			}

			protected override Type GetRowType()
			{
				return typeof(OWNER_DVRRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new OWNER_DVRRow(builder);
			}
		}

		public class OWNER_DVRRow : DataRow
		{
			internal OWNER_DVRRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int OWNER_ID
			{
				get { return (int)this["OWNER_ID"]; }
			}
		}

		/// <summary>
		/// Which channel each screen of a recorder's layout shows (0: none).
		/// </summary>
		public class DIVISION_SETDataTable : DataTable
		{
			public DIVISION_SETDataTable() : base("DIVISION_SET")
			{
				OWNER_IDColumn = Columns.Add("OWNER_ID", typeof(int));
				Columns.Add("DIVISION_CODE", typeof(string));
				Columns.Add("SCREEN_ID", typeof(int));
				CHANNEL_IDColumn = AddColumn(this, "CHANNEL_ID", typeof(int), 0);
			}

			public DataColumn OWNER_IDColumn { get; }
			public DataColumn CHANNEL_IDColumn { get; }

			public DataRow AddDIVISION_SETRow(OWNER_DVRRow ownerRow, string strDivisionCode, int iScreenID, int iChannelID)
			{
				return Rows.Add(ownerRow == null ? null : ownerRow["OWNER_ID"], strDivisionCode, iScreenID, iChannelID);
			}
		}

		/// <summary>
		/// The recorder models a user lists (the device filter menu).
		/// </summary>
		public class SUPPORT_MACHDataTable : DataTable
		{
			public SUPPORT_MACHDataTable() : base("SUPPORT_MACH")
			{
				DataColumn colUser = Columns.Add("USER_ID", typeof(string));
				DataColumn colMachine = Columns.Add("MACHINE_CODE", typeof(string));
				PrimaryKey = new DataColumn[] { colUser, colMachine };
			}

			public SUPPORT_MACHRow AddSUPPORT_MACHRow(string strUserID, string strMachineCode)
			{
				return (SUPPORT_MACHRow)Rows.Add(strUserID, strMachineCode);
			}

			public SUPPORT_MACHRow FindByUSER_IDMACHINE_CODE(string strUserID, string strMachineCode)
			{
				return (SUPPORT_MACHRow)Rows.Find(new object[] { strUserID, strMachineCode });
			}

			protected override Type GetRowType()
			{
				return typeof(SUPPORT_MACHRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SUPPORT_MACHRow(builder);
			}
		}

		public class SUPPORT_MACHRow : DataRow
		{
			internal SUPPORT_MACHRow(DataRowBuilder builder) : base(builder)
			{
			}
		}
	}
}
