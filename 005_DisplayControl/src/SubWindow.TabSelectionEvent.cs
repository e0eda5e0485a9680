/*
 * Adds to the partial SubWindow window a public event that hands subscribers an integer and a
 * string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using LibSPMonitor;
using HardwareDriver;
using System.Windows.Threading;

namespace DisplayControl
{
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// Field-like event stays null until a handler subscribes, so raising it needs a null
        /// check.
        /// </summary>
        public event Action<int, string> TabSelectionChanged;
    }
}
