/*
 * Shows a single photo in its own window, captioned with the album name and the photo name. The
 * constructor looks up the photo's stored file path by its PhotosId, then loads the file through
 * PublicClass.TryLoadImageFromFile. If there is no row, no file, or the data is not an image, the
 * window still opens with an empty picture box. The user passed in is kept in a field.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    public class GalleryPhotoView : Form
    {
        private Label label1;
        private PictureBox pictureBox1;
        private IContainer components = null;
        private DigitalPhotoManagementSystem.ViewModel.User userLocal = new DigitalPhotoManagementSystem.ViewModel.User();
        private PublicClass pc = new PublicClass();

        public GalleryPhotoView(DigitalPhotoManagementSystem.ViewModel.Photo photo, DigitalPhotoManagementSystem.ViewModel.Album album, DigitalPhotoManagementSystem.ViewModel.User user)
        {
            this.InitializeComponent();
            this.userLocal = user;
            this.label1.Text = album.AlbumName + " / " + photo.PhotoName;
            OleDbConnection connection = new OleDbConnection(this.pc.connectionString);
            connection.Open();
            // The PhotoUrl column holds the full path to the image file. PhotoId is an int, so the
            // key is written into the SQL text as digits.
            OleDbCommand command = new OleDbCommand("SELECT [PhotoUrl] From [Photos] WHERE [PhotosId]=" + photo.PhotoId, connection);
            OleDbDataReader reader = command.ExecuteReader();
            // Only the first matching row is used. When there is none, nothing is loaded and the
            // picture box stays blank.
            if (reader.Read())
            {
                Image image;
                // Trim drops padding around the stored path before the existence check. A false
                // result leaves the form usable without an image.
                if (this.pc.TryLoadImageFromFile(Convert.ToString(reader["PhotoUrl"]).Trim(), out image))
                {
                    this.pictureBox1.Image = image;
                }
            }
            // The reader is closed before its connection. The connection is opened and closed
            // within this constructor.
            reader.Close();
            connection.Close();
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
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.pictureBox1.Location = new Point(12, 0x2d);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x300, 0x1e0);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            base.AutoScaleDimensions = new SizeF(12f, 21f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x318, 0x219);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.label1);
            this.Font = new Font("隶书", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            base.Margin = new Padding(6, 5, 6, 5);
            base.Name = "GalleryPhotoView";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GalleryPhotoView";
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
