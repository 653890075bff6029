/*
 * Exercises the Login form: its confirm-code picture, the message for each kind of wrong input, a
 * right login that prepares the album folder, clearing the fields, and exiting. Parallel runs are
 * turned off because every PublicClass points at the same database file and album folder beside
 * the program. Tests running at once would overwrite each other's rows and folders. Each test
 * builds its own Login and shows it without blocking, so it can fill and click the controls.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DigitalPhotoManagementSystem.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class LoginTests
    {
        private static Login Open()
        {
            Login login = new Login();
            login.Show();
            return login;
        }

        private static void Fill(Login login, string name, string password, string code)
        {
            Ui.Get<TextBox>(login, "textBox1").Text = name;
            Ui.Get<TextBox>(login, "textBox2").Text = password;
            Ui.Get<TextBox>(login, "textBox3").Text = code;
        }

        [Fact]
        public void ShowsCodePictureAndDrawsANewOne()
        {
            Ui.Fresh();
            Login login = Open();
            PictureBox picture = Ui.Get<PictureBox>(login, "pictureBox1");
            Image first = picture.Image;
            // 61 by 21 is the bitmap size PublicClass.CreateConfirmCode draws.
            Assert.Equal(new Size(61, 21), first.Size);
            Assert.Matches("^[0-9]{4}$", (string) Ui.Field(login, "ConfirmCode"));
            Ui.Click(login, "button3");
            // button3 replaces the picture with a new one.
            Assert.NotSame(first, picture.Image);
        }

        [Fact]
        public void WrongInputGivesItsMessage()
        {
            Ui.Fresh("INSERT INTO LoginUser (UserName, Password) VALUES ('amy', 'pw')");
            Login login = Open();
            string code = (string) Ui.Field(login, "ConfirmCode");
            Image picture = Ui.Get<PictureBox>(login, "pictureBox1").Image;
            Fill(login, "amy", "", code);
            Assert.Equal(new[] { "请输入用户名及密码" }, Ui.Run(() => Ui.Click(login, "button1")));
            // A failed attempt with a missing field draws a new code picture.
            Assert.NotSame(picture, Ui.Get<PictureBox>(login, "pictureBox1").Image);
            picture = Ui.Get<PictureBox>(login, "pictureBox1").Image;
            Fill(login, "amy", "pw", "");
            Assert.Equal(new[] { "请输入验证码" }, Ui.Run(() => Ui.Click(login, "button1")));
            Assert.NotSame(picture, Ui.Get<PictureBox>(login, "pictureBox1").Image);
            code = (string) Ui.Field(login, "ConfirmCode");
            // Picking "4321" only when the code is "1234" guarantees a wrong code.
            Fill(login, "amy", "pw", code == "1234" ? "4321" : "1234");
            Assert.Equal(new[] { "验证码错误，请检查" }, Ui.Run(() => Ui.Click(login, "button1")));
            Fill(login, "amy", "wrong", code);
            Assert.Equal(new[] { "用户名或密码错误" }, Ui.Run(() => Ui.Click(login, "button1")));
            // After every failure, no login time is stored and no album folder is created.
            Assert.Null(Ui.Sql("SELECT UserLoginTime FROM LoginUser"));
            Assert.False(Directory.Exists(Ui.Album));
        }

        [Fact]
        public void RightLoginMakesTheAlbumAndOpens()
        {
            Ui.Fresh("INSERT INTO LoginUser (UserName, Password) VALUES ('amy', 'pw')");
            Login login = Open();
            Fill(login, "amy", "pw", (string) Ui.Field(login, "ConfirmCode"));
            List<string> texts = Ui.Run(() => Ui.Click(login, "button1"), DialogResult.OK);
            Assert.Equal(2, texts.Count);
            // The second message carries the album folder path.
            Assert.EndsWith(Ui.Album, texts[1]);
            Assert.Equal(DialogResult.OK, login.DialogResult);
            // The single row inserted for amy gets Id 1, which Login hands on in its user.
            Assert.Equal(1L, login.user.Id);
            Assert.Equal("amy", login.user.UserName);
            Assert.NotNull(Ui.Sql("SELECT UserLoginTime FROM LoginUser"));
            Assert.Equal(1L, Ui.Sql("SELECT IsEncrypted FROM LoginUser"));
            // A right login marks the folder, as PublicClass.JiaMi does, and sets IsEncrypted to
            // 1.
            Assert.True(File.Exists(Path.Combine(Ui.Album, "desktop.ini")));

            Directory.Delete(Ui.Album, true);
            login = Open();
            Fill(login, "amy", "pw", (string) Ui.Field(login, "ConfirmCode"));
            // With the folder gone, only one message appears. Answering it with Cancel still ends
            // the login with OK, but leaves the folder unmarked and IsEncrypted at 0.
            Assert.Single(Ui.Run(() => Ui.Click(login, "button1"), DialogResult.Cancel));
            Assert.Equal(DialogResult.OK, login.DialogResult);
            Assert.Equal(0L, Ui.Sql("SELECT IsEncrypted FROM LoginUser"));
            Assert.False(File.Exists(Path.Combine(Ui.Album, "desktop.ini")));
        }

        [Fact]
        public void ClearEmptiesTheFields()
        {
            Ui.Fresh();
            Login login = Open();
            Fill(login, "amy", "pw", "1234");
            Ui.Click(login, "button4");
            // Joining all three texts checks that each box was emptied.
            Assert.Equal("", Ui.Get<TextBox>(login, "textBox1").Text + Ui.Get<TextBox>(login, "textBox2").Text + Ui.Get<TextBox>(login, "textBox3").Text);
        }

        [Fact]
        public void ExitAsksAndQuits()
        {
            Ui.Fresh();
            Ui.Quitting(() =>
            {
                Login login = Open();
                Assert.Equal(new[] { "确定退出应用?" }, Ui.Run(() => Ui.Click(login, "button5"), DialogResult.Cancel));
                // Cancel on the exit prompt keeps Login open. OK disposes it.
                Assert.False(login.IsDisposed);
                Ui.Run(() => Ui.Click(login, "button5"), DialogResult.OK);
                Assert.True(login.IsDisposed);
            });
        }
    }
}
