// Stand-in for Windows Script Host's WScript.Shell COM object (wshom.ocx, IWshRuntimeLibrary).
// Only CreateShortcut, which 016 InstallerTool calls. There are no .lnk files off Windows: the
// shortcut object holds only its path. 016 casts the result to its
// own embedded IWshShortcut COM interface, which this plain object does not implement.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink) => new WshShortcut { FullName = pathLink };
    }

    public class WshShortcut
    {
        public string FullName { get; set; }
    }
}
