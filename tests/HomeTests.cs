/*
 * Drives Home and the friend search window it opens against seeded data. xUnit builds a new
 * instance, and so runs the constructor, before each test. The constructor inserts user amy, three
 * friends, album Trip with three photos and their friend tags, then writes the matching image
 * files. Search opens Home, clicks through to the search window and types a friend's name. The
 * tests check the listed photos, messages, the single-photo view, going back, decrypting and
 * closing.
 */
namespace DigitalPhotoManagementSystem.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using DigitalPhotoManagementSystem.ViewModel;
    using Xunit;

    public class HomeTests
    {
        /// <summary>
        /// Id 1 matches amy's LoginUser row and the owner column of Bob and Carol.
        /// </summary>
        private readonly User amy = new User { Id = 1, UserName = "amy" };

        // amy's friend Bob is on photos a.png and b.png of album Trip, her friend Carol on none;
        // Dan is another user's friend, on ab.png.
        public HomeTests()
        {
            string[] photos = { "ab.png", "a.png", "b.png" };
            // The PhotoUrl values inserted below are these full paths, which GalleryPhotoView
            // later loads.
            string trip = Ui.Album + @"\Trip\";
            Ui.Fresh(
                "INSERT INTO LoginUser VALUES (1, 'amy', 'pw', NULL, 1)",
                "INSERT INTO Friends VALUES (1, 'Bob', 1), (2, 'Carol', 1), (3, 'Dan', 2)",
                "INSERT INTO Album VALUES (1, 'Trip')",
                "INSERT INTO Photos VALUES (1, 'ab.png', '" + trip + "ab.png', 1), (2, 'a.png', '" + trip + "a.png', 1), (3, 'b.png', '" + trip + "b.png', 1)",
                "INSERT INTO Temporary_PhotoAndFriend VALUES (1, 3), (2, 1), (3, 1)");
            // Widths are 10 × (i + 1): ab.png 10, a.png 20 and b.png 30 pixels, all 10 high. An
            // image's width therefore tells which file was loaded.
            for (int i = 0; i < photos.Length; i++)
            {
                using (Bitmap bitmap = new Bitmap(10 * (i + 1), 10))
                {
                    bitmap.Save(trip + photos[i]);
                }
            }
        }

        private SearchPhotoByFriend Search(string friend)
        {
            Home home = new Home(this.amy);
            home.Show();
            Ui.Click(home, "button1");
            // Home hides itself when opening the search, as button1_Click does.
            Assert.False(home.Visible);
            SearchPhotoByFriend search = Ui.Open<SearchPhotoByFriend>();
            Ui.Get<ComboBox>(search, "comboBox1").Text = friend;
            return search;
        }

        private static string[] Names(SearchPhotoByFriend search)
        {
            // Names are sorted so the assertions do not depend on listing order.
            return Ui.Get<ListView>(search, "listView1").Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void SearchFromHomeShowsTheFriendsPhotos()
        {
            SearchPhotoByFriend search = this.Search("Bob");
            ComboBox friends = Ui.Get<ComboBox>(search, "comboBox1");
            // Only amy's friends are offered. Dan, owned by user 2, is absent.
            Assert.Equal(new[] { "Bob", "Carol" }, friends.Items.Cast<object>().Select(friends.GetItemText));
            Assert.Empty(Ui.Run(() => Ui.Click(search, "button1")));
            // ab.png is tagged to Dan, so Bob's search lists just a.png and b.png.
            Assert.Equal(new[] { "a.png", "b.png" }, Names(search));
        }

        [Fact]
        public void SearchShowsAFriendOnFiftyPhotos()
        {
            // Ids 4 to 51 add 48 copies of b.png tagged to Bob. With a.png and b.png, that makes
            // 50.
            for (int id = 4; id < 52; id++)
            {
                Ui.Sql("INSERT INTO Photos SELECT " + id + ", PhotoName, PhotoUrl, AlbumId FROM Photos WHERE PhotosId = 3", "INSERT INTO Temporary_PhotoAndFriend VALUES (" + id + ", 1)");
            }
            SearchPhotoByFriend search = this.Search("Bob");
            Assert.Empty(Ui.Run(() => Ui.Click(search, "button1")));
            Assert.Equal(50, Names(search).Length);
        }

        [Fact]
        public void SearchTellsWhatIsMissing()
        {
            SearchPhotoByFriend search = this.Search("");
            // An empty name, a name not among amy's friends, and a friend on no photo each give
            // one distinct message.
            Assert.Equal(new[] { "请输入好友名称" }, Ui.Run(() => Ui.Click(search, "button1")));
            Ui.Get<ComboBox>(search, "comboBox1").Text = "Dan";
            Assert.Equal(new[] { "请先添加好友" }, Ui.Run(() => Ui.Click(search, "button1")));
            Ui.Get<ComboBox>(search, "comboBox1").Text = "Carol";
            Assert.Equal(new[] { "没有关于您好友的照片" }, Ui.Run(() => Ui.Click(search, "button1")));
            Assert.Empty(Names(search));
        }

        [Fact]
        public void DoubleClickShowsThePhotoAlone()
        {
            SearchPhotoByFriend search = this.Search("Bob");
            Ui.Click(search, "button1");
            ListView list = Ui.Get<ListView>(search, "listView1");
            list.Items.Cast<ListViewItem>().Single(item => item.Text == "b.png").Selected = true;
            // Control.OnDoubleClick is protected, so it is raised through reflection after b.png
            // is selected.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            GalleryPhotoView view = Ui.Open<GalleryPhotoView>();
            // 30 by 10 proves b.png's own file was loaded.
            Assert.Equal(new Size(30, 10), Ui.Get<PictureBox>(view, "pictureBox1").Image.Size);
            // The caption is the album name, " / ", then the photo name, as GalleryPhotoView
            // builds it.
            Assert.Equal("Trip / b.png", Ui.Get<Label>(view, "label1").Text);
            Assert.Empty(Ui.Run(view.Close));
            Assert.True(view.IsDisposed);
            // Closing the photo window disposes it and leaves the search window showing.
            Assert.True(search.Visible);
        }

        [Fact]
        public void BackGoesHome()
        {
            SearchPhotoByFriend search = this.Search("Bob");
            Ui.Click(search, "button2");
            Assert.False(search.Visible);
            Assert.True(Ui.Open<Home>().Visible);
        }

        [Fact]
        public void DecryptUndoesTheEncryption()
        {
            Directory.CreateDirectory(Ui.Album);
            // The folder is created and marked first, because JieMi needs the folder to exist.
            Ui.Pc.JiaMi(Ui.Album);
            Home home = new Home(this.amy);
            home.Show();
            Assert.Single(Ui.Run(() => Ui.Click(home, "button2")));
            Assert.False(File.Exists(Path.Combine(Ui.Album, "desktop.ini")));
            // The decrypt button resets IsEncrypted in the database as well as removing
            // desktop.ini.
            Assert.Equal(0L, Ui.Sql("SELECT IsEncrypted FROM LoginUser"));
        }

        [Fact]
        public void ClosingAsksAndQuits()
        {
            Ui.Quitting(() =>
            {
                Home home = new Home(this.amy);
                home.Show();
                // Cancel on the quit prompt keeps the window open.
                Assert.Equal(new[] { "确定退出吗？" }, Ui.Run(home.Close, DialogResult.Cancel));
                Assert.True(home.Visible);
                SearchPhotoByFriend search = this.Search("Bob");
                Assert.Equal(new[] { "确定退出吗？" }, Ui.Run(search.Close, DialogResult.Cancel));
                Assert.True(search.Visible);
                // OK ends the thread's message loop, so Home is disposed together with the search
                // window.
                Ui.Run(search.Close, DialogResult.OK);
                Assert.True(search.IsDisposed);
                Assert.True(home.IsDisposed);
            });
        }
    }
}
