/*
 * Filters one sample at a time: it scales the input by g0, then passes it through the BiquadF
 * sections in array order.
 */
using System.Linq;

namespace Zentelix.Filter
{
    public class IIR_CascadeF
    {
        private readonly BiquadF[] hk_;
        private readonly float g0_;

        public IIR_CascadeF(BiquadF.Coefs[] ck, float g0)
        {
            hk_ = ck.Select(c => new BiquadF(c)).ToArray();
            g0_ = g0;
        }

        public float Execute(float xn)
        {
            float xData = g0_ * xn; 
            for (int k = 0; k < hk_.Length; k++) { xData = hk_[k].Execute(xData); }
            return xData;
        }
    }
}
