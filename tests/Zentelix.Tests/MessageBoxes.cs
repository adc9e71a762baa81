/*
 * Answers message boxes raised inside an action by polling the open forms on a 20 ms UI timer,
 * which ticks while the box's modal loop pumps messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zentelix.Tests
{
    /// <summary>
    /// action の間に開いたメッセージボックスに answer で答えて閉じ，その表題を返す
    /// </summary>
    static class MessageBoxes
    {
        public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK)
        {
            var captions = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    // Any visible form that was not open before action started counts as a box.
                    // Setting its DialogResult ends its modal loop, so action can return.
                    foreach (var box in Application.OpenForms.Cast<Form>().Except(before).Where(f => f.Visible).ToList())
                    {
                        captions.Add(box.Text);
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }
}
