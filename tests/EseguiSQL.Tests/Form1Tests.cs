/*
 * Builds EseguiSQL's main form without a user, once with no arguments and once with "I". With "I"
 * a message box has to be caught and closed from a timer so that the form's construction and Show
 * can return.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using EseguiSQL;
using Xunit;

public class Form1Tests
{
    [Fact]
    public void Form_builds_with_its_icon_and_shows()
    {
        using (var form = new Form1(new string[0]))
        {
            form.Show();
            Assert.True(form.Visible);
            Assert.Equal("SQL SERVER", form.Text);
            Assert.NotNull(form.Icon);
        }
    }

    [Fact]
    public void Argument_I_starts_the_install_script_and_says_why_it_did_not_start_when_it_is_not_on_this_machine()
    {
        string messaggio = null;
        // The Windows Forms timer ticks inside the modal box's message loop. It reads the box text
        // by reflection, closes the first open form and stops itself.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                // Mono's MessageBoxForm keeps the text in msgbox_text.
                messaggio = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                form.Close(); timer.Stop(); break;
            }
        };
        timer.Start();
        using (var form = new Form1(new[] { "I" }))
        {
            form.Show();
            Assert.True(form.Visible);
        }
        timer.Dispose();
        Assert.Equal(new Win32Exception(2).Message, messaggio);
    }
}
