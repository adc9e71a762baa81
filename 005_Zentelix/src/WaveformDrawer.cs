/*
 * Draws a window of an oversampled waveform as a smooth curve, optionally with grid and scale
 * labels. The constructor fixes the half-height, oversampling factor, DPI factor and default
 * colour. Draw parses the magnifications, shifts the origin, draws axes only when no pen colour is
 * given, plots the samples and resets the transform. Calling Draw again with a colour overlays
 * another curve without redrawing the axes.
 */
#region using 文
using System.Drawing;
using System.Drawing.Drawing2D;
#endregion

namespace Zentelix
{
    public class WaveformDrawer
    {
        private readonly Font myFont_;
        readonly float height_;
        readonly int ovs_;
        readonly float dpi_;  // pictureBox の幅の設計時に対する実行時の倍率
        private Color waveColor_;     // 波形の色
        #region コンストラクタ
        public WaveformDrawer(Font myFont, float height, int ovs, float dpiFactor, Color myColor = new Color())
        {
            myFont_ = myFont;
            // Halving the height places the zero line near the vertical middle of the drawing
            // area.
            height_ = height / 2.0F;
            dpi_ = dpiFactor;
            ovs_ = ovs;
            // A default Color argument equals new Color() and selects Navy.
            waveColor_ = (myColor == new Color()) ? Color.Navy : myColor;
        }
        #endregion


        /// <summary>
        /// Y軸の数字の最大値，描画開始地点のサンプルindex
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="xn"></param>
        /// <param name="nStart"></param>
        /// <param name="mgaV"></param>
        /// <param name="magH"></param>
        /// <param name="penColor"></param>
        public void Draw(Graphics gr, float[] xn, int nStart, string mgaV, string magH, Color penColor = new Color())
        {
            // Both magnifications arrive as text and are parsed with the current culture.
            // Non-numeric text throws.
            float vert = float.Parse(mgaV);
            float horizn = float.Parse(magH);
            float xUnit = dpi_ * horizn;     // １サンプル当りの x 方向の単位長
            // With ovs_ = 4 and dpi_ = 1, the plot is 400 pixels wide.
            float Width = dpi_ * 100 * ovs_;
            //****** 値域決定
            float hUnit = height_ / 1.5F;
            //***** ペンの色決定
            Color wfColor = (penColor == new Color()) ? waveColor_ : penColor;

            //***** 原点座標を決定
            gr.TranslateTransform(36 * dpi_, height_ - 12 * dpi_);

            //****** 軸を描画
            if (penColor == new Color()) { DrawAxis(gr, hUnit, Width, vert, horizn); }

            //****** 波形を描画
            int index = ovs_ * nStart + 31;
            // One point per xUnit across Width. With Width 400 and horizn 2, nPoint is 201. Points
            // are read from index ovs_ * nStart + 31, so xn must hold at least index + nPoint
            // values.
            int nPoint = (int)(Width / xUnit) + 1;
            PointF[] apntF = new PointF[nPoint];
            for (int k = 0; k < nPoint; k++) { apntF[k] = new PointF(k * xUnit, -vert * hUnit * xn[k + index]); }
            // Clipping to the grid, with 5 pixels of slack above and below, keeps large samples
            // from drawing over the labels.
            gr.SetClip(new RectangleF(0, -hUnit - 5, Width, 2 * hUnit + 10));

            Pen p = new Pen(wfColor, 2) { LineJoin = LineJoin.Round };
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.DrawCurve(p, apntF);
            p.Dispose();
            gr.SmoothingMode = SmoothingMode.Default;
            // Undoes the origin shift, so a later Draw call starts from the same origin.
            gr.ResetTransform();
        }

        /// <summary>
        /// 座標軸表示用の subroutine
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="hUnit"></param>
        /// <param name="Width"></param>
        /// <param name="vert"></param>
        /// <param name="horizn"></param>
        private void DrawAxis(Graphics gr, float hUnit, float Width, float vert, float horizn)
        {
            //***** 目盛の描画
            Brush brush = Brushes.Black;
            float y = height_ - 22 * dpi_;  // 数字を配置する y 座標
            // Eleven vertical lines split Width into ten parts. The right-hand label is 10 /
            // horizn, so horizn 2 prints "5".
            for (int k = 0; k <= 10; k++) { gr.DrawLine(Pens.Silver, k * Width / 10, hUnit, k * Width / 10, -hUnit); }
            gr.DrawString("0", myFont_, brush, -4 * dpi_, y);
            string labWidth = (10 / horizn).ToString();
            gr.DrawString(labWidth, myFont_, brush, Width - (3 + 2 * labWidth.Length) * dpi_, y);
            gr.DrawString("時間 [ms]", myFont_, brush, Width / 2 - 32 * dpi_, y + 14 * dpi_);

            // Lines sit at -hUnit, -hUnit/2, 0, hUnit/2 and hUnit. A sample v is drawn at -vert *
            // hUnit * v, so the outer lines are labelled ±1/vert.
            for (int k = 0; k < 5; k++) { gr.DrawLine(Pens.Silver, 0, (k - 2) * hUnit / 2, Width, (k - 2) * hUnit / 2); }

            string labHight = (1 / vert).ToString();
            gr.DrawString(labHight, myFont_, brush, -(7 + 5.8F * labHight.Length) * dpi_, -hUnit - 9 * dpi_);
            gr.DrawString("-" + labHight, myFont_, brush, -(11 + 5.8F * labHight.Length) * dpi_, hUnit - 9 * dpi_);
        }
    }
}
