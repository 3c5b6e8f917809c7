/*
 * Startup form that checks the replication settings and proves every configured MySQL server can
 * be reached before the main window opens. The static settings are split into parallel arrays,
 * where index i of each array describes the same server, and the i-th primary is paired with the
 * i-th replica. check_Load validates those arrays and starts the background worker. DoWork opens
 * each primary and then each replica, reporting one step per successful connection.
 * ProgressChanged counts the steps and, once all 2n arrive, shows main and hides this form. Any
 * failed check shows a message box and exits.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace MySqlReplicationMonitor
{
    public partial class check : Form
    {
        public check()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These run in the type initializer. If a key is missing, AppSettings yields null and
        /// ToString throws, so constructing the form in Program.Main fails with a
        /// TypeInitializationException that Main's catch writes to the error log.
        /// </summary>
        private static readonly string MasterAddress = ConfigurationSettings.AppSettings["MasterAddress"].ToString();
        private static readonly string MasterUserID = ConfigurationSettings.AppSettings["MasterUserID"].ToString();
        private static readonly string MasterPassword = ConfigurationSettings.AppSettings["MasterPassword"].ToString();
        private static readonly string MasterPort = ConfigurationSettings.AppSettings["MasterPort"].ToString();
        private static readonly string SlaveAddress = ConfigurationSettings.AppSettings["SlaveAddress"].ToString();
        private static readonly string SlaveUserID = ConfigurationSettings.AppSettings["SlaveUserID"].ToString();
        private static readonly string SlavePassword = ConfigurationSettings.AppSettings["SlavePassword"].ToString();
        private static readonly string SlavePort = ConfigurationSettings.AppSettings["SlavePort"].ToString();
        private static readonly string TimeInterval = ConfigurationSettings.AppSettings["TimeInterval"].ToString();
        //业务库Mysql表中某个错误率
        private static readonly string ErrorListCount = ConfigurationSettings.AppSettings["ErrorListCount"].ToString();

        //定义告警信息邮件发送
        private static readonly string MailAdress = ConfigurationSettings.AppSettings["MailAdress"].ToString();
        private static readonly string ToAdress = ConfigurationSettings.AppSettings["ToAdress"].ToString();
        private static readonly string cc = ConfigurationSettings.AppSettings["cc"].ToString();

        string[] MasterIP = MasterAddress.Split(';');
        string[] MasterUser = MasterUserID.Split(';');
        string[] MasterPwd = MasterPassword.Split(';');
        string[] Master_Port = MasterPort.Split(';');
        string[] SlaveIP = SlaveAddress.Split(';');
        string[] SlaveUser = SlaveUserID.Split(';');
        string[] SlavePwd = SlavePassword.Split(';');
        string[] Slave_Port = SlavePort.Split(';');

        string[] MailAd = MailAdress.Split(',');
        string[] ToAd = ToAdress.Split(',');
        string[] ccc = cc.Split(',');

        private void check_Load(object sender, EventArgs e)
        {
            // All eight arrays must have equal length, because servers are matched by index across
            // them. For example, two primary addresses with one replica address take the else
            // branch and the program exits.
            if (MasterIP.Length == MasterUser.Length && MasterIP.Length==MasterPwd.Length && MasterIP.Length==Master_Port.Length
                && MasterIP.Length==SlaveIP.Length && SlaveIP.Length==SlaveUser.Length && SlaveIP.Length==SlavePwd.Length && SlaveIP.Length==Slave_Port.Length)
            {
                for (int i = 0; i < MasterIP.Length; i++)
                {
                    try
                    {
                        // This call only tests that the text parses as an Int32; the result is
                        // discarded, so the first bad port stops loading before anything connects.
                        Convert.ToInt32(Master_Port[i]);
                    }
                    catch
                    {
                        MessageBox.Show("端口号必须是数字且范围在（0~65535）,错误的端口号：" + Master_Port[i] + "\r\n参数初始化失败！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                        return;
                    }
                }
                for (int i=0; i < SlaveIP.Length; i++)
                {
                    try
                    {
                        Convert.ToInt32(Slave_Port[i]);
                    }
                    catch
                    {
                        MessageBox.Show("端口号必须是数字且范围在（0~65535）,错误的端口号：" + Slave_Port[i] + "\r\n参数初始化失败！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                        return;
                    }
                }
                try
                {
                    // This is the same parse-only test, applied to the single ErrorListCount
                    // value.
                    Convert.ToInt32(ErrorListCount);
                }
                catch
                {
                    MessageBox.Show("ErrorListCount的取值范围必须是整数\r\n参数初始化失败！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }
                try
                {
                    Convert.ToInt32(TimeInterval);
                }
                catch
                {
                    MessageBox.Show("TimeInterval的取值范围必须是整数\r\n参数初始化失败！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }
                for(int j = 0;j < MailAd.Length; j++)
                {
                    // Every entry of every mail list must pass Operate.isEmail. One failing
                    // address ends the thread and leaves the worker unstarted.
                    if (!Operate.isEmail(MailAd[j]))
                    {
                        MessageBox.Show("配置参数MailAdress中"+ MailAd[j]+"邮件格式无效！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Application.ExitThread();
                        return;
                    }
                }
                for (int j = 0; j < ToAd.Length; j++)
                {
                    if (!Operate.isEmail(ToAd[j]))
                    {
                        MessageBox.Show("配置参数ToAdress中" + ToAd[j] + "邮件格式无效！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Application.ExitThread();
                        return;
                    }
                }
                for (int j = 0; j < ccc.Length; j++)
                {
                    if (!Operate.isEmail(ccc[j]))
                    {
                        MessageBox.Show("配置参数cc中" + ccc[j] + "邮件格式无效！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Application.ExitThread();
                        return;
                    }
                }
                // There is one progress step per server. With two pairs, Maximum becomes 4, so
                // four successful connections fill the bar.
                reportprocess.Maximum = 2 * MasterIP.Length;
                // Validation is complete at this point, so the connection tests run off the UI
                // thread while this form stays responsive.
                backgroundWorker1.RunWorkerAsync();
            }
            else
            {
                MessageBox.Show("配置主从参数配置在数量上不一致，请检查更正!\r\n参数初始化失败！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < MasterIP.Length; i++)
            {
                // The connection string is assembled from the i-th entry of each primary array,
                // and the connection targets the mysql system database.
                string mysqlcon = "server=" + MasterIP[i] + ";user id=" + MasterUser[i] + ";pwd=" + MasterPwd[i] + ";database=mysql;port=" + Master_Port[i];
                MySqlConnection myCon = new MySqlConnection(mysqlcon);
                try
                {
                    myCon.Open();
                    if (myCon.State == System.Data.ConnectionState.Open)
                    {
                        // The value 1 is ignored by the handler; only the number of reports
                        // matters, since each one advances the bar by exactly one.
                        backgroundWorker1.ReportProgress(1);
                    }
                    myCon.Close();
                }
                catch
                {
                    // On the first failure the remaining servers are not tried. The count then
                    // never reaches 2n, so main is never opened.
                    MessageBox.Show("主机:" + MasterIP[i] + "\r\n用户名:" + MasterUser[i] + "\r\n密码:" + MasterPwd[i] + "\r\n端口号:" + Master_Port[i] + "\r\n以上配置错误，无法连接到数据库，请检查配置文件！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    myCon.Close();
                    Application.Exit();
                    return;
                }
            }

            // Bounding the loop by the primary count is valid only because check_Load required the
            // replica lists to have the same length.
            for (int i = 0; i < MasterIP.Length; i++)
            {
                string mysqlcon = "server=" + SlaveIP[i] + ";user id=" + SlaveUser[i] + ";pwd=" + SlavePwd[i] + ";database=mysql;port=" + Slave_Port[i];
                MySqlConnection myCon = new MySqlConnection(mysqlcon);
                try
                {
                    myCon.Open();
                    if (myCon.State == System.Data.ConnectionState.Open)
                    {
                        backgroundWorker1.ReportProgress(1);
                        myCon.Close();
                    }
                }
                catch
                {
                    MessageBox.Show("主机:" + SlaveIP[i] + "\r\n用户名:" + SlaveUser[i] + "\r\n密码:" + SlavePwd[i] + "\r\n端口号:" + Slave_Port[i] + "\r\n以上配置错误，无法连接到数据库，请检查配置文件！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    myCon.Close();
                    Application.Exit();
                    return;
                }
            }
        }
        
        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// progress bar and forms can be touched directly.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            reportprocess.Value += 1;
            // With two pairs, the fourth report raises Value to 4 and opens main. Hiding rather
            // than closing keeps alive the form that Application.Run is waiting on, so the message
            // loop continues for main.
            if (reportprocess.Value == 2 * MasterIP.Length)
            {
                new main().Show();
                this.Hide();
            }
        }
    }
}
