/*
 * Asks the user to confirm before a form closes. It runs an optional action on Yes and cancels the
 * close on No.
 */
using System;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class FormCloseConfirm
    {
        static string text_;
        static string caption_;
        /// <summary>
        /// Shared by every form passed to Set, so a later Set call replaces the text, caption and
        /// action for all of them.
        /// </summary>
        static Action myAction_;

        public static void Set(Form aForm, string text = null, string caption = null, Action myAction = null)
        {
            // Each call adds another handler, so calling Set twice on one form shows the question
            // twice.
            aForm.FormClosing += Close;
            text_    = (text    != null) ? text    :   "終了しますか？";
            caption_ = (caption != null) ? caption : "終了確認";
            myAction_= (myAction!= null) ? myAction: ()=>{ };
        }
        static void Close(object sender, FormClosingEventArgs e)
        {
            var result = MessageBox.Show(text_,caption_, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes)
            {   myAction_();}
            else
                e.Cancel = true;
        }
    }
}
