/*
 * Tests start-up and the shell around main. The check form validates the configuration, tries to
 * connect to every server, and only then opens main. The tests cover that path as well as
 * Operate.isEmail, the autostart registry value, About and Exit. In-process tests collect shown
 * message texts through Dialogs and set configuration keys through Domain.Run. Other tests launch
 * the program as its own process with Shipped and inspect its windows on an X display through
 * xdotool and xprop, judging by its folder's Log and ErrLog files.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MySqlReplicationMonitor.Tests
{
    /// <summary>The start-up check, main on start, the error log and the tray menu.</summary>
    public class StartTests
    {
        [Fact]
        public void Start_up_check_reaches_every_server_then_opens_main()
        {
            string[] seen = Domain.Run(() =>
            {
                string[] state = null;
                // The Idle handler waits for main to open and then records check's progress bar
                // and visibility. The state == null guard records only the first time, after which
                // Application.Exit ends the message loop started by the entry point.
                Application.Idle += delegate
                {
                    check form = Application.OpenForms.OfType<check>().Single();
                    if (state == null && Application.OpenForms.OfType<main>().Any())
                    {
                        state = new[] { Ui.Field<ProgressBar>(form, "reportprocess").Value.ToString(), form.Visible.ToString() };
                        Application.Exit();
                    }
                };
                using (Dialogs dialogs = new Dialogs())
                {
                    // Runs the program's own Main, including its message loop, which returns once
                    // the Idle handler calls Exit.
                    typeof(check).Assembly.EntryPoint.Invoke(null, null);
                    // If main never opened, the shown dialog texts are returned instead, so the
                    // failed assertion shows what went wrong.
                    return state ?? dialogs.Shown.ToArray();
                }
            }, Settings.ThreePairs.Take(14).Concat(new[] { "SlavePort", "3308;3307;3308" }).ToArray());
            // A bar value of 6 fits three pairs of two servers each, and check is hidden once main
            // is up.
            Assert.Equal(new[] { "6", "False" }, seen);
        }

        [Fact]
        public void Start_up_check_with_lists_of_unequal_length_or_a_value_that_is_no_number_warns_and_exits_without_connecting()
        {
            Func<string[]> run = () =>
            {
                using (Dialogs dialogs = new Dialogs())
                {
                    check form = new check();
                    // Returns once the warning has been answered and the form has closed.
                    Application.Run(form);
                    // A connection test, had one started, would have reached the servers by now.
                    Thread.Sleep(1000);
                    // IsBusy false after the wait shows the connection worker was never started.
                    return dialogs.Shown.Concat(new[] { "connecting: " + Ui.Field<BackgroundWorker>(form, "backgroundWorker1").IsBusy }).ToArray();
                }
            };
            // A SlaveUserID list of two entries is checked against the other lists of the
            // configuration, and the mismatch ends start-up.
            Assert.Equal(new[] { "配置主从参数配置在数量上不一致，请检查更正!\r\n参数初始化失败！", "connecting: False" }, Domain.Run(run, "SlaveUserID", "monitor;monitor"));
            // A TimeInterval that does not parse as an integer is rejected before any connection
            // is tried.
            Assert.Equal(new[] { "TimeInterval的取值范围必须是整数\r\n参数初始化失败！", "connecting: False" }, Domain.Run(run, "TimeInterval", "x"));
        }

        [Fact]
        public void Start_up_check_names_a_server_that_cannot_be_reached_and_exits()
        {
            string[] shown = Domain.Run(() =>
            {
                using (Dialogs dialogs = new Dialogs())
                {
                    Application.Run(new check());
                    Thread.Sleep(1000);
                    return dialogs.Shown.Concat(Application.OpenForms.OfType<main>().Select(form => "main opened")).ToArray();
                }
            }, "MasterPort", "3309", "SlavePort", "3309");
            // The first server that can't be reached ends the check: the primary here, and its replica is not tried.
            Assert.Equal(new[] { "主机:127.0.0.1\r\n用户名:monitor\r\n密码:monitor\r\n端口号:3309\r\n以上配置错误，无法连接到数据库，请检查配置文件！" }, shown);
        }

        [Fact]
        public void Mail_addresses_in_the_config_are_one_address_each()
        {
            // A plus in the local part and a dotted domain pass. Empty input, a comma-separated
            // list and a domain without a dot fail.
            Assert.True(Operate.isEmail("dba.team+alerts@mail.example.com"));
            Assert.False(Operate.isEmail(""));
            Assert.False(Operate.isEmail("dba@example.com,ops@example.com"));
            Assert.False(Operate.isEmail("dba@localhost"));
        }

        [Fact]
        public void Main_starts_minimised_in_the_tray_with_the_balloon_and_checks_every_TimeInterval()
        {
            using (new Desktop())
            using (Shipped program = new Shipped("TimeInterval", "2"))
            {
                string log = program.Folder + "/Log/127.0.0.1.txt";
                // Waits for three checks, so that there are at least two gaps to measure.
                Servers.WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Length >= 3, "three checks");
                // xprop reports Iconic for a minimised window. At least one window with the
                // program's title must be in that state.
                Assert.Contains(Desktop.Run("xdotool", "search --name ^MySqlReplicationMonitor$").Split('\n'), window => Desktop.Run("xprop", "-id " + window).Contains("window state: Iconic"));
                // A non-empty search result means a window carrying the balloon's title is open.
                Assert.NotEqual("", Desktop.Run("xdotool", "search --name ^Successful.!$"));
                // Each line starts with the date and time, followed by two spaces, so the text
                // before the first double space parses as a time.
                DateTime[] checks = File.ReadAllLines(log).Select(line => DateTime.Parse(line.Substring(0, line.IndexOf("  ")))).ToArray();
                // Consecutive checks with TimeInterval 2 must be one to three seconds apart. For
                // example, lines at 10:00:00 and 10:00:02 give a gap of 2.
                Assert.All(checks.Skip(1).Zip(checks, (next, last) => (next - last).TotalSeconds), seconds => Assert.InRange(seconds, 1, 3));
            }
        }

        [Fact]
        public void Uncaught_exceptions_on_the_UI_thread_and_on_another_are_written_under_ErrLog()
        {
            // TimeInterval 0 makes main's Load throw on the UI thread; an SMTP server that can't be reached makes the
            // mail about a server that is no replica throw on SlaveCheck's thread.
            using (Shipped ui = new Shipped("TimeInterval", "0"))
            using (Shipped other = new Shipped("TimeInterval", "1", "SlavePort", "3307", "ServerMailType", "127.0.0.2"))
            {
                // Both processes must create ErrLog. The second is then expected to exit within
                // ten seconds after its exception on a thread other than the UI thread.
                Servers.WaitFor(() => Directory.Exists(ui.Folder + "/ErrLog") && Directory.Exists(other.Folder + "/ErrLog"), "the error logs");
                Assert.True(other.Process.WaitForExit(10000));
                // The UI-thread log names the exception type, and the other log carries the header
                // used for unhandled exceptions.
                Assert.Contains(Directory.GetFiles(ui.Folder + "/ErrLog"), file => File.ReadAllText(file).Contains("异常类型：ArgumentOutOfRangeException"));
                Assert.Contains(Directory.GetFiles(other.Folder + "/ErrLog"), file => File.ReadAllText(file).Contains("Application UnhandledException:"));
            }
        }

        [Fact]
        public void Restart_from_the_tray_menu_starts_the_program_anew_and_ends_this_one()
        {
            using (new Desktop())
            using (Shipped program = new Shipped("TimeInterval", "1"))
            {
                string log = program.Folder + "/Log/127.0.0.1.txt";
                Servers.WaitFor(() => File.Exists(log), "the first check");
                // The icon is the tray's first; the menu opens where the pointer is when the program takes the click,
                // and 重新启动 is its third item.
                string[] before = Desktop.Run("xdotool", "search --onlyvisible --name \"\"").Split('\n');
                string[] windows = Desktop.Run("xdotool", "search --name ^MySqlReplicationMonitor$").Split('\n');
                Desktop.Run("xdotool", "mousemove 12 12");
                Thread.Sleep(500);
                Desktop.Run("xdotool", "click 3");
                Match menu = null;
                // Among the new windows, the menu is taken to be the first one taller than 150
                // pixels. Its position and height are read from getwindowgeometry.
                Servers.WaitFor(() => (menu = Desktop.Run("xdotool", "search --onlyvisible --name \"\"").Split('\n').Except(before)
                    .Select(window => Regex.Match(Desktop.Run("xdotool", "getwindowgeometry " + window), @"Position: (\d+),(\d+).*Geometry: \d+x(\d+)", RegexOptions.Singleline))
                    .FirstOrDefault(window => int.Parse(window.Groups[3].Value) > 150)) != null, "the tray menu");
                // The offset 72,62 from the menu's top-left corner lands on its third item.
                Desktop.Run("xdotool", "mousemove " + (int.Parse(menu.Groups[1].Value) + 72) + " " + (int.Parse(menu.Groups[2].Value) + 62));
                Thread.Sleep(500);
                Desktop.Run("xdotool", "click 1");
                // This program has ended once its process has; where Mono's own teardown of the X connection hangs after
                // Main has returned, once its windows are gone.
                Servers.WaitFor(() => program.Process.HasExited || !Desktop.Run("xdotool", "search --name ^MySqlReplicationMonitor$").Split('\n').Intersect(windows).Any(), "this program to end");
                // The new process writes to the same log file, so growth past this length shows
                // that it is running checks.
                long length = new FileInfo(log).Length;
                Servers.WaitFor(() => new FileInfo(log).Length > length, "the new program's check");
            }
        }

        [Fact]
        public void Autostart_writes_the_run_value_and_removes_it()
        {
            // The value is written under HKLM's Run key with the name "run", holding the
            // executable path.
            const string run = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            using (Dialogs dialogs = new Dialogs())
            using (main form = new main())
            {
                Ui.Click(form, "开机启动ToolStripMenuItem");
                Assert.Equal(Application.ExecutablePath, Registry.LocalMachine.OpenSubKey(run).GetValue("run"));
                Ui.Click(form, "取消开机启动ToolStripMenuItem");
                Assert.Null(Registry.LocalMachine.OpenSubKey(run).GetValue("run"));
                // Removing again once the value is gone fails, and the third dialog reports the
                // ArgumentException.
                Ui.Click(form, "取消开机启动ToolStripMenuItem");
                Assert.Equal(new[] { "成功加载系统启动项", "成功移除此系统启动项" }, dialogs.Shown.Take(2));
                Assert.StartsWith("加载启动项失败，原因：System.ArgumentException", dialogs.Shown[2]);
            }
        }

        [Fact]
        public void About_shows_the_assembly_attributes_and_OK_closes_it()
        {
            using (Dialogs dialogs = new Dialogs())
            using (main form = new main())
            {
                Ui.Click(form, "关于ToolStripMenuItem");
                // The dialog's text is its lines joined with newlines, ending with the OK button's
                // caption.
                Assert.Equal("MySqlReplicationMonitor\n版本 1.0.0.0\nCopyright © 2026\nMySqlReplicationMonitor\n"
                    + "MySQL 主从复制监控：从机状态检测、邮件告警、声音报警、复制异常处理与存储引擎修改。\n确定(&O)", dialogs.Shown.Single());
            }
        }

        [Fact]
        public void Exit_ends_the_program()
        {
            main form = new main();
            // BeginInvoke from Load puts the click after the message loop has started, so Exit has
            // a running loop to end.
            form.Load += delegate { form.BeginInvoke((MethodInvoker)(() => Ui.Click(form, "退出ToolStripMenuItem"))); };
            Application.Run(form);
            Assert.True(form.IsDisposed);
        }
    }
}
