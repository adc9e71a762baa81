/*
 * Reports which RadioButton directly inside a container is checked, passing its text through an
 * optional conversion function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public class RadioGroup
    {
        private readonly IEnumerable<RadioButton> rButtons_;
        private readonly Func<string,string> Fx_ = (str) => str; //変換関数

        public RadioGroup(Control ctrl)
        {
            // OfType is deferred, so the child controls are scanned again on each read, and
            // buttons added later are included.
            rButtons_ = ctrl.Controls.OfType<RadioButton>();
        }
        public RadioGroup(Control ctrl, Func<string,string> Fx) : this(ctrl)
        {
            Fx_ = Fx;
        }
        public string Checked
        {
            get
            {   var rButton = rButtons_.FirstOrDefault(x=>x.Checked);
                // With no checked button, a message box is shown and null is returned. IsChecked
                // then matches only a null argument.
                if (rButton==null)
                {   MessageBox.Show("チェックされている RadioButton は存在しません．");
                    return null;
                }
                // If several buttons are checked, the first in control order wins.
                return Fx_(rButton.Text);
            }
        }
        //チェックされているか
        public bool IsChecked(params string[] str) { var text = Checked; return str.Any(s=>s==text); }
    }
}
