/*
 * A four-digit PIN entry control: number buttons append the digit in their Tag, the clear button
 * removes the last digit, and the back button empties the entry and passes its mouse-up on to
 * outside subscribers. After each change the four pin boxes are redrawn from the entry's length.
 * When the fourth digit arrives, the PIN goes to PinEntered and the entry is reset.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media;

namespace DisplayControl
{
    public partial class PinInput : UserControl, IComponentConnector
    {
        public string TitleLabel
        {
            get { return (string)GetValue(TitleLabelProperty); }
            set { SetValue(TitleLabelProperty, value); }
        }
        public event MouseButtonEventHandler BackButtonPreviewMouseUpExternal;
        /// <summary>
        /// Registered with an empty-string default, so TitleLabel reads "" rather than null until
        /// set.
        /// </summary>
        public static readonly DependencyProperty TitleLabelProperty = DependencyProperty.Register("TitleLabel", typeof(string), typeof(PinInput), new PropertyMetadata(""));

        /// <summary>
        /// Digits typed so far, kept between 0 and 4 characters by the handlers' length checks.
        /// </summary>
        private string _pinInput = "";

        public PinInput()
        {
            InitializeComponent();
            _pinInput = "";
            // Shows all four boxes in their empty state before any input.
            PinDisplayUpdate();
        }

        public Action<string> PinEntered { get; set; }

        private void NumberButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            string digit = button.Tag?.ToString();
            if (string.IsNullOrEmpty(digit))
                return;

            // Length can reach exactly 4 but never more, which then triggers submission below.
            if (_pinInput.Length < 4)
                _pinInput += digit;

            PinDisplayUpdate();

            // Example: entry "123" plus tag "4" gives "1234", PinEntered receives "1234", and the
            // entry restarts empty.
            if (_pinInput.Length == 4)
            {
                PinEntered?.Invoke(_pinInput);
                _pinInput = "";
            }
        }

        /// <summary>
        /// Box n shows its b image once at least n digits exist, otherwise its a image; a length of
        /// 2 fills boxes 1 and 2 and leaves 3 and 4 empty.
        /// </summary>
        private void PinDisplayUpdate()
        {
            if (_pinInput.Length >= 1)
            {
                pinBox1b.Visibility = Visibility.Visible;
                pinBox1a.Visibility = Visibility.Hidden;
            }
            else
            {
                pinBox1b.Visibility = Visibility.Hidden;
                pinBox1a.Visibility = Visibility.Visible;
            }

            if (_pinInput.Length >= 2)
            {
                pinBox2b.Visibility = Visibility.Visible;
                pinBox2a.Visibility = Visibility.Hidden;
            }
            else
            {
                pinBox2b.Visibility = Visibility.Hidden;
                pinBox2a.Visibility = Visibility.Visible;
            }

            if (_pinInput.Length >= 3)
            {
                pinBox3b.Visibility = Visibility.Visible;
                pinBox3a.Visibility = Visibility.Hidden;
            }
            else
            {
                pinBox3b.Visibility = Visibility.Hidden;
                pinBox3a.Visibility = Visibility.Visible;
            }

            if (_pinInput.Length >= 4)
            {
                pinBox4b.Visibility = Visibility.Visible;
                pinBox4a.Visibility = Visibility.Hidden;
            }
            else
            {
                pinBox4b.Visibility = Visibility.Hidden;
                pinBox4a.Visibility = Visibility.Visible;
            }
        }

        private void BackButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Gray while pressed; the mouse-up handler restores white.
            BackButton.Background = Brushes.Gray;
        }

        private void BackButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The entry is emptied before subscribers are notified.
            _pinInput = "";
            PinDisplayUpdate();
            BackButton.Background = Brushes.White;
            BackButtonPreviewMouseUpExternal?.Invoke(this, e);
        }

        private void ClearButton_MouseDown(object sender, RoutedEventArgs e)
        {
            // Shows the pressed image by swapping opacities while held.
            ClearButton.Opacity = 0;
            ClearButton_Pressed.Opacity = 1;
        }

        private void ClearButton_MouseUp(object sender, RoutedEventArgs e)
        {
            ClearButton.Opacity = 1;
            ClearButton_Pressed.Opacity = 0;

            // The button image is restored even when there is no digit to remove.
            if (_pinInput.Length == 0)
                return;

            // Drops the last digit, so "123" becomes "12".
            _pinInput = _pinInput.Substring(0, _pinInput.Length - 1);
            PinDisplayUpdate();
        }
    }
}
