/*
 * Shows a login dialog that checks a user name, password and a four-digit picture code against the
 * LoginUser table. The expected code lives in ConfirmCode and is made anew at construction, on the
 * refresh button and whenever a field is left empty; each time, the picture box gets an image
 * built from that code. A successful check fills the public user field, stamps the login time,
 * recreates the album folder if it is missing and offers to encrypt it. It then briefly shows a
 * Waiting form and closes this form with DialogResult.OK.
 */
namespace DigitalPhotoManagementSystem
{
    using DotNetSkin;
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class Login : Form
    {
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox textBox3;
        private PictureBox pictureBox1;
        private IContainer components = null;
        private PublicClass pc = new PublicClass();
        /// <summary>
        /// Expected text for textBox3, compared by exact string equality, so stray spaces typed
        /// around the code make the match fail.
        /// </summary>
        private string ConfirmCode = string.Empty;
        private SkinUI skinUI1;
        /// <summary>
        /// Stays null until a typed code matches, then becomes a new User that is filled from the
        /// matched row before DialogResult is set to OK.
        /// </summary>
        public DigitalPhotoManagementSystem.ViewModel.User user;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;

        public Login()
        {
            this.InitializeComponent();
            // Next(1000, 9999) excludes the upper bound, so codes run from 1000 to 9998 and always
            // have four digits.
            this.ConfirmCode = new Random().Next(1000, 9999).ToString();
            this.pictureBox1.Image = Image.FromStream(this.pc.CreateConfirmCode(this.ConfirmCode));
        }

        /// <summary>
        /// Checks run in this order: empty name or password, then empty code, then the code match;
        /// only a matching code reaches the database.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBox1.Text) || string.IsNullOrEmpty(this.textBox2.Text))
            {
                MessageBox.Show("请输入用户名及密码");
                this.ConfirmCode = new Random().Next(1000, 9999).ToString();
                this.pictureBox1.Image = Image.FromStream(this.pc.CreateConfirmCode(this.ConfirmCode));
            }
            else if (string.IsNullOrEmpty(this.textBox3.Text))
            {
                MessageBox.Show("请输入验证码");
                this.ConfirmCode = new Random().Next(1000, 9999).ToString();
                this.pictureBox1.Image = Image.FromStream(this.pc.CreateConfirmCode(this.ConfirmCode));
            }
            else if (this.textBox3.Text == this.ConfirmCode)
            {
                this.user = new DigitalPhotoManagementSystem.ViewModel.User();
                OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
                connection.Open();
                bool userFound = true;
                // OleDb binds the ? placeholders by position and ignores the parameter names, so
                // the two AddWithValue calls must stay in this order.
                OleDbCommand command = new OleDbCommand("SELECT * FROM [LoginUser] WHERE [UserName]=? AND [Password]=?", connection);
                command.Parameters.AddWithValue("@UserName", this.textBox1.Text);
                command.Parameters.AddWithValue("@Password", this.textBox2.Text);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    this.user.Id = Convert.ToInt64(reader["LoginUserId"]);
                    this.user.UserName = Convert.ToString(reader["UserName"]);
                }
                else
                {
                    MessageBox.Show("用户名或密码错误");
                    userFound = false;
                }
                // The reader is closed before the next command runs on the same connection.
                reader.Close();
                if (userFound)
                {
                    OleDbCommand command2 = new OleDbCommand("Update [LoginUser] SET [UserLoginTime]='" + DateTime.Now + "' Where [LoginUserId]=" + this.user.Id, connection);
                    command2.ExecuteNonQuery();
                    command2.Dispose();
                    // The folder is checked only after a successful login; if it already exists,
                    // the encryption prompt is skipped and IsEncrypted is left as it was.
                    if (!Directory.Exists(this.pc.applicationPath + @"\PilyAlbum"))
                    {
                        Directory.CreateDirectory(this.pc.applicationPath + @"\PilyAlbum");
                        // OK runs JiaMi on the new folder and records IsEncrypted=1; Cancel
                        // records 0.
                        if (MessageBox.Show("相册文件夹被被移往别处，系统将在原路径下重新创建一个，是否选择对相册进行加密？", "是否加密", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            this.pc.JiaMi(this.pc.applicationPath + @"\PilyAlbum");
                            OleDbCommand command3 = new OleDbCommand("Update [LoginUser] set [IsEncrypted]=1", connection);
                            command3.ExecuteNonQuery();
                            command3.Dispose();
                            MessageBox.Show("加密相册成功,如用户想取消加密可点击Home页面中的“解密文件夹”按钮,P.S相册所在路径：" + this.pc.applicationPath + @"\PilyAlbum");
                        }
                        else
                        {
                            OleDbCommand command4 = new OleDbCommand("Update [LoginUser] set [IsEncrypted]=0", connection);
                            command4.ExecuteNonQuery();
                            command4.Dispose();
                        }
                    }
                    connection.Close();
                    base.Hide();
                    Waiting waiting = new Waiting();
                    waiting.Show();
                    waiting.Activate();
                    // DoEvents lets the Waiting form paint before Thread.Sleep blocks the UI
                    // thread for one second.
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    waiting.Close();
                    waiting.Dispose();
                    // DialogResult.OK is set only on this path, so the caller can tell a
                    // successful login from any other way of closing.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
                else
                {
                    connection.Close();
                }
            }
            else
            {
                // A wrong code keeps the same ConfirmCode and image, so the user can retype
                // against the image still shown.
                MessageBox.Show("验证码错误，请检查");
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.ConfirmCode = new Random().Next(1000, 9999).ToString();
            this.pictureBox1.Image = Image.FromStream(this.pc.CreateConfirmCode(this.ConfirmCode));
        }

        /// <summary>
        /// ShowDialog blocks until the registration form closes; this form stays hidden meanwhile
        /// and is shown again afterwards.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            base.Hide();
            new Registration().ShowDialog();
            base.Show();
        }

        /// <summary>
        /// Clears the three inputs but keeps the current ConfirmCode and its image.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            this.textBox1.Text = null;
            this.textBox2.Text = null;
            this.textBox3.Text = null;
        }

        private void button5_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定退出应用?", "确定退出应用询问对话框", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Application.Exit();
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
        /// Builds the controls and wires the Click handlers; textBox2 masks input with '*' and caps
        /// it at 20 characters, and equal MinimumSize and MaximumSize fix the window size.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Login));
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.textBox3 = new TextBox();
            this.pictureBox1 = new PictureBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            this.button5 = new Button();
            this.skinUI1 = new SkinUI();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.textBox1.Location = new Point(180, 0x33);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(0x6c, 0x15);
            this.textBox1.TabIndex = 0;
            this.textBox2.Location = new Point(180, 0x5f);
            this.textBox2.MaxLength = 20;
            this.textBox2.Name = "textBox2";
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new Size(0x6c, 0x15);
            this.textBox2.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("隶书", 26.25f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.Location = new Point(0x91, -5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x59, 0x23);
            this.label1.TabIndex = 2;
            this.label1.Text = "登录";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("隶书", 15f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label2.Location = new Point(0x3b, 0x33);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x5d, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "用户名：";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label3.Location = new Point(0x49, 0x5f);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x4f, 0x15);
            this.label3.TabIndex = 4;
            this.label3.Text = "密码：";
            this.label4.AutoSize = true;
            this.label4.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label4.Location = new Point(50, 0x88);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x66, 0x15);
            this.label4.TabIndex = 5;
            this.label4.Text = "验证码：";
            this.textBox3.Location = new Point(180, 0x88);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(0x6c, 0x15);
            this.textBox3.TabIndex = 6;
            this.pictureBox1.Location = new Point(310, 0x88);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x3d, 0x15);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            this.button1.Location = new Point(90, 0xc1);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x4b, 0x17);
            this.button1.TabIndex = 8;
            this.button1.Text = "登录";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(9, 0xc1);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x4b, 0x17);
            this.button2.TabIndex = 9;
            this.button2.Text = "注册";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button3.Font = new Font("宋体", 7f);
            this.button3.Location = new Point(0x125, 0xa3);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x5d, 0x16);
            this.button3.TabIndex = 10;
            this.button3.Text = "看不清，换一张";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button4.Location = new Point(0xab, 0xc1);
            this.button4.Name = "button4";
            this.button4.Size = new Size(0x4b, 0x17);
            this.button4.TabIndex = 11;
            this.button4.Text = "置空";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            this.button5.Location = new Point(0xfc, 0xc1);
            this.button5.Name = "button5";
            this.button5.Size = new Size(0x4b, 0x17);
            this.button5.TabIndex = 12;
            this.button5.Text = "退出";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.button5_Click);
            this.skinUI1.Active = true;
            this.skinUI1.Button = true;
            this.skinUI1.Caption = true;
            this.skinUI1.CheckBox = true;
            this.skinUI1.ComboBox = true;
            this.skinUI1.ContextMenu = true;
            this.skinUI1.DisableTag = 0x3e7;
            this.skinUI1.Edit = true;
            this.skinUI1.GroupBox = true;
            this.skinUI1.ImageList = null;
            this.skinUI1.MaiMenu = true;
            this.skinUI1.Panel = true;
            this.skinUI1.Progress = true;
            this.skinUI1.RadioButton = true;
            this.skinUI1.ScrollBar = true;
            this.skinUI1.SkinFile = null;
            this.skinUI1.SkinSteam = (MemoryStream) manager.GetObject("skinUI1.SkinSteam");
            this.skinUI1.Spin = true;
            this.skinUI1.StatusBar = true;
            this.skinUI1.SystemMenu = true;
            this.skinUI1.TabControl = true;
            this.skinUI1.Text = "Mycontrol1=edit\r\nMycontrol2=edit\r\n";
            this.skinUI1.ToolBar = true;
            this.skinUI1.TrackBar = true;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.ClientSize = new Size(0x18f, 0x106);
            base.Controls.Add(this.button5);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.textBox3);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox2);
            base.Controls.Add(this.textBox1);
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            this.MaximumSize = new Size(0x19f, 300);
            this.MinimumSize = new Size(0x19f, 300);
            base.Name = "Login";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Login";
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
