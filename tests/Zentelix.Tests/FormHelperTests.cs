/*
 * Exercises the form helper classes on a real, shown form that holds three text boxes. Any message
 * box a helper raises is answered through MessageBoxes.Answer. Key sends real key presses with
 * xdotool, which finds the window by the form's title. For that reason the constructor shows the
 * form and pumps its messages before each test.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zentelix.WindowsApplication;

namespace Zentelix.Tests
{
    /// <summary>
    /// L9–L13：フォームの補助を表示中のフォームで使う
    /// </summary>
    public class FormHelperTests : IDisposable
    {
        private readonly Form form_ = new Form { Text = nameof(FormHelperTests) };
        private readonly TextBox[] boxes_ = Enumerable.Range(0, 3).Select(i => new TextBox { Top = 30 * i }).ToArray();

        public FormHelperTests()
        {
            form_.Controls.AddRange(boxes_);
            form_.Show();
            // Pump lets the window be created and displayed before tests send keys or read focus.
            Pump();
        }
        public void Dispose() { form_.Dispose(); }

        [Fact]
        public void RadioGroupGivesTheCheckedButtonsMappedText()
        {
            var group = new GroupBox();
            group.Controls.AddRange(new[] { "2 kHz", "8 kHz" }.Select(t => new RadioButton { Text = t }).ToArray());
            form_.Controls.Add(group);
            // The mapping strips " kHz", so the group reports "2" and "8" rather than the button
            // texts.
            var radio = new RadioGroup(group, s => s.Replace(" kHz", ""));
            // With no button checked, both Checked and IsChecked raise exactly one message box.
            Assert.Single(MessageBoxes.Answer(() => Assert.Null(radio.Checked)));
            Assert.Single(MessageBoxes.Answer(() => Assert.False(radio.IsChecked("2"))));

            ((RadioButton)group.Controls[1]).Checked = true;
            Assert.Equal("8", radio.Checked);
            // IsChecked is true when any of the given mapped values is the checked one.
            Assert.True(radio.IsChecked("2", "8"));
            Assert.False(radio.IsChecked("8 kHz"));
        }

        [Fact]
        public void TextBoxToValueReturnsGoodValuesAndRejectsBadTextAndFailedConditions()
        {
            var box = boxes_[1];
            box.Text = "12";
            Assert.True(box.ToInt(out int i, x => x > 10));
            Assert.Equal(12, i);
            box.Text = "0.5";
            Assert.True(box.ToFloat(out float f));
            Assert.True(box.ToDouble(out double d, x => x < 1));
            Assert.Equal((0.5f, 0.5), (f, d));

            foreach (var (text, parse) in new (string, Func<bool>)[] {
                ("x", () => box.ToInt(out i)), ("12", () => box.ToInt(out i, x => x < 10, "10 未満")),
                ("x", () => box.ToFloat(out f)), ("2", () => box.ToDouble(out d, x => x < 1)) })
            {
                box.Text = text;
                // Clearing the selection first means a full selection afterwards must come from
                // the failed parse marking the bad text.
                box.Select(0, 0);
                bool ok = true;
                Assert.Single(MessageBoxes.Answer(() => ok = parse()));
                Assert.False(ok);
                Assert.Equal(text.Length, box.SelectionLength);
            }
        }

        private static void Pump()
        {
            // About 200 ms of message pumping: 20 rounds of DoEvents with 10 ms sleeps.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        // X サーバから本物のキーを送る（xdotool）
        private void Key(string key)
        {
            // The ^…$ pattern matches the whole window name, and --sync waits for focus before the
            // key is sent; WaitForExit plus Pump then let the form handle the key.
            Process.Start("xdotool", $"search --name ^{form_.Text}$ windowfocus --sync key {key}").WaitForExit();
            Pump();
        }

        [Fact]
        public void EnterToTabMovesTheFocusOnAndShiftEnterBack()
        {
            EnterToTab.Set(form_);
            boxes_[1].Focus();
            Key("Return");
            Assert.True(boxes_[2].Focused);
            Key("shift+Return");
            Assert.True(boxes_[1].Focused);
        }

        [Fact]
        public void FormCloseConfirmKeepsTheFormOnNoAndRunsTheActionOnYes()
        {
            bool ran = false;
            FormCloseConfirm.Set(form_, myAction: () => ran = true);
            // Answering No cancels the close; answering Yes runs myAction and lets the form close
            // and be disposed.
            Assert.Single(MessageBoxes.Answer(form_.Close, DialogResult.No));
            Assert.True(form_.Visible);
            Assert.False(ran);
            Assert.Single(MessageBoxes.Answer(form_.Close, DialogResult.Yes));
            Assert.True(ran);
            Assert.True(form_.IsDisposed);
        }

        [Fact]
        public void CommonProcEnablesDisablesAndActsOnEnabledControls()
        {
            CommonProc.Disable(boxes_);
            Assert.All(boxes_, b => Assert.False(b.Enabled));
            CommonProc.Enable(boxes_[0], boxes_[2]);
            // DoEnabled only touches enabled controls, so the middle box keeps its empty text.
            CommonProc.DoEnabled(c => c.Text = "on", boxes_);
            Assert.Equal(new[] { "on", "", "on" }, boxes_.Select(b => b.Text));
            Assert.True(boxes_[2].Enabled);

            // キャストに失敗するとメッセージで終了するか尋ねる（No なら続ける）
            Assert.Single(MessageBoxes.Answer(() => CommonProc.Do(c => { var _ = (Button)c; }, boxes_[0]), DialogResult.No));
        }
    }
}
