using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace MySqlReplicationMonitor.Tests
{
    /// <summary>The local servers that servers.sh starts: SQL as root, replication state, and the kept mails.</summary>
    static class Servers
    {
        public static readonly string Root = Environment.GetEnvironmentVariable("SERVERS_ROOT") ?? "/var/tmp/mysqlreplicationmonitor";

        /// <summary>Runs sql as root on "primary" or "replica" through the mariadb client and returns what it prints (by default without column names).</summary>
        public static string Sql(string server, string sql, string options = "-N")
        {
            ProcessStartInfo start = new ProcessStartInfo("mariadb", "--no-defaults -uroot " + options + " --socket=" + Root + "/" + server + "/sock")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process mariadb = Process.Start(start))
            {
                mariadb.StandardInput.Write(sql);
                mariadb.StandardInput.Close();
                string output = mariadb.StandardOutput.ReadToEnd(), error = mariadb.StandardError.ReadToEnd();
                mariadb.WaitForExit();
                Assert.True(mariadb.ExitCode == 0, error);
                return output.Trim();
            }
        }

        public static string SlaveStatus()
        {
            return Sql("replica", "show slave status\\G", "");
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); !condition(); Thread.Sleep(200))
            {
                Application.DoEvents();
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
            }
        }

        /// <summary>Stops the replica's SQL thread: the primary creates a table that the replica already has, then writes on.</summary>
        public static string BreakReplica()
        {
            string table = "monitor_test.broken_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Sql("primary", "create database if not exists monitor_test");
            WaitFor(() => Sql("replica", "show databases like 'monitor_test'") != "", "monitor_test on the replica");
            Sql("replica", "create table " + table + " (id int)");
            Sql("primary", "create table " + table + " (id int); insert into " + table + " values (1); insert into " + table + " values (2)");
            WaitFor(() => SlaveStatus().Contains("Slave_SQL_Running: No"), "the replica's SQL thread to stop");
            return table;
        }

        /// <summary>Brings replication back however a test left it: skips failed events and starts both threads.</summary>
        public static void Repair()
        {
            for (int i = 0; i < 10 && !SlaveStatus().Contains("Slave_SQL_Running: Yes"); i++)
            {
                Sql("replica", "stop slave; set global sql_slave_skip_counter = 1; start slave; do sleep(0.5)");
            }
            Sql("replica", "start slave");
            WaitFor(() => Regex.Matches(SlaveStatus(), "_Running: Yes").Count == 2, "replication to run");
        }

        public static string[] MailFiles()
        {
            return Directory.GetFiles(Root + "/mail/new");
        }

        /// <summary>The mails kept since `before` was taken, oldest first, each as its decoded subject, a line break and its decoded body.</summary>
        public static List<string> MailsSince(string[] before)
        {
            return MailFiles().Except(before).OrderBy(File.GetLastWriteTime).Select(file =>
            {
                string[] parts = File.ReadAllText(file).Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
                string subject = Regex.Match(parts[0], @"^Subject: (.*(\n[ \t].*)*)", RegexOptions.Multiline).Groups[1].Value;
                subject = Regex.Replace(subject, @"=\?utf-8\?Q\?(.*?)\?=\s*", word => Encoding.UTF8.GetString(
                    Regex.Matches(word.Groups[1].Value, "=[0-9A-F]{2}|.").Cast<Match>().Select(c => c.Value.Length == 3 ? Convert.ToByte(c.Value.Substring(1), 16) : (byte)(c.Value == "_" ? ' ' : c.Value[0])).ToArray()), RegexOptions.IgnoreCase);
                return subject + "\n" + Encoding.UTF8.GetString(Convert.FromBase64String(parts[1]));
            }).ToList();
        }
    }

    /// <summary>Reaches a form's designer fields and private handlers, as a click or a tick of the program would.</summary>
    static class Ui
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Members).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Members).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] arguments)
        {
            return target.GetType().GetMethod(name, Members).Invoke(target, arguments);
        }

        public static void Click(object form, string name)
        {
            object item = Field<object>(form, name);
            if (item is ToolStripItem) ((ToolStripItem)item).PerformClick(); else ((Button)item).PerformClick();
        }
    }

    /// <summary>While it watches, closes each modal dialog (message boxes, the About box) with its OK button, and keeps what it showed.</summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly HashSet<Form> handled = new HashSet<Form>();
        private readonly Thread watcher;
        private volatile bool done;

        public Dialogs()
        {
            watcher = new Thread(() =>
            {
                for (; !done; Thread.Sleep(100))
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray().Where(f => f.Modal && f.Controls.Cast<Control>().All(c => c.IsHandleCreated) && handled.Add(f)))
                    {
                        form.Invoke((MethodInvoker)delegate
                        {
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            lock (Shown) Shown.Add(text != null ? (string)text.GetValue(form) : string.Join("\n", form.Controls.Cast<Control>().Select(c => c.Text)));
                            if (form.AcceptButton != null) form.AcceptButton.PerformClick(); else form.Close();
                        });
                    }
                }
            }) { IsBackground = true };
            watcher.Start();
        }

        public void Dispose()
        {
            done = true;
            watcher.Join();
        }
    }

    /// <summary>The settings of the program's config file, some of them changed.</summary>
    static class Settings
    {
        /// <summary>Three pairs on the one primary: a replica that can't be reached, the primary itself (no replica), the replica.</summary>
        public static readonly string[] ThreePairs =
        {
            "MasterAddress", "127.0.0.1;127.0.0.1;127.0.0.1", "MasterUserID", "monitor;monitor;monitor", "MasterPassword", "monitor;monitor;monitor", "MasterPort", "3307;3307;3307",
            "SlaveAddress", "localhost;127.0.0.1;127.0.0.1", "SlaveUserID", "monitor;monitor;monitor", "SlavePassword", "monitor;monitor;monitor", "SlavePort", "3309;3307;3308",
        };

        /// <summary>Writes the config `from` to `to`, with each key of `settings` (key, value, key, value...) set to its value.</summary>
        public static void Write(string from, string to, string[] settings)
        {
            XDocument document = XDocument.Load(from);
            for (int i = 0; i < settings.Length; i += 2)
            {
                document.Descendants("add").Single(add => (string)add.Attribute("key") == settings[i]).SetAttributeValue("value", settings[i + 1]);
            }
            document.Save(to);
        }
    }

    /// <summary>
    /// Runs a test's body in an application domain of its own, whose config is the program's with some settings changed:
    /// the program's static settings, Program's handlers and Mono's WinForms state (a quit message that Application.Exit
    /// posts from a worker thread, say) stay in it.
    /// </summary>
    sealed class Domain : MarshalByRefObject
    {
        public string[] Invoke(Func<string[]> body)
        {
            return body();
        }

        public static string[] Run(Func<string[]> body, params string[] settings)
        {
            string config = Path.GetTempFileName();
            Settings.Write(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, config, settings);
            AppDomain domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                return ((Domain)domain.CreateInstanceAndUnwrap(typeof(Domain).Assembly.FullName, typeof(Domain).FullName)).Invoke(body);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>The program as it ships, started by mono in a new folder of its own with some settings changed; ended with any copy that it restarted.</summary>
    sealed class Shipped : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "monitor-" + Guid.NewGuid().ToString("N"));
        public readonly Process Process;

        public Shipped(params string[] settings)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            Directory.CreateDirectory(Folder + "/app/sound");
            foreach (string file in Directory.GetFiles(bin, "*.dll").Concat(Directory.GetFiles(bin, "MySqlReplicationMonitor.exe*")).Concat(new[] { bin + "libwinmm.so", bin + "sound/waring.mp3" }))
            {
                File.Copy(file, Folder + "/app/" + file.Substring(bin.Length));
            }
            Settings.Write(Folder + "/app/MySqlReplicationMonitor.exe.config", Folder + "/app/MySqlReplicationMonitor.exe.config", settings);
            ProcessStartInfo start = new ProcessStartInfo("mono", Folder + "/app/MySqlReplicationMonitor.exe") { UseShellExecute = false, WorkingDirectory = Folder };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process = Process.Start(start);
        }

        public void Dispose()
        {
            Desktop.Run("pkill", "-f " + Folder);
        }
    }

    /// <summary>A window manager (openbox) and a tray (trayer, at the top left, 24 pixels high) on the test's display.</summary>
    sealed class Desktop : IDisposable
    {
        private readonly Process manager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false, RedirectStandardError = true });
        private readonly Process tray = Process.Start("trayer", "--edge top --align left --widthtype pixel --width 100 --heighttype pixel --height 24");

        public Desktop()
        {
            Servers.WaitFor(() => Run("xdotool", "search --name ^panel$") != "", "the tray");
        }

        /// <summary>Runs a command and returns what it prints.</summary>
        public static string Run(string command, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        public void Dispose()
        {
            tray.Kill();
            manager.Kill();
        }
    }
}
