/*
 * Lets the user pick a configured primary, see its databases, the storage engines it supports, and
 * a database's tables with their current engines, then change the engine of the selected table. On
 * load the form fills the server list and selects the first entry, which loads that server's
 * databases and engines. Picking a database loads its tables, and the change button runs ALTER
 * TABLE and then reloads them. Every query builds its connection from StrConnection, so it goes to
 * whichever server is selected at that moment.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MySqlReplicationMonitor;

namespace MySqlMonitor
{
    /// <summary>
    /// 引擎修改：修改主机上某个表的存储引擎，再经复制到达从机
    /// </summary>
    public partial class EngineChange : Form
    {
        public EngineChange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each setting is split on semicolons into parallel arrays: entry i of each array belongs
        /// to server i, so the user, password and port arrays need at least as many entries as
        /// MasterIP.
        /// </summary>
        private string[] MasterIP = ConfigurationSettings.AppSettings["MasterAddress"].ToString().Split(';');
        private string[] MasterUser = ConfigurationSettings.AppSettings["MasterUserID"].ToString().Split(';');
        private string[] MasterPwd = ConfigurationSettings.AppSettings["MasterPassword"].ToString().Split(';');
        private string[] Master_Port = ConfigurationSettings.AppSettings["MasterPort"].ToString().Split(';');

        private string StrConnection
        {
            get
            {
                // The server list's current index is read on every call; with no selection it is
                // -1 and the array lookup throws.
                int i = cmb_server.SelectedIndex;
                return "server=" + MasterIP[i] + ";user id=" + MasterUser[i] + ";pwd=" + MasterPwd[i] + ";database=mysql;port=" + Master_Port[i];
            }
        }

        //标识符加反引号，其中的反引号双写
        private static string Quote(string name)
        {
            // For example, a`b becomes `a``b`.
            return "`" + name.Replace("`", "``") + "`";
        }

        private void EngineChange_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < MasterIP.Length; i++)
            {
                cmb_server.Items.Add(MasterIP[i] + ":" + Master_Port[i]);
            }
            // Split always returns at least one entry, so index 0 exists; setting it raises
            // SelectedIndexChanged, which loads that server.
            cmb_server.SelectedIndex = 0;
        }

        #region 主机的数据库和支持的引擎
        private void cmb_server_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous server's databases, engines and tables are cleared first, so none of
            // them stay on screen after a switch or a failed query.
            cmb_database.Items.Clear();
            cmb_engine.Items.Clear();
            dgv_tables.DataSource = null;
            try
            {
                foreach (DataRow row in Operate.get_result("show databases", "a", StrConnection).Rows)
                {
                    cmb_database.Items.Add(row[0].ToString());
                }
                foreach (DataRow row in Operate.get_result("show engines", "a", StrConnection).Rows)
                {
                    // Only engines whose Support column is YES or DEFAULT are offered.
                    if (row["Support"].ToString() == "YES" || row["Support"].ToString() == "DEFAULT")
                    {
                        cmb_engine.Items.Add(row["Engine"].ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("无法连接到数据库，原因：" + exception.Message, "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region 数据库的表及其引擎
        private void cmb_database_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            try
            {
                using (MySqlConnection myCon = new MySqlConnection(StrConnection))
                {
                    MySqlDataAdapter adapter = new MySqlDataAdapter("select TABLE_NAME, ENGINE from information_schema.TABLES where TABLE_SCHEMA = @schema order by TABLE_NAME", myCon);
                    // The schema name is passed as a parameter; the result columns TABLE_NAME and
                    // ENGINE become the grid's columns.
                    adapter.SelectCommand.Parameters.AddWithValue("@schema", cmb_database.Text);
                    adapter.Fill(dt);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("读取表失败，原因：" + exception.Message, "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The table is bound even after a failed read, when dt is empty, so the grid is
            // cleared.
            dgv_tables.DataSource = dt;
        }
        #endregion

        #region 修改
        private void btn_change_Click(object sender, EventArgs e)
        {
            if (dgv_tables.SelectedRows.Count == 0 || cmb_engine.SelectedIndex < 0)
            {
                MessageBox.Show("请先选择要修改的表和引擎！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string table = dgv_tables.SelectedRows[0].Cells["TABLE_NAME"].Value.ToString();
            try
            {
                using (MySqlConnection myCon = new MySqlConnection(StrConnection))
                {
                    myCon.Open();
                    // The database, table and engine names are all wrapped by Quote.
                    new MySqlCommand("alter table " + Quote(cmb_database.Text) + "." + Quote(table) + " engine = " + Quote(cmb_engine.Text), myCon).ExecuteNonQuery();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("引擎修改失败，原因：" + exception.Message, "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The tables are reloaded whether or not the change succeeded, so the grid shows the
            // engine now in effect.
            cmb_database_SelectedIndexChanged(sender, e);
        }
        #endregion
    }
}
