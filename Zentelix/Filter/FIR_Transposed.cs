/*
 * Filters a stream one sample at a time with a transposed FIR structure, keeping each tap's
 * partial sum between calls to Execute.
 */
using System.Linq;

namespace Zentelix.Filter
{
    /// <summary>
    /// 転置型構造 Finite Impulse Response ディジタルフィルタ(FIR)クラス。
    /// </summary>
    public class FIR_Transposed
    {
        private readonly int      order_;
        private readonly float[]  hk_;
        private float[]           vn_;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="hk">インパルス応答系の配列</param>
        public FIR_Transposed(float[] hk)
        {
            order_ = hk.Length - 1;
            hk_    = hk.ToArray();
            vn_    = new float[hk.Length];
        }


        /// <summary>
        /// 1サンプル分のフィルタ処理を実行する。
        /// </summary>
        /// <param name="xn">入力</param>
        /// <returns>出力</returns>
        public float Execute(float xn)
        {
            for ( int k = 0 ; k < order_ ; k++ ) {
                // Ascending k reads vn_[k+1] before it is overwritten, so it still holds the
                // previous sample's partial sum; with hk={1,2}, inputs 1 then 0 give outputs 1
                // then 2.
                vn_[k] = hk_[k] * xn + vn_[k + 1];
            }
            // The last tap has no later state to add, so it holds only its own product.
            vn_[order_] = hk_[order_] * xn;
            
            return vn_[0];
        }
    }
}
