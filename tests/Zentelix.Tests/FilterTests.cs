/*
 * Drives each filter class one sample at a time and compares its output with a value worked out by
 * hand. The expected values are a delayed sine, the coefficient list, a cleaner sine, exact sample
 * positions, or an equivalent direct-form or cascaded filter.
 */
using System;
using System.Linq;
using Xunit;
using Zentelix.Filter;

namespace Zentelix.Tests
{
    /// <summary>
    /// L1–L6：フィルタを呼び出し側と同じように使う
    /// </summary>
    public class FilterTests
    {
        /// <summary>
        /// A unit impulse followed by zeros, so each output equals the next coefficient until the
        /// coefficients run out.
        /// </summary>
        private static readonly float[] impulse_ = { 1, 0, 0, 0 };

        [Fact]
        public void HilbertGivesTheDelayedInputAndItsQuadrature()
        {
            var hilbert = new Hilbert(HilbertCoefficients.hm_);
            for (int n = 0; n < 400; n++)
            {
                // The input is a sine with an 8-sample period: yI must be the input 51 samples
                // late, and yI² + yQ² near 1 shows yQ is the matching copy shifted by 90°.
                hilbert.Execute((float)Math.Sin(2 * Math.PI * n / 8), out float yI, out float yQ);
                // The first 102 outputs are left out as start-up.
                if (n < 102) continue;
                Assert.Equal(Math.Sin(2 * Math.PI * (n - 51) / 8), yI, 5);
                Assert.InRange(yI * yI + yQ * yQ, 0.95, 1.05);
            }
        }

        [Fact]
        public void FirTransposedImpulseResponseIsItsOwnCopyOfTheCoefficients()
        {
            var hk = new float[] { 1, 2, 3 };
            var fir = new FIR_Transposed(hk);
            // Changing the caller's array after construction must not change the response, so the
            // filter has to keep its own copy.
            hk[0] = 100;
            Assert.Equal(new float[] { 1, 2, 3, 0 }, impulse_.Select(fir.Execute));
        }

        [Fact]
        public void InterpolationFirImpulseResponseIsTheCoefficientsTimesRate()
        {
            var hk = new float[] { 1, 2, 3 };
            var fir = new InterpolationFir(hk, 10.0);
            hk[0] = 100;
            // Each coefficient comes out multiplied by the rate 10.
            Assert.Equal(new double[] { 10, 20, 30, 0 }, impulse_.Select(x => fir.Execute(x)));
        }

        [Fact]
        public void AleLmsKeepsTheSineAndRemovesNoise()
        {
            var random = new Random(1);
            var ale = new AleLMS(2, 32, 0.01);
            double errIn = 0, errOut = 0;
            for (int n = 0; n < 20000; n++)
            {
                double s = 0.5 * Math.Sin(2 * Math.PI * n / 20);
                // Uniform noise in ±0.5 times √12 has unit variance, so the added noise has
                // standard deviation 0.3 against a sine of amplitude 0.5 and period 20.
                double x = s + 0.3 * (random.NextDouble() - 0.5) * Math.Sqrt(12);
                double y = ale.Execute((float)x);
                // The first 10000 samples are left for adaptation; error powers are summed only
                // over the rest.
                if (n < 10000) continue;
                errIn += (x - s) * (x - s);
                errOut += (y - s) * (y - s);
            }
            Assert.True(errOut < errIn / 4, $"{errOut} / {errIn}");
        }

        [Fact]
        public void InterpolatorGivesFourOutputsPerInputBetweenTheSamples()
        {
            float S(double t) => (float)Math.Sin(2 * Math.PI * t / 40);
            var xn = Enumerable.Range(0, 100).Select(n => S(n)).ToArray();
            var yn = Interpolator.Execute(xn, xn.Length);
            Assert.Equal(400, yn.Length);
            for (int m = 16; m < 100; m++)
            {
                // Every fourth output is exactly the input sample 7 steps back. The three outputs
                // between must follow the sine at quarter-sample times within 0.01; for example, m
                // = 16 and k = 1 give time 34/4 = 8.5.
                Assert.Equal(xn[m - 7], yn[4 * m + 3]);
                for (int k = 0; k < 3; k++)     // 4m+k は時刻 (4m+k-31)/4 の値
                    Assert.InRange(yn[4 * m + k] - S((4 * m + k - 31) / 4.0), -0.01f, 0.01f);
            }
        }

        [Fact]
        public void BiquadSectionsMatchDirectFormsAndCascadesApplyGainThenSections()
        {
            var random = new Random(2);
            var xn = Enumerable.Range(0, 200).Select(_ => (float)(random.NextDouble() - 0.5)).ToArray();
            var cD = new[] { new BiquadD.Coefs(1.2, -0.5, 2, 1), new BiquadD.Coefs(-0.3, -0.2, 0.5, -1) };
            var cF = cD.Select(c => new BiquadF.Coefs((float)c.a1, (float)c.a2, (float)c.b1, (float)c.b2)).ToArray();

            var bD = new BiquadD(cD[0]);
            var dD = new IIR_DirectD(new[] { 1.2, -0.5 }, new[] { 1.0, 2, 1 });
            var bF = new BiquadF(cF[0]);
            var dF = new IIR_DirectF(new[] { 1.2f, -0.5f }, new[] { 1f, 2, 1 });
            var sD = cD.Select(c => new BiquadD(c)).ToArray();
            var sF = cF.Select(c => new BiquadF(c)).ToArray();
            var cascadeD = new IIR_CascadeD(cD, 0.25);
            var cascadeF = new IIR_CascadeF(cF, 0.25f);
            foreach (var x in xn)
            {
                // Coefs are given as a1, a2, b1, b2 with b0 = 1, matching the direct forms built
                // with a = {1.2, −0.5} and b = {1, 2, 1}.
                Assert.Equal(bD.Execute(x), dD.Execute(x), 4);
                Assert.Equal(bF.Execute(x), dF.Execute(x), 4);
                // The cascade must equal the gain 0.25 applied first, then the sections in array
                // order, with no tolerance.
                Assert.Equal((float)sD[1].Execute(sD[0].Execute(0.25 * x)), cascadeD.Execute(x));
                Assert.Equal(sF[1].Execute(sF[0].Execute(0.25f * x)), cascadeF.Execute(x));
            }
        }
    }
}
