/*
 * Makes Enter move focus between a form's controls the way Tab does.
 */
using System.Windows.Forms;

namespace Zentelix.WindowsApplication
{
    public static class EnterToTab
    {
        /// <summary>
        /// それぞれの form で1回設定するだけでよい
        /// </summary>
        /// <param name="form"></param>
        public static void Set(Form form)
        {
            // KeyPreview gives the form the key press before the focused control.
            form.KeyPreview = true;
            form.KeyPress += (s, e) =>
                {
                    if (e.KeyChar == '\r')
                    {
                        // Moves forward unless Shift alone is held, visiting tab-stop and nested
                        // controls and wrapping at the end.
                        form.SelectNextControl(form.ActiveControl, (Control.ModifierKeys != Keys.Shift), true, true, true);
                        // Handled keeps the Enter character from reaching the control.
                        e.Handled = true;
                    }
                };
        }
    }
}
