/*
 * Tests registration through the forms, each starting from Ui.Fresh so no earlier forms, database
 * or album folder carry over. One test opens registration from the login form, registers, then
 * logs in with the same name and password plus the confirm code taken from the login form's
 * private field. The other checks that an empty password and an existing name each raise one
 * message box and insert no row.
 */
namespace DigitalPhotoManagementSystem.Tests
{
    using System.Windows.Forms;
    using Xunit;

    public class RegistrationTests
    {
        private static void Fill(Form form, string name, string password)
        {
            Ui.Get<TextBox>(form, "textBox1").Text = name;
            Ui.Get<TextBox>(form, "textBox2").Text = password;
        }

        [Fact]
        public void RegisteredUserCanLogIn()
        {
            Ui.Fresh();
            Login login = new Login();
            login.Show();
            // Clicking button2 opens another form, which Run hands to the lambda to fill and
            // submit; exactly one message box must appear.
            Assert.Equal(new[] { "注册成功" }, Ui.Run(() => Ui.Click(login, "button2"), form =>
            {
                Fill(form, "bob", "pw");
                Ui.Click(form, "button1");
            }));
            Assert.True(login.Visible);
            Fill(login, "bob", "pw");
            // Copying the private ConfirmCode field lets the login pass whatever code the form
            // generated.
            Ui.Get<TextBox>(login, "textBox3").Text = (string) Ui.Field(login, "ConfirmCode");
            Ui.Run(() => Ui.Click(login, "button1"));
            Assert.Equal(DialogResult.OK, login.DialogResult);
            Assert.Equal("bob", login.user.UserName);
        }

        [Fact]
        public void EmptyOrTakenNameIsRefused()
        {
            // Passing SQL makes Fresh create the schema first, so bob exists before the form
            // opens.
            Ui.Fresh("INSERT INTO LoginUser (UserName, Password) VALUES ('bob', 'pw')");
            Registration registration = new Registration();
            registration.Show();
            Fill(registration, "bob", "");
            Assert.Equal(new[] { "请输入用户名及密码" }, Ui.Run(() => Ui.Click(registration, "button1")));
            Fill(registration, "bob", "other");
            Assert.Equal(new[] { "用户名已存在" }, Ui.Run(() => Ui.Click(registration, "button1")));
            // Still one row: neither refused click inserted anything.
            Assert.Equal(1L, Ui.Sql("SELECT COUNT(*) FROM LoginUser"));
            Assert.True(registration.Visible);
        }
    }
}
