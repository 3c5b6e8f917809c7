/*
 * Tests the windows opened from the tray menu, Status and EngineChange, against the live primary
 * on port 3307 and the replica on 3308. Replication is repaired before and after each test. Status
 * lists each replica's address, its primary's address, its IO and SQL thread states, its lag and
 * its error, and btn_deal skips a failed event. EngineChange lists the primary's tables and alters
 * a selected one's engine, which the test then sees reach the replica. Row reads a grid row as
 * strings in column order, so tests can compare whole rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MySqlMonitor;
using Xunit;

namespace MySqlReplicationMonitor.Tests
{
    /// <summary>The tray menu's windows: 异常检测\处理 (Status) and 引擎修改 (EngineChange).</summary>
    public class WindowTests : IDisposable
    {
        public WindowTests()
        {
            Servers.Repair();
        }

        public void Dispose()
        {
            Servers.Repair();
        }

        private static string[] Row(DataGridView grid, int index)
        {
            return grid.Rows[index].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value.ToString()).ToArray();
        }

        [Fact]
        public void Status_shows_the_broken_replica_and_skipping_its_failed_event_lets_replication_go_on()
        {
            string table = Servers.BreakReplica();
            using (Dialogs dialogs = new Dialogs())
            using (Status form = new Status())
            {
                form.Show();
                DataGridView grid = Ui.Field<DataGridView>(form, "dgv_status");
                // The first four columns are the replica's address, the primary's address,
                // Slave_IO_Running and Slave_SQL_Running. Column 6 holds the error text.
                Assert.Equal(new[] { "127.0.0.1:3308", "127.0.0.1:3307", "Yes", "No" }, Row(grid, 0).Take(4));
                Assert.Contains("Query: 'create table " + table + " (id int)'", Row(grid, 0)[6]);

                grid.ClearSelection();
                Ui.Click(form, "btn_deal");
                // Without a selected row, btn_deal only warns, and the replica's SQL thread stays
                // stopped.
                Assert.Equal(new[] { "请先选择要处理的从机！" }, dialogs.Shown);
                Assert.Contains("Slave_SQL_Running: No", Servers.SlaveStatus());

                grid.Rows[0].Selected = true;
                Ui.Click(form, "btn_deal");
                Servers.WaitFor(() =>
                {
                    // Each poll clicks btn_check so the grid is reloaded from the server before it
                    // is read.
                    Ui.Click(form, "btn_check");
                    return Row(grid, 0)[2] == "Yes" && Row(grid, 0)[3] == "Yes";
                }, "both threads to run");
                // Skip(2) leaves IO, SQL, lag and the two later columns. Dropping index 2 removes
                // the lag, so the check is both Yes and both later columns empty.
                Assert.Equal(new[] { "Yes", "Yes", "", "" }, Row(grid, 0).Skip(2).Where((cell, i) => i != 2));
            }
            // Dropping the table on the primary and seeing the drop reach the replica shows that
            // replication goes on past the skipped event. The table name is split to strip its
            // schema for the LIKE.
            Servers.Sql("primary", "drop table " + table);
            Servers.WaitFor(() => Servers.Sql("replica", "show tables in monitor_test like '" + table.Split('.')[1] + "'") == "", "the drop on the replica");
        }

        [Fact]
        public void Status_gives_a_replica_that_cannot_be_reached_or_is_none_a_row_that_says_so()
        {
            string[] rows = Domain.Run(() =>
            {
                using (Status form = new Status())
                {
                    form.Show();
                    DataGridView grid = Ui.Field<DataGridView>(form, "dgv_status");
                    return Enumerable.Range(0, grid.Rows.Count).Select(i => string.Join("|", Row(grid, i))).ToArray();
                }
            }, Settings.ThreePairs);
            Assert.Equal(3, rows.Length);
            // The unreachable replica's row has its four state columns empty, then a message that
            // starts the same way for any cause.
            Assert.StartsWith("localhost:3309|127.0.0.1:3307||||无法连接到数据库：", rows[0]);
            Assert.Equal("127.0.0.1:3307|127.0.0.1:3307||||该服务器没有开启从机服务,或不用于slave|", rows[1]);
            // The healthy pair has a lag of 0 and empty columns after it.
            Assert.Equal("127.0.0.1:3308|127.0.0.1:3307|Yes|Yes|0||", rows[2]);
        }

        [Fact]
        public void Engine_change_turns_a_MyISAM_table_into_InnoDB_on_the_primary_and_the_change_reaches_the_replica()
        {
            // The table name holds a backtick. In SQL it is written doubled inside backticks,
            // while information_schema stores it as engine`test, so the form must quote names
            // correctly.
            const string engine = "select engine from information_schema.TABLES where table_schema = 'monitor_test' and table_name = 'engine`test'";
            Servers.Sql("primary", "create database if not exists monitor_test; drop table if exists monitor_test.`engine``test`; create table monitor_test.`engine``test` (id int) engine = MyISAM");
            Servers.WaitFor(() => Servers.Sql("replica", engine) == "MyISAM", "the table on the replica");
            using (Dialogs dialogs = new Dialogs())
            using (EngineChange form = new EngineChange())
            {
                form.Show();
                Assert.Equal(new object[] { "127.0.0.1:3307" }, Ui.Field<ComboBox>(form, "cmb_server").Items.Cast<object>());
                Ui.Field<ComboBox>(form, "cmb_database").SelectedItem = "monitor_test";
                DataGridView tables = Ui.Field<DataGridView>(form, "dgv_tables");
                ComboBox engines = Ui.Field<ComboBox>(form, "cmb_engine");
                DataGridViewRow row = tables.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["TABLE_NAME"].Value == "engine`test");
                Assert.Equal("MyISAM", row.Cells["ENGINE"].Value);

                tables.ClearSelection();
                engines.SelectedItem = "InnoDB";
                // With no row selected, this click gives the first warning, dialogs.Shown[0].
                Ui.Click(form, "btn_change");
                // CSV takes no column that may be NULL: the server refuses, and says why.
                row.Selected = true;
                engines.SelectedItem = "CSV";
                Ui.Click(form, "btn_change");
                Assert.Equal("请先选择要修改的表和引擎！", dialogs.Shown[0]);
                Assert.StartsWith("引擎修改失败，原因：", dialogs.Shown[1]);

                tables.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["TABLE_NAME"].Value == "engine`test").Selected = true;
                engines.SelectedItem = "InnoDB";
                Ui.Click(form, "btn_change");
                // After a successful change the grid shows InnoDB for the table, and no third
                // dialog appears, so success shows none.
                Assert.Equal("InnoDB", tables.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["TABLE_NAME"].Value == "engine`test").Cells["ENGINE"].Value);
                Assert.Equal(2, dialogs.Shown.Count);
            }
            Assert.Equal("InnoDB", Servers.Sql("primary", engine));
            // The ALTER ran on the primary, and replication carries it to the replica.
            Servers.WaitFor(() => Servers.Sql("replica", engine) == "InnoDB", "the change on the replica");
        }
    }
}
