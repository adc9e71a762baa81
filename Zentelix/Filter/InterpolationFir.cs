/*
 * Applies an FIR filter one sample per call: each input enters a float delay line, is weighted by
 * a private copy of the taps, and the sum is scaled by rate.
 */
using System.Linq;

namespace Zentelix.Filter
{
    public class InterpolationFir
    {
        private readonly int order_;
        private readonly float[] hk_;
        private readonly double rate_;
        private float[] vn_;
        //------------
        public InterpolationFir(float[] hk, double rate)
        {
            order_ = hk.Length - 1;
            hk_ = hk.ToArray();
            rate_ = rate;
            vn_ = new float[hk.Length];
        }
        //------------
        public double Execute(double xn)
        {
            vn_[0] = (float)xn;
            float yn = 0.0f;
            for (int k = 0; k <= order_; k++)
            {
                yn += hk_[k] * vn_[k];
            }
            // Shifting only after the sum counts the current input once and frees vn_[0] for the
            // next call; the oldest sample drops off.
            for (int i = order_; i > 0; i--)
            {
                vn_[i] = vn_[i - 1];
            }
            return yn * rate_;
        }
    }
}
