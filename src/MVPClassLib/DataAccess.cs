using System.Configuration;
using System.Data;
using MySqlConnector;

namespace MVPClassLib.DataAccess
{
    /// <summary>
    /// Runs SQL against the database whose connection string is split over two appSettings keys,
    /// the server part and the credential part. The values bind to @p0, @p1, ... in order.
    /// </summary>
    public class DataAccess
    {
        private readonly string _connectionString;

        public DataAccess(string serverKey, string credentialKey)
        {
            _connectionString = ConfigurationManager.AppSettings[serverKey] + ";" + ConfigurationManager.AppSettings[credentialKey];
        }

        public DataTable GetDataTable(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection con = new MySqlConnection(_connectionString))
            using (MySqlDataAdapter da = new MySqlDataAdapter(Command(sql, con, values)))
            {
                da.Fill(dt);
            }
            return dt;
        }

        public void ExecuteNonQuery(string sql, params object[] values)
        {
            using (MySqlConnection con = new MySqlConnection(_connectionString))
            {
                con.Open();
                Command(sql, con, values).ExecuteNonQuery();
            }
        }

        private static MySqlCommand Command(string sql, MySqlConnection con, object[] values)
        {
            MySqlCommand cmd = new MySqlCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }
    }
}
