/*
 * Asks for confirmation whenever a registered form starts closing, using static text, caption and
 * action.
 */
using System;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class FormCloseConfirm
    {
        private static string text_;
        private static string caption_;
        private static Action myAction_;

        // テキスト，キャプション，不用意に×ボタンを押し閉じられたときのアクション
        public static void Set(Form aForm, string text = null, string caption = null, Action myAction = null)
        {
            // Each Set call adds another handler and overwrites the shared settings for every
            // registered form.
            aForm.FormClosing += Close;
            text_ = text ?? "終了しますか？";
            caption_ = caption ?? "終了確認";
            myAction_ = myAction ?? (() => { });
        }

        private static void Close(object sender, FormClosingEventArgs e)
        {
            DialogResult result = MessageBox.Show(text_, caption_, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            // Answering No cancels closing. Yes runs the stored action.
            if (result == DialogResult.No) { e.Cancel = true; return; }
            myAction_();
        }
    }
}
