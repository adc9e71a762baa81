/*
 * Entry point: enables visual styles and TextRenderer-based text by default, then runs Form1 until
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace アンダーサンプリング
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
