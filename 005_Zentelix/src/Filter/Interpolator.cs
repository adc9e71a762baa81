/*
 * Upsamples a signal by four. Three fixed 16-tap FIR filters produce three filtered copies of the
 * input. Each output group of four holds one sample from each copy, then the input delayed by T0_
 * samples. The coefficient sets mirror each other: hm2_ is hm0_ reversed and hm1_ is symmetric.
 */
#region using 文
#endregion

namespace Zentelix.Filter
{
    static public class Interpolator
    {
        #region メンバ定数，フィールド
        public const int ORDER_ = 62;
        private const int OVS_ = 4, T0_ = 7;
        #endregion

        #region hm0_, hm1_, hm2_ （分数遅延切り換え用 Filter の係数）

        readonly static private float[] hm0_ = {
            -0.00429728F, 0.009012136F, -0.01610613F, 0.02657507F, -0.04235448F, 0.06814948F, -0.1195569F, 0.2961384F,
            0.8989884F, -0.1735082F, 0.0885852F, -0.0534782F, 0.033611F, -0.02083096F, 0.01221216F, -0.006401628F
        };

        readonly static private float[] hm1_ = {
            -0.0074823F, 0.01489525F, -0.02595706F, 0.04229896F, -0.06726232F, 0.1095145F, -0.2011477F, 0.6328696F,
            0.6328696F, -0.2011477F, 0.1095145F, -0.06726232F, 0.04229896F, -0.02595706F, 0.01489525F, -0.0074823F
        };

        readonly static private float[] hm2_ = {
            -0.006401628F, 0.01221216F, -0.02083096F,
            0.033611F, -0.0534782F, 0.0885852F, -0.1735082F, 0.8989884F, 0.2961384F, -0.1195569F, 0.06814948F,
            -0.04235448F, 0.02657507F, -0.01610613F, 0.009012136F, -0.00429728F
        };
        #endregion

        /// <summary>
        /// データを４倍補間する
        /// </summary>
        /// <param name="xn"></param>
        /// <param name="nData"></param>
        /// <returns></returns>
        static public float[] Execute(float[] xn, int nData)
        {
            #region Subroutine
            // Runs one FIR filter over the first nData samples of xIn, starting from a zeroed
            // delay line each call, so the three filters are independent. xIn must hold at least
            // nData values.
            float[] Lpf(float[] xIn, float[] hm)
            {
                float[] wk = new float[ORDER_ + 1];
                System.Array.Clear(wk, 0, wk.Length);
                float[] outData = new float[nData];

                for (int n = 0; n < nData; n++)
                {
                    wk[0] = xIn[n];
                    float xData = 0;
                    // Only wk[0] to wk[15] are read, one per coefficient. The rest of the ORDER_ +
                    // 1 line is shifted but never read.
                    for (int k = 0; k <= 15; k++) { xData += wk[k] * hm[k]; }

                    for (int m = ORDER_; m > 0; m--) { wk[m] = wk[m - 1]; }
                    outData[n] = xData;
                }
                return outData;
            }
            #endregion
            float[] x0 = Lpf(xn, hm0_);
            float[] x1 = Lpf(xn, hm1_);
            float[] x2 = Lpf(xn, hm2_);

            float[] x3 = new float[nData * OVS_];
            // Outputs before index T0_ stay zero, because xn[m - T0_] would be out of range there.
            for (int m = T0_; m < nData; m++)
            {
                // Each input index m fills four consecutive outputs. For m = 7 they are x3[28..31]
                // = x0[7], x1[7], x2[7], xn[0].
                x3[OVS_ * m] = x0[m];
                x3[OVS_ * m + 1] = x1[m];
                x3[OVS_ * m + 2] = x2[m];
                x3[OVS_ * m + 3] = xn[m - T0_];
            }
            return x3;
        }
    }
}
