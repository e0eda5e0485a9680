/*
 * Holds the part of the SubWindow window class that keeps its binding model and per-window fields.
 * The nested SubWindowViewModel stores display strings and three flags. Every setter stores the
 * value and then raises PropertyChanged with the property name, which is how bound WPF elements
 * learn to refresh. The outer fields keep the owning DisplayThread, font sizing state, enter/leave
 * timestamps, a stopwatch and a shared reflection handle. It also declares delegate types for
 * press and release handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using EvdeLio;

namespace DisplayControl
{
    /// <summary>
    /// SubWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SubWindow : Window, ISubWindow
    {
        /// <summary>
        /// Each window gets its own Stopwatch, which starts stopped at zero elapsed time. Elapsed
        /// stays zero until Start or Restart is called.
        /// </summary>
        System.Diagnostics.Stopwatch funcChangeMainDisplayStopWatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Because this is static readonly, the lookup runs once per process. GetProperty with
        /// Instance and NonPublic finds UIElement's non-public EventHandlersStore property, and
        /// returns null if the runtime has no property by that name. Any GetValue call through this
        /// handle must therefore allow for null.
        /// </summary>
        private static readonly System.Reflection.PropertyInfo _eventHandlersStoreProperty = typeof(UIElement).GetProperty("EventHandlersStore", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Binding source for the window. Every setter assigns without comparing, so assigning an
        /// unchanged value still raises PropertyChanged. The string passed to OnPropertyChanged
        /// must equal the public property name exactly; passing the backing field name instead
        /// would leave bound controls showing the old value.
        /// </summary>
        public class SubWindowViewModel : INotifyPropertyChanged
        {
            
            /// <summary>
            /// Backing fields start as null strings and false flags, so bound text shows empty
            /// until a setter runs.
            /// </summary>
            private string _AppVersion;
            private string _DisplayTitle;                   //表示タイトル
            private string _DisplayText1;                   //表示テキスト情報１
            private string _DisplayText2;                   //表示テキスト情報２
            private string _DisplayText3;                   //表示テキスト情報３
            private string _PinMsg;                         
            private string _NumeroMsg;
            private string _PrescriptionDate1;
            private string _PrescriptionDate2;
            private string _PrescriptionMedicalInstitutionName1;
            private string _PrescriptionMedicalInstitutionName2;
            private string _PrescriptionSubjectName1;
            private string _PrescriptionSubjectName2;
            private string _Page;
            private string _ReferralDate1;
            private string _ReferralDate2;
            private string _ReferralMedicalInstitutionName1;
            private string _ReferralMedicalInstitutionName2;
            private string _ReferralSubjectName1;
            private string _ReferralSubjectName2;
            private string _Name;
            private bool _SPUsageFlg;
            private bool _SPAuthFlg;
            private bool _PasscodeUsageFlg;


            /// <summary>
            /// The backing field and public name differ here (_AppVersion versus fAppVersion). The
            /// notification carries the public name, because that is what bindings match.
            /// </summary>
            public string fAppVersion
            {
                get { return _AppVersion; }
                set
                {
                    _AppVersion = value;
                    OnPropertyChanged("fAppVersion");
                }
            }
            /// <summary>
            /// The same pattern applies: _DisplayTitle backs fTitle, and the event names fTitle.
            /// </summary>
            public string fTitle
            {
                get { return _DisplayTitle; }
                set
                {
                    _DisplayTitle = value;
                    OnPropertyChanged("fTitle");
                }
            }
            public string fText1
            {
                get { return _DisplayText1; }
                set
                {
                    _DisplayText1 = value;
                    OnPropertyChanged("fText1");
                }
            }
            public string fText2
            {
                get { return _DisplayText2; }
                set
                {
                    _DisplayText2 = value;
                    OnPropertyChanged("fText2");
                }
            }
            public string fText3
            {
                get { return _DisplayText3; }
                set
                {
                    _DisplayText3 = value;
                    OnPropertyChanged("fText3");
                }
            }
            public string fPinMsg
            {
                get { return _PinMsg; }
                set
                {
                    _PinMsg = value;
                    OnPropertyChanged("fPinMsg");
                }
            }

            public string fNumeroMsg
            {
                get { return _NumeroMsg; }
                set
                {
                    _NumeroMsg = value;
                    OnPropertyChanged("fNumeroMsg");
                }
            }

            /// <summary>
            /// Prescription values come in two numbered slots, each with a date, an institution
            /// name and a subject name. Each of the six properties notifies on its own, so filling
            /// one slot takes three assignments and raises three events.
            /// </summary>
            public string fPrescriptionDate1
            {
                get { return _PrescriptionDate1; }
                set
                {
                    _PrescriptionDate1 = value;
                    OnPropertyChanged("fPrescriptionDate1");
                }
            }

            public string fPrescriptionDate2
            {
                get { return _PrescriptionDate2; }
                set
                {
                    _PrescriptionDate2 = value;
                    OnPropertyChanged("fPrescriptionDate2");
                }
            }

            public string fPrescriptionMedicalInstitutionName1
            {
                get { return _PrescriptionMedicalInstitutionName1; }
                set
                {
                    _PrescriptionMedicalInstitutionName1 = value;
                    OnPropertyChanged("fPrescriptionMedicalInstitutionName1");
                }
            }

            public string fPrescriptionMedicalInstitutionName2
            {
                get { return _PrescriptionMedicalInstitutionName2; }
                set
                {
                    _PrescriptionMedicalInstitutionName2 = value;
                    OnPropertyChanged("fPrescriptionMedicalInstitutionName2");
                }
            }

            public string fPrescriptionSubjectName1
            {
                get { return _PrescriptionSubjectName1; }
                set
                {
                    _PrescriptionSubjectName1 = value;
                    OnPropertyChanged("fPrescriptionSubjectName1");
                }
            }

            public string fPrescriptionSubjectName2
            {
                get { return _PrescriptionSubjectName2; }
                set
                {
                    _PrescriptionSubjectName2 = value;
                    OnPropertyChanged("fPrescriptionSubjectName2");
                }
            }

            /// <summary>
            /// The page is kept as a string, so any counting or formatting happens before
            /// assignment.
            /// </summary>
            public string fPage
            {
                get { return _Page; }
                set
                {
                    _Page = value;
                    OnPropertyChanged("fPage");
                }
            }

            /// <summary>
            /// Referral slots follow the prescription layout: two numbered sets of date,
            /// institution name and subject name.
            /// </summary>
            public string fReferralDate1
            {
                get { return _ReferralDate1; }
                set
                {
                    _ReferralDate1 = value;
                    OnPropertyChanged("fReferralDate1");
                }
            }

            public string fReferralDate2
            {
                get { return _ReferralDate2; }
                set
                {
                    _ReferralDate2 = value;
                    OnPropertyChanged("fReferralDate2");
                }
            }

            public string fReferralMedicalInstitutionName1
            {
                get { return _ReferralMedicalInstitutionName1; }
                set
                {
                    _ReferralMedicalInstitutionName1 = value;
                    OnPropertyChanged("fReferralMedicalInstitutionName1");
                }
            }

            public string fReferralMedicalInstitutionName2
            {
                get { return _ReferralMedicalInstitutionName2; }
                set
                {
                    _ReferralMedicalInstitutionName2 = value;
                    OnPropertyChanged("fReferralMedicalInstitutionName2");
                }
            }

            public string fReferralSubjectName1
            {
                get { return _ReferralSubjectName1; }
                set
                {
                    _ReferralSubjectName1 = value;
                    OnPropertyChanged("fReferralSubjectName1");
                }
            }

            public string fReferralSubjectName2
            {
                get { return _ReferralSubjectName2; }
                set
                {
                    _ReferralSubjectName2 = value;
                    OnPropertyChanged("fReferralSubjectName2");
                }
            }

            public string fName
            {
                get { return _Name; }
                set
                {
                    _Name = value;
                    OnPropertyChanged("fName");
                }
            }
            /// <summary>
            /// The three flags drop the f prefix and notify under their own names. These names
            /// match the spUsageFlg, spAuthFlg and passcodeUsageFlg parameters of
            /// ISubWindow.ChangeDisplay, which default to false there.
            /// </summary>
            public bool SPUsageFlg
            {
                get { return _SPUsageFlg; }
                set
                {
                    _SPUsageFlg = value;
                    OnPropertyChanged("SPUsageFlg");
                }
            }
            public bool SPAuthFlg
            {
                get { return _SPAuthFlg; }
                set
                {
                    _SPAuthFlg = value;
                    OnPropertyChanged("SPAuthFlg");
                }
            }
            public bool PasscodeUsageFlg
            {
                get { return _PasscodeUsageFlg; }
                set
                {
                    _PasscodeUsageFlg = value;
                    OnPropertyChanged("PasscodeUsageFlg");
                }
            }

            /// <summary>
            /// WPF's binding engine subscribes here when an element binds to a property of this
            /// instance.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// With no subscribers, the null check makes this a no-op. Otherwise each handler
            /// receives this view model as sender, along with the changed property's name.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        (DateTime, string) enter = (DateTime.Now, "");
        (DateTime, string) leave = (DateTime.Now, "");
        /// <summary>
        /// Starts null, so anything that reads it before an owner is assigned gets null.
        /// </summary>
        DisplayThread mDisplayThread = null;
        double mBasePercentage = 0.6;
        private int mFontSizeCount;
        private int ibtnBaseFontSize;
        /// <summary>
        /// The starting font size is 30; the two int fields above start at 0 by default.
        /// </summary>
        private int initialFontSize = 30;


        /// <summary>
        /// Because MouseEventArgs derives from RoutedEventArgs, parameter contravariance lets a
        /// method taking RoutedEventArgs also be assigned to MatrixPressedFunctions. The reverse
        /// does not hold: a method taking MouseEventArgs cannot be assigned to
        /// MatrixReleasedFunctions.
        /// </summary>
        private delegate void MatrixPressedFunctions(object sender, System.Windows.Input.MouseEventArgs e);
        private delegate void MatrixReleasedFunctions(object sender, RoutedEventArgs e);
    }
}
