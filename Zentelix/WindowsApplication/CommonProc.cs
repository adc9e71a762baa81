/*
 * Applies an action to a set of controls. Enable and Disable pass a lambda that sets Enabled to
 * Do. DoEnabled keeps only the controls that are currently enabled and calls Do once for each of
 * them. Do runs the action on the controls in order. If the action throws InvalidCastException,
 * the remaining controls are skipped and a Yes/No box offers to end the process with exit code 1.
 * Other exceptions propagate to the caller.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class CommonProc
    {
        /// <summary>
        /// 利用可能にする
        /// </summary>
        /// <param name="c">コントロール群</param>
        public static void Enable(params Control[] c)
        {   Do((x) => { x.Enabled = true; }, c);
        }

        /// <summary>
        /// 利用不可能にする
        /// </summary>
        /// <param name="c">コントロール群</param>
        public static void Disable(params Control[] c)
        {   Do((x) => { x.Enabled = false; }, c);
        }

        /// <summary>
        /// 利用可能中のコントロールに対してデリゲートを実行する
        /// </summary>
        /// <param name="myAction">事項するデリゲート</param>
        /// <param name="c">コントロール群</param>
        public static void DoEnabled(Action<Control> myAction, params Control[] c)
        {   foreach (Control x in c.Where(e => e.Enabled))
                Do(myAction, x);
        }

        /// <summary>
        /// 引数に指定したデリゲート群を実行する
        /// </summary>
        /// <param name="myAction">実行するデリゲート</param>
        /// <param name="c">コントロール群</param>
        public static void Do(Action<Control> myAction, params Control[] c)
        {   try
            {   foreach (Control x in c)                    // 全てのコントロールに対して
                    myAction(x);                                // Visualプログラミングなので型名のチェックは不要
            }
            catch (InvalidCastException e)
            {   if (MessageBox.Show(e.Message + "\n\n" + "強制終了しますか？", "Do メソッドでエラーが発生。", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    Environment.Exit(1);
            }
        }
    }
}
