/*
 * Draws a vertical log-scale frequency axis with ticks and labels from 100 to 4 k onto gr. Its
 * size comes from the form's pictureBox3 and trackBar1 controls. If either control is missing, it
 * shows a message and ends the process. The origin translation is still applied to gr when the
 * method returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentelix
{
    public static class DrawTickValue
    {   //------------ 目盛を描く ------------//
        public static void Execute(Graphics gr, Form myForm, float fRatio)
        {
            // Environment.Exit ends the process, so a null control is never used after the
            // message.
            void ErrMessage(string str)
            {
                MessageBox.Show(str + " が見つからないので強制終了します．");
                Environment.Exit(1);
            }

            var bd = (PictureBox)myForm.Controls["pictureBox3"];
            if (bd==null) ErrMessage("pictureBox3");
            float w = bd.Width;
            float h = bd.Height;

            float x0 = w*0.84f;
            float h0 = h*0.94f;
            gr.TranslateTransform(x0,h0); //原点に移動   x0 = 0.84*W

            //縦軸を引く
            var tb = (TrackBar)myForm.Controls["trackBar1"];
            if (tb==null) ErrMessage("trackBar1");
            // One decade spans s pixels: with a trackBar1 height of 200, s is 108, so tick 20 sits
            // 108 × log10 20 ≈ 140 pixels above the origin.
            float s = tb.Height*0.54f;
            gr.DrawLine(Pens.Black,0,0,0,-s*(float)Math.Log10(fRatio));

            //周波数軸に目盛りを付ける
            var font = myForm.Font;
            float dx2 = w*0.71f;
            float dx3 = w*0.66f;
            // i steps by 1 up to 10, then by 10, giving ticks 1–10, 20, 30 and 40; only 1, 2, 5,
            // 10, 20 and 40 get labels.
            for (int i=1;i<=40;i += (i<10 ? 1 : 10)) {
                float y = -s * (float)Math.Log10(i);
                float ty = y - h*0.035f;
                gr.DrawLine(Pens.Black,    0,y,    w*0.14f,y);
                if (i== 1) gr.DrawString("100",font,Brushes.Black, -dx2,ty);
                if (i== 2) gr.DrawString("200",font,Brushes.Black, -dx2,ty);
                if (i== 5) gr.DrawString("500",font,Brushes.Black, -dx2,ty);
                if (i==10) gr.DrawString("1 k",font,Brushes.Black, -dx3,ty);
                if (i==20) gr.DrawString("2 k",font,Brushes.Black, -dx3,ty);
                if (i==40) gr.DrawString("4 k",font,Brushes.Black, -dx3,ty);
            }
        }
    }
}
