/*
 * Draws a vertical logarithmic tick scale onto a Graphics, placed inside the form's pictureBox3
 * and sized from trackBar1's height. The origin moves near the picture box's bottom-right corner.
 * A base line rises to log10(fRatio), and ticks sit at log10(k) steps, with labels at selected k
 * values. If either control is missing, the process ends.
 */
#region using 文
using System.Windows.Forms;
using System;
using System.Drawing;
#endregion

namespace Zentelix
{
    public static class DrawTickValue
    {
        public static void Execute(Graphics gr, Form myForm, float fRatio)
        {
            // Shows the missing control's name and ends the process with exit code 1, so code
            // after a failed lookup never runs with a null control.
            void ErrMessage(string str)
            {
                MessageBox.Show(str + " が見つからないので強制終了します．");
                Environment.Exit(1);
            }

            PictureBox pb3 = myForm.Controls["pictureBox3"] as PictureBox;
            if (pb3 == null) { ErrMessage("pictureBox3"); }

            float pictWidth = pb3.Width, pictHeight = pb3.Height;
            float gx = pictWidth * 0.84F;
            float gy = pictHeight * 0.94F;

            gr.TranslateTransform(gx, gy);

            TrackBar tb1 = myForm.Controls["trackBar1"] as TrackBar;
            if (tb1 == null) { ErrMessage("trackBar1"); }

            float dx = tb1.Height * 0.54F;
            gr.DrawLine(Pens.Black, 0, 0, 0, -dx * (float)Math.Log10(fRatio));
            Font font = myForm.Font;
            float width1 = pictWidth * 0.71F, width2 = pictWidth * 0.66F;

            // k runs from 1 to 9 in steps of 1, then 10, 20, 30, 40, giving 13 ticks. Each decade
            // of k spans dx pixels upward.
            for (int k = 1; k <= 40; k += (k < 10) ? 1 : 10)
            {
                float y = -dx * (float)Math.Log10(k);
                float yStr = y - pictHeight * 0.035F;    // 数字 の y 座標
                gr.DrawLine(Pens.Black, 0, y, pictWidth * 0.14F, y);

                if (k == 1) { gr.DrawString("100", font, Brushes.Black, -width1, yStr); }
                if (k == 2) { gr.DrawString("200", font, Brushes.Black, -width1, yStr); }
                if (k == 5) { gr.DrawString("500", font, Brushes.Black, -width1, yStr); }
                if (k == 10) { gr.DrawString("1 k", font, Brushes.Black, -width2, yStr); }
                if (k == 20) { gr.DrawString("2 k", font, Brushes.Black, -width2, yStr); }
                if (k == 40) { gr.DrawString("4 k", font, Brushes.Black, -width2, yStr); }
            }
        }
    }
}
