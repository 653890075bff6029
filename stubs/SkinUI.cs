// Stand-in for DotNetSkin's SkinUI, a commercial window-skinning engine that no registry serves:
// it holds the settings that Login gives it and draws nothing, so the forms keep their own look.
namespace DotNetSkin
{
    using System.IO;
    using System.Windows.Forms;

    public class SkinUI
    {
        public bool Active { get; set; }
        public bool Button { get; set; }
        public bool Caption { get; set; }
        public bool CheckBox { get; set; }
        public bool ComboBox { get; set; }
        public bool ContextMenu { get; set; }
        public int DisableTag { get; set; }
        public bool Edit { get; set; }
        public bool GroupBox { get; set; }
        public ImageList ImageList { get; set; }
        public bool MaiMenu { get; set; }
        public bool Panel { get; set; }
        public bool Progress { get; set; }
        public bool RadioButton { get; set; }
        public bool ScrollBar { get; set; }
        public string SkinFile { get; set; }
        public MemoryStream SkinSteam { get; set; }
        public bool Spin { get; set; }
        public bool StatusBar { get; set; }
        public bool SystemMenu { get; set; }
        public bool TabControl { get; set; }
        public string Text { get; set; }
        public bool ToolBar { get; set; }
        public bool TrackBar { get; set; }
    }
}
