// Stand-in for the Windows Script Host's WshShell COM object, which these machines lack (see
// README.md): only CreateShortcut. Save writes a plain text file at exactly the path given,
// holding the shortcut's target, icon location and description.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Creates shortcut objects.
    /// </summary>
    public class WshShell
    {
        public Object CreateShortcut(String cs_PathLink)
        {
            return new WshShortcut(cs_PathLink);
        }
    }

    /// <summary>
    /// A shortcut that is written to its file by Save.
    /// </summary>
    internal class WshShortcut : IWshShortcut
    {
        private String _PathLink;

        internal WshShortcut(String ws_PathLink)
        {
            this._PathLink = ws_PathLink;
        }

        public String Description { get; set; }

        public String IconLocation { get; set; }

        public String TargetPath { get; set; }

        // The interface's slot placeholders; nothing calls them.
        void IWshShortcut._VtblGap1_3() { }

        void IWshShortcut._VtblGap2_2() { }

        void IWshShortcut._VtblGap3_1() { }

        void IWshShortcut._VtblGap4_5() { }

        public void Save()
        {
            File.WriteAllLines(this._PathLink, new String[]
            {
                "TargetPath=" + this.TargetPath,
                "IconLocation=" + this.IconLocation,
                "Description=" + this.Description
            });
        }
    }
}
