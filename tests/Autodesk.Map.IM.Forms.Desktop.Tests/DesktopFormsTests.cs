/*
 * Exercises desktop form pieces through their public behavior: progress and errors of background
 * jobs run by StatusForm, key filtering, masking, flyin and dock-in layout, VB code coloring and
 * completion, and the input box. Tests that depend on window handles show a host form first. Modal
 * dialogs are driven by a WinForms timer, whose ticks still run in the dialog's message loop; the
 * tick finds the dialog among the open forms, fills it in and closes it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Xunit;

public class StatusFormTests
{
    [Fact]
    public void BackgroundJobReportsProgressToItsStatusForm()
    {
        int seen = -1;
        BackgroundJob<string> job = (status, parameters) =>
        {
            // Maximum equals the parameter count, so three PerformStep calls end at Value 3.
            status.Maximum = parameters.Length;
            foreach (string p in parameters)
            {
                status.Status = p;
                status.PerformStep();
            }
            seen = status.Value;
        };
        using (var form = new StatusForm<string>(job))
        {
            form.Type = ProgressBarType.ProgressBarWithPercent;
            form.SetParameters("a", "b", "c");
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.Equal(3, seen);
            // Status keeps the last text the job set, "c".
            Assert.Equal("c", form.Status);
        }
    }

    [Fact]
    public void FailingJobIsRethrownWrappedByShowDialog()
    {
        var failure = new InvalidOperationException("job failed");
        using (var form = StatusForm<object>.CreateContinuousForm((status, parameters) => { throw failure; }))
        {
            // ShowDialog wraps the job's exception in a StatusFormException, and the test expects
            // the original object as its InnerException.
            var ex = Assert.Throws<StatusFormException>(() => form.ShowDialog());
            Assert.Same(failure, ex.InnerException);
        }
    }

    [Fact]
    public void GuiThreadJobRunsInShowAndCannotAbortItsThread()
    {
        int calls = 0;
        using (var form = new StatusForm<int>((status, parameters) => calls += parameters[0]))
        {
            // With no parameters set and DoJobInGuiThread off, starting a GUI-thread job throws.
            Assert.Throws<InvalidOperationException>(() => form.ShowAndStartJobInGuiThread());
            form.SetParameters(5);
            form.DoJobInGuiThread = true;
            // The test expects setting AbortThreadOnCancel to throw once the job runs on the GUI
            // thread.
            Assert.Throws<InvalidOperationException>(() => form.AbortThreadOnCancel = true);
            form.ShowAndStartJobInGuiThread();
            // The job ran once and added its single parameter, 5, to calls.
            Assert.Equal(5, calls);
        }
    }
}

public class DesktopControlTests
{
    /// <summary>
    /// Exposes the protected OnKeyPress, so a test can feed one character and see whether the box
    /// let it through.
    /// </summary>
    private class TypedNumericBox : NumericBox
    {
        public bool Type(char c)
        {
            var e = new KeyPressEventArgs(c);
            OnKeyPress(e);
            // A handled event means the box rejected the key, so true means the key was accepted.
            return !e.Handled;
        }
    }

    [Fact]
    public void NumericBoxTakesDigitsAndRefusesSignWhenNegativesAreOff()
    {
        using (var box = new TypedNumericBox { AllowNegativeValues = false })
        {
            Assert.True(box.Type('7'));
            Assert.True(box.Type('\b'));
            Assert.False(box.Type('x'));
            // The sign comes from the current culture, so the check holds whatever symbol that
            // culture uses.
            Assert.False(box.Type(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0]));
        }
    }

    [Fact]
    public void PasswordBoxMasksWhatIsTyped()
    {
        using (var box = new PasswordBox { Text = "secret" })
        {
            // A PasswordChar other than '\0' means the text is masked, while Text still returns
            // the plain value.
            Assert.NotEqual('\0', box.PasswordChar);
            Assert.Equal("secret", box.Text);
        }
    }

    [Fact]
    public void FlyInShownInItsContainerSetsTheContainerHeight()
    {
        using (var container = new FlyInContainer { AutoHeight = true })
        using (var flyIn = new FlyIn { AutoSize = true })
        {
            flyIn.Controls.Add(new Label { Dock = DockStyle.Top, Height = 30 });
            container.FlyIns.Add(flyIn);
            flyIn.FlyInMode = FlyInMode.FlyIn;
            // Showing the flyin gives the AutoHeight container the flyin's IdealHeight, and adds a
            // checked entry for it to the container's menu.
            Assert.Equal(flyIn.IdealHeight, container.Height);
            Assert.True(container.MenuItem.DropDownItems[0] is ToolStripMenuItem item && item.Checked);

            flyIn.FlyInMode = FlyInMode.Hidden;
            // Hiding the flyin shrinks the container to height 0.
            Assert.Equal(0, container.Height);
        }
    }

    [Fact]
    public void DockableFormDocksInAsTabAndOutAgain()
    {
        using (var container = new DockInContainer())
        using (var form = new DockableForm { Text = "Layers" })
        {
            var content = new TextBox();
            form.Controls.Add(content);

            container.DockIns.DockIn(form);
            Assert.Equal(1, container.DockIns.Count);
            // Docking in moves the content into a page whose Text is the form's caption.
            Assert.Equal("Layers", content.Parent.Text);
            Assert.Same(container, form.DockInContainer);

            container.DockIns.DockOut(form, false);
            Assert.Equal(0, container.DockIns.Count);
            // Docking out empties the collection and puts the content back on the form.
            Assert.Same(form, content.Parent);
        }
    }

    [Fact]
    public void VbCodeTextBoxColorsKeywordsAndComments()
    {
        using (var host = new Form())
        {
            var box = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            host.Controls.Add(box);
            host.Show();
            // In "Dim a ' note", positions 0 to 2 are Dim (blue), 4 is a (black), and 7 to 10 lie
            // inside the comment that starts at the quote at 6 (green).
            box.Text = "Dim a ' note\nx";
            var code = box.CodeTextBox;
            code.Select(0, 3);
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), code.SelectionColor.ToArgb());
            code.Select(4, 1);
            Assert.Equal(System.Drawing.Color.Black.ToArgb(), code.SelectionColor.ToArgb());
            code.Select(7, 4);
            Assert.Equal(System.Drawing.Color.Green.ToArgb(), code.SelectionColor.ToArgb());
        }
    }

    [Fact]
    public void VbCodeTextBoxColorsTheLastLineToo()
    {
        using (var host = new Form())
        {
            var box = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            host.Controls.Add(box);
            host.Show();
            // Dim starts at index 2, after "x" and the newline, on a final line that has no line
            // break after it.
            box.Text = "x\nDim a";
            box.CodeTextBox.Select(2, 3);
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), box.CodeTextBox.SelectionColor.ToArgb());
        }
    }

    [Fact]
    public void ClassInspectorListsTheNamespacesAndClassesUnderATypedNamespace()
    {
        using (var box = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox())
        using (var list = new ListBox())
        {
            box.AddReference(typeof(object).Assembly.Location);
            Type inspectorType = box.GetType().Assembly.GetType("Autodesk.Map.IM.Forms.Desktop.Scripting.ClassInspector");
            object inspector = Activator.CreateInstance(inspectorType, box);
            inspectorType.GetMethod("Refresh").Invoke(inspector, null);
            // Referencing the core library lets FindNamespace fill the list with both the
            // namespaces (Collections) and the types (String) under System.
            inspectorType.GetMethod("FindNamespace").Invoke(inspector, new object[] { "System", list });
            Assert.Contains("Collections", list.Items.Cast<string>());
            Assert.Contains("String", list.Items.Cast<string>());
        }
    }

    [Fact]
    public void CodeCompleteListsTheMembersOfAVariableMadeWithNew()
    {
        using (var host = new Form())
        {
            var box = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            host.Controls.Add(box);
            host.Show();
            box.AddReference(typeof(object).Assembly.Location);
            box.Text = "Dim list As New ArrayList()\nlist";
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The inspector and the completion object are private fields, reached through
            // reflection; Refresh loads the referenced types before Show.
            object inspector = box.GetType().GetField("mClassInspector", flags).GetValue(box);
            inspector.GetType().GetMethod("Refresh").Invoke(inspector, null);
            object complete = box.GetType().GetField("mCodeComplete", flags).GetValue(box);
            complete.GetType().GetMethod("Show").Invoke(complete, new object[] { 2, 5 });
            Assert.True((bool)complete.GetType().GetProperty("IsActive").GetValue(complete, null));
            complete.GetType().GetMethod("Hide").Invoke(complete, null);
        }
    }

    [Fact]
    public void InputBoxAnswersTheTypedTextAndKeepsOkOffWhileBlank()
    {
        bool okWhileBlank = true;
        // The timer ticks on the UI thread while InputBox blocks in its modal dialog.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                // Other open forms are skipped, and the timer stops once the dialog is found, so
                // the dialog is handled only once.
                if (form.Name != "InputBox") continue;
                timer.Stop();
                var text = (TextBox)form.Controls["TextBoxInput"];
                var ok = (Button)form.Controls["ButtonOk"];
                text.Text = "   ";
                // Text of only spaces counts as blank, so OK is expected to be disabled at this
                // point.
                okWhileBlank = ok.Enabled;
                text.Text = "Main street";
                ok.PerformClick();
                return;
            }
        };
        timer.Start();
        string answer = Interaction.InputBox("Street?", "Address", "");
        timer.Dispose();

        Assert.False(okWhileBlank);
        Assert.Equal("Main street", answer);
    }
}
