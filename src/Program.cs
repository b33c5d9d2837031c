/*
 * Starts the Windows Forms UI on a single-threaded apartment thread and shows Form1 until it
 * closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace PETranslator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes before the handler
            // and Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            // 界面事件中未处理的错误（如本机不支持的预览）告知用户，程序继续运行。
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                MessageBox.Show(e.Exception.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            Application.Run(new Form1());
        }
    }
}
