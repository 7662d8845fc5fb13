// Stand-in for the Windows-only ActiveX skin control (AxXtremeSkinFramework, XtremeSkinFramework):
// no skin is loaded or applied; GetColor gives the system colour of the element asked for.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XtremeSkinFramework;

namespace AxXtremeSkinFramework
{
    public class AxSkinFramework : Control, ISupportInitialize
    {
        public AxSkinFramework()
        {
            Visible = false;
        }

        public AxHost.State OcxState { get; set; }
        public SkinFrameworkApplyOptions ApplyOptions;
        public bool AutoApplyNewWindows;
        public bool AutoApplyNewThreads;
        public void LoadSkin(string path, string iniFileName) { }
        public void ApplyWindow(int hWnd) { }
        public void BeginInit() { }
        public void EndInit() { }

        public Color GetColor(XTPColorManagerColor color)
        {
            return Color.FromKnownColor((KnownColor)color);
        }
    }
}

namespace XtremeSkinFramework
{
    public enum SkinFrameworkApplyOptions { xtpSkinApplyColors }

    /// <summary>
    /// Each element's value is the KnownColor of its system colour.
    /// </summary>
    public enum XTPColorManagerColor { xtpColorBtnFace = KnownColor.Control }
}
