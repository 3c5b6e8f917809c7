/*
 * Logs every unhandled exception to a text file instead of letting it end the program silently.
 * Main wires up three routes before any window exists: UI-thread exceptions go to
 * Application_ThreadException, exceptions on other threads go to CurrentDomain_UnhandledException,
 * and anything thrown while building or running the start form falls into Main's own catch. All
 * three build a timestamped message and pass it to writeLog, and the UI-thread handler also keeps
 * the last message in infos.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace MySqlReplicationMonitor
{
    static class Program
    {
        public static string infos;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // This call has to come before any form is created, which is why it is the first
                // statement; CatchException sends UI-thread exceptions to the ThreadException
                // event.
                System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
                // 处理UI线程异常
                System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // 处理非UI线程异常
                System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new check());

            }
            catch (Exception e)
            {
                String str = "";
                string message = "出现应用程序未处理的异常：" + DateTime.Now.ToString()+"\r\n";
                if (e != null)
                {
                    str = string.Format(message + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", e.GetType().Name, e.Message, e.StackTrace);
                }
                else
                {
                    str = string.Format("应用程序线程错误:{0}", e);
                }
                writeLog(str);
            }
        }        
        
        //UI线程未捕获异常处理事件（UI主线程）
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            String str = "";
            string message = "出现应用程序未处理的异常：" + DateTime.Now.ToString() + "\r\n";
            Exception error = e.Exception;
            if (error != null)
            {
                str = string.Format(message + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", error.GetType().Name, error.Message, error.StackTrace);
                // Only UI-thread exceptions with a non-null Exception update this shared field;
                // other-thread exceptions are logged but leave it unchanged.
                infos = error.Message;
            }
            else
            {
                str = string.Format("应用程序线程错误:{0}", e);
            }
            writeLog(str);
        }

        //非UI线程未捕获异常处理事件(例如自己创建的一个子线程)
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            String str = "";
            // ExceptionObject is typed as object, so "as" yields null for a thrown object that is
            // not an Exception, and the else branch then logs the event args.
            Exception error = e.ExceptionObject as Exception;
            string message = "出现应用程序未处理的异常：" + DateTime.Now.ToString() + "\r\n";
            if (error != null)
            {
                str = string.Format(message + "Application UnhandledException:{0};\n\r堆栈信息:{1}", error.Message, error.StackTrace);
            }
            else
            {
                str = string.Format("Application UnhandledError:{0}", e);
            }
            writeLog(str);
        }
        private static void writeLog(string str)
        {
            if (!Directory.Exists("ErrLog"))
            {
                Directory.CreateDirectory("ErrLog");
            }
            // The relative "ErrLog" folder resolves against the current working directory. The
            // file name is stamped to the second and opened in append mode, so two entries in the
            // same second share one file, split by the dashed line.
            using (StreamWriter sw = new StreamWriter("ErrLog\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", true))
            {
                sw.WriteLine(str);
                sw.WriteLine("---------------------------------------------------------");
            }
        }
    }
}
