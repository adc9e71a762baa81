/*
 * Draws a window of an oversampled signal as a smooth curve on a Graphics surface, optionally with
 * a grid and scale labels. The constructor fixes the vertical centre, the oversampling factor and
 * the DPI scale. Each Draw call parses the magnification strings and moves the origin. It draws
 * the axes only when no pen colour is given, then plots a fixed-width run of samples.
 */
using System.Drawing;

namespace Zentelix
{
    public class WaveformDrawer
    {   //------------ ボードに波形を描く ------------//
        private readonly Font myFont_;
        private readonly float height_; //描画域開始位置
        private readonly int ovs_;      //補間シフトに必要
        private readonly float dpi_;    //DPI に合わせる
        private Color waveColor_;   //線の色

        public WaveformDrawer(Font myFont, float height, int ovs, float dpiFactor, Color myColor = new Color()) 
        {
            myFont_ = myFont;
            height_ = height / 2;
            dpi_ = dpiFactor;
            ovs_ = ovs;
            // A default Color value means none was passed, so navy is used.
            waveColor_ = (myColor == new Color()) ? Color.Navy : myColor;
        }
        public void Draw(Graphics gr, float[] xn, int nStart, 
                         string mgaV, string magH, Color penColor = default(Color))
        {
            float vert = float.Parse(mgaV);
            float horizn = float.Parse(magH);
            // dX is the pixel step between samples, and Width covers 100 input samples of ovs_
            // points each. With dpi 1, horizn 2 and ovs 4, Width is 400 and 201 points are drawn.
            float dX= dpi_*horizn;                         //X軸dX毎
            float Width = dpi_*100*ovs_;                   //X軸の長さ
            float hUnit = height_ / 1.5f;                  //Y軸の高さ
            var col = (penColor==new Color()) ? waveColor_ : penColor;

            gr.TranslateTransform(36*dpi_,height_ - 12*dpi_);      //原点を移動
	        // Passing a pen colour skips the grid, so a second trace can be laid over one drawn
	        // earlier with the default colour.
	        if (penColor==new Color()) DrawAxis(gr,hUnit,Width,vert,horizn);

            // xn must hold at least j plus the point count samples; the fixed offset of 31 skips
            // the start of the buffer.
            int j = ovs_ * nStart + 31;
            // Y values are negated because screen Y grows downward, and a sample of 1/vert reaches
            // hUnit.
            var array = new PointF[(int)(Width/dX) + 1];
            for (int i = 0; i < array.Length; i++)
            {	array[i] = new PointF(i * dX, - vert * hUnit * xn[i + j]); 
            }
            gr.SetClip(new RectangleF(0,-hUnit - 5,Width,2*hUnit+10));
            var pen = new Pen(col,2) { LineJoin = System.Drawing.Drawing2D.LineJoin.Round };
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            gr.DrawCurve(pen,array);
            pen.Dispose();
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            // Removes the translation so the next call starts from the untransformed origin.
            gr.ResetTransform();
		}
		private void DrawAxis(Graphics gr, float hUnit, float Width, float vert, float horizn)
		{
            var bsH = Brushes.Black;
            var yLoc= height_ - 22*dpi_;
	        /*  X 軸のグリッド線 */
	        for (int i=0; i<=10; i++)
		        gr.DrawLine(Pens.Silver,i*Width/10,hUnit,i*Width/10,-hUnit);
            gr.DrawString("0",myFont_,bsH,-4*dpi_,yLoc);
            // Right-hand time label; with horizn 2 it reads 5.
            string mgaX = (10/horizn).ToString();
            gr.DrawString(mgaX,myFont_,bsH,Width-(3+2*mgaX.Length)*dpi_,yLoc);
            gr.DrawString("時間 [ms]",myFont_,bsH,Width/2-32*dpi_,yLoc + 14*dpi_);
	        /*  Y軸のグリッド線 */
		    for (int i=0; i<5; i++)
                gr.DrawLine(Pens.Silver,0,(i-2)*hUnit/2,Width,(i-2)*hUnit/2);
            // The five lines above sit at -hUnit, -hUnit/2, 0, hUnit/2 and hUnit, so the outer
            // lines mark ±1/vert. With vert 2 they are labelled 0.5 and -0.5.
            string mgaY = (1/vert).ToString();
            // Offsets grow with string length so the label ends just left of the axis.
            gr.DrawString(mgaY,myFont_,bsH,-(7+5.8f*mgaY.Length)*dpi_,-hUnit-9*dpi_);
            gr.DrawString("-" + mgaY,myFont_,bsH,-(11+5.8f*mgaY.Length)*dpi_,hUnit-9*dpi_);
		}
    }
}
