/*
 * Shows one grid row of replication state for each configured replica, and lets the user skip
 * failed events on a selected replica and restart replication there. SlaveStatus queries every
 * replica, builds a fresh table and binds it. It runs on load, on the check button and after each
 * repair attempt. The repair handler turns the selected row's index back into the pair index,
 * which works because rows are added in config order.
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
    /// 异常检测\处理：各从机的复制状态，以及跳过出错事件后重启复制
    /// </summary>
    public partial class Status : Form
    {
        public Status()
        {
            InitializeComponent();
        }

        //第i组主机与第i组从机对应
        private string[] MasterIP = ConfigurationSettings.AppSettings["MasterAddress"].ToString().Split(';');
        /// <summary>
        /// These arrays are parallel to SlaveIP and the loop runs over SlaveIP, so each needs at
        /// least as many entries.
        /// </summary>
        private string[] Master_Port = ConfigurationSettings.AppSettings["MasterPort"].ToString().Split(';');
        private string[] SlaveIP = ConfigurationSettings.AppSettings["SlaveAddress"].ToString().Split(';');
        private string[] SlaveUser = ConfigurationSettings.AppSettings["SlaveUserID"].ToString().Split(';');
        private string[] SlavePwd = ConfigurationSettings.AppSettings["SlavePassword"].ToString().Split(';');
        private string[] Slave_Port = ConfigurationSettings.AppSettings["SlavePort"].ToString().Split(';');

        private string SlaveConnection(int i)
        {
            return "server=" + SlaveIP[i] + ";user id=" + SlaveUser[i] + ";pwd=" + SlavePwd[i] + ";database=mysql;port=" + Slave_Port[i];
        }

        #region 检测
        private void Status_Load(object sender, EventArgs e)
        {
            SlaveStatus();
        }

        private void btn_check_Click(object sender, EventArgs e)
        {
            SlaveStatus();
        }

        /// <summary>
        /// 每台从机一行；连接不上或没有从机状态的也占一行，写明原因
        /// </summary>
        private void SlaveStatus()
        {
            DataTable rows = new DataTable();
            // Columns default to the string type, so each status value is stored as text.
            foreach (string column in new string[] { "从机", "主机", "Slave_IO_Running", "Slave_SQL_Running", "Seconds_Behind_Master", "Last_IO_Error", "Last_SQL_Error" })
            {
                rows.Columns.Add(column);
            }
            for (int i = 0; i < SlaveIP.Length; i++)
            {
                string slave = SlaveIP[i] + ":" + Slave_Port[i];
                string master = MasterIP[i] + ":" + Master_Port[i];
                try
                {
                    DataTable dt = Operate.get_result("show slave status", "a", SlaveConnection(i));
                    // No rows means the server is not a replica; the message is the sixth value,
                    // so it lands in the Last_IO_Error column.
                    if (dt.Rows.Count == 0)
                    {
                        rows.Rows.Add(slave, master, "", "", "", "该服务器没有开启从机服务,或不用于slave");
                    }
                    else
                    {
                        // Only the first status row is shown.
                        DataRow row = dt.Rows[0];
                        rows.Rows.Add(slave, master, row["Slave_IO_Running"], row["Slave_SQL_Running"], row["Seconds_Behind_Master"], row["Last_IO_Error"], row["Last_SQL_Error"]);
                    }
                }
                catch (Exception exception)
                {
                    // A failed connection still gets its own row, so row i stays aligned with pair
                    // i.
                    rows.Rows.Add(slave, master, "", "", "", "无法连接到数据库：" + exception.Message);
                }
            }
            dgv_status.DataSource = rows;
        }
        #endregion

        #region 处理
        /// <summary>
        /// 在所选从机上跳过N个事件后重启复制，再重新检测
        /// </summary>
        private void btn_deal_Click(object sender, EventArgs e)
        {
            if (dgv_status.SelectedRows.Count == 0)
            {
                MessageBox.Show("请先选择要处理的从机！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // The row index equals the pair index because SlaveStatus adds one row per pair,
                // in order.
                using (MySqlConnection myCon = new MySqlConnection(SlaveConnection(dgv_status.SelectedRows[0].Index)))
                {
                    myCon.Open();
                    // One command on one connection stops replication, sets the skip count while
                    // replication is stopped, then starts it again.
                    MySqlCommand cmd = new MySqlCommand("stop slave; set global sql_slave_skip_counter = @skip_counter; start slave", myCon);
                    // The designer sets a minimum of 1; a value of 3 skips the next three events
                    // before the SQL thread resumes.
                    cmd.Parameters.AddWithValue("@skip_counter", (int)num_skip.Value);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("处理失败，原因：" + exception.Message, "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The grid is refreshed after success or failure, so it shows the state after the
            // attempt.
            SlaveStatus();
        }
        #endregion
    }
}
