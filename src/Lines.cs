/*
 * Appends one delay record to a CSV file named after the given address, creating the folder first
 * when it is absent.
 */
using System.IO;

namespace MySqlMonitor
{
    /// <summary>
    /// 从机延迟记录，供性能曲线使用：每台从机一个数据文件，位于Lines目录，每行“时间,延迟秒数”
    /// </summary>
    public static class Lines
    {
        public static void Insertline(string ip, string time, int seconds)
        {
            Directory.CreateDirectory("Lines");
            File.AppendAllText("Lines\\" + ip + ".csv", time + "," + seconds + "\r\n");
        }
    }
}
