/*
 * Watches one or more MySQL master/slave pairs from a form that stays minimized and shows only a
 * tray icon. timer2 fires every TimeInterval ms; when IF_Monitor is "1", it starts SlaveCheck on a
 * background thread unless the previous check is still running. SlaveCheck goes through the
 * semicolon-separated server lists by index and runs "show slave status" on each slave. It logs
 * the result, records lag for analysis, and on failure builds an HTML report that SendMail or
 * MailSend passes to Operate.sendmail. Shared fields carry results from the check thread back to
 * the timer, which plays an alarm when error is 1, while MailCount holds back repeat mails until
 * timer1 clears it each hour.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Configuration;
using System.Threading;
using System.Media;
using Microsoft.Win32;
using System.Runtime.InteropServices;
namespace MySqlReplicationMonitor
{
    /// <summary>
    /// 功能：从状态、复制慢、主从拆分分析\解决
    /// 邮件通知
    /// </summary>
    public partial class main : Form
    {



        /// <summary>
        /// Only builds the designer controls; monitoring starts later, in main_Load.
        /// </summary>
        public main()
        {
            InitializeComponent();
        }

        #region 经常要修改的地方
        /// <summary>
        /// These settings are read once, in the static initializer. A missing key gives null, and
        /// the .ToString() call then throws, which surfaces as a TypeInitializationException the
        /// first time main is used.
        /// </summary>
        public readonly static string ServerMailType = System.Configuration.ConfigurationSettings.AppSettings["ServerMailType"].ToString();  //服务器的邮件发送工具
        public readonly static string MailName = System.Configuration.ConfigurationSettings.AppSettings["MailName"].ToString();       //邮箱的用户名
        public readonly static string MailPassword = System.Configuration.ConfigurationSettings.AppSettings["MailPassword"].ToString();        //发送邮箱密码
        public readonly static string MailAdress = System.Configuration.ConfigurationSettings.AppSettings["MailAdress"].ToString();        //发送邮箱地址
        public readonly static string ToAdress = System.Configuration.ConfigurationSettings.AppSettings["ToAdress"].ToString();       //接受邮箱地址
        public readonly static string cc = System.Configuration.ConfigurationSettings.AppSettings["cc"].ToString();                   //邮件抄送，多人以逗号分割
        /// <summary>
        /// Convert.ToUInt32 returns 0 for a missing key, which makes SendMail take its plain 0001
        /// path with no binlog lookup; a negative or non-numeric value throws while the type
        /// initializes.
        /// </summary>
        public static uint ErrorListCount = System.Convert.ToUInt32(System.Configuration.ConfigurationSettings.AppSettings["ErrorListCount"]);   //解析binlog中关于Error信息的行数
        /// <summary>
        /// HTML mail body shared by SlaveCheck and SendMail. It is emptied at the start of every
        /// check pass, and SendMail appends binlog rows and notes to it.
        /// </summary>
        private static string MailMessage = "";
        #endregion

        /// <summary>
        /// Filled from Exec_Master_Log_Pos (column 21) and Relay_Master_Log_File (column 9) of the
        /// failing slave, then used by SendMail as the start point for reading the master's binlog.
        /// </summary>
        private static int pose;                     //slave复制线程的当前位置
        private static string log_name = null;       //slave日志名字
        /// <summary>
        /// Flag settings compared as strings: islog other than "0" turns on writeLog, sound "1"
        /// plays the alarm, sounding "1" keeps it playing, IF_Monitor "1" runs checks, and
        /// IF_Analyze "1" records lag.
        /// </summary>
        public static string islog = System.Configuration.ConfigurationSettings.AppSettings["islog"].ToString();
        public static string ifsound = System.Configuration.ConfigurationSettings.AppSettings["sound"].ToString();
        public static string sounding = System.Configuration.ConfigurationSettings.AppSettings["sounding"].ToString();
        public static string IF_Monitor = System.Configuration.ConfigurationSettings.AppSettings["IF_Monitor"].ToString();
        public static string IF_Analyze = System.Configuration.ConfigurationSettings.AppSettings["IF_Analyze"].ToString();
        private static readonly string MasterAddress = ConfigurationSettings.AppSettings["MasterAddress"].ToString();           //主服务器
        private static readonly string MasterUserID = ConfigurationSettings.AppSettings["MasterUserID"].ToString();
        private static readonly string MasterPassword = ConfigurationSettings.AppSettings["MasterPassword"].ToString();
        private static readonly string MasterPort = ConfigurationSettings.AppSettings["MasterPort"].ToString();
        private static readonly string SlaveAddress = ConfigurationSettings.AppSettings["SlaveAddress"].ToString();           //从服务器
        private static readonly string SlaveUserID = ConfigurationSettings.AppSettings["SlaveUserID"].ToString();
        private static readonly string SlavePassword = ConfigurationSettings.AppSettings["SlavePassword"].ToString();
        private static readonly string SlavePort = ConfigurationSettings.AppSettings["SlavePort"].ToString();

        /// <summary>
        /// Rebuilt for each index in SlaveCheck: StrConnection points at slave i and StrConnection2
        /// at master i. SendMail reads StrConnection2, so it must run inside the same loop
        /// iteration.
        /// </summary>
        private static string StrConnection;
        private static string StrConnection2;
        /// <summary>
        /// The setting is in seconds and is multiplied by 1000 to give the timer interval in
        /// milliseconds, so a value of 30 gives 30000 ms. A value of 0 makes the Timer.Interval
        /// assignment in main_Load throw.
        /// </summary>
        private static int TimeInterval = 1000 * Convert.ToInt32(ConfigurationSettings.AppSettings["TimeInterval"]);   //设定每次检测的时间
        /// <summary>
        /// Parallel lists: entry i of every array describes pair i. SlaveCheck loops over
        /// SlaveIP.Length and indexes all the others with the same i, so "a;b" in SlaveAddress
        /// needs at least two entries in each other setting, or the check thread throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] MasterIP = MasterAddress.Split(';');
        private string[] MasterUser = MasterUserID.Split(';');
        private string[] MasterPwd = MasterPassword.Split(';');
        private string[] Master_Port = MasterPort.Split(';');
        private string[] SlaveIP = SlaveAddress.Split(';');
        private string[] SlaveUser = SlaveUserID.Split(';');
        private string[] SlavePwd = SlavePassword.Split(';');
        private string[] Slave_Port = SlavePort.Split(';');
        /// <summary>
        /// Index of the slave being checked; MailSend reads it to name the unreachable server.
        /// </summary>
        private int ipindex = 0;
        /// <summary>
        /// Keys already mailed: a slave IP for a connection or replication failure, and the single
        /// key "NoMeaning" for an empty status result. The "NoMeaning" key is shared by all slaves.
        /// </summary>
        private List<string> MailCount = new List<string>();//解决重复地发送邮件问题 
        /// <summary>
        /// Set to 1 by SlaveCheck when it sends a mail; timer2_Tick plays the alarm and sets it
        /// back to 0.
        /// </summary>
        private int error = 0;
        /// <summary>
        /// Last_SQL_Error column (37) of the most recent failing slave; a non-empty value selects
        /// the binlog-analysis path in SendMail.
        /// </summary>
        private string Last_SQL_Error = "";
        private Thread th = null;//检测线程，上次的检测未结束时不开启新的检测



        #region mySound
        public static uint SND_ASYNC = 0x0001;

        public static uint SND_FILENAME = 0x00020000;

        /// <summary>
        /// MCI command-string entry point in winmm. Play opens and loops an mp3 under the alias
        /// temp_alias, and timer2_Tick stops it with "close temp_alias". The calls here pass null
        /// and 0 for the return buffer and the callback window.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "mciSendString")]
        public static extern uint mciSendString(
        string lpstrCommand,
        string lpstrReturnString,
        uint uReturnLength,
        uint hWndCallback
        );
        #endregion

        #region 数据库连接失败邮件通知
        /// <summary>
        /// Mail with subject code 0000 for a slave that could not be queried. It relies on ipindex
        /// still pointing at that slave, which holds because SlaveCheck calls it from the catch for
        /// the same i.
        /// </summary>
        public void MailSend()
        {
            Operate.sendmail(ServerMailType, MailName, MailPassword, MailAdress, ToAdress, "Error：0000~ 数据库连接失败", "数据库连接失败 IP地址:" + SlaveIP[ipindex], cc);
        }
        #endregion

        #region 检查方法
        /// <summary>
        /// Chooses one of three subjects. If ErrorListCount is 0, it sends 0001 with the status
        /// report only. Otherwise, a non-empty Last_SQL_Error gives 0002 with master binlog events
        /// appended, and an empty one gives 0003.
        /// </summary>
        private void SendMail()
        {
            if (ErrorListCount == 0)
            {
                Operate.sendmail(ServerMailType, MailName, MailPassword, MailAdress, ToAdress, "Error：0001~ MySql 复制异常！请DBA手工干预", MailMessage, cc);
            }
            else if (Last_SQL_Error.Length > 0)
            {
                // Any exception from the query or the row formatting appends a note in place of
                // the events, and the 0002 mail is still sent.
                try
                {
                    // Reads events from the master starting where the slave's SQL thread stopped.
                    // For example, log_name "mysql-bin.000012", pose 4567 and ErrorListCount 5
                    // give "show binlog events in 'mysql-bin.000012' from 4567 limit 5".
                    DataTable dt = Operate.get_result_master("show binlog events in '" + MySqlHelper.EscapeString(log_name) + "' from " + pose + " limit " + ErrorListCount, "a", StrConnection2);
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The heading is added once, before the first event row.
                            if (i == 0)
                            {
                                MailMessage += "<br>binlog日志解析结果用于错误分析或者计算出skip_counter的值<br>";
                            }
                            // Columns 0 to 5 of a binlog event row are Log_name, Pos, Event_type,
                            // Server_id, End_log_pos and Info; rows are numbered from 1.
                            MailMessage = MailMessage + "<br><font size=-1 color=blue>[" + (i + 1) + "]" + "Log_Name:  " + dt.Rows[i][0] + " &nbsp;| Pos:  " + dt.Rows[i][1] + " &nbsp;| Event_type:   " + dt.Rows[i][2] + " &nbsp;| Server_id:   " + dt.Rows[i][3] + " &nbsp;| End_log_pos:   " + dt.Rows[i][4] + " &nbsp;| Info:   " + dt.Rows[i][5] + "</br></font><br>";
                        }
                    }
                }
                catch { MailMessage += "<font size=2 color=blue>未知的程序异常或复制异常，需要DBA判定！</font>"; }

                Operate.sendmail(ServerMailType, MailName, MailPassword, MailAdress, ToAdress, "Error：0002~ MySql 复制异常！请DBA手工干预", MailMessage + "<br><font size=-1 color=blue>故障原因（仅供参考）：复制过程中发生Sql级别错误！</font>", cc);
            }
            else
            {
                // Reached when the failing slave's Last_SQL_Error column was empty, so no binlog
                // lookup is made.
                Operate.sendmail(ServerMailType, MailName, MailPassword, MailAdress, ToAdress, "Error：0003~ MySql 复制异常！请DBA手工干预", MailMessage + "<br><font size=-1 color=blue>故障原因（仅供参考）：复制没有成功开启！</font>", cc);
            }
        }
        #endregion

        #region 软件初始化
        /// <summary>
        /// timer2 drives the periodic checks, with an interval taken from TimeInterval. The
        /// designer already sets Minimized and ShowInTaskbar false, so only the tray icon shows.
        /// </summary>
        private void main_Load(object sender, EventArgs e)
        {

            timer2.Enabled = true;
            timer2.Interval = TimeInterval;
            this.WindowState = FormWindowState.Minimized;
            notifyIcon1.Visible = true;
            this.notifyIcon1.ShowBalloonTip(2, "MySqlReplicationMonitor", "Successful !", ToolTipIcon.Info);//提示

        }
        #endregion

        #region 右键菜单开机启动项
        /// <summary>
        /// Writes a value named "run" holding this executable's path under the machine-wide Run
        /// key. Windows then starts the program at logon. Writing under HKEY_LOCAL_MACHINE needs
        /// administrator rights; a failure in SetValue is caught and shown.
        /// </summary>
        private void 开机启动ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RegistryKey LocalMachine = Registry.LocalMachine;
            RegistryKey system2 = LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            try
            {
                system2.SetValue("run", Application.ExecutablePath);
                system2.Close();
                LocalMachine.Close();
                MessageBox.Show("成功加载系统启动项", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception exception)
            {
                MessageBox.Show("加载启动项失败，原因：" + exception.ToString(), "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region 右键菜单取消开机启动项
        /// <summary>
        /// Deletes the same "run" value. DeleteValue throws when the value does not exist, and that
        /// exception is reported through the message box.
        /// </summary>
        private void 取消开机启动ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RegistryKey LocalMachine = Registry.LocalMachine;
            RegistryKey system2 = LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
            try
            {
                system2.DeleteValue("run");
                system2.Close();
                LocalMachine.Close();
                MessageBox.Show("成功移除此系统启动项", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            catch (Exception exception)
            {
                MessageBox.Show("加载启动项失败，原因：" + exception.ToString(), "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion

        #region 从机状态检测
        /// <summary>
        /// Modal, so the tray menu waits until the box is closed.
        /// </summary>
        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new AboutBox1().ShowDialog();
        }

        /// <summary>
        /// Runs on the th thread. Each slave is read with "show slave status", and columns are
        /// taken by position. Column 10 is Slave_IO_Running, 11 is Slave_SQL_Running, 21 is
        /// Exec_Master_Log_Pos and 32 is Seconds_Behind_Master, so the server's column order must
        /// match the labels built below.
        /// </summary>
        private void SlaveCheck()
        {
            MailMessage = "";
            for (int i = 0; i < SlaveIP.Length; i++)
            {
                ipindex = i;
                // Both connections use the mysql schema, and entry i of each list is taken
                // together.
                StrConnection = "server=" + SlaveIP[i] + ";user id=" + SlaveUser[i] + ";pwd=" + SlavePwd[i] + ";database=mysql;port=" + Slave_Port[i];
                StrConnection2 = "server=" + MasterIP[i] + ";user id=" + MasterUser[i] + ";pwd=" + MasterPwd[i] + ";database=mysql;port=" + Master_Port[i];
                DataTable dt;
                try
                {
                    // Any exception from this query is treated as the slave being unreachable.
                    dt = Operate.get_result("show slave status", "a", StrConnection);
                }
                catch
                {
                    // 从机连接失败：与其他邮件一样，每台从机只通知一次，直到timer1清理MailCount
                    if (Operate.getlistcount(MailCount, SlaveIP[i]) < 1)
                    {
                        error = 1;
                        MailCount.Add(SlaveIP[i]);
                        MailSend();
                    }
                    // An unreachable slave skips all status handling and logging for this pass.
                    continue;
                }
                // An empty result means the server has no replication configured.
                if (dt.Rows.Count == 0)
                {
                    // "NoMeaning" is one key for all slaves, so after one slave reports no status,
                    // no other slave's empty result is mailed until timer1 removes the key.
                    if (Operate.getlistcount(MailCount, "NoMeaning") < 1)
                    {
                        error = 1;
                        MailCount.Add("NoMeaning");
                        Operate.sendmail(ServerMailType, MailName, MailPassword, MailAdress, ToAdress, "Error：0004~ MySql 复制异常！请DBA手工干预", "<font size=-1 color=blue>错误分析（仅供参考）:请确定ip地址为" + SlaveIP[i] + "的服务器是否开启从机服务,或该服务器是否用于slave</font>", cc);
                    }
                    else
                    {
                        // When the mail was already sent, error is set to 0. This also clears a 1
                        // set earlier in the same pass by another slave, unless timer2 has already
                        // read it.
                        error = 0;
                    }
                    // The log is written every pass, whether or not the mail is held back.
                    if (islog != "0")
                    {
                        Operate.writeLog("请确定ip地址为" + SlaveIP[i] + "的服务器是否开启从机服务,或该服务器是否用于slave", SlaveIP[i]);
                    }
                }
                else
                {
                    // Healthy only when both thread columns are exactly "Yes" after trimming; "No"
                    // or "Connecting" counts as a failure.
                    if (dt.Rows[0][10].ToString().Trim() == "Yes" && dt.Rows[0][11].ToString().Trim() == "Yes")
                    {
                        if (islog != "0")
                        {
                            // Lag comes from column 32; a NULL value is logged as an empty string.
                            Operate.writeLog(DateTime.Now.ToString() + "  主机:" + MasterIP[i] + "  从机:" + SlaveIP[i] + "  复制正常   从机延迟时间:" + dt.Rows[0][32].ToString().Trim() + "s", SlaveIP[i]);
                        }
                        // A NULL Seconds_Behind_Master is no reading, so nothing is kept for it.
                        if (IF_Analyze == "1" && !Convert.IsDBNull(dt.Rows[0][32]))
                        {
                            // Stores the slave IP, the time and the lag in seconds for the
                            // analysis view.
                            MySqlMonitor.Lines.Insertline(SlaveIP[i], DateTime.Now.ToString(), Convert.ToInt32(dt.Rows[0][32]));
                        }
                    }
                    else
                    {
                        if (islog != "0")
                        {
                            Operate.writeLog(DateTime.Now.ToString() + "  主机:" + MasterIP[i] + "  从机:" + SlaveIP[i] + "  复制异常   ", SlaveIP[i]);
                        }

                        if (dt.Rows[0][10].ToString().Trim() != "Yes" || dt.Rows[0][11].ToString().Trim() != "Yes")
                        {
                            // Replaces, not appends, the body, so a mail carries only the status
                            // of the slave it is about. The labels follow the 40 columns 0 to 39
                            // in order.
                            MailMessage = "Slave_IO_State:<font size=-1 color=red>" + dt.Rows[0][0] +
                                 "</font>\r\n<br>Master_Host:<font size=-1 color=red>" + dt.Rows[0][1] +
                                  "</font>\r\n<br>Master_User:<font size=-1 color=red>" + dt.Rows[0][2] +
                                   "</font>\r\n<br>Master_Port:<font size=-1 color=red>" + dt.Rows[0][3] +
                                    "</font>\r\n<br>Connect_Retry:<font size=-1 color=red>" + dt.Rows[0][4] +
                                     "</font>\r\n<br>Master_Log_File:<font size=-1 color=red>" + dt.Rows[0][5] +
                                      "</font>\r\n<br>Read_Master_Log_Pos:<font size=-1 color=red>" + dt.Rows[0][6] +
                                       "</font>\r\n<br>Relay_Log_File:<font size=-1 color=red>" + dt.Rows[0][7] +
                                        "</font>\r\n<br>Relay_Log_Pos:<font size=-1 color=red>" + dt.Rows[0][8] +
                                         "</font>\r\n<br>Relay_Master_Log_File:<font size=-1 color=red>" + dt.Rows[0][9] +
                                          "</font>\r\n<br>Slave_IO_Running:<font size=-1 color=red>" + dt.Rows[0][10] +
                                           "</font>\r\n<br>Slave_SQL_Running:<font size=-1 color=red>" + dt.Rows[0][11] +
                                            "</font>\r\n<br>Replicate_Do_DB:<font size=-1 color=red>" + dt.Rows[0][12] +
                                             "</font>\r\n<br>Replicate_Ignore_DB:<font size=-1 color=red>" + dt.Rows[0][13] +
                                              "</font>\r\n<br>Replicate_Do_Table:<font size=-1 color=red>" + dt.Rows[0][14] +
                                               "</font>\r\n<br>Replicate_Ignore_Table:<font size=-1 color=red>" + dt.Rows[0][15] +
                                                "</font>\r\n<br>Replicate_Wild_Do_Table:<font size=-1 color=red>" + dt.Rows[0][16] +
                                                 "</font>\r\n<br>Replicate_Wild_Ignore_Table:<font size=-1 color=red>" + dt.Rows[0][17] +
                                                  "</font>\r\n<br>Last_Errno:<font size=-1 color=red>" + dt.Rows[0][18] +
                                                   "</font>\r\n<br>Last_Error:<font size=-1 color=red>" + dt.Rows[0][19] +
                                                    "</font>\r\n<br>Skip_Counter:<font size=-1 color=red>" + dt.Rows[0][20] +
                                                     "</font>\r\n<br>Exec_Master_Log_Pos:<font size=-1 color=red>" + dt.Rows[0][21] +
                                                      "</font>\r\n<br>Relay_Log_Space:<font size=-1 color=red>" + dt.Rows[0][22] +
                                                       "</font>\r\n<br>Until_Condition:<font size=-1 color=red>" + dt.Rows[0][23] +
                                                        "</font>\r\n<br>Until_Log_File:<font size=-1 color=red>" + dt.Rows[0][24] +
                                                         "</font>\r\n<br>Until_Log_Pos:<font size=-1 color=red>" + dt.Rows[0][25] +
                                                          "</font>\r\n<br>Master_SSL_Allowed:<font size=-1 color=red>" + dt.Rows[0][26] +
                                                          "</font>\r\n<br>Master_SSL_CA_File:<font size=-1 color=red>" + dt.Rows[0][27] +
                                                          "</font>\r\n<br>Master_SSL_CA_Path:<font size=-1 color=red>" + dt.Rows[0][28] +
                                                          "</font>\r\n<br>Master_SSL_Cert:<font size=-1 color=red>" + dt.Rows[0][29] +
                                                          "</font>\r\n<br>Master_SSL_Cipher:<font size=-1 color=red>" + dt.Rows[0][30] +
                                                              "</font>\r\n<br>Master_SSL_Key:<font size=-1 color=red>" + dt.Rows[0][31] +
                                                              "</font>\r\n<br>Seconds_Behind_Master:<font size=-1 color=red>" + dt.Rows[0][32] +
                                                              "</font>\r\n<br>Master_SSL_Verify_Server_Cert:<font size=-1 color=red>" + dt.Rows[0][33] +
                                                              "</font>\r\n<br>Last_IO_Errno:<font size=-1 color=red>" + dt.Rows[0][34] +
                                                              "</font>\r\n<br>Last_IO_Error:<font size=-1 color=red>" + dt.Rows[0][35] +
                                                              "</font>\r\n<br>Last_SQL_Errno:<font size=-1 color=red>" + dt.Rows[0][36] +
                                                              "</font>\r\n<br>Last_SQL_Error:<font size=-1 color=red>" + dt.Rows[0][37] +
                                                              "</font>\r\n<br>Replicate_Ignore_Server_Ids:<font size=-1 color=red>" + dt.Rows[0][38] +
                                                              "</font>\r\n<br>Master_Server_Id:<font size=-1 color=red>" + dt.Rows[0][39] + "</font>\r\n\r\n<br>";

                            // The position is parsed as an Int32 and, with the file name and error
                            // text, is refreshed on every failing pass, even when the mail is held
                            // back.
                            pose = Convert.ToInt32(dt.Rows[0][21].ToString().Trim());
                            log_name = dt.Rows[0][9].ToString().Trim();
                            Last_SQL_Error = dt.Rows[0][37].ToString();
                        }

                        // Mails once per slave IP until timer1 clears MailCount; SendMail then
                        // uses the pose, log_name, Last_SQL_Error and StrConnection2 just set for
                        // this i.
                        if (Operate.getlistcount(MailCount, SlaveIP[i]) < 1)
                        {
                            error = 1;
                            MailCount.Add(SlaveIP[i]);
                            SendMail();
                        }
                    }
                }
            }

        }
        #endregion

        #region 右键菜单重新启动
        private void 重新启动ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts a new instance of the program and closes this one.
            Application.Restart();
        }


        #endregion

        #region 右键菜单退出程序
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        #endregion

        #region 程序定时器
        /// <summary>
        /// 程序定时器 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void timer2_Tick(object sender, EventArgs e)
        {
            // When monitoring is off, the timer stops for good on the first tick and the Status
            // window opens once.
            if (IF_Monitor == "1")
            {
                // A check that takes longer than the interval makes later ticks skip starting a
                // new one, so checks never overlap.
                if (th == null || !th.IsAlive)
                {
                    th = new Thread(new ThreadStart(SlaveCheck));
                    th.Start();
                }
                // The check started on this tick runs alongside this code, so an error it finds is
                // usually seen on a later tick.
                if (error == 1)
                {

                    if (ifsound == "1")
                    {
                        Play();

                    }
                    // Reset so that a later tick with no new error can reach the branch that
                    // closes the sound.
                    error = 0;
                }
                else
                {
                    // Unless sounding is "1", the alarm is closed on the first tick after error
                    // goes back to 0. For example, with a 30 s interval the sound plays for about
                    // one interval.
                    if (sounding != "1")
                    {

                        mciSendString("close temp_alias", null, 0, 0);
                    }
                }
            }
            else
            {
                timer2.Enabled = false;
                // Opens the Status window in place of monitoring.
                new MySqlMonitor.Status().Show();
            }
        }


        /// <summary>
        /// Loads sound\waring.mp3 from the startup folder under the alias used by the close call.
        /// "repeat" loops it until that alias is closed.
        /// </summary>
        public void Play()
        {

            mciSendString("open \"" + Application.StartupPath + "\\sound\\waring.mp3\" alias temp_alias", null, 0, 0);
            mciSendString("play temp_alias repeat", null, 0, 0);

        }
        #endregion

        #region 每隔一个小时清理mailCount,以免关键邮件得不到发送
        /// <summary>
        /// Runs every 3600000 ms, which is one hour, as set in the designer. If getlistcount
        /// returns 1 for any slave IP, the whole list is cleared. Remove then takes out one
        /// "NoMeaning" entry, and List.Remove does nothing when the entry is absent.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < SlaveIP.Length; i++)
            {
                if (Operate.getlistcount(MailCount, SlaveIP[i]) == 1)
                {
                    MailCount.Clear();
                }
            }
            MailCount.Remove("NoMeaning");
        }
        #endregion



        #region 右键菜单 异常信息
        /// <summary>
        /// Opens a new, non-modal Status window on each click.
        /// </summary>
        private void 异常信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new MySqlMonitor.Status().Show();
        }
        #endregion

        #region 右键菜单 性能曲线
        private void 性能曲线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This menu item is disabled in the designer, so the handler only shows a message.
            MessageBox.Show("功能完善中，后续版本中将加入该功能！", "MySqlReplicationMonitor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region 右键菜单 引擎修改
        private void 引擎修改ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a new, non-modal EngineChange window on each click.
            new MySqlMonitor.EngineChange().Show();
        }
        #endregion



    }
}
