/*
 * A Page subclass whose empty constructor adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DisplayControl.Styles
{
   public class CommonStyle : Page
    {
        public CommonStyle()
        {

        }
    }
}
