/*
 * Quadruples the sample rate of a float signal. Execute runs the input through three 16-tap FIR
 * branches, each giving nData samples. It then interleaves them with the input delayed by T0_
 * samples, so every fourth output is an original sample and the three outputs between are branch
 * values. The result is 4·nData long, and its first 4·T0_ samples are zero.
 */
using System;

namespace Zentelix.Filter
{   //------------ 補間処理 ------------//
    public static class Interpolator
    {
        public const int ORDER_ = 62;
        private const int OVS_ = 4, T0_ = 7;

        public static float[] Execute(float[] xn, int nData)
        {
            // Local FIR pass. vn is a delay line with x(n) at index 0, and the sum multiplies its
            // first 16 entries, one per coefficient in hm.
            float[] Lpf(float[] xIn, float[] hm)
            {
                const int ORD_ = ORDER_ + 1;
                float[] vn = new float[ORD_];
                Array.Clear(vn, 0, vn.Length);
                // xIn must hold at least nData samples; any samples beyond nData are ignored.
                float[] result = new float[nData];

                for (int iData = 0; iData < nData; iData++)
                {
                    vn[0] = xIn[iData]; //x(n)を入れる
                    float sum = 0;
                    //h0...h15 を掛ける
                    for (int i = 0; i <= 15; i++) sum += vn[i] * hm[i];
                    // Shifting after the sum makes vn[1] hold x(n-1) when the next sample arrives.
                    for (int i = ORDER_; i > 0; i--) vn[i] = vn[i - 1];
                    result[iData] = sum;
                }
                return result;
            }

            float[] x_0 = Lpf(xn, hm0_);
            float[] x_1 = Lpf(xn, hm1_);
            float[] x_2 = Lpf(xn, hm2_);
            float[] result = new float[nData * OVS_];
            // The first T0_ output groups stay zero because xn[iData-T0_] needs iData≥T0_; that
            // delay of 7 matches the group delay of the 16-tap branches, whose centre lies between
            // taps 7 and 8.
            for (int iData = T0_; iData < nData; iData++)
            {   //4 の倍数+3 の所は遅延させた入力，それ以外は補間値
                result[OVS_ * iData] = x_0[iData];
                result[OVS_ * iData + 1] = x_1[iData];
                result[OVS_ * iData + 2] = x_2[iData];
                // With T0_ = 7, output index 4·10+3 = 43 receives xn[3].
                result[OVS_ * iData + 3] = xn[iData - T0_];
            }
            return result;
        }
        /// <summary>
        /// hm2_ is hm0_ in reverse order, and hm1_ is symmetric. Branch 1 therefore has a delay of
        /// 7.5 samples, and branches 0 and 2 mirror each other around it.
        /// </summary>
        static readonly float[] hm0_ = new float[]
        {   -0.00429728f, 0.009012136f, -0.01610613f, 0.02657507f, -0.04235448f, 0.06814948f, -0.1195569f,
             0.2961384f,  0.8989884f,  -0.1735082f, 0.0885852f, -0.0534782f, 0.033611f, -0.02083096f,
             0.01221216f,-0.006401628f };
        static readonly float[] hm1_ = new float[]
        {  -0.0074823f, 0.01489525f, -0.02595706f, 0.04229896f, -0.06726232f, 0.1095145f,  -0.2011477f,
              0.6328696f, 0.6328696f,  -0.2011477f, 0.1095145f, -0.06726232f, 0.04229896f, -0.02595706f,
              0.01489525f,-0.0074823f
        };
        static readonly float[] hm2_ = new float[]
        {   -0.006401628f, 0.01221216f,  -0.02083096f, 0.033611f, -0.0534782f, 0.0885852f, -0.1735082f,
             0.8989884f, 0.2961384f, -0.1195569f, 0.06814948f, -0.04235448f, 0.02657507f, -0.01610613f,
             0.009012136f,-0.00429728f
        };
    }
}
