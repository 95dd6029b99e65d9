// Stand-in for System.Data.OleDb with the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0) and its
// .mdb file: the same classes, replaced over Mono.Data.Sqlite. The .mdb named by "Data Source=" is
// an SQLite database; when it is missing it is created from the .sql file of the same name beside it.
// Only the members that clsDataAccess calls. "SELECT @@IDENTITY" is answered by last_insert_rowid();
// every other SQL text runs as written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Parameter types (the values the callers use)
    /// </summary>
    public enum OleDbType
    {
        SmallInt = 2,
        Integer = 3,
        Single = 4,
        Boolean = 11,
        VarChar = 200,
        VarWChar = 202
    }

    /// <summary>
    /// Connection to the database file named by "Data Source=" (Provider and password are ignored)
    /// </summary>
    public class OleDbConnection : DbConnection
    {
        /// <summary>
        /// The OLE DB connection string as given
        /// </summary>
        private string strConnectionString;
        /// <summary>
        /// Path of the database file, with '/' separators
        /// </summary>
        private string strDataSource = "";
        /// <summary>
        /// The SQLite connection underneath
        /// </summary>
        private SqliteConnection sqlConn;
        /// <summary>
        /// Commands whose readers may still hold statements; disposed on Close
        /// </summary>
        private List<SqliteCommand> lstReaderCommands = new List<SqliteCommand>();

        public OleDbConnection(string p_ConnectionString)
        {
            ConnectionString = p_ConnectionString;
        }

        public override string ConnectionString
        {
            get { return strConnectionString; }
            set
            {
                strConnectionString = value;
                strDataSource = "";
                foreach(string strPart in (value ?? "").Split(';'))
                {
                    int intPos = strPart.IndexOf('=');
                    if(intPos > 0 && strPart.Substring(0, intPos).Trim().ToLower() == "data source")
                    {
                        strDataSource = strPart.Substring(intPos + 1).Trim().Replace('\\', '/');
                    }
                }
                sqlConn = new SqliteConnection("Data Source=" + strDataSource + ";Version=3");
            }
        }

        public override string Database
        {
            get { return ""; }
        }

        public override string DataSource
        {
            get { return strDataSource; }
        }

        public override string ServerVersion
        {
            get { return sqlConn.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return sqlConn.State; }
        }

        /// <summary>
        /// Open; a missing database file is first created from the .sql script beside it
        /// </summary>
        public override void Open()
        {
            if(!File.Exists(strDataSource))
            {
                CreateDatabase();
            }
            sqlConn.Open();
        }

        /// <summary>
        /// Create the database file by running the .sql file of the same name
        /// </summary>
        private void CreateDatabase()
        {
            string strScript = Path.ChangeExtension(strDataSource, ".sql");
            if(!File.Exists(strScript))
            {
                throw new FileNotFoundException("Database file not found: " + strDataSource, strDataSource);
            }
            try
            {
                sqlConn.Open();
                using(SqliteCommand cmd = new SqliteCommand(File.ReadAllText(strScript), sqlConn))
                {
                    cmd.ExecuteNonQuery();
                }
                sqlConn.Close();
            }
            catch
            {
                sqlConn.Close();
                File.Delete(strDataSource);
                throw;
            }
        }

        public override void Close()
        {
            foreach(SqliteCommand cmd in lstReaderCommands)
            {
                cmd.Dispose();
            }
            lstReaderCommands.Clear();
            sqlConn.Close();
        }

        /// <summary>
        /// A SQLite command on this connection
        /// </summary>
        internal SqliteCommand CreateSqliteCommand(string p_CommandText, bool p_ForReader)
        {
            SqliteCommand cmd = new SqliteCommand(p_CommandText, sqlConn);
            if(p_ForReader)
            {
                lstReaderCommands.Add(cmd);
            }
            return cmd;
        }

        public override void ChangeDatabase(string p_DatabaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transactions are not supported in this stub and BeginTransaction throws, unlike
        /// System.Data.OleDb, where OleDbConnection.BeginTransaction returns an OleDbTransaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel p_IsolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = this;
            return cmd;
        }
    }

    /// <summary>
    /// SQL command; parameters bind by name where the SQL names them (@name), else in the order added (?)
    /// </summary>
    public class OleDbCommand : DbCommand
    {
        /// <summary>
        /// The text the provider answers itself
        /// </summary>
        private const string IDENTITY_SQL = "SELECT @@IDENTITY";

        private OleDbConnection conn;
        private string strCommandText = "";
        private OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string p_CommandText, OleDbConnection p_Connection)
        {
            CommandText = p_CommandText;
            Connection = p_Connection;
        }

        public override string CommandText
        {
            get { return strCommandText; }
            set { strCommandText = value ?? ""; }
        }

        public new OleDbConnection Connection
        {
            get { return conn; }
            set { conn = value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return conn; }
            set { conn = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        /// <summary>
        /// The transaction is always null and an assigned one is dropped, unlike OleDbCommand,
        /// which keeps the transaction it is given.
        /// </summary>
        protected override DbTransaction DbTransaction
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// The timeout is fixed at 30 and the setter ignores its value, unlike OleDbCommand, where
        /// 30 is only the default and a new value is stored.
        /// </summary>
        public override int CommandTimeout
        {
            get { return 30; }
            set { }
        }

        /// <summary>
        /// Only text commands exist in this stub and the setter is ignored, unlike OleDbCommand,
        /// which also accepts StoredProcedure and TableDirect.
        /// </summary>
        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set { }
        }

        public override bool DesignTimeVisible
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// None: the adapter runs insert/update/delete with ExecuteNonQuery
        /// </summary>
        public override UpdateRowSource UpdatedRowSource
        {
            get { return UpdateRowSource.None; }
            set { }
        }

        /// <summary>
        /// A SQLite command with this text and these parameters
        /// </summary>
        private SqliteCommand CreateSqliteCommand(string p_CommandText, bool p_ForReader)
        {
            SqliteCommand cmd = conn.CreateSqliteCommand(p_CommandText, p_ForReader);
            // Direction, Size, IsNullable and SourceVersion are not passed on to SQLite, so output
            // parameters get no value back, unlike OleDbParameter, whose direction the provider
            // honours.
            foreach(OleDbParameter param in parameters)
            {
                SqliteParameter sqlParam = new SqliteParameter(param.ParameterName, param.DbType);
                sqlParam.Value = param.Value ?? DBNull.Value;
                cmd.Parameters.Add(sqlParam);
            }
            return cmd;
        }

        /// <summary>
        /// Is this "SELECT @@IDENTITY"?
        /// </summary>
        private bool IsIdentityQuery()
        {
            return string.Compare(strCommandText.Trim(), IDENTITY_SQL, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override int ExecuteNonQuery()
        {
            using(SqliteCommand cmd = CreateSqliteCommand(strCommandText, false))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First column of the first row; "SELECT @@IDENTITY" gives the last autonumber as an Int32
        /// </summary>
        public override object ExecuteScalar()
        {
            if(IsIdentityQuery())
            {
                using(SqliteCommand cmd = conn.CreateSqliteCommand("SELECT last_insert_rowid()", false))
                {
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            using(SqliteCommand cmd = CreateSqliteCommand(strCommandText, false))
            {
                return cmd.ExecuteScalar();
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior p_Behavior)
        {
            return CreateSqliteCommand(strCommandText, true).ExecuteReader(p_Behavior);
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        public override void Cancel()
        {
        }

        /// <summary>
        /// Cancel and Prepare do nothing here, unlike OleDbCommand, where Prepare asks the provider
        /// to compile the command before it runs.
        /// </summary>
        public override void Prepare()
        {
        }
    }

    /// <summary>
    /// Command parameter
    /// </summary>
    public class OleDbParameter : DbParameter
    {
        private string strParameterName = "";
        private string strSourceColumn = "";
        /// <summary>
        /// DbType.Object: bound as the value's own type
        /// </summary>
        private DbType dbType = DbType.Object;
        private ParameterDirection direction = ParameterDirection.Input;
        private DataRowVersion sourceVersion = DataRowVersion.Current;
        private object objValue;
        private int intSize;
        private bool bleIsNullable;
        private bool bleSourceColumnNullMapping;

        /// <summary>
        /// DbType of an OleDbType
        /// </summary>
        internal static DbType ToDbType(OleDbType p_OleDbType)
        {
            switch(p_OleDbType)
            {
                case OleDbType.Integer:
                    return DbType.Int32;
                case OleDbType.SmallInt:
                    return DbType.Int16;
                case OleDbType.Single:
                    return DbType.Single;
                case OleDbType.Boolean:
                    return DbType.Boolean;
                // VarChar and VarWChar both give DbType.String here, while System.Data.OleDb maps
                // VarChar to DbType.AnsiString; any type not listed also falls back to String.
                default:
                    return DbType.String;
            }
        }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }

        public override void ResetDbType()
        {
            dbType = DbType.Object;
        }

        public override ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public override bool IsNullable
        {
            get { return bleIsNullable; }
            set { bleIsNullable = value; }
        }

        public override string ParameterName
        {
            get { return strParameterName; }
            set { strParameterName = value ?? ""; }
        }

        public override int Size
        {
            get { return intSize; }
            set { intSize = value; }
        }

        public override string SourceColumn
        {
            get { return strSourceColumn; }
            set { strSourceColumn = value ?? ""; }
        }

        public override bool SourceColumnNullMapping
        {
            get { return bleSourceColumnNullMapping; }
            set { bleSourceColumnNullMapping = value; }
        }

        public override DataRowVersion SourceVersion
        {
            get { return sourceVersion; }
            set { sourceVersion = value; }
        }

        public override object Value
        {
            get { return objValue; }
            set { objValue = value; }
        }
    }

    /// <summary>
    /// The parameters of a command, in the order added
    /// </summary>
    public class OleDbParameterCollection : DbParameterCollection
    {
        private List<OleDbParameter> lstParameters = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string p_ParameterName, object p_Value)
        {
            OleDbParameter param = new OleDbParameter();
            param.ParameterName = p_ParameterName;
            param.Value = p_Value;
            lstParameters.Add(param);
            return param;
        }

        public OleDbParameter Add(string p_ParameterName, OleDbType p_OleDbType, int p_Size, string p_SourceColumn)
        {
            OleDbParameter param = new OleDbParameter();
            param.ParameterName = p_ParameterName;
            param.DbType = OleDbParameter.ToDbType(p_OleDbType);
            param.Size = p_Size;
            param.SourceColumn = p_SourceColumn;
            lstParameters.Add(param);
            return param;
        }

        public override int Add(object p_Value)
        {
            lstParameters.Add((OleDbParameter)p_Value);
            return lstParameters.Count - 1;
        }

        public override void AddRange(Array p_Values)
        {
            foreach(object objValue in p_Values)
            {
                Add(objValue);
            }
        }

        public override void Clear()
        {
            lstParameters.Clear();
        }

        public override int Count
        {
            get { return lstParameters.Count; }
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override object SyncRoot
        {
            get { return lstParameters; }
        }

        public override bool Contains(object p_Value)
        {
            return IndexOf(p_Value) >= 0;
        }

        public override bool Contains(string p_ParameterName)
        {
            return IndexOf(p_ParameterName) >= 0;
        }

        public override void CopyTo(Array p_Array, int p_Index)
        {
            ((ICollection)lstParameters).CopyTo(p_Array, p_Index);
        }

        public override IEnumerator GetEnumerator()
        {
            return lstParameters.GetEnumerator();
        }

        public override int IndexOf(object p_Value)
        {
            return lstParameters.IndexOf(p_Value as OleDbParameter);
        }

        public override int IndexOf(string p_ParameterName)
        {
            for(int i = 0; i < lstParameters.Count; i++)
            {
                if(string.Compare(lstParameters[i].ParameterName, p_ParameterName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public override void Insert(int p_Index, object p_Value)
        {
            lstParameters.Insert(p_Index, (OleDbParameter)p_Value);
        }

        public override void Remove(object p_Value)
        {
            lstParameters.Remove((OleDbParameter)p_Value);
        }

        public override void RemoveAt(int p_Index)
        {
            lstParameters.RemoveAt(p_Index);
        }

        /// <summary>
        /// An unknown name gives IndexOf -1, so List.RemoveAt throws ArgumentOutOfRangeException,
        /// unlike OleDbParameterCollection, which throws IndexOutOfRangeException naming the
        /// missing parameter; the same holds for the name lookups in GetParameter and SetParameter
        /// below.
        /// </summary>
        public override void RemoveAt(string p_ParameterName)
        {
            lstParameters.RemoveAt(IndexOf(p_ParameterName));
        }

        protected override DbParameter GetParameter(int p_Index)
        {
            return lstParameters[p_Index];
        }

        protected override DbParameter GetParameter(string p_ParameterName)
        {
            return lstParameters[IndexOf(p_ParameterName)];
        }

        protected override void SetParameter(int p_Index, DbParameter p_Value)
        {
            lstParameters[p_Index] = (OleDbParameter)p_Value;
        }

        protected override void SetParameter(string p_ParameterName, DbParameter p_Value)
        {
            lstParameters[IndexOf(p_ParameterName)] = (OleDbParameter)p_Value;
        }
    }

    /// <summary>
    /// RowUpdated handler
    /// </summary>
    public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

    /// <summary>
    /// RowUpdated arguments (StatementType, Row, ...)
    /// </summary>
    public class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
    {
        public OleDbRowUpdatedEventArgs(DataRow p_Row, IDbCommand p_Command, StatementType p_StatementType, DataTableMapping p_TableMapping)
            : base(p_Row, p_Command, p_StatementType, p_TableMapping)
        {
        }
    }

    /// <summary>
    /// Data adapter: Fill and Update are DbDataAdapter's; RowUpdated is raised once for each row
    /// </summary>
    public class OleDbDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// Only RowUpdated is offered, unlike OleDbDataAdapter, which also raises RowUpdating
        /// before each row is sent.
        /// </summary>
        public event OleDbRowUpdatedEventHandler RowUpdated;

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow p_Row, IDbCommand p_Command, StatementType p_StatementType, DataTableMapping p_TableMapping)
        {
            return new OleDbRowUpdatedEventArgs(p_Row, p_Command, p_StatementType, p_TableMapping);
        }

        protected override void OnRowUpdated(RowUpdatedEventArgs p_Value)
        {
            OleDbRowUpdatedEventHandler handler = RowUpdated;
            if(handler != null)
            {
                handler(this, (OleDbRowUpdatedEventArgs)p_Value);
            }
        }
    }
}
