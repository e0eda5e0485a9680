using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DisplayControl
{
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// Last page status stored by setPreviousPageSt. Each screen method passes its own
        /// disp_ctrl_type constant here when it switches pages.
        /// </summary>
        public int mPrevPageSt = 0;
        private bool isPreviousPageSt(int currentSt)
        {
            if ((mPrevPageSt != currentSt) && ((currentSt == (int)EvdeLio.CommMessage.DisplayID.Display_ON) || (currentSt == (int)EvdeLio.CommMessage.DisplayID.Display_OFF_WAIT) || (currentSt == (int)EvdeLio.CommMessage.DisplayID.Display_OFF))) // prevSt≠currentSt and (on or wait or off)
			{
                return true;
			}
			else
			{
                return false;
			}
        }
        /// <summary>
        /// Every caller shown runs this inside Dispatcher.Invoke before disableAllTabItem, so a
        /// status that passes isPreviousPageSt is stored on the UI thread ahead of the page swap.
        /// </summary>
        public void setPreviousPageSt(int currentSt)
        {
            if (isPreviousPageSt(currentSt) == true)
            {
                mPrevPageSt = currentSt;
            }
        }
    }
}
