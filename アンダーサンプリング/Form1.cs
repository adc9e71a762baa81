/*
 * Demonstrates sampling and reconstruction. Generate builds a 20 ms test signal on a 100 kHz grid
 * and keeps every 10th point as a 10 kHz sample stream padded with zeros. Reconstruct then runs
 * that stream through one of three FIR filters into vR_. Frequency buttons regenerate the signal,
 * while band buttons only choose a filter; both paths end in SelectReconstructor, which refilters
 * and invalidates so Form1_Paint redraws. vA_, vD_ and vR_ are shared by these steps and must be
 * rebuilt in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zentelix.Filter;
using Zentelix.WindowsApplication;

namespace アンダーサンプリング
{
    public partial class Form1 : Form
    {
        //============
        #region フィールド
        //------------
        //サンプリング周波数
        private const double FS_ = 10000.0;
        //オーバーサンプリングのレート
        private const double RATE_ = 10.0;
        //アナログ信号計算用のサンプリング周波数
        private const double FSA_ = 100000.0;
        //アナログ信号計算用のサンプリング周期
        private const double TSA_ = 1.0e-5;
        //------------
        //円周率の2倍
        private const double PI2_ = 2.0 * Math.PI;
        //信号の個数
        private const int DATA_N_ = 2000;
        //描く信号の個数
        private const int DATA_D_ = 200;
        //波形を描くときのx方向の単位
        private const float DT_ = 1.6f;
        //波形を描くときのy方向の単位
        private const float Y_UNIT_ = -20.0f;
        //描く範囲の始点
        private const int START_ = 400;
        //2番目の波形の座標の原点
        private const int DY0_ = 120;
        //------------
        private readonly InterpolationFir lpf_, bpf1_, bpf2_;
        /// <summary>
        /// The click handlers read Checked as text with " kHz" removed, so int.Parse and the switch
        /// cases depend on the button captions.
        /// </summary>
        private readonly RadioGroup frq_, band_;
        //------------
        #endregion
        //============
        #region コンポーネントデザイナ
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Created and laid out by InitializeComponent; the radio button captions double as data
        /// read through frq_ and band_.
        /// </summary>
        private GroupBox groupBox1;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private GroupBox groupBox2;
        private RadioButton radioButton6;
        private RadioButton radioButton5;
        private RadioButton radioButton3;
        private RadioButton radioButton7;
        private RadioButton radioButton4;
        #endregion
        //============
        #region 描画
        //------------
        private void Drawing(Graphics gr)
        {
            var black = new Pen(Color.Black, 1.0f);
            var blue = new Pen(Color.Blue, 1.0f) { LineJoin = LineJoin.Round };
            var skyBlue = new Pen(Color.SkyBlue, 1.0f) { LineJoin = LineJoin.Round };

            // Leaves a 115 px left margin for labels and 50 px above the top trace; the
            // TranslateTransform calls in DrawWave and DrawSamples add to this one, so each trace
            // is placed relative to the previous one and reordering the calls moves them.
            gr.TranslateTransform(115.0f, 50.0f);
            DrawWave(gr, vA_, blue, "元のアナログ信号");

            // The time axis sits 45 px below the first baseline, clear of a trace swinging down to
            // 1.8 × 20 = 36 px.
            int dy = (int)Math.Abs(Y_UNIT_) + 25;
            gr.DrawLine(black, 0.0f, dy, 320.0f, dy);
            // Ticks every 100 points: 100 × 10 µs is 1 ms and 100 × 1.6 px is 160 px, so ticks
            // fall at x = 0, 160 and 320.
            for (int i = 0; i <= DATA_D_; i += 100)
            {
                gr.DrawLine(black, i * DT_, dy + 2, i * DT_, dy - 2);
            }
            for (int i = 0; i <= DATA_D_; i += 100)
            {
                // i / 100 turns the point index into milliseconds, giving labels 0, 1 and 2; the
                // -5 px nudge puts each digit roughly under its tick.
                gr.DrawString((i / 100).ToString(), Font, Brushes.Black,
                              i * DT_ - 5.0f, dy + 8);
            }
            gr.DrawString("[ms]", Font, Brushes.Black, 325.0f, dy + 8);

            // Adds 120 px, so this baseline is at y = 170 in form coordinates; the faint copy of
            // the input drawn here lies under the sample circles.
            DrawWave(gr, vA_, skyBlue, "", DY0_);
            // dy0 defaults to 0, so the circles share the previous baseline and sit on the faint
            // curve they were taken from.
            DrawSamples(gr, vD_, blue, "離散時間信号");
            // Another 100 px lower, at y = 270; with 201 symmetric taps the filtered output lags
            // the input by 100 points, which is 1 ms.
            DrawWave(gr, vR_, blue, "再生アナログ信号", 100);
            // ペンは描くたびに作るので，描き終えたら破棄する
            black.Dispose();
            blue.Dispose();
            skyBlue.Dispose();
        }
        //------------
        private void DrawWave(Graphics gr, double[] xn, Pen myPen, string str, int dy0 = 0)
        {
            // The shift accumulates on gr, so dy0 is an offset from the previous trace's baseline,
            // not from the top of the form.
            gr.TranslateTransform(0.0f, dy0);
            gr.DrawLine(Pens.Black, 0.0f, 0.0f, 320.0f, 0.0f);
            // Negative x puts the label inside the margin set by Drawing.
            gr.DrawString(str, Font, Brushes.Black, -105.0f, -5.0f);
            var p = new PointF[DATA_D_];
            for (int i = 0; i < DATA_D_; i++)
            {
                // Plots points START_ to START_ + 199 of xn, which is 4 ms to 6 ms of the signal;
                // xn must hold at least 600 entries. Skipping the first 400 also keeps the
                // filters' 200-sample start-up out of view. Y_UNIT_ is negative so positive values
                // rise: 1.0 plots 20 px up.
                p[i] = new PointF(DT_ * i, Y_UNIT_ * (float)xn[i + START_]);
            }
            gr.DrawLines(myPen, p);
        }
        //------------
        private void DrawSamples(Graphics gr, double[] xn, Pen myPen, string str, int dy0 = 0)
        {
            gr.TranslateTransform(0.0f, dy0);
            gr.DrawLine(Pens.Black, 0.0f, 0.0f, 320.0f, 0.0f);
            gr.DrawString(str, Font, Brushes.Black, -110.0f, -5.0f);
            // Steps by 10 because only every 10th entry of vD_ holds a sample; START_ is a
            // multiple of 10, so i + START_ lands on those entries and 20 circles appear.
            for (int i = 0; i < DATA_D_; i += 10)
            {
                // The -3 offsets centre each 6 px circle on its point.
                float x = DT_ * i - 3.0f;
                float y = Y_UNIT_ * (float)xn[i + START_] - 3.0f;
                // The white fill hides the analog line behind the circle before the outline is
                // drawn.
                gr.FillEllipse(Brushes.White, x, y, 6.0f, 6.0f);
                gr.DrawEllipse(myPen, x, y, 6.0f, 6.0f);
            }
        }
        //------------
        #endregion
        //============
        #region FIR低域通過フィルタ
        private float[] hkLpf_ = {//標本化定理
            1.096511e-18f, -1.555668e-04f, -3.156618e-04f, -4.626350e-04f,
           -5.781374e-04f, -6.451884e-04f, -6.503071e-04f, -5.854649e-04f,
           -4.496101e-04f, -2.495462e-04f,  9.385715e-19f,  2.772090e-04f,
            5.548853e-04f,  8.029512e-04f,  9.915037e-04f,  1.094145e-03f,
            1.091233e-03f,  9.726865e-04f,  7.399839e-04f,  4.070750e-04f,
           -1.349529e-18f, -4.448470e-04f, -8.837347e-04f, -1.269669e-03f,
           -1.557170e-03f, -1.707280e-03f, -1.692291e-03f, -1.499651e-03f,
           -1.134553e-03f, -6.208424e-04f,  9.218352e-18f,  6.718353e-04f,
            1.328635e-03f,  1.900669e-03f,  2.321565e-03f,  2.535551e-03f,
            2.504129e-03f,  2.211436e-03f,  1.667624e-03f,  9.097638e-04f,
           -1.309565e-17f, -9.790533e-04f, -1.931387e-03f, -2.756579e-03f,
           -3.359891e-03f, -3.662491e-03f, -3.610777e-03f, -3.183743e-03f,
           -2.397519e-03f, -1.306394e-03f, -5.100441e-18f,  1.403343e-03f,
            2.766689e-03f,  3.947140e-03f,  4.810033e-03f,  5.243278e-03f,
            5.170420e-03f,  4.561010e-03f,  3.437048e-03f,  1.874587e-03f,
           -3.083492e-18f, -2.019078e-03f, -3.987593e-03f, -5.700657e-03f,
           -6.963384e-03f, -7.611175e-03f, -7.528482e-03f, -6.664110e-03f,
           -5.041329e-03f, -2.761439e-03f,  1.997403e-17f,  3.004431e-03f,
            5.968501e-03f,  8.587956e-03f,  1.056540e-02f,  1.163955e-02f,
            1.161347e-02f,  1.037901e-02f,  7.935050e-03f,  4.397582e-03f,
           -3.681416e-18f, -4.916834e-03f, -9.924594e-03f, -1.453641e-02f,
           -1.824270e-02f, -2.055129e-02f, -2.102856e-02f, -1.933840e-02f,
           -1.527541e-02f, -8.789602e-03f,  3.843042e-18f,  1.080421e-02f,
            2.317564e-02f,  3.653328e-02f,  5.019798e-02f,  6.343654e-02f,
            7.551107e-02f,  8.572985e-02f,  9.349587e-02f,  9.834921e-02f,
            1.000000e-01f,  9.834921e-02f,  9.349587e-02f,  8.572985e-02f,
            7.551107e-02f,  6.343654e-02f,  5.019798e-02f,  3.653328e-02f,
            2.317564e-02f,  1.080421e-02f,  3.843042e-18f, -8.789602e-03f,
           -1.527541e-02f, -1.933840e-02f, -2.102856e-02f, -2.055129e-02f,
           -1.824270e-02f, -1.453641e-02f, -9.924594e-03f, -4.916834e-03f,
           -3.681416e-18f,  4.397582e-03f,  7.935050e-03f,  1.037901e-02f,
            1.161347e-02f,  1.163955e-02f,  1.056540e-02f,  8.587956e-03f,
            5.968501e-03f,  3.004431e-03f,  1.997403e-17f, -2.761439e-03f,
           -5.041329e-03f, -6.664110e-03f, -7.528482e-03f, -7.611175e-03f,
           -6.963384e-03f, -5.700657e-03f, -3.987593e-03f, -2.019078e-03f,
           -3.083492e-18f,  1.874587e-03f,  3.437048e-03f,  4.561010e-03f,
            5.170420e-03f,  5.243278e-03f,  4.810033e-03f,  3.947140e-03f,
            2.766689e-03f,  1.403343e-03f, -5.100441e-18f, -1.306394e-03f,
           -2.397519e-03f, -3.183743e-03f, -3.610777e-03f, -3.662491e-03f,
           -3.359891e-03f, -2.756579e-03f, -1.931387e-03f, -9.790533e-04f,
           -1.309565e-17f,  9.097638e-04f,  1.667624e-03f,  2.211436e-03f,
            2.504129e-03f,  2.535551e-03f,  2.321565e-03f,  1.900669e-03f,
            1.328635e-03f,  6.718353e-04f,  9.218352e-18f, -6.208424e-04f,
           -1.134553e-03f, -1.499651e-03f, -1.692291e-03f, -1.707280e-03f,
           -1.557170e-03f, -1.269669e-03f, -8.837347e-04f, -4.448470e-04f,
           -1.349529e-18f,  4.070750e-04f,  7.399839e-04f,  9.726865e-04f,
            1.091233e-03f,  1.094145e-03f,  9.915037e-04f,  8.029512e-04f,
            5.548853e-04f,  2.772090e-04f,  9.385715e-19f, -2.495462e-04f,
           -4.496101e-04f, -5.854649e-04f, -6.503071e-04f, -6.451884e-04f,
           -5.781374e-04f, -4.626350e-04f, -3.156618e-04f, -1.555668e-04f,
            1.096511e-18f
        };
        //************
        #endregion
        //============
        #region FIR帯域通過フィルタ1
        //------------
        private float[] hkBpf1_ = {//標本化定理
            1.096511e-18f, -1.403389e-04f, -1.950897e-04f, -8.122506e-05f,
            2.208289e-04f,  6.451884e-04f,  1.052219e-03f,  1.273720e-03f,
            1.177094e-03f,  7.242114e-04f, -5.841154e-18f, -8.044917e-04f,
           -1.452709e-03f, -1.746877e-03f, -1.604287e-03f, -1.094145e-03f,
           -4.168140e-04f,  1.707751e-04f,  4.573352e-04f,  3.672277e-04f,
           -1.349529e-18f, -4.013023e-04f, -5.461781e-04f, -2.229165e-04f,
            5.947860e-04f,  1.707280e-03f,  2.738185e-03f,  3.262597e-03f,
            2.970298e-03f,  1.801755e-03f,  2.050726e-18f, -1.949742e-03f,
           -3.478411e-03f, -4.135039e-03f, -3.756370e-03f, -2.535551e-03f,
           -9.564921e-04f,  3.882630e-04f,  1.030648e-03f,  8.207098e-04f,
           -1.309565e-17f, -8.832167e-04f, -1.193663e-03f, -4.839740e-04f,
            1.283364e-03f,  3.662491e-03f,  5.842360e-03f,  6.926458e-03f,
            6.276785e-03f,  3.791303e-03f, -2.361528e-17f, -4.072660e-03f,
           -7.243285e-03f, -8.587282e-03f, -7.782798e-03f, -5.243278e-03f,
           -1.974925e-03f,  8.007788e-04f,  2.124213e-03f,  1.691090e-03f,
           -3.083492e-18f, -1.821437e-03f, -2.464468e-03f, -1.000867e-03f,
            2.659776e-03f,  7.611175e-03f,  1.218134e-02f,  1.449824e-02f,
            1.319837e-02f,  8.014009e-03f, -1.026911e-17f, -8.719200e-03f,
           -1.562574e-02f, -1.868370e-02f, -1.709517e-02f, -1.163955e-02f,
           -4.435953e-03f,  1.822247e-03f,  4.904131e-03f,  3.967116e-03f,
           -3.681416e-18f, -4.435540e-03f, -6.133736e-03f, -2.552165e-03f,
            6.968092e-03f,  2.055129e-02f,  3.402493e-02f,  4.207205e-02f,
            3.999155e-02f,  2.550842e-02f, -1.152913e-17f, -3.135503e-02f,
           -6.067462e-02f, -7.948073e-02f, -8.122203e-02f, -6.343654e-02f,
           -2.884266e-02f,  1.505163e-02f,  5.778362e-02f,  8.872211e-02f,
            1.000000e-01f,  8.872211e-02f,  5.778362e-02f,  1.505163e-02f,
           -2.884266e-02f, -6.343654e-02f, -8.122203e-02f, -7.948073e-02f,
           -6.067462e-02f, -3.135503e-02f, -1.152913e-17f,  2.550842e-02f,
            3.999155e-02f,  4.207205e-02f,  3.402493e-02f,  2.055129e-02f,
            6.968092e-03f, -2.552165e-03f, -6.133736e-03f, -4.435540e-03f,
           -3.681416e-18f,  3.967116e-03f,  4.904131e-03f,  1.822247e-03f,
           -4.435953e-03f, -1.163955e-02f, -1.709517e-02f, -1.868370e-02f,
           -1.562574e-02f, -8.719200e-03f, -1.026911e-17f,  8.014009e-03f,
            1.319837e-02f,  1.449824e-02f,  1.218134e-02f,  7.611175e-03f,
            2.659776e-03f, -1.000867e-03f, -2.464468e-03f, -1.821437e-03f,
           -3.083492e-18f,  1.691090e-03f,  2.124213e-03f,  8.007788e-04f,
           -1.974925e-03f, -5.243278e-03f, -7.782798e-03f, -8.587282e-03f,
           -7.243285e-03f, -4.072660e-03f, -2.361528e-17f,  3.791303e-03f,
            6.276785e-03f,  6.926458e-03f,  5.842360e-03f,  3.662491e-03f,
            1.283364e-03f, -4.839740e-04f, -1.193663e-03f, -8.832167e-04f,
           -1.309565e-17f,  8.207098e-04f,  1.030648e-03f,  3.882630e-04f,
           -9.564921e-04f, -2.535551e-03f, -3.756370e-03f, -4.135039e-03f,
           -3.478411e-03f, -1.949742e-03f,  2.050726e-18f,  1.801755e-03f, 2.970298e-03f,
            3.262597e-03f,  2.738185e-03f,  1.707280e-03f,  5.947860e-04f,
           -2.229165e-04f, -5.461781e-04f, -4.013023e-04f, -1.349529e-18f,
            3.672277e-04f,  4.573352e-04f,  1.707751e-04f, -4.168140e-04f,
           -1.094145e-03f, -1.604287e-03f, -1.746877e-03f, -1.452709e-03f,
           -8.044917e-04f, -5.841154e-18f,  7.242114e-04f,  1.177094e-03f,
            1.273720e-03f,  1.052219e-03f,  6.451884e-04f,  2.208289e-04f,
           -8.122506e-05f, -1.950897e-04f, -1.403389e-04f,  1.096511e-18f
        };
        //************
        private float[] hkBpf2_ = {//標本化定理
            1.096511e-18f, -1.113736e-04f, 2.764567e-18f, 3.671492e-04f,
            7.146172e-04f, 6.451884e-04f, 2.711981e-18f, -9.118830e-04f,
           -1.454969e-03f, -1.127986e-03f, 1.667417e-18f, 1.253025e-03f,
            1.795647e-03f, 1.250626e-03f, -7.437747e-18f, -1.094145e-03f,
            -1.348838e-03f, -7.719283e-04f, 6.099652e-18f, 2.914336e-04f,
            -1.349529e-18f, -3.184753e-04f, 3.869561e-18f, 1.007615e-03f,
            1.924768e-03f, 1.707280e-03f, -1.408354e-18f, -2.335761e-03f,
            -3.671491e-03f, -2.806299e-03f, 1.638598e-17f, 3.036794e-03f,
            4.299552e-03f, 2.960361e-03f, -9.646846e-19f, -2.535551e-03f,
            -3.095274e-03f, -1.755006e-03f, 6.443023e-18f, 6.513190e-04f,
            -1.309565e-17f, -7.009248e-04f, -1.376110e-21f, 2.187634e-03f,
            4.153054e-03f, 3.662491e-03f, -2.106795e-17f, -4.958796e-03f,
            -7.758533e-03f, -5.905092e-03f, -2.152242e-18f, 6.343317e-03f,
            8.953193e-03f, 6.147815e-03f, -2.606104e-17f, -5.243278e-03f,
            -6.390990e-03f, -3.619638e-03f, -1.772704e-18f, 1.342056e-03f,
            -3.083492e-18f, -1.445500e-03f, 1.232572e-17f, 4.524067e-03f,
            8.607216e-03f, 7.611175e-03f, 9.419694e-18f, -1.037959e-02f,
            -1.631408e-02f, -1.248211e-02f, 5.021716e-17f, 1.358047e-02f,
            1.931447e-02f, 1.337606e-02f, 1.762195e-17f, -1.163955e-02f,
            -1.435504e-02f, -8.236826e-03f, 2.044043e-17f, 3.148321e-03f,
            -3.681416e-18f, -3.520064e-03f, 5.750630e-18f, 1.153616e-02f,
            2.254922e-02f, 2.055129e-02f, -1.533400e-17f, -3.012026e-02f,
            -4.943227e-02f, -3.973029e-02f, 1.921521e-17f, 4.883660e-02f,
            7.499796e-02f, 5.690192e-02f, -1.568756e-17f, -6.343654e-02f,
            -9.333681e-02f, -6.803559e-02f, 6.019392e-18f, 7.041026e-02f,
            1.000000e-01f, 7.041026e-02f, 6.019392e-18f, -6.803559e-02f,
            -9.333681e-02f, -6.343654e-02f, -1.568756e-17f, 5.690192e-02f,
            7.499796e-02f, 4.883660e-02f, 1.921521e-17f, -3.973029e-02f,
            -4.943227e-02f, -3.012026e-02f, -1.533400e-17f, 2.055129e-02f,
            2.254922e-02f, 1.153616e-02f, 5.750630e-18f, -3.520064e-03f,
            -3.681416e-18f, 3.148321e-03f, 2.044043e-17f, -8.236826e-03f,
            -1.435504e-02f, -1.163955e-02f, 1.762195e-17f, 1.337606e-02f,
            1.931447e-02f, 1.358047e-02f, 5.021716e-17f, -1.248211e-02f,
            -1.631408e-02f, -1.037959e-02f, 9.419694e-18f, 7.611175e-03f,
            8.607216e-03f, 4.524067e-03f, 1.232572e-17f, -1.445500e-03f,
            -3.083492e-18f, 1.342056e-03f, -1.772704e-18f, -3.619638e-03f,
            -6.390990e-03f, -5.243278e-03f, -2.606104e-17f, 6.147815e-03f,
            8.953193e-03f, 6.343317e-03f, -2.152242e-18f, -5.905092e-03f,
            -7.758533e-03f, -4.958796e-03f,-2.106795e-17f, 3.662491e-03f,
            4.153054e-03f, 2.187634e-03f, -1.376110e-21f, -7.009248e-04f,
            -1.309565e-17f,  6.513190e-04f, 6.443023e-18f, -1.755006e-03f,
            -3.095274e-03f, -2.535551e-03f, -9.646846e-19f, 2.960361e-03f,
            4.299552e-03f, 3.036794e-03f,1.638598e-17f, -2.806299e-03f,
            -3.671491e-03f, -2.335761e-03f, -1.408354e-18f, 1.707280e-03f,
            1.924768e-03f, 1.007615e-03f, 3.869561e-18f, -3.184753e-04f,
            -1.349529e-18f, 2.914336e-04f, 6.099652e-18f, -7.719283e-04f,
            -1.348838e-03f, -1.094145e-03f, -7.437747e-18f, 1.250626e-03f,
            1.795647e-03f, 1.253025e-03f, 1.667417e-18f, -1.127986e-03f,
            -1.454969e-03f, -9.118830e-04f, 2.711981e-18f, 6.451884e-04f,
            7.146172e-04f, 3.671492e-04f, 2.764567e-18f, -1.113736e-04f,
            1.096511e-18f
        };
        //------------
        #endregion
        //============
        #region フィールド
        //------------
        //アナログ信号の波形の配列
        private double[] vA_ = new double[DATA_N_];
        //標本列の配列
        private double[] vD_ = new double[DATA_N_];
        //復元信号の配列
        private double[] vR_ = new double[DATA_N_];
        //信号の周波数
        private double f1_ = 2.0e+3, f2_;
        //------------
        #endregion
        //============
        #region メソッド
        //------------
        public Form1()
        {
            // This must run first because it creates groupBox1 and groupBox2, which the
            // RadioGroups below wrap.
            InitializeComponent();
            // Each filter keeps its own delay line for the form's lifetime and is never reset, so
            // a new run starts with the tail of the previous input still in it.
            lpf_ = new InterpolationFir(hkLpf_, RATE_);
            bpf1_ = new InterpolationFir(hkBpf1_, RATE_);
            bpf2_ = new InterpolationFir(hkBpf2_, RATE_);
            // Builds the first picture to match the designer defaults: f1_ starts at 2 kHz with
            // f2_ at 0, and the 0－5 kHz band is checked, hence lpf_.
            Generate();
            Reconstruct(lpf_);
            // SelectReconstructor's switch expects band captions with " kHz" removed by this
            // lambda, such as "0－5".
            frq_ = new RadioGroup(groupBox1, s => s.Replace(" kHz", ""));
            band_ = new RadioGroup(groupBox2, s => s.Replace(" kHz", ""));
        }
        //------------
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            // Painting only reads vA_, vD_ and vR_; all computation happens in the constructor and
            // click handlers.
            Drawing(e.Graphics);
        }
        //------------
        private void radioButton1_Click(object sender, EventArgs e)
        {
            // All four frequency buttons share this handler. Resetting first drops the second tone
            // left from "7 kHz + 9 kHz"; with f2_ = 0, the sine term in Generate is zero.
            f2_ = 0.0;
            if (!frq_.Checked.Contains("+"))
            {
                // A plain caption such as "12" gives f1_ = 12000 Hz.
                f1_ = int.Parse(frq_.Checked) * 1000;
            }
            else
            {
                // For "7 + 9", Trim removes only outer spaces and Split gives "7 " and " 9";
                // int.Parse accepts the leftover whitespace, so f1_ = 7000 and f2_ = 9000.
                var strs = frq_.Checked.Trim(" ".ToCharArray()).Split("+".ToCharArray());
                f1_ = int.Parse(strs[0]) * 1000;
                f2_ = int.Parse(strs[1]) * 1000;
            }
            // The signal must be regenerated before refiltering; the band that is checked stays in
            // effect.
            Generate();
            SelectReconstructor();
        }
        //------------
        private void radioButton5_Click(object sender, EventArgs e)
        {
            // Only the filter changes, so vA_ and vD_ are reused and Generate is skipped.
            SelectReconstructor(); //再構成
        }
        //------------
        private void Generate()
        {
            // These are angular frequencies in rad/s, multiplied below by t = i × TSA_ in 10 µs
            // steps, so the 2000 points span 20 ms.
            double w1 = PI2_ * f1_;
            double w2 = PI2_ * f2_;
            for (int i = 0; i < DATA_N_; i++)
            {
                // A cosine at f1_ plus a 0.8-amplitude sine at f2_, so the magnitude never exceeds
                // 1.8.
                vA_[i] = Math.Cos(w1 * TSA_ * i) + 0.8 * Math.Sin(w2 * TSA_ * i);
            }
            // Zeroing and then copying every 10th point turns the 100 kHz grid into a 10 kHz
            // stream with nine zeros after each sample; the filters multiply by RATE_ = 10, the
            // same factor as the padding.
            for (int i = 0; i < DATA_N_; i++)
            {
                vD_[i] = 0.0;
            }
            for (int i = 0; i < DATA_N_; i += 10)
            {
                // At i = 10k a 12 kHz cosine gives cos(2π·1.2k) = cos(2π·0.2k), the same value as
                // 2 kHz, and 8 kHz gives cos(2π·0.8k), which is equal too; these three choices
                // yield identical samples, and only the chosen band tells them apart.
                vD_[i] = vA_[i]; //標本化
            }
        }
        //------------
        private void Reconstruct(InterpolationFir filter)
        {
            // Filters all 2000 points in order, one call per point, so vR_[i] depends on vD_[i]
            // and the 200 points before it; outputs for i < 200 also carry what the delay line
            // held from the filter's last run.
            for (int i = 0; i < DATA_N_; i++)
            {
                vR_[i] = filter.Execute(vD_[i]);
            }
        }
        //------------
        private void SelectReconstructor()
        {
            // The case labels use the full-width dash from the captions and must match them
            // exactly; a caption that matches no case leaves vR_ unchanged, but the form is still
            // redrawn.
            switch (band_.Checked)
            {
                case "0－5":
                    Reconstruct(lpf_); //再構成
                    break;
                case "5－10":
                    Reconstruct(bpf1_); //再構成
                    break;
                case "10－15":
                    Reconstruct(bpf2_); //再構成
                    break;
            }
            // Invalidate queues a paint, and Form1_Paint then draws the new arrays.
            Invalidate();
        }
        //************
        #endregion
        //============
        #region 後始末
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the Dispose() path, not from a finalizer; the base
            // call releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //------------
        #endregion
        //============
    }
}
