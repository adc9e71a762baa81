/*
 * Adds a Yes/No confirmation to closing a form. Set subscribes Close to the form's FormClosing
 * event and keeps the message, caption and a follow-up action in static fields, so every form
 * passed to Set uses the values from the latest call. On No the close is cancelled; on Yes the
 * action runs.
 */
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class FormCloseConfirm
    {
        private static string  text_, caption_;     // メッセージボックス用
        private static System.Action myAction_;
        
        /// <summary>
        /// 「終了時に確認するかどうか」の構造を作る
        /// </summary>
        /// <param name="aForm"></param>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="myAction"></param>
        public static void Set(Form aForm, string text = null, string caption = null, System.Action myAction = null)
        {
            aForm.FormClosing += Close;
            text_ = (text != null) ? text : "終了しますか？";
            caption_ = (caption != null) ? caption : "終了確認";
            // An empty delegate is used when no action is given, so Close can call myAction_
            // without a null check.
            myAction_ = (myAction != null) ? myAction : delegate() { };
        }

        /// <summary>
        /// 終了時の確認
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Close(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show(text_, caption_, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                // Cancel keeps the form open, and the return skips the follow-up action.
                e.Cancel = true;
                return;
            }

            myAction_();
        }
    }
}
