/*
 * Drives main's replica check and asserts on what it leaves behind: the lines under Log and Lines,
 * the mail files counted by Servers.MailFiles and Servers.MailsSince, and the commands recorded in
 * winmm.log. Some tests go through timer2_Tick, which runs the check on a thread of its own, so
 * they wait for a file to appear before asserting. Others call SlaveCheck directly through Ui.Call
 * and can assert as soon as it returns. Domain.Run is used where a test needs the key/value pairs
 * passed after its delegate, such as ErrorListCount 0 or Settings.ThreePairs, or needs code run
 * inside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MySqlReplicationMonitor.Tests
{
    /// <summary>main's check of each replica (SlaveCheck, run by timer2): log lines, lag readings, alert mails and the alarm.</summary>
    public class ReplicaCheckTests : IDisposable
    {
        /// <summary>
        /// Repair comes first so every test starts from working replication. Log and Lines are
        /// deleted so the anchored ^…$ patterns below see only this test's lines and not those of
        /// an earlier one.
        /// </summary>
        public ReplicaCheckTests()
        {
            Servers.Repair();
            foreach (string folder in new[] { "Log", "Lines" })
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Tests break the replica with BreakReplica or stop io_thread, so it is repaired again
        /// before the next test class uses the servers.
        /// </summary>
        public void Dispose()
        {
            Servers.Repair();
        }

        [Fact]
        public void Healthy_replica_logs_its_lag_and_keeps_the_reading_and_a_tick_while_a_check_runs_starts_no_other()
        {
            // The status row comes back as name, then a tab, then the value, so [1] is the
            // replica's running count of connections. Each call of this count adds one to it.
            Func<int> connections = () => int.Parse(Servers.Sql("replica", "show global status like 'Connections'").Split('\t')[1]);
            int before = connections();
            Domain.Run(() =>
            {
                main form = new main();
                // The second tick comes while the first tick's check is still running. If it
                // started another check, the count would end at before + 3 instead of before + 2.
                Ui.Call(form, "timer2_Tick", null, EventArgs.Empty);
                Ui.Call(form, "timer2_Tick", null, EventArgs.Empty);
                Servers.WaitFor(() => File.Exists("Lines/127.0.0.1.csv"), "the check");
                // Gives a check started late by the second tick time to connect before the count
                // is read.
                System.Threading.Thread.Sleep(500);
                return null;
            });
            // The replica was reached twice since: by the one check, and by the count itself.
            Assert.Equal(before + 2, connections());
            Assert.Matches(@"^\S+ \S+  主机:127\.0\.0\.1  从机:127\.0\.0\.1  复制正常   从机延迟时间:0s\s*$", File.ReadAllText("Log/127.0.0.1.txt"));
            // Exactly one CSV row holding a timestamp, a comma and lag 0, ended by CRLF, so the
            // two ticks produced one reading.
            Assert.Matches(@"^\S+ \S+,0\r\n$", File.ReadAllText("Lines/127.0.0.1.csv"));
        }

        [Fact]
        public void SQL_error_mails_the_status_and_the_primarys_binlog_events_once_until_timer1_clears_MailCount()
        {
            // BreakReplica returns the schema-qualified name of the table whose create stopped the
            // SQL thread. The mail must quote that statement.
            string table = Servers.BreakReplica();
            string[] before = Servers.MailFiles();
            main form = new main();
            Ui.Call(form, "SlaveCheck");
            // The second call sends no mail: MailsSince(before).Single() below fails if two were
            // sent.
            Ui.Call(form, "SlaveCheck");
            string mail = Servers.MailsSince(before).Single();
            Assert.StartsWith("Error：0002~ MySql 复制异常！请DBA手工干预\n", mail);
            Assert.Contains("Slave_SQL_Running:<font size=-1 color=red>No</font>", mail);
            Assert.Contains("Query: 'create table " + table + " (id int)'", mail);
            // The events start where the SQL thread stopped: Relay_Master_Log_File at Exec_Master_Log_Pos.
            string file = Regex.Match(mail, "Relay_Master_Log_File:<font size=-1 color=red>(.*?)<").Groups[1].Value;
            // Relay_Master_Log_File is captured lazily up to the closing tag, and the position as
            // digits only, so both can be matched against the event list.
            string position = Regex.Match(mail, @"Exec_Master_Log_Pos:<font size=-1 color=red>(\d+)<").Groups[1].Value;
            Assert.Contains("[1]Log_Name:  " + file + " &nbsp;| Pos:  " + position + " &nbsp;", mail);
            Assert.Matches(@"\[2\]Log_Name: .* Event_type:   Query &nbsp;\| Server_id:   1 &nbsp;\| End_log_pos:   \d+ &nbsp;\| Info:   create table " + table, mail);
            // Five events are listed, [1] to [5], and there is no [6].
            Assert.Contains("[5]Log_Name", mail);
            Assert.DoesNotContain("[6]Log_Name", mail);
            Assert.Contains("故障原因（仅供参考）：复制过程中发生Sql级别错误！", mail);

            // timer1_Tick clears MailCount, so the next check on the still-broken replica mails
            // again, which makes two mails since before.
            Ui.Call(form, "timer1_Tick", null, EventArgs.Empty);
            Ui.Call(form, "SlaveCheck");
            Assert.Equal(2, Servers.MailsSince(before).Count);
        }

        [Fact]
        public void ErrorListCount_0_mails_0001_without_binlog_events()
        {
            Servers.BreakReplica();
            string[] before = Servers.MailFiles();
            // With ErrorListCount 0 the same broken replica gets code 0001 instead of 0002, and no
            // Log_Name rows at all.
            Domain.Run(() => (string[])Ui.Call(new main(), "SlaveCheck"), "ErrorListCount", "0");
            string mail = Servers.MailsSince(before).Single();
            Assert.StartsWith("Error：0001~ MySql 复制异常！请DBA手工干预\n", mail);
            Assert.Contains("Slave_SQL_Running:<font size=-1 color=red>No</font>", mail);
            Assert.DoesNotContain("Log_Name", mail);
        }

        [Fact]
        public void IO_thread_stopped_without_an_SQL_error_mails_0003()
        {
            // Only the IO thread stops. The SQL thread keeps running without an error, which gives
            // the 0003 case rather than 0002.
            Servers.Sql("replica", "stop slave io_thread");
            string[] before = Servers.MailFiles();
            Ui.Call(new main(), "SlaveCheck");
            string mail = Servers.MailsSince(before).Single();
            Assert.StartsWith("Error：0003~ MySql 复制异常！请DBA手工干预\n", mail);
            Assert.Contains("Slave_IO_Running:<font size=-1 color=red>No</font>", mail);
            Assert.Contains("故障原因（仅供参考）：复制没有成功开启！", mail);
        }

        [Fact]
        public void Every_pair_is_checked_a_replica_that_cannot_be_reached_mails_0000_and_a_server_that_is_none_0004()
        {
            string[] before = Servers.MailFiles();
            string[] error = Domain.Run(() =>
            {
                main form = new main();
                Ui.Call(form, "SlaveCheck");
                // The field is read inside the domain, because the form only exists there. It is
                // returned as a string array, the same shape as the other Domain.Run results.
                return new[] { Ui.Field<int>(form, "error").ToString() };
            }, Settings.ThreePairs);
            Assert.Equal(new[] { "1" }, error);
            // Trimmed and sorted, so the order in which the pairs were checked does not matter.
            // The healthy third pair adds no mail, so there are exactly two.
            Assert.Equal(new[]
            {
                "Error：0000~ 数据库连接失败\n数据库连接失败 IP地址:localhost",
                "Error：0004~ MySql 复制异常！请DBA手工干预\n<font size=-1 color=blue>错误分析（仅供参考）:请确定ip地址为127.0.0.1的服务器是否开启从机服务,或该服务器是否用于slave</font>",
            }, Servers.MailsSince(before).Select(mail => mail.TrimEnd()).OrderBy(mail => mail));
            string[] log = File.ReadAllLines("Log/127.0.0.1.txt");
            Assert.Equal("请确定ip地址为127.0.0.1的服务器是否开启从机服务,或该服务器是否用于slave", log[0]);
            Assert.EndsWith("  主机:127.0.0.1  从机:127.0.0.1  复制正常   从机延迟时间:0s", log[1]);
        }

        [Fact]
        public void Alarm_plays_on_the_tick_after_an_error_and_a_quiet_tick_closes_it()
        {
            // Removes the record of earlier tests so the expected sequence of four commands is the
            // whole file.
            File.Delete("winmm.log");
            string[] startup = Domain.Run(() =>
            {
                // Each tick's check (its own thread) has ended once it has written its log line.
                main form = new main();
                for (int tick = 1; tick <= 3; tick++)
                {
                    Ui.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    // Waiting until the log has tick lines means tick n's check has finished
                    // before tick n+1 fires, so the alarm commands cannot interleave.
                    Servers.WaitFor(() => File.Exists("Log/127.0.0.1.txt") && File.ReadAllLines("Log/127.0.0.1.txt").Length == tick, "the check of tick " + tick);
                }
                // The sound path is built from the startup path of the running application, which
                // is only known inside the domain.
                return new[] { Application.StartupPath };
            }, "SlavePort", "3307");
            Assert.Equal(new[] { "close temp_alias", "open \"" + startup[0] + "\\sound\\waring.mp3\" alias temp_alias", "play temp_alias repeat", "close temp_alias" },
                File.ReadAllLines("winmm.log"));
        }

        [Fact]
        public void Without_IF_Monitor_the_first_tick_stops_timer2_and_opens_Status()
        {
            string[] seen = Domain.Run(() =>
            {
                main form = new main();
                form.Show();
                Ui.Call(form, "timer2_Tick", null, EventArgs.Empty);
                // Both readings are taken right after the one tick: timer2 disabled, and exactly
                // one Status window open.
                string[] state = { Ui.Field<Timer>(form, "timer2").Enabled.ToString(), Application.OpenForms.OfType<MySqlMonitor.Status>().Count().ToString() };
                // The windows would outlive the domain on the display, over the tray of a later test.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray()) open.Dispose();
                // Lets the message loop process the disposals before the domain is left.
                Application.DoEvents();
                return state;
            }, "IF_Monitor", "0");
            Assert.Equal(new[] { "False", "1" }, seen);
        }
    }
}
