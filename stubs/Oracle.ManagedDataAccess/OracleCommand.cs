// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleCommand) and hands
// each command on to PostgreSQL through Npgsql, with the text mapped by OracleSqlMapping.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();
        private OracleConnection _connection;
        private OracleTransaction _transaction;

        public OracleCommand()
        {
            CommandType = CommandType.Text;
            UpdatedRowSource = UpdateRowSource.Both;
        }

        public OracleCommand(string cmdText)
            : this()
        {
            CommandText = cmdText;
        }

        public OracleCommand(string cmdText, OracleConnection conn)
            : this(cmdText)
        {
            _connection = conn;
        }

        public override string CommandText { get; set; }

        /// <summary>
        /// Seconds; 0, the default, waits without limit, as Oracle does.
        /// </summary>
        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (OracleConnection)value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Kept for callers that set it; the command runs in its connection's open transaction either way.
        /// </summary>
        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (OracleTransaction)value; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (NpgsqlCommand command = ToNpgsql())
            {
                if (CommandType != CommandType.StoredProcedure)
                    return command.ExecuteNonQuery();
                // A function hands its output values back as the columns of its one row, by name.
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    bool hasRow = reader.Read();
                    foreach (OracleParameter parameter in _parameters)
                    {
                        if (parameter.Direction != ParameterDirection.Input && !parameter.IsRefCursor)
                            parameter.Value = hasRow ? reader[parameter.BindName] : DBNull.Value;
                    }
                }
                return -1;
            }
        }

        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            NpgsqlCommand command = ToNpgsql();
            try
            {
                return new OracleDataReader(command.ExecuteReader(behavior), command);
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        public override void Prepare()
        {
            throw new NotSupportedException("The project does not prepare Oracle commands.");
        }

        public override void Cancel()
        {
            throw new NotSupportedException("The project does not cancel Oracle commands.");
        }

        /// <summary>
        /// The Npgsql command for this one: input parameters are named p1, p2, .. by their place in
        /// Parameters. Text gets its :name markers for bound parameters mapped to those names; a stored
        /// procedure becomes SELECT * FROM name(inputs in order), leaving out output and ref cursor
        /// parameters.
        /// </summary>
        private NpgsqlCommand ToNpgsql()
        {
            NpgsqlCommand command = _connection.Npgsql.CreateCommand();
            command.CommandTimeout = CommandTimeout;
            command.Transaction = _connection.OpenTransaction?.Npgsql;
            var markers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var arguments = new List<string>();
            for (int i = 0; i < _parameters.Count; i++)
            {
                var parameter = (OracleParameter)_parameters[i];
                if (parameter.IsRefCursor
                    || (parameter.Direction != ParameterDirection.Input && parameter.Direction != ParameterDirection.InputOutput))
                    continue;
                string name = "p" + (i + 1);
                command.Parameters.Add(parameter.ToNpgsql(name));
                markers[parameter.BindName] = "@" + name;
                arguments.Add("@" + name);
            }
            if (CommandType == CommandType.StoredProcedure)
            {
                command.CommandText = OracleSqlMapping.ProcedureCall(CommandText, arguments);
            }
            else
            {
                command.CommandText = OracleSqlMapping.MapText(CommandText, bindName =>
                {
                    string marker;
                    return markers.TryGetValue(bindName, out marker) ? marker : null;
                });
            }
            return command;
        }
    }
}
