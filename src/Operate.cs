/*
 * Static helpers used by the monitor forms that keep no state between calls. get_result fills a
 * DataTable from one query on a connection made for that call, and get_result_master simply
 * delegates to it. The others count list matches, check address syntax, send an HTML mail over
 * SMTP and append a line to a per-address log file. Database, SMTP and file errors are not caught
 * here; they reach the caller.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace MySqlReplicationMonitor
{
    /// <summary>
    /// 公共操作：数据库查询、邮件发送、从机日志
    /// </summary>
    public static class Operate
    {
        #region 数据库查询
        /// <summary>
        /// 在StrConnection所指的服务器上执行sql，结果放入名为tableName的表
        /// </summary>
        public static DataTable get_result(string sql, string tableName, string StrConnection)
        {
            DataTable dt = new DataTable(tableName);
            using (MySqlConnection myCon = new MySqlConnection(StrConnection))
            {
                // Fill opens the closed connection and closes it again, and the using block
                // disposes it.
                new MySqlDataAdapter(sql, myCon).Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 在主机上执行sql（解析主机binlog）
        /// </summary>
        public static DataTable get_result_master(string sql, string tableName, string StrConnection)
        {
            return get_result(sql, tableName, StrConnection);
        }
        #endregion

        /// <summary>
        /// value在list中出现的次数
        /// </summary>
        public static int getlistcount(List<string> list, string value)
        {
            // Matches are exact and case-sensitive: for ["a","b","a"] and "a" the count is 2.
            return list.FindAll(item => item == value).Count;
        }

        /// <summary>
        /// 是否为一个有效的邮件地址
        /// </summary>
        public static bool isEmail(string str)
        {
            return Regex.IsMatch(str, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }

        #region 邮件发送
        /// <summary>
        /// 经server所指的SMTP服务器发送HTML邮件，to和cc多人以逗号分割
        /// </summary>
        public static void sendmail(string server, string user, string password, string from, string to, string subject, string body, string cc)
        {
            using (MailMessage mail = new MailMessage())
            using (SmtpClient client = new SmtpClient(server))
            {
                mail.From = new MailAddress(from);
                // Add parses a comma-separated list, so each listed address becomes its own
                // recipient; CC below works the same way.
                mail.To.Add(to);
                mail.CC.Add(cc);
                mail.Subject = subject;
                mail.SubjectEncoding = Encoding.UTF8;
                mail.Body = body;
                mail.BodyEncoding = Encoding.UTF8;
                mail.IsBodyHtml = true;
                client.Credentials = new NetworkCredential(user, password);
                client.Send(mail);
            }
        }
        #endregion

        /// <summary>
        /// 从机日志：每台从机一个文件，位于Log目录
        /// </summary>
        public static void writeLog(string str, string ip)
        {
            if (!Directory.Exists("Log"))
            {
                Directory.CreateDirectory("Log");
            }
            // The second argument, true, opens the file in append mode and creates it if absent.
            using (StreamWriter sw = new StreamWriter("Log\\" + ip + ".txt", true))
            {
                sw.WriteLine(str);
            }
        }
    }
}
