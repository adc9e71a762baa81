using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public class RadioGroup
    {
        /// <summary>
        /// OfType is lazy, so buttons added to the container later are also seen.
        /// </summary>
        private readonly IEnumerable<RadioButton> rButtons_;
        readonly Func<string, string> Fx_ = _ => _;

        /// <summary>
        /// ラジオ・ボタンだけの Container を指定する
        /// </summary>
        /// <param name="ctrl"></param>
        public RadioGroup(Control ctrl) { rButtons_ = ctrl.Controls.OfType<RadioButton>(); }
        public RadioGroup(Control ctrl, Func<string, string> Fx) : this(ctrl) { Fx_ = Fx; }

        /// <summary>
        /// チェックされている RadioButton の Text
        /// </summary>
        public string Checked
        {
            get
            {
                RadioButton myButton = rButtons_.FirstOrDefault(x => x.Checked);
                // With none checked a message box appears and null is returned.
                if (myButton == null) { MessageBox.Show("チェックされている RadioButton は存在しません．"); return null; }

                return Fx_(myButton.Text);
            }
        }

        /// <summary>
        /// 指定された文字列のRadioButton がチェックされているか
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsChecked(params string[] str)
        {
            // Checked is read once, so the message for no checked button appears only once, and
            // the mapped text Fx_ is compared, not the raw text.
            string checkedText = Checked;
            return str.Any(s => s == checkedText);
        }
    }
}
