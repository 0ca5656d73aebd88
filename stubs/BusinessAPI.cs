// Stand-in for the sign-in and data access library Himsa.Noah.BusinessAPI: it accepts every
// login and runs the program's T-SQL on a MariaDB server in sql_mode MSSQL.
using System;
using System.Collections.Generic;
using BusinessSystemExternalControlsLibrary.Implementation;
using MySqlConnector;

namespace Himsa.Noah.BusinessAPI
{
    public interface IBSCallBack
    {
        bool Login(out int UserID);

        bool SetPatientIDByInfo(int[] PatientIDs, out int PatientID);

        bool GetPatientIDsByInfo(object PatientInfo, out int[] PatientID);
    }

    public class BusinessAPI
    {
        /// <summary>
        /// Accepts the login: the callback's Login is called, and the data source opens the
        /// profile's database.
        /// </summary>
        public BusinessAPI(ServerProfile serverProfile, string userName, string password, IBSCallBack callBack)
        {
            callBack.Login(out _);
            DataSource = new DataSource(serverProfile.ConnectionString);
        }

        public DataSource DataSource { get; }
    }

    public class DataSource
    {
        private readonly string _connectionString;

        internal DataSource(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Hands the handler the first column of the first row. A COUNT comes from MariaDB as
        /// Int64 and is handed on as Int32, as SQL Server gives it.
        /// </summary>
        public T ExecuteSingle<T>(SqlCommand<T> command)
        {
            return Execute(command, x =>
            {
                var value = x.ExecuteScalar();
                return command.Handler(value is long count ? checked((int)count) : value);
            });
        }

        /// <summary>
        /// Hands the handler each row as the reader's IDataRecord.
        /// </summary>
        public List<T> ExecuteList<T>(SqlCommand<T> command)
        {
            return Execute(command, x =>
            {
                var rows = new List<T>();
                using (var reader = x.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(command.Handler(reader));
                    }
                }
                return rows;
            });
        }

        private TResult Execute<T, TResult>(SqlCommand<T> command, Func<MySqlCommand, TResult> run)
        {
            using (var connection = new MySqlConnection(_connectionString))
            {
                connection.Open();
                using (var mode = new MySqlCommand("SET sql_mode='MSSQL'", connection))
                {
                    mode.ExecuteNonQuery();
                }
                using (var sqlCommand = new MySqlCommand(command.Sql, connection))
                {
                    sqlCommand.Parameters.AddRange(command.Parameters);
                    return run(sqlCommand);
                }
            }
        }
    }

    public static class SqlCommand
    {
        public static SqlCommand<T> CreateCommand<T>(string sql, Func<object, T> handler, params MySqlParameter[] parameters)
        {
            return new SqlCommand<T>(sql, handler, parameters);
        }
    }

    public class SqlCommand<T>
    {
        internal SqlCommand(string sql, Func<object, T> handler, MySqlParameter[] parameters)
        {
            Sql = sql;
            Handler = handler;
            Parameters = parameters;
        }

        internal string Sql { get; }

        internal Func<object, T> Handler { get; }

        internal MySqlParameter[] Parameters { get; }
    }
}
