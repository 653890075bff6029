/*
 * Gathers helpers that every form creates its own instance of. Each instance points its connection
 * string at the same PhotoAlbum.mdb beside the program, builds confirm-code pictures, marks and
 * unmarks the album folder, and loads images from disk.
 */
namespace DigitalPhotoManagementSystem
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public class PublicClass
    {
        // The program's folder, as Application.StartupPath gives it, but also right under a test host.
        public string applicationPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        public string connectionString;

        public PublicClass()
        {
            // For an applicationPath of C:\App, this gives Data Source=C:\App\PhotoAlbum.mdb. The
            // TrimEnd on applicationPath keeps the joined path free of a doubled separator.
            this.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(this.applicationPath, "PhotoAlbum.mdb");
        }

        public Stream CreateConfirmCode(string code)
        {
            // The picture is 61 by 21 pixels, with the text drawn from (3, 1). Text longer than
            // the box is cut off.
            Bitmap bitmap = new Bitmap(0x3d, 0x15);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            Font font = new Font("Arial", 12f, FontStyle.Bold | FontStyle.Italic);
            graphics.DrawString(code, font, Brushes.DarkBlue, 3f, 1f);
            font.Dispose();
            graphics.Dispose();
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            bitmap.Dispose();
            // The stream is rewound so the caller reads the PNG from its first byte. The caller
            // owns it from here.
            stream.Position = 0;
            return stream;
        }

        public void JiaMi(string folder)
        {
            // Explorer honours a folder's desktop.ini only when the folder carries the System
            // attribute. Any existing desktop.ini is overwritten.
            File.WriteAllText(Path.Combine(folder, "desktop.ini"), "[.ShellClassInfo]\r\nCLSID={20D04FE0-3AEA-1069-A2D8-08002B30309D}\r\n");
            File.SetAttributes(folder, FileAttributes.Directory | FileAttributes.System);
        }

        public void JieMi(string folder)
        {
            File.Delete(Path.Combine(folder, "desktop.ini"));
            // The attributes are reset to a plain directory, which also drops any others the
            // folder had, such as Hidden.
            File.SetAttributes(folder, FileAttributes.Directory);
        }

        public bool TryLoadImageFromFile(string path, out Image image)
        {
            image = null;
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                // Reading the bytes into memory first leaves the file unlocked while the Image is
                // alive.
                image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
