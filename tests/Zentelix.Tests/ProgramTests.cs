/*
 * Builds and shows the real Form1, clicks its radio buttons, and checks the signal arrays it keeps
 * in private fields, which are read by reflection. Amplitude measures the size of one frequency in
 * a signal. Each test therefore reads the tone, its samples and the rebuilt output by frequency.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using アンダーサンプリング;

namespace Zentelix.Tests
{
    /// <summary>
    /// P1–P3：Program と同じく Form1 を作り，ラジオボタンをクリックして復元信号を読む
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private readonly Form1 form_ = new Form1();

        public ProgramTests() { form_.Show(); Application.DoEvents(); }
        public void Dispose() { form_.Dispose(); }

        /// <summary>
        /// Fields are looked up by name among the private instance fields, so a name must match
        /// vA_, vD_ or vR_ exactly.
        /// </summary>
        private double[] Signal(string name) =>
            (double[])typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form_);

        private void Click(string group, string button) =>
            ((RadioButton)form_.Controls[group].Controls[button]).PerformClick();

        // 400 点目以降（フィルタの立ち上がり後）の 16 ms で周波数 f の成分の振幅を求める（10 µs 間隔）
        private double Amplitude(string name, double f)
        {
            var x = Signal(name);
            double c = 0, s = 0;
            for (int i = 400; i < 2000; i++)
            {
                c += x[i] * Math.Cos(2 * Math.PI * f * 1.0e-5 * i);
                s += x[i] * Math.Sin(2 * Math.PI * f * 1.0e-5 * i);
            }
            // Correlates 1600 samples with a cosine and a sine at f. For x = A sin(…) the sums
            // come to about 800·A, so 2·800A/1600 gives back A.
            return 2.0 * Math.Sqrt(c * c + s * s) / 1600;
        }

        [Fact]
        public void StartDrawsTwoKilohertzToneItsSamplesAndTheLowPassRebuild()
        {
            Assert.Equal(1.0, Amplitude("vA_", 2000), 2);
            var vA = Signal("vA_");
            var vD = Signal("vD_");
            // vD keeps every tenth vA sample and is zero between them, which is sampling every 100
            // µs, or 10 kHz.
            Assert.All(Enumerable.Range(0, 2000), i => Assert.Equal(i % 10 == 0 ? vA[i] : 0.0, vD[i]));
            Assert.InRange(Amplitude("vR_", 2000), 0.9, 1.1);
        }

        [Fact]
        public void SignalButtonsMakeTheNewToneAndRebuildItThroughTheCheckedBand()
        {
            Click("groupBox1", "radioButton3");                 // 12 kHz
            Assert.Equal(1.0, Amplitude("vA_", 12000), 2);
            Assert.InRange(Amplitude("vR_", 2000), 0.9, 1.1);   // 0－5 kHz では 2 kHz に戻る
            Assert.InRange(Amplitude("vR_", 12000), 0.0, 0.05);

            Click("groupBox2", "radioButton7");                 // 10－15 kHz
            Click("groupBox1", "radioButton4");                 // 7 kHz + 9 kHz
            // With 10 kHz sampling, images appear at 20 kHz minus each tone: 20 − 7 = 13 and 20 −
            // 9 = 11, which the 10–15 kHz band passes.
            Assert.Equal(1.0, Amplitude("vA_", 7000), 2);
            Assert.Equal(0.8, Amplitude("vA_", 9000), 2);
            // 7 kHz は 13 kHz に，9 kHz は 11 kHz に現れる
            Assert.InRange(Amplitude("vR_", 13000), 0.9, 1.1);
            Assert.InRange(Amplitude("vR_", 11000), 0.7, 0.9);
        }

        [Fact]
        public void BandButtonsRebuildTheSameSamplesThroughThatFilter()
        {
            Click("groupBox2", "radioButton6");                 // 5－10 kHz
            // The same 2 kHz samples show their 8 kHz image (10 − 2) through the 5–10 kHz filter.
            Assert.InRange(Amplitude("vR_", 8000), 0.9, 1.1);
            Assert.InRange(Amplitude("vR_", 2000), 0.0, 0.05);
            Click("groupBox2", "radioButton7");                 // 10－15 kHz
            Assert.InRange(Amplitude("vR_", 12000), 0.9, 1.1);
            Click("groupBox2", "radioButton5");                 // 0－5 kHz
            Assert.InRange(Amplitude("vR_", 2000), 0.9, 1.1);
        }
    }
}
