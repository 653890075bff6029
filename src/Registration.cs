/*
 * Registers a new login. The button requires both fields, checks LoginUser for an existing row
 * with that name, and inserts name and password only when none is found, then closes the form. A
 * taken name or an empty field shows a message and leaves the form open for another try.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    public class Registration : Form
    {
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Button button1;
        private IContainer components = null;
        private PublicClass pc = new PublicClass();

        public Registration()
        {
            this.InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Only empty text is refused, so a name or password of spaces passes.
            if (string.IsNullOrEmpty(this.textBox1.Text) || string.IsNullOrEmpty(this.textBox2.Text))
            {
                MessageBox.Show("请输入用户名及密码");
                return;
            }
            OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
            connection.Open();
            // OLE DB binds "?" marks by position. The names given to AddWithValue are ignored, so
            // the order of the calls must match the order of the marks.
            OleDbCommand command = new OleDbCommand("SELECT * FROM [LoginUser] WHERE [UserName]=?", connection);
            command.Parameters.AddWithValue("@UserName", this.textBox1.Text);
            OleDbDataReader reader = command.ExecuteReader();
            // One row is enough to show the name is taken. The reader is closed before the same
            // connection runs the insert.
            bool taken = reader.Read();
            reader.Close();
            if (taken)
            {
                connection.Close();
                MessageBox.Show("用户名已存在");
                return;
            }
            OleDbCommand command2 = new OleDbCommand("INSERT INTO [LoginUser] ([UserName],[Password]) VALUES (?,?)", connection);
            command2.Parameters.AddWithValue("@UserName", this.textBox1.Text);
            // The password is stored exactly as typed. Its box limits it to 20 characters, while
            // the name box sets no limit.
            command2.Parameters.AddWithValue("@Password", this.textBox2.Text);
            command2.ExecuteNonQuery();
            command2.Dispose();
            connection.Close();
            MessageBox.Show("注册成功");
            base.Close();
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
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.button1 = new Button();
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
            this.label1.TabIndex = 2;
            this.label1.Text = "注册";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("隶书", 15f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label2.Location = new Point(0x3b, 0x33);
            this.label2.Name = "label2";
            this.label2.TabIndex = 3;
            this.label2.Text = "用户名：";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label3.Location = new Point(0x49, 0x5f);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "密码：";
            this.button1.Location = new Point(0xab, 0x94);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x4b, 0x17);
            this.button1.TabIndex = 5;
            this.button1.Text = "注册";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x18f, 0xc8);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox2);
            base.Controls.Add(this.textBox1);
            base.Name = "Registration";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Registration";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
