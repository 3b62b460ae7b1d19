// Stand-in for System.Data.SQLite: only the members the place authority calls, each handing the
// work on to Mono's Mono.Data.Sqlite over the system's libsqlite3. The system's SQLite has no
// encryption, so a Password in a connection string is taken and not applied: the database file
// is written and read unencrypted.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public enum SynchronizationModes
    {
        Normal,
        Full,
        Off
    }

    /// <summary>
    /// Builds a connection string from the settings the place authority gives; only setters are
    /// called.
    /// </summary>
    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        /// <summary>
        /// These properties are write-only here, unlike System.Data.SQLite, whose builder
        /// properties can also be read back.
        /// </summary>
        public string DataSource { set => this["Data Source"] = value; }
        public SynchronizationModes SyncMode { set => this["Synchronous"] = value.ToString(); }
        public bool Pooling { set => this["Pooling"] = value; }
        public bool SingleThreadMode { set => this["SingleThreadMode"] = value; }
        public string Password { set => this["Password"] = value; }
        public DateTimeKind DateTimeKind { set => this["DateTimeKind"] = value.ToString(); }
        public int CacheSize { set => this["Cache Size"] = value; }
        public bool ReadOnly { set => this["Read Only"] = value; }
    }

    /// <summary>
    /// Unlike System.Data.SQLite's connection, this is not a DbConnection, so it cannot be passed
    /// where one is expected.
    /// </summary>
    public class SQLiteConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        /// <summary>
        /// Every key but Password reaches Mono's provider, which applies those SQLite has.
        /// </summary>
        public SQLiteConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder.Remove("Password");
            Inner = new SqliteConnection(builder.ConnectionString);
        }

        public void Open() => Inner.Open();
        public void Close() => Inner.Close();
        public void Dispose() => Inner.Dispose();
        public SQLiteCommand CreateCommand() => new SQLiteCommand(null, this);
        public SQLiteTransaction BeginTransaction() => new SQLiteTransaction(Inner.BeginTransaction());
    }

    public class SQLiteTransaction : IDisposable
    {
        private readonly SqliteTransaction _inner;

        internal SQLiteTransaction(SqliteTransaction inner)
        {
            _inner = inner;
        }

        public void Commit() => _inner.Commit();
        public void Dispose() => _inner.Dispose();
    }

    public class SQLiteParameter
    {
        internal readonly SqliteParameter Inner;

        public SQLiteParameter(string parameterName)
        {
            Inner = new SqliteParameter(parameterName);
        }

        public SQLiteParameter(string parameterName, object value)
        {
            Inner = new SqliteParameter(parameterName, value);
        }
    }

    /// <summary>
    /// Only Add and an index getter are given; System.Data.SQLite's collection is a full
    /// DbParameterCollection with lookup by name.
    /// </summary>
    public class SQLiteParameterCollection
    {
        private readonly SqliteParameterCollection _inner;

        internal SQLiteParameterCollection(SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        public int Add(SQLiteParameter parameter) => _inner.Add(parameter.Inner);
        public DbParameter this[int index] => _inner[index];
    }

    public class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand _inner;

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            _inner = new SqliteCommand(commandText, connection.Inner);
            Parameters = new SQLiteParameterCollection(_inner.Parameters);
        }

        public new SQLiteParameterCollection Parameters { get; }
        public new SQLiteDataReader ExecuteReader() => new SQLiteDataReader(_inner.ExecuteReader());

        public override string CommandText { get => _inner.CommandText; set => _inner.CommandText = value; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        /// <summary>
        /// Connection through the DbCommand base gives Mono's SqliteConnection, not this stub's
        /// SQLiteConnection as System.Data.SQLite does.
        /// </summary>
        protected override DbConnection DbConnection { get => _inner.Connection; set => _inner.Connection = (SqliteConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
        protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (SqliteTransaction)value; }
        public override void Cancel() => _inner.Cancel();
        public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
        public override object ExecuteScalar() => _inner.ExecuteScalar();
        public override void Prepare() => _inner.Prepare();
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Only Read, index access and Dispose are given; the real reader is a DbDataReader with typed
    /// getters and column names.
    /// </summary>
    public class SQLiteDataReader : IDisposable
    {
        private readonly SqliteDataReader _inner;

        internal SQLiteDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        public object this[int i] => _inner[i];
        public bool Read() => _inner.Read();
        public void Dispose() => _inner.Dispose();
    }

    public class SQLiteDataAdapter
    {
        private readonly SqliteDataAdapter _inner;

        public SQLiteDataAdapter(string commandText, SQLiteConnection connection)
        {
            _inner = new SqliteDataAdapter(commandText, connection.Inner);
        }

        public int Fill(DataSet dataSet) => _inner.Fill(dataSet);
    }
}
