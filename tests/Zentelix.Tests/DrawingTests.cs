/*
 * Checks drawing code by rendering into a white bitmap and testing pixel colours at positions
 * worked out from the drawers' geometry. Draw gives a fresh bitmap for each call. Is compares
 * exact ARGB values, Dark accepts any pixel below half brightness so antialiased text still
 * counts, and Any scans an inclusive rectangle.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zentelix.Tests
{
    /// <summary>
    /// L14, L15：Graphics.FromImage で Bitmap に描き，コードが描く位置の画素を調べる
    /// </summary>
    public class DrawingTests
    {
        private static Bitmap Draw(int width, int height, Action<Graphics> draw)
        {
            var bmp = new Bitmap(width, height);
            using (var gr = Graphics.FromImage(bmp))
            {
                gr.Clear(Color.White);
                draw(gr);
            }
            return bmp;
        }

        private static bool Is(Color c, Color expected) => c.ToArgb() == expected.ToArgb();
        private static bool Dark(Color c) => c.GetBrightness() < 0.5f;
        // (x0, y0)–(x1, y1) の範囲に条件に合う画素があるか
        private static bool Any(Bitmap bmp, int x0, int y0, int x1, int y1, Func<Color, bool> test) =>
            Enumerable.Range(x0, x1 - x0 + 1).Any(x => Enumerable.Range(y0, y1 - y0 + 1).Any(y => test(bmp.GetPixel(x, y))));

        [Fact]
        public void WaveformDrawerDrawsTheCurveGridAndLabels()
        {
            // 高さ 200，4 倍補間，倍率 1：原点 (36, 88)，振幅 1 が 66.7 画素，幅 400 画素
            var drawer = new WaveformDrawer(SystemFonts.DefaultFont, 200, 4, 1.0f);
            // 500 samples at +0.5 for the first 231 and −0.5 after, so the curve sits above the
            // centre line on the left and below it on the right, as the checks at x = 100 and x =
            // 300 expect.
            var xn = Enumerable.Range(0, 500).Select(n => n < 231 ? 0.5f : -0.5f).ToArray();
            // The transform check runs inside the callback, so Draw must undo any translation it
            // applies before it returns.
            var bmp = Draw(460, 220, gr => { drawer.Draw(gr, xn, 0, "1", "1"); Assert.True(gr.Transform.IsIdentity); });

            Assert.True(Any(bmp, 100, 53, 100, 56, c => Is(c, Color.Navy)));      // +0.5 の部分（y = 88 − 33）
            Assert.True(Any(bmp, 300, 120, 300, 123, c => Is(c, Color.Navy)));    // −0.5 の部分（y = 88 + 33）
            // No navy between the two levels at x = 100 means no vertical segment is drawn there;
            // the curve is flat at that point.
            Assert.False(Any(bmp, 100, 115, 100, 128, c => Is(c, Color.Navy)));
            Assert.True(Is(bmp.GetPixel(76, 140), Color.Silver));                 // 縦のグリッド線 x = 36 + 40
            Assert.True(Is(bmp.GetPixel(56, 88), Color.Silver));                  // 横のグリッド線 y = 88
            Assert.True(Any(bmp, 30, 166, 42, 180, Dark));                         // 時間軸の「0」
            Assert.True(Any(bmp, 424, 166, 440, 180, Dark));                       // 時間軸の「10」

            // 色を指定した重ね描きは軸を描かない
            var overlay = Draw(460, 220, gr => drawer.Draw(gr, xn, 0, "1", "1", Color.Red));
            Assert.True(Any(overlay, 100, 53, 100, 56, c => Is(c, Color.Red)));
            // Pixel (76, 140) is on the vertical grid line in the first drawing, so a non-silver
            // colour there shows the grid was skipped.
            Assert.False(Is(overlay.GetPixel(76, 140), Color.Silver));
        }

        [Fact]
        public void DrawTickValueDrawsTheLogAxisOnPictureBox3()
        {
            var form = new Form();
            form.Controls.Add(new PictureBox { Name = "pictureBox3", Size = new Size(200, 300) });
            form.Controls.Add(new TrackBar { Name = "trackBar1", Orientation = Orientation.Vertical, AutoSize = false, Size = new Size(45, 200) });
            // 原点 (168, 282)，1 桁が 108 画素，目盛の長さ 28 画素
            var bmp = Draw(200, 300, gr => DrawTickValue.Execute(gr, form, 40));
            // Y maps a tick value to its pixel row: Y(1) = 282, Y(10) = 174, Y(40) ≈ 109.
            int Y(double k) => (int)Math.Round(282 - 108 * Math.Log10(k));

            Assert.True(Dark(bmp.GetPixel(168, Y(30))));                          // 縦軸
            // x = 190 lies inside the 28-pixel ticks, which run from x = 168 to 196; the value 9
            // checks an unlabelled tick.
            foreach (var k in new[] { 1, 2, 5, 9, 10, 20, 40 })
                Assert.True(Any(bmp, 190, Y(k) - 1, 190, Y(k) + 1, Dark), k.ToString());
            Assert.False(Any(bmp, 190, Y(1.5) - 1, 190, Y(1.5) + 1, Dark));       // 目盛のない所
            Assert.True(Any(bmp, 26, Y(1) - 12, 50, Y(1), Dark));                // 「100」
            Assert.True(Any(bmp, 36, Y(40) - 12, 60, Y(40), Dark));              // 「4 k」
            // With fRatio = 40 the axis ends at Y(40), so the band above the 4 k label must stay
            // blank.
            Assert.False(Any(bmp, 0, 0, 199, Y(40) - 14, Dark));                 // 4 kHz より上には何も描かない
        }
    }
}
