// Stand-in for Jet OLE DB 4.0 (Microsoft.Jet.OLEDB.4.0) reached through System.Data.OleDb, which
// Mono does not implement. Compiled into SYBEVEL.exe, these types win over System.Data's
// (warning CS0436) and hand the work on to Mono.Data.Sqlite: the file named by "Data Source" is an
// SQLite database, made on first use from the schema file beside it (<name>.sql). Only the members
// the program calls are here. Jet's positional `?` parameters are SQLite's too; Jet's
// SELECT @@IDENTITY becomes last_insert_rowid(), and, Jet having no 64-bit integer, an Int64
// result comes back as Int32.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// A database error, as the provider reports it.
	/// </summary>
	public class OleDbException : DbException
	{
		public OleDbException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>
	/// A connection to the database file named by "Data Source"; the other keywords are ignored.
	/// </summary>
	public class OleDbConnection
	{
		private string m_strFile;
		private SqliteConnection m_conn;

		public OleDbConnection(string connectionString)
		{
			m_strFile = "";
			foreach (string strPart in connectionString.Split(';'))
			{
				int iEq = strPart.IndexOf('=');
				if (iEq > 0 && string.Compare(strPart.Substring(0, iEq).Trim(), "Data Source", true) == 0)
					m_strFile = strPart.Substring(iEq + 1).Trim();
			}
			m_conn = new SqliteConnection("Data Source=" + m_strFile);
		}

		public ConnectionState State
		{
			get { return m_conn.State; }
		}

		internal SqliteConnection Inner
		{
			get { return m_conn; }
		}

		/// <summary>
		/// Opens the file, first making it from the schema file beside it when it is missing.
		/// </summary>
		public void Open()
		{
			try
			{
				if (!File.Exists(m_strFile))
					CreateDatabase();
				m_conn.Open();
				// The schema's relations cascade, as Jet's enforced relationships do.
				using (SqliteCommand cmd = new SqliteCommand("PRAGMA foreign_keys=ON", m_conn))
				{
					cmd.ExecuteNonQuery();
				}
			}
			catch (SqliteException ex)
			{
				m_conn.Close();
				throw new OleDbException(ex.Message, ex);
			}
		}

		public void Close()
		{
			m_conn.Close();
		}

		private void CreateDatabase()
		{
			string strSchema = Path.ChangeExtension(m_strFile, ".sql");
			if (m_strFile == "" || !File.Exists(strSchema))
				throw new OleDbException("Could not find file '" + Path.GetFullPath(m_strFile == "" ? "." : m_strFile) + "'.", null);
			try
			{
				m_conn.Open();
				using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(strSchema), m_conn))
				{
					cmd.ExecuteNonQuery();
				}
				m_conn.Close();
			}
			catch
			{
				// A half-made database would be taken as a good one next time.
				m_conn.Close();
				File.Delete(m_strFile);
				throw;
			}
		}
	}

	/// <summary>
	/// A parameter, bound by its position to the `?` marks of the command text.
	/// </summary>
	public class OleDbParameter
	{
		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		public string ParameterName { get; set; }

		public object Value { get; set; }
	}

	/// <summary>
	/// The parameters of a command, in the order of the `?` marks.
	/// </summary>
	public class OleDbParameterCollection
	{
		private List<OleDbParameter> m_list = new List<OleDbParameter>();

		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			OleDbParameter p = new OleDbParameter(parameterName, value);
			m_list.Add(p);
			return p;
		}

		internal List<OleDbParameter> List
		{
			get { return m_list; }
		}
	}

	/// <summary>
	/// A Jet SQL statement on a connection.
	/// </summary>
	public class OleDbCommand
	{
		private SqliteCommand m_cmd = new SqliteCommand();
		private OleDbParameterCollection m_params = new OleDbParameterCollection();

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			Connection = connection;
		}

		public string CommandText { get; set; }

		public OleDbConnection Connection { get; set; }

		public OleDbParameterCollection Parameters
		{
			get { return m_params; }
		}

		/// <summary>
		/// Runs the statement; the connection must be open, as with Jet.
		/// </summary>
		public int ExecuteNonQuery()
		{
			try
			{
				return Bind().ExecuteNonQuery();
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Runs the statement and gives the first column of the first row.
		/// </summary>
		public object ExecuteScalar()
		{
			object o;
			try
			{
				o = Bind().ExecuteScalar();
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
			if (o is long && (long)o >= int.MinValue && (long)o <= int.MaxValue)
				o = (int)(long)o;
			return o;
		}

		/// <summary>
		/// The SQLite command for the current text, connection and parameters.
		/// </summary>
		internal SqliteCommand Bind()
		{
			m_cmd.Connection = Connection == null ? null : Connection.Inner;
			m_cmd.CommandText = Regex.Replace(CommandText, "@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
			m_cmd.Parameters.Clear();
			foreach (OleDbParameter p in m_params.List)
			{
				// Unnamed, so SQLite binds them to the `?` marks in order.
				SqliteParameter sp = new SqliteParameter();
				sp.Value = p.Value == null ? DBNull.Value : p.Value;
				m_cmd.Parameters.Add(sp);
			}
			return m_cmd;
		}
	}

	public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

	/// <summary>
	/// Raised after each row an adapter's Update has sent.
	/// </summary>
	public class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		public OleDbRowUpdatedEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
			: base(dataRow, command, statementType, tableMapping)
		{
		}
	}

	/// <summary>
	/// Fills DataSet tables from a select command and sends their changes back, through the
	/// commands an OleDbCommandBuilder makes.
	/// </summary>
	public class OleDbDataAdapter
	{
		private SqliteDataAdapter m_adapter = new SqliteDataAdapter();
		private OleDbCommand m_cmdSelect;

		public event OleDbRowUpdatedEventHandler RowUpdated;

		private delegate int Work();

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			m_cmdSelect = new OleDbCommand(selectCommandText, selectConnection);
			m_adapter.RowUpdated += new EventHandler<RowUpdatedEventArgs>(OnRowUpdated);
		}

		public OleDbCommand SelectCommand
		{
			get { return m_cmdSelect; }
		}

		/// <summary>
		/// Null, as with Jet: a command builder makes its commands during Update and does not set them here.
		/// </summary>
		public OleDbCommand DeleteCommand
		{
			get { return null; }
		}

		internal SqliteDataAdapter Inner
		{
			get { return m_adapter; }
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return Run(delegate { return m_adapter.Fill(dataSet, srcTable); });
		}

		public int Update(DataSet dataSet, string srcTable)
		{
			return Run(delegate { return m_adapter.Update(dataSet, srcTable); });
		}

		public int Update(DataTable dataTable)
		{
			return Run(delegate { return m_adapter.Update(dataTable); });
		}

		/// <summary>
		/// Runs the work with the connection open, leaving it as it was found.
		/// </summary>
		private int Run(Work work)
		{
			OleDbConnection conn = m_cmdSelect.Connection;
			bool bOpened = false;
			try
			{
				if (conn.State != ConnectionState.Open)
				{
					conn.Open();
					bOpened = true;
				}
				m_adapter.SelectCommand = m_cmdSelect.Bind();
				return work();
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
			finally
			{
				if (bOpened)
					conn.Close();
			}
		}

		private void OnRowUpdated(object sender, RowUpdatedEventArgs e)
		{
			if (RowUpdated != null)
				RowUpdated(this, new OleDbRowUpdatedEventArgs(e.Row, e.Command, e.StatementType, e.TableMapping));
		}
	}

	/// <summary>
	/// Makes an adapter's insert, update and delete commands from its select command and the
	/// table's primary key.
	/// </summary>
	public class OleDbCommandBuilder
	{
		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			// The SQLite builder hooks itself to the adapter's RowUpdating event, which keeps it.
			new SqliteCommandBuilder(adapter.Inner);
		}
	}
}
