/*
 * Adaptive line enhancer. Each Execute call delays the input, runs the delayed samples through an
 * (order+1)-tap FIR filter and returns the output as a prediction of the current sample. The
 * prediction error then updates the weights hk_ by the LMS rule. The delay lines and weights
 * persist across calls, so one instance must be fed one signal in time order.
 */
using System;
using System.Linq;

namespace Zentelix.Filter
{
    public class AleLMS
    {
        private double[] xm_;
        private double[] xk_;
        private double[] hk_;
        private int order_;
        private int delay_;
        private double mu_;

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="order">LMSフィルタ次数</param>
        /// <param name="delay">相関遅延要素</param>
        /// <param name="mu">LMSステップサイズ</param>
        public AleLMS(int delay, int order, double mu)
        {
            xm_ = new double[delay];
            xk_ = new double[order + 1];
            hk_ = new double[order + 1];

            Array.Clear(xm_, 0, xm_.Length);
            Array.Clear(xk_, 0, xk_.Length);
            Array.Clear(hk_, 0, hk_.Length);

            this.order_ = order;
            this.delay_ = delay;
            this.mu_ = mu;
        }

        /// <summary>
        /// ALE_LMS
        /// </summary>
        /// <param name="xn">入力</param>
        /// <returns>出力</returns>
        public float Execute(float xn)
        {
            xm_[0] = xn;

            for (int i = order_ - 1; i >= 0; i--)           // Delay Line（固定小数点演算プロセッサでは cicular buffer になる）
                xk_[i + 1] = xk_[i];
            // xm_[0] already holds this call's input, so xm_[delay-1] is the input from delay-1
            // calls ago. For example, delay 3 feeds in the input from two calls back, and delay 1
            // feeds in the current input; delay must be at least 1.
            xk_[0] = xm_[delay_ - 1];

            for (int i = delay_ - 2; i >= 0; i--)
                xm_[i + 1] = xm_[i];

            double yk = xk_.Zip(hk_, (x, h) => x * h).Sum();             // LMSプロセッサ

            double error = xn - yk;
            // Each weight moves by mu·error·x, and a new array is built each call.
            hk_ = hk_.Zip(xk_, (h, x) => h + mu_ * error * x).ToArray();

            return (float)yk;
        }
    }
}
