/*
 * Lets a signed-in user pick a friend and see thumbnails of the photos linked to that friend. The
 * constructor binds the combo box to the user's friend names. The search button turns the chosen
 * name into a Friends Id, collects PhotoIds from Temporary_PhotoAndFriend, maps each one to a
 * PhotoUrl in Photos, and loads each file into imageList1 and listView1. Each list item's key is
 * the full photo URL, which the double-click handler uses to look up the photo and its album
 * again. The user passed to the constructor goes on to every form opened from here.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    public class SearchPhotoByFriend : Form
    {
        private ComboBox comboBox1;
        private IContainer components = null;
        /// <summary>
        /// Replaced in the constructor by the caller's user; its Id limits every friend query, and
        /// it is passed on to Home and GalleryPhotoView.
        /// </summary>
        private DigitalPhotoManagementSystem.ViewModel.User userLocal = new DigitalPhotoManagementSystem.ViewModel.User();
        private Button button1;
        private Label label1;
        private Label label2;
        private ListView listView1;
        private ImageList imageList1;
        private Button button2;
        private PublicClass pc = new PublicClass();

        public SearchPhotoByFriend(DigitalPhotoManagementSystem.ViewModel.User user)
        {
            this.InitializeComponent();
            this.userLocal = user;
            OleDbConnection oleDbConnection = new OleDbConnection(this.pc.connectionString);
            // Fill opens and closes the connection itself, so no explicit Open is needed; the
            // result table is named FriendName and is Tables[0].
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT [FriendName] FROM [Friends] B WHERE B.[LoginUserId]=" + user.Id, oleDbConnection);
            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "FriendName");
            this.comboBox1.DataSource = dataSet.Tables[0];
            this.comboBox1.DisplayMember = "FriendName";
            // Both members use the name column, so the selected text is the friend name that
            // button1 searches by.
            this.comboBox1.ValueMember = "FriendName";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Both buffers start with 50 slots and double in size whenever the count reaches the
            // length, so the slot at the current count always exists and is null.
            string[] photoUrls = new string[50];
            string[] photoIds = new string[50];
            int photoIdCount = 0;
            int photoUrlCount = 0;
            string friendId = string.Empty;
            // Clearing the list and images first stops results of an earlier search from piling
            // up.
            this.listView1.Items.Clear();
            this.imageList1.Images.Clear();
            if (string.IsNullOrEmpty(this.comboBox1.Text))
            {
                MessageBox.Show("请输入好友名称");
            }
            else
            {
                OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
                connection.Open();
                // The friend name is a positional parameter; TOP 1 returns a single row even if
                // the user has two friends with the same name.
                OleDbCommand command = new OleDbCommand("SELECT top 1 [Id] FROM [Friends] B WHERE B.[LoginUserId]=" + this.userLocal.Id + " AND B.[FriendName]=?", connection);
                command.Parameters.AddWithValue("@FriendName", this.comboBox1.Text);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    friendId = Convert.ToString(reader["Id"]);
                }
                reader.Close();
                // friendId stays empty when no friend row matched, which ends the search with a
                // prompt.
                if (string.IsNullOrEmpty(friendId))
                {
                    connection.Close();
                    MessageBox.Show("请先添加好友");
                }
                else
                {
                    OleDbCommand command2 = new OleDbCommand("SELECT [PhotoId] From [Temporary_PhotoAndFriend] WHERE [FriendId]=" + friendId, connection);
                    OleDbDataReader reader2 = command2.ExecuteReader();
                    while (reader2.Read())
                    {
                        photoIds[photoIdCount] = Convert.ToString(reader2["PhotoId"]);
                        photoIdCount++;
                        if (photoIdCount == photoIds.Length)
                        {
                            Array.Resize(ref photoIds, photoIdCount * 2);
                        }
                    }
                    reader2.Close();
                    // Walks from photoIdCount down to 0 inclusive; the first index visited is one
                    // past the last id and is skipped by the null check. With three ids, indices
                    // 3, 2, 1 and 0 are visited, so URLs come out in reverse of the order they
                    // were read.
                    while (photoIdCount >= 0)
                    {
                        if (!string.IsNullOrEmpty(photoIds[photoIdCount]))
                        {
                            OleDbCommand command3 = new OleDbCommand("SELECT [PhotoUrl] From [Photos] WHERE [PhotosId]=" + photoIds[photoIdCount], connection);
                            OleDbDataReader reader3 = command3.ExecuteReader();
                            while (reader3.Read())
                            {
                                photoUrls[photoUrlCount] = Convert.ToString(reader3["PhotoUrl"]);
                                photoUrlCount++;
                                if (photoUrlCount == photoUrls.Length)
                                {
                                    Array.Resize(ref photoUrls, photoUrlCount * 2);
                                }
                            }
                            reader3.Close();
                        }
                        photoIdCount--;
                    }
                    connection.Close();
                    // Slot 0 is empty only when no URL was collected at all.
                    if (string.IsNullOrEmpty(photoUrls[0]))
                    {
                        MessageBox.Show("没有关于您好友的照片");
                    }
                    else
                    {
                        for (int index = 0; index < photoUrls.Length; index++)
                        {
                            if (!string.IsNullOrEmpty(photoUrls[index]))
                            {
                                Image image;
                                // Files that fail to load are skipped without a message; the
                                // trimmed path is used only for loading.
                                if (this.pc.TryLoadImageFromFile(photoUrls[index].Trim(), out image))
                                {
                                    string photoUrl = photoUrls[index];
                                    // Text after the last backslash becomes the caption:
                                    // C:\Pics\a.jpg gives a.jpg, and a path with no backslash
                                    // gives LastIndexOf -1, so the whole string is kept.
                                    string photoName = photoUrl.Substring(photoUrl.LastIndexOf(@"\") + 1);
                                    this.imageList1.Images.Add(image);
                                    // The item key is the untrimmed URL, and Count - 1 is the
                                    // image just added, so skipped files never shift the indices.
                                    this.listView1.Items.Add(photoUrl, photoName, this.imageList1.Images.Count - 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            DigitalPhotoManagementSystem.ViewModel.Photo photo = new DigitalPhotoManagementSystem.ViewModel.Photo();
            DigitalPhotoManagementSystem.ViewModel.Album album = new DigitalPhotoManagementSystem.ViewModel.Album();
            if (this.listView1.SelectedIndices.Count > 0)
            {
                OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
                connection.Open();
                OleDbCommand command = new OleDbCommand("SELECT TOP 1 * FROM [Photos],[Album] WHERE [PhotoUrl]=? AND [Photos].[AlbumId]=[Album].[AlbumId]", connection);
                // SelectedItems[0].Name is the key given at Items.Add, which is the PhotoUrl.
                command.Parameters.AddWithValue("@PhotoUrl", this.listView1.SelectedItems[0].Name);
                OleDbDataReader reader = command.ExecuteReader();
                // If no row matches, empty Photo and Album objects are still passed to
                // GalleryPhotoView.
                if (reader.Read())
                {
                    photo.PhotoId = Convert.ToInt16(reader["PhotosId"]);
                    photo.PhotoName = Convert.ToString(reader["PhotoName"]);
                    album.AlbumName = Convert.ToString(reader["AlbumName"]);
                }
                reader.Close();
                connection.Close();
                new GalleryPhotoView(photo, album, this.userLocal).Show();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Hiding rather than closing means the FormClosing prompt does not fire here.
            base.Hide();
            new Home(this.userLocal).Show();
        }

        /// <summary>
        /// OK calls Application.ExitThread, which ends this thread's message loop and closes all
        /// its forms; Cancel sets e.Cancel so the form stays open.
        /// </summary>
        private void SearchPhotoByFriend_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("确定退出吗？", "退出", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Application.ExitThread();
            }
            else
            {
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// imageList1 is owned by components, so Dispose releases it; it serves as the list's
        /// LargeImageList for the thumbnails.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SearchPhotoByFriend));
            this.comboBox1 = new ComboBox();
            this.button1 = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.listView1 = new ListView();
            this.imageList1 = new ImageList(this.components);
            this.button2 = new Button();
            base.SuspendLayout();
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(0x17a, 0x39);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0x9c, 0x1d);
            this.comboBox1.TabIndex = 0;
            this.button1.Location = new Point(0x228, 0x39);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x6d, 0x1d);
            this.button1.TabIndex = 1;
            this.button1.Text = "搜索";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0xf7, 0x39);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x7d, 0x15);
            this.label1.TabIndex = 2;
            this.label1.Text = "选择好友：";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("隶书", 26.25f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label2.Location = new Point(0x114, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x15c, 0x23);
            this.label2.TabIndex = 3;
            this.label2.Text = "按好友搜索游览照片";
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.Location = new Point(12, 0x5b);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(920, 0x1a3);
            this.listView1.TabIndex = 4;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DoubleClick += new EventHandler(this.listView1_DoubleClick);
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(0x100, 0x100);
            this.imageList1.TransparentColor = Color.Transparent;
            this.button2.Location = new Point(12, 0x204);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x73, 0x22);
            this.button2.TabIndex = 5;
            this.button2.Text = "返回";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            base.AutoScaleDimensions = new SizeF(12f, 21f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x3b0, 562);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.listView1);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.comboBox1);
            this.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.Margin = new Padding(6, 5, 6, 5);
            this.MaximumSize = new Size(0x3c0, 0x258);
            this.MinimumSize = new Size(0x3c0, 0x258);
            base.Name = "SearchPhotoByFriend";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SearchPhotoByFriend";
            base.FormClosing += new FormClosingEventHandler(this.SearchPhotoByFriend_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
