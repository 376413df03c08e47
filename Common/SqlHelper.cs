/*
 * Runs parameterized PostgreSQL commands for the BLL classes. Each call builds a new
 * NpgsqlConnection from the configured connection string, runs one command and disposes the
 * connection. No state is shared between calls, and each statement commits on its own.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace EvreTix.Common
{
    /// <summary>
    /// 数据库访问：参数化的 Npgsql 命令，连接字符串为 Web.config 的 Connection
    /// </summary>
    public static class SqlHelper
    {
        public static string ConnectionString
        {
            // Read on every call. A missing Connection entry makes the indexer return null and
            // this property throw.
            get { return ConfigurationManager.ConnectionStrings["Connection"].ConnectionString; }
        }

        public static NpgsqlParameter Param(string name, object value)
        {
            // C# null becomes DBNull.Value, so a null model field is stored as SQL NULL.
            return new NpgsqlParameter(name, value ?? DBNull.Value);
        }

        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, NpgsqlParameter[] parms)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            if (parms != null) cmd.Parameters.AddRange(parms);
            return cmd;
        }

        public static DataTable ExecuteTable(string sql, params NpgsqlParameter[] parms)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(conn, sql, parms)))
            {
                DataTable dt = new DataTable();
                // Fill opens and closes the connection itself, which is why no Open call is needed
                // here.
                da.Fill(dt);
                return dt;
            }
        }

        public static int ExecuteNonQuery(string sql, params NpgsqlParameter[] parms)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                // Returns the affected row count, which the BLL methods turn into a success flag
                // with > 0.
                return Command(conn, sql, parms).ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql, params NpgsqlParameter[] parms)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, parms).ExecuteScalar();
            }
        }
    }
}
