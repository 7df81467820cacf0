// Stand-in for the Windows Script Host shortcut objects (COM library IWshRuntimeLibrary) that
// LMBCHelper (003) and UserShortcutCreator (009) use to make "Mobile Broadband.lnk".
// Only the members they call. Save() writes a plain text file holding the shortcut's
// properties at the path given to CreateShortcut, in place of a Windows .lnk file.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShortcut : IWshShortcut
    {
        private readonly string m_fullName;

        public WshShortcut(string fullName)
        {
            m_fullName = fullName;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        public void Save()
        {
            File.WriteAllText(m_fullName, "[Shortcut]\r\nTargetPath=" + TargetPath + "\r\nWorkingDirectory=" + WorkingDirectory + "\r\n");
        }
    }

    public class WshShell
    {
        /// <summary>Builds the shortcut object only; nothing is written until Save().</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShellClass : WshShell
    {
    }
}
