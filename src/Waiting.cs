/*
 * Defines a borderless window, centred on screen, that holds only a fixed label about login in
 * progress. It has no behaviour beyond its layout.
 */
namespace DigitalPhotoManagementSystem
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Waiting : Form
    {
        private Label label1;
        private IContainer components = null;

        public Waiting()
        {
            this.InitializeComponent();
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
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.Location = new Point(0x1c, 0x1c);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "正在登录，请稍候…";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x100, 0x4b);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "Waiting";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Waiting";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
