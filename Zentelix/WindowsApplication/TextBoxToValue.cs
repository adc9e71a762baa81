/*
 * TextBox extension methods that parse the box's text as int, float or double and check the result
 * with an optional predicate. Each returns true when parsing succeeds and the predicate is absent
 * or returns true. Otherwise ErrorMessage shows a message box, gives the box focus with its text
 * selected, and returns false. A parse failure shows a fixed message, while a failed predicate
 * shows str, which defaults to empty. x keeps the parsed value even when the predicate rejects it,
 * and is zero when parsing fails.
 */
using System;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class TextBoxToValue
    {
        /// <summary>
        /// 整数としての数値を返し、その値が条件に合わないときはメッセージボックスを表示する
        /// </summary>
        /// <param name="x">整数型の数値</param>
        /// <param name="Condition">条件</param>
        /// <param name="str">不正な値を入力したときのメッセージ文</param>
        /// <returns>条件に整っている値の場合 true </returns>
        public static bool ToInt(this TextBox tBox, out int x, Func<int, bool> Condition = null, string str = "")
        {
            // 整数に変換できなかった場合
            if (!int.TryParse(tBox.Text, out x))
                return ErrorMessage(tBox, "不正な文字列です。");

            // 整数として正常である場合
            if (Condition == null || Condition(x))
                return true;

            // 入力が条件に会わないとき
            return ErrorMessage(tBox, str);
        }

        /// <summary>
        /// 浮動小数点型の数値としての値を返し、条件に合わないときはメッセージボックスを表示する
        /// </summary>
        /// <param name="x">少数型の数値</param>
        /// <param name="Condition">条件</param>
        /// <param name="str">不正な値を入力したときのメッセージ文</param>
        /// <returns>条件に整っている値の場合 true </returns>
        public static bool ToFloat(this TextBox tBox, out float x, Func<float, bool> Condition = null, string str = "")
        {
            // 小数に変換できなかった場合
            if (!float.TryParse(tBox.Text, out x))
                return ErrorMessage(tBox, "不正な文字列です。");

            // 小数として正常である場合
            if (Condition == null || Condition(x))
                return true;

            // 入力が条件に会わないとき
            return ErrorMessage(tBox, str);
        }


        /// <summary>
        /// 倍精度浮動小数点型の数値としての値を返し、条件に合わないときはメッセージボックスを表示する
        /// </summary>
        /// <param name="x">倍精度浮動小数点型の数値</param>
        /// <param name="Condition">条件</param>
        /// <param name="str">不正な値を入力したときのメッセージ文</param>
        /// <returns>条件に整っている値の場合 true </returns>
        public static bool ToDouble(this TextBox tBox, out double x, Func<double, bool> Condition = null, string str = "")
        {
            // 小数に変換できなかった場合
            if (!double.TryParse(tBox.Text, out x))
                return ErrorMessage(tBox, "不正な文字列です。");

            // 小数として正常である場合
            if(Condition == null || Condition(x))
                return true;

            // 入力が条件に会わないとき
            return ErrorMessage(tBox, str);
        }

        private static bool ErrorMessage(TextBox aTextBox, string msg = "不正な文字列です。")
        {   MessageBox.Show(msg, "入力エラー!");
            // Focusing the box and selecting all its text lets the user type the corrected value
            // straight away.
            aTextBox.Select();      // 修正しなおしやすいように選択
            aTextBox.SelectAll();
            return false;
        }
    }
}
