/*
 * Holds a screen device path and a Rectangle of bounds as plain properties whose setters store any
 * value without checks.
 */
using System.Drawing;

namespace CommonExt
{
    public class MyData
    {
        private string _Reg_ScreenDevPath;
        private Rectangle _Bounds;

        public string Reg_ScreenDevPath
        {
            get { return _Reg_ScreenDevPath; }
            set { _Reg_ScreenDevPath = value; }
        }

        public Rectangle Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }
    }
}
