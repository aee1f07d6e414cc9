using System.ComponentModel;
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
    public void Argument_I_starts_the_install_script_which_is_not_on_this_machine()
    {
        var error = Assert.Throws<Win32Exception>(() => new Form1(new[] { "I" }));
        Assert.Contains("InstallNamedInstance", error.StackTrace);
    }
}
