/*
 * Serves as the main window once login succeeds, greeting the user by name. Its search button
 * hides this form and opens SearchPhotoByFriend for the same user. Its decrypt button runs
 * PublicClass.JieMi on the PilyAlbum folder beside the program, resets the IsEncrypted flag and
 * shows the folder path. Closing asks for confirmation: OK ends the whole message loop that
 * Program started, and Cancel keeps the window.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    public class Home : Form
    {
        private Label label1;
        private Button button1;
        private Button button2;
        private IContainer components = null;
        private DigitalPhotoManagementSystem.ViewModel.User userLocal = new DigitalPhotoManagementSystem.ViewModel.User();
        private PublicClass pc = new PublicClass();

        public Home(DigitalPhotoManagementSystem.ViewModel.User user)
        {
            this.InitializeComponent();
            this.userLocal = user;
            this.label1.Text = "欢迎，" + user.UserName;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Hide is used rather than Close, because Close would raise Home_FormClosing and its
            // quit prompt.
            base.Hide();
            new SearchPhotoByFriend(this.userLocal).Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The folder must already exist. Without it, deleting desktop.ini inside it throws
            // before the database is touched.
            this.pc.JieMi(this.pc.applicationPath + @"\PilyAlbum");
            OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
            connection.Open();
            // There is no WHERE clause, so the flag is set to 0 on every LoginUser row, not only
            // the current user's.
            OleDbCommand command = new OleDbCommand("Update [LoginUser] set [IsEncrypted]=0", connection);
            command.ExecuteNonQuery();
            command.Dispose();
            connection.Close();
            MessageBox.Show("解密文件夹成功,相册所在路径：" + this.pc.applicationPath + @"\PilyAlbum");
        }

        private void Home_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("确定退出吗？", "退出", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // ExitThread ends the message loop run by Program and closes every form on this
                // thread, including a search window that is still open.
                Application.ExitThread();
            }
            else
            {
                // Cancelling the event keeps Home open, and with it the running application.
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

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("隶书", 26.25f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.Location = new Point(0x1c, 0x12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.button1.Location = new Point(0x1c, 0x5b);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x113, 0x22);
            this.button1.TabIndex = 1;
            this.button1.Text = "按好友搜索游览照片";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(0x1c, 0x8c);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x113, 0x22);
            this.button2.TabIndex = 2;
            this.button2.Text = "解密文件夹";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            base.AutoScaleDimensions = new SizeF(12f, 21f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x14b, 0xd2);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.label1);
            this.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            base.Margin = new Padding(6, 5, 6, 5);
            base.Name = "Home";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Home";
            base.FormClosing += new FormClosingEventHandler(this.Home_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
