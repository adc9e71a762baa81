/*
 * Implements recursive (IIR) filters that take one sample per call and keep their delay state
 * between calls. BiquadD and BiquadF are second-order sections. The cascade classes scale the
 * input by a gain and pass it through a chain of sections in array order. The direct classes run
 * one high-order section from whole coefficient arrays. The double cascade and direct versions
 * take and return float but compute in double.
 */
using System.Linq;

namespace Zentelix.Filter
{
    public class BiquadD
    {
        /// <summary>
        /// Feedback (a1, a2) and feedforward (b1, b2) coefficients. The leading feedforward
        /// coefficient is fixed at 1, so any overall gain must be applied outside the section.
        /// </summary>
        public struct Coefs
        {
            public double a1,a2,b1,b2;
            public Coefs(double a1k,double a2k, double b1k,double b2k)
            {
                a1 = a1k; a2 = a2k; b1 = b1k; b2 = b2k;
            }
        };
        readonly Coefs ab_;
        /// <summary>
        /// These hold v(n-1) and v(n-2), start at zero and are the only state, so one instance must
        /// serve exactly one signal stream.
        /// </summary>
        double un1_, un2_;

        public BiquadD(Coefs ck) { ab_ = ck; }
        public double Execute(double xn)
        {
            // Feedback terms are added rather than subtracted, so each a coefficient must already
            // carry its sign.
            var vn = xn  + ab_.a1*un1_ + ab_.a2*un2_;
            var yn = vn  + ab_.b1*un1_ + ab_.b2*un2_;
            un2_ = un1_; un1_ = vn;
            return yn;
        }
    }

    public class BiquadF
    {
        public struct Coefs
        {
            public float a1,a2,b1,b2;
            public Coefs(float a1k,float a2k, float b1k,float b2k)
            {
                a1 = a1k; a2 = a2k; b1 = b1k; b2 = b2k;
            }
        };
        readonly Coefs ab_;
        float un1_, un2_;

        public BiquadF(Coefs ck) { ab_ = ck; }
        public float Execute(float xn)
        {
            var vn = xn  + ab_.a1*un1_ + ab_.a2*un2_;
            var yn = vn  + ab_.b1*un1_ + ab_.b2*un2_;
            un2_ = un1_; un1_ = vn;
            return yn;
        }
    }

    //フィルタのカスケード接続（倍精度）
    public class IIR_CascadeD
    {
        readonly BiquadD[] hk_;
        readonly double g0_;
        public IIR_CascadeD(BiquadD.Coefs[] ck, double g0)
        {
            // Each section gets its own state, so the same Coefs value may appear twice in the
            // array without sharing history.
            hk_ = ck.Select(c => new BiquadD(c)).ToArray();
            g0_ = g0;
        }
        public float Execute(float xn)
        {
            // The gain is applied once, before the first section. With g0 = 0.5, an input of 2
            // enters the first section as 1.
            double yn = g0_*xn;
            for (int i=0;i<hk_.Length;i++) yn = hk_[i].Execute(yn);
            return (float)yn;
        }
    }
    //フィルタのカスケード接続（単精度）
    public class IIR_CascadeF
    {
        readonly BiquadF[] hk_;
        readonly float g0_;
        public IIR_CascadeF(BiquadF.Coefs[] ck, float g0)
        {
            hk_ = ck.Select(c => new BiquadF(c)).ToArray();
            g0_ = g0;
        }
        public float Execute(float xn)
        {
            var yn = g0_ * xn;
            for (int i = 0; i < hk_.Length; i++) yn = hk_[i].Execute(yn);
            return yn;
        }
    }

    public class IIR_DirectD
    {   //ダイレクト形フィルタ（倍精度）
        readonly double[] a_;
        readonly double[] b_;
        readonly double[] vn_;
        readonly int order_;

        public IIR_DirectD(double[] a, double[] b)
        {
            // a holds the feedback coefficients a1..aN, so its length sets the order N. b must
            // hold N+1 values b0..bN, because b_[k+1] is read up to b_[N].
            order_ = a.Length;
            a_ = a.ToArray();
            b_ = b.ToArray();
            vn_= new double[order_];
        }
        public float Execute(float xn)
        {
            var yn = (double)xn;
            for (int k = 0; k < order_; k++) { yn += a_[k] * vn_[k]; }   //帰還側
            var result = b_[0] * yn;
            for (int k = 0; k < order_; k++) { result += b_[k + 1] * vn_[k]; }   //前向き側
            //シフト
            for (int k = order_ - 1; k > 0; k--) { vn_[k] = vn_[k - 1]; }
            // The shift above runs from the end downward so each older value is copied before it
            // is overwritten. For order 2, vn_[1] takes vn_[0], and then vn_[0] takes the new
            // v(n).
            vn_[0] = yn;
            return (float)result;
        }
    }
    public class IIR_DirectF
    {   //ダイレクト形フィルタ（単精度）
        readonly float[] a_;
        readonly float[] b_;
        readonly float[] vn_;
        readonly int order_;

        public IIR_DirectF(float[] a, float[] b)
        {
            order_ = a.Length;
            a_ = a.ToArray();
            b_ = b.ToArray();
            vn_ = new float[order_];
        }
        public float Execute(float xn)
        {
            // Same steps as IIR_DirectD, but every product and sum is done in float.
            var yn = xn;
            for (int k = 0; k < order_; k++) { yn += a_[k] * vn_[k]; }   //帰還側
            var result = b_[0] * yn;
            for (int k = 0; k < order_; k++) { result += b_[k + 1] * vn_[k]; }   //前向き側
            //シフト
            for (int k = order_ - 1; k > 0; k--) { vn_[k] = vn_[k - 1]; }
            vn_[0] = yn;
            return result;
        }
    }
}
