/*
 * xunit tests that drive FrmDisplayMsg and FrmReceiveStr through their real controls, which they
 * look up by name. ShowDialog blocks, so each test schedules its clicks with Later before opening
 * a dialog, and that action runs inside the dialog's own message loop. Other and CloseMessageBox
 * reach the pop-ups the forms open themselves by picking the open form that is not the test's.
 * When a click opens a message box, a nested Later is queued before that click, because the click
 * does not return until the box is closed.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ElsaNo.WinForm.DialogForms;
using Xunit;

namespace Tests
{
    /// <summary>All UI tests stay in this one class, so xunit never runs two of them at once.</summary>
    public class DialogFormsTests
    {
        /// <summary>Runs the action once from the message loop, e.g. inside a modal dialog that is about to open.</summary>
        static void Later(Action action)
        {
            // A Windows Forms timer ticks only from a running message loop, such as the one
            // ShowDialog starts, so the action runs on the UI thread while the dialog is up.
            Timer timer = new Timer { Interval = 300 };
            // Stopping first makes the timer fire once, even when the action opens a modal box and
            // blocks inside the tick.
            timer.Tick += (s, e) => { timer.Stop(); action(); };
            timer.Start();
        }

        /// <summary>
        /// Depth-first search of the control tree that returns the first match, or null when
        /// nothing matches.
        /// </summary>
        static Control Find(Control parent, Func<Control, bool> match)
        {
            foreach (Control child in parent.Controls)
            {
                // A child is searched into only when it does not match itself.
                Control found = match(child) ? child : Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The open form that is none of ours: Mono shows a MessageBox or a SaveFileDialog as one.</summary>
        static Form Other(params Form[] ours)
        {
            // Returns the first open form not listed in ours, or null when only ours are open.
            foreach (Form open in Application.OpenForms)
                if (Array.IndexOf(ours, open) < 0)
                    return open;
            return null;
        }

        /// <summary>Closes the MessageBox that is open now and gives its text.</summary>
        static string CloseMessageBox(Form owner)
        {
            Form box = Other(owner);
            // Reads the box's private msgbox_text field by reflection; if no other form is open,
            // or its type lacks that field, this throws.
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Close();
            return text;
        }

        [Fact]
        public void DisplayMsg_ShowsTitleAndLinesReadOnly()
        {
            using (FrmDisplayMsg form = new FrmDisplayMsg("结果", new string[] { "一", "二" }))
            {
                // Show is non-modal, so the form's controls exist and the test can go on at once.
                form.Show();
                RichTextBox text = (RichTextBox)form.Controls["rtbMsg"];
                Assert.Equal("结果", form.Text);
                Assert.Equal(new string[] { "一", "二" }, text.Lines);
                Assert.True(text.ReadOnly);
            }
        }

        [Fact]
        public void DisplayMsg_LaysOutStringArrayListAndTitleLines()
        {
            // A single string becomes one line, and each ArrayList item becomes a line.
            Assert.Equal(new string[] { "只一行" }, ((RichTextBox)new FrmDisplayMsg("t", "只一行").Controls["rtbMsg"]).Lines);
            Assert.Equal(new string[] { "a", "b" }, ((RichTextBox)new FrmDisplayMsg("t", new ArrayList { "a", "b" }).Controls["rtbMsg"]).Lines);
            // Title lines come first and message lines follow, so 2 titles plus 3 messages give 5
            // lines.
            Assert.Equal(new string[] { "T1", "T2", "m1", "m2", "m3" },
                ((RichTextBox)new FrmDisplayMsg("t", new string[] { "T1", "T2" }, new string[] { "m1", "m2", "m3" }).Controls["rtbMsg"]).Lines);
            Assert.Throws<InvalidCastException>(() => new FrmDisplayMsg("t", new ArrayList { 1 }));
        }

        [Fact]
        public void DisplayMsg_SaveWritesShownLinesToChosenFile()
        {
            // A fresh GUID name keeps runs from reusing an old file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            using (FrmDisplayMsg form = new FrmDisplayMsg("结果", new string[] { "一", "二" }))
            {
                form.Show();
                // Queued before the click on CmdSave, because that click opens the save dialog and
                // blocks until it closes.
                Later(() =>
                {
                    Form dialog = Other(form);
                    // The save dialog's editable drop-down combo holds the file name; setting it
                    // and pressing Save chooses the path.
                    Find(dialog, c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)Find(dialog, c => c is Button && c.Text == "Save")).PerformClick();
                });
                ((Button)form.Controls["CmdSave"]).PerformClick();
            }
            // The file is read after the form is disposed and must hold exactly the shown lines.
            Assert.Equal(new string[] { "一", "二" }, File.ReadAllLines(path));
            File.Delete(path);
        }

        [Fact]
        public void DisplayMsg_CloseAndEscCloseModelessAndModal()
        {
            FrmDisplayMsg modeless = new FrmDisplayMsg("t", "m");
            modeless.Show();
            ((Button)modeless.Controls["CmdClose"]).PerformClick();
            // Closing a form shown with Show disposes it.
            Assert.True(modeless.IsDisposed);

            FrmDisplayMsg modal = new FrmDisplayMsg("t", "m");
            Later(() => ((Button)modal.Controls["CmdClose"]).PerformClick());
            // CmdClose on a modal dialog ends ShowDialog with Cancel.
            Assert.Equal(DialogResult.Cancel, modal.ShowDialog());

            FrmDisplayMsg byEsc = new FrmDisplayMsg("t", "m");
            Later(() =>
            {
                // Esc reaches the focused control as WM_KEYDOWN; the form's dialog keys handle it from there.
                Control focused = byEsc.Controls["rtbMsg"];
                Message esc = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                if (!focused.PreProcessMessage(ref esc))
                    byEsc.DialogResult = DialogResult.Abort; // unhandled: end the dialog so that the test fails, not hangs
            });
            // Esc must end the dialog the same way as CmdClose, with Cancel.
            Assert.Equal(DialogResult.Cancel, byEsc.ShowDialog());
        }

        [Fact]
        public void ReceiveStr_OkGivesTrimmedText()
        {
            FrmReceiveStr form = new FrmReceiveStr("标题", "请输入");
            Later(() =>
            {
                form.Controls["txtReturnmsg"].Text = "  答复 ";
                ((Button)form.Controls["CmdOK"]).PerformClick();
            });
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            // Leading and trailing spaces are trimmed from the reply.
            Assert.Equal("答复", form._ReceiveString);
        }

        [Fact]
        public void ReceiveStr_BlankReplyIsRefusedAndDialogStaysOpen()
        {
            FrmReceiveStr form = new FrmReceiveStr("标题", "请输入");
            string message = null;
            bool stayedOpen = false;
            Later(() =>
            {
                form.Controls["txtReturnmsg"].Text = "   ";
                // Queued first because the click below shows the refusal box modally and waits for
                // it.
                Later(() => message = CloseMessageBox(form));
                ((Button)form.Controls["CmdOK"]).PerformClick();
                // Read after the box has closed, so it shows whether the blank reply left the
                // dialog open.
                stayedOpen = form.Visible;
                ((Button)form.Controls["CmdCancel"]).PerformClick();
            });
            Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            Assert.Equal("点击确定前,请先填写内容", message);
            Assert.True(stayedOpen);
            // A refused reply and a cancel leave _ReceiveString empty.
            Assert.Equal("", form._ReceiveString);
        }

        [Fact]
        public void ReceiveStr_CancelRefusedWhereNotAllowed()
        {
            // The last argument false forbids cancelling, and "默认" is the preset reply.
            FrmReceiveStr form = new FrmReceiveStr("标题", "请输入", "默认", false);
            string message = null;
            bool stayedOpen = false;
            Later(() =>
            {
                Later(() => message = CloseMessageBox(form));
                // Trying to close shows the refusal box instead, and the form stays visible.
                form.Close();
                stayedOpen = form.Visible;
                ((Button)form.Controls["CmdOK"]).PerformClick();
            });
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.False(form.Controls["CmdCancel"].Visible);
            Assert.Equal("不允许取消!", message);
            Assert.True(stayedOpen);
            // OK without editing returns the preset text.
            Assert.Equal("默认", form._ReceiveString);
        }
    }
}
