/*
 * Feeds each sample into a delay line, returning the centre tap as the in-phase output and an
 * antisymmetric sum over even taps as the quadrature output.
 */
using System.Linq;

namespace Zentelix.Filter
{
  public class Hilbert
	{
    ///フィルタ係数
    readonly private float[] hk_;
    ///遅延線用の配列
    private float[] xn_;
    /// フィルタの次数
    readonly private int ORDER_;

		public Hilbert( float[] hk)
    {
      // With 26 coefficients, ORDER_ is 102, so tap 2k pairs with tap 102-2k for k from 0 to 25.
      this.ORDER_ = hk.Length * 4 - 2;
      this.hk_    = hk.ToArray();
      this.xn_    = new float[this.ORDER_ + 1];
    }

    public void Execute(float xn, out float yI, out float yQ)
    {
      yQ = 0.0F;
      xn_[0] = xn;
      for(int k = 0; k <= ORDER_ / 4; k++){
        yQ += hk_[k]* (xn_[ 2*k ] - xn_[ ORDER_ - 2*k ] );
      }
      yI = xn_[ ORDER_ / 2 ];

      // Shifting only after both outputs are formed keeps xn_[0] as the current sample.
      for(int k = ORDER_ ; k > 0 ; k--)
        xn_[k] = xn_[k-1];
    }
	}

}
