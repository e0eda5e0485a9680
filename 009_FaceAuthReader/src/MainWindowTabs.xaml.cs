/*
 * Provides a window with an integer SelectedIndex dependency property, defaulting to 0, that
 * markup can bind to.
 */
using System.Windows;

namespace FaceAuthReader
{
    public partial class MainWindowTabs : Window
    {
        public MainWindowTabs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registering it as a dependency property gives binding and change notification; the
        /// wrapper below must only call GetValue and SetValue, because bindings bypass it.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
          DependencyProperty.Register(
            "SelectedIndex",
            typeof(int),
            typeof(MainWindowTabs),
            new PropertyMetadata(0));

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
    }
}
