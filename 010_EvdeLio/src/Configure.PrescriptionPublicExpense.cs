/*
 * Exposes prescription, public-expense, OCR and test-response settings of the partial Configure
 * class as static properties backed by a store that is reached through
 * getStringValue/setStringValue, getInt32Value/setInt32Value, getRegistry and setUInt32Value.
 * Every string and int getter uses the same lazy seeding: it reads the named value, and if the
 * value is missing (null for strings, DEF_GETINTVALUE_FAIL for ints) it writes a default back and
 * returns that default, so the first read on a fresh store fills it in. If that write throws, the
 * message is logged through ReaderLog, or dropped silently for the OCR settings, and the missing
 * marker is returned instead. The uint getters only call getRegistry with 0 as the second
 * argument. No property keeps its own copy of a value, so each get goes to the store again and
 * each set writes straight to it.
 */
using System;
using System.Web;
using System.IO.Pipes;
using System.Security.Principal;
using System.Security.AccessControl;
using NAudio.Wave;
using Microsoft.Win32;
using System.Windows.Interop;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// 入力UIの固定タイトル。
        /// 処方箋等有効期限エラー
        /// </summary>
        public static string DEF_PRESCRIPTION_EXPIRED_TITLE
        {
            // The read at the top is outside the try block, so only a failure of the default
            // write-back is caught here. An exception thrown by getStringValue itself goes to the
            // caller. Every string getter in this class has the same layout.
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PRESCRIPTION_EXPIRED_TITLE);
                // Only null counts as "not set yet". Any non-null value, including an empty
                // string, is returned as it is and is not replaced by the default.
                if(rtn == null)
                {
                    //タイトルはアプリケーションコードで定義する
                    try
                    {
                        // The default is written before rtn is assigned. If setStringValue throws,
                        // rtn stays null and the getter returns null after logging, so callers can
                        // receive a null title when the store cannot be written.
                        setStringValue(DEF_REGNAME_PRESCRIPTION_EXPIRED_TITLE, _DEF_PRESCRIPTION_EXPIRED_TITLE);
                        rtn = _DEF_PRESCRIPTION_EXPIRED_TITLE;
                    }
                    catch (Exception ex)
                    {
                        // Failures of the write-back are logged at Info level in this getter.
                        // Later getters log at Warn level. Callers see no difference either way.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            // The setter writes the value with no check, so null or any text reaches the store. A
            // later get returns what the store gives back, and only a null read seeds the default
            // again.
            set { setStringValue(DEF_REGNAME_PRESCRIPTION_EXPIRED_TITLE, value); }
        }

        /// <summary>
        /// 入力UIの固定表示メッセージ。
        /// （処方箋及びお薬手帳等+公費負担医療レセプト以外の場合）
        /// 「マイナンバーカードを取り出し、当薬局で調剤を希望する処方箋等を受付窓口にご提出ください。」
        /// </summary>
        public static string DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        // Each "\\n" in this C# literal is an escaped backslash, so the stored
                        // text holds a backslash followed by n, not real line breaks. The same
                        // literal is repeated for rtn on the next line. Both copies must change
                        // together, or the first read and later reads will show different text.
                        setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE, "マイナンバーカードを取り出\\nし、当薬局で調剤を希望する処\\n方箋等を受付窓口にご提出くだ\\nさい。");
                        rtn = "マイナンバーカードを取り出\\nし、当薬局で調剤を希望する処\\n方箋等を受付窓口にご提出くだ\\nさい。";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            // Any text written here replaces the seeded default for good. The getter seeds the
            // default only while the stored value reads back as null.
            set { setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE,value); }
        }

        /// <summary>
        /// 入力UIの固定表示メッセージ。
        /// 「マイナンバーカードを取り出し、当薬局で調剤を希望する処方箋等を受付窓口にご提出ください。」
        /// </summary>
        public static string DEF_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        // The default is the same wording as
                        // DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_MESSAGE, but it is kept under its
                        // own stored name. Setting one of these messages leaves the other
                        // unchanged.
                        setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_MESSAGE,"マイナンバーカードを取り出\\nし、当薬局で調剤を希望する処\\n方箋等を受付窓口にご提出くだ\\nさい。");
                        rtn = "マイナンバーカードを取り出\\nし、当薬局で調剤を希望する処\\n方箋等を受付窓口にご提出くだ\\nさい。";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_MESSAGE, value); }
        }

        /// <summary>
        /// 提供完了メッセージ
        /// </summary>
        public static string DEF_PROVISION_COMPLETE_PRESCRIPTION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PROVISION_COMPLETE_PRESCRIPTION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        // This default has the same wording as DEF_END_PRESCRIPTION_MESSAGE below.
                        // Each has its own stored entry, so changing this one through its setter
                        // does not change the end message.
                        setStringValue(DEF_REGNAME_PROVISION_COMPLETE_PRESCRIPTION_MESSAGE, "カードを取り出して、当薬局で\\n調剤を希望する処方箋等を受付\\n窓口にご提出ください。");
                        rtn = "カードを取り出して、当薬局で\\n調剤を希望する処方箋等を受付\\n窓口にご提出ください。";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_PROVISION_COMPLETE_PRESCRIPTION_MESSAGE, value); }
        }
        /// <summary>
        /// 終了メッセージ。提供完了メッセージと同じです
        /// </summary>
        public static string DEF_END_PRESCRIPTION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_END_PRESCRIPTION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        // This literal repeats the provision-complete default. Keep the two
                        // getters in step if their wording must stay identical.
                        setStringValue(DEF_REGNAME_END_PRESCRIPTION_MESSAGE, "カードを取り出して、当薬局で\\n調剤を希望する処方箋等を受付\\n窓口にご提出ください。");
                        rtn = "カードを取り出して、当薬局で\\n調剤を希望する処方箋等を受付\\n窓口にご提出ください。";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_END_PRESCRIPTION_MESSAGE, value); }
        }
        /// <summary>
        /// テストGetPrescriptionInfoAsyncの固定XmlのPath
        /// </summary>
        public static string DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH);
                if (rtn == null)
                {
                    //取れない場合は初期化（デフォルトの値を設定）
                    try
                    {
                        // The default path comes from
                        // _DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH. This getter
                        // logs a failed write at Warn level instead of Info.
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH, _DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH);
                        rtn = _DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_INFO_PATH, value); }

        }

        /// <summary>
        /// テストGetPrescriptionInfoAsyncの固定Xmlの遅延時間
        /// 単位：msec
        /// </summary>
        public static int DEF_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME
        {
            get
            {
                // DEF_GETINTVALUE_FAIL is the "not available" marker for int settings. Any read
                // equal to it, including a number deliberately stored with that value, is treated
                // as missing and replaced by the default of 1000 ms.
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME);
                if(rtn == DEF_GETINTVALUE_FAIL)
                {
                    //取れない場合は初期化（デフォルトの値を設定）
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME,
                            1000);
                        // If setInt32Value throws, this assignment is skipped and the getter
                        // returns DEF_GETINTVALUE_FAIL, not 1000. Code that uses the result as a
                        // delay may receive the marker.
                        rtn = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            // The setter accepts any int, including zero or negative numbers. Writing
            // DEF_GETINTVALUE_FAIL makes the next get reseed 1000.
            set { setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPRESCRIPTIONINFOASYNC_DELAYTIME, value); }
        }

        /// <summary>
        /// エラーコード(950)用のメッセージ
        /// </summary>
        public static string DEF_ERRMSG_950
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_ERRMSG_950);
                if (rtn == null)
                {
                    try
                    {
                        // The error-950 text comes from the _DEF_ERRMSG_950 constant, so the
                        // default wording is changed there and not in this getter.
                        setStringValue(DEF_REGNAME_ERRMSG_950, _DEF_ERRMSG_950);
                        rtn = _DEF_ERRMSG_950;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_ERRMSG_950, value); }
        }

        /// <summary>
        /// オンライン資格確認サーバと通信を行うためのタイムアウト時間
        /// 単位：ms
        /// </summary>
        public static int DEF_ONSHI_GETPRESCRIPTIONINFO_TIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_GETPRESCRIPTIONINFO_TIME);
                // Same sentinel check as above. If the stored timeout equals DEF_GETINTVALUE_FAIL,
                // it is replaced by _DEF_ONSHI_GETPRESCRIPTIONINFO_TIME in milliseconds.
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    //取得出来なかったので、初期化（デフォルトの値をレジストリに書き込む）
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_GETPRESCRIPTIONINFO_TIME,
                            _DEF_ONSHI_GETPRESCRIPTIONINFO_TIME);
                        // rtn gets the same constant that was just written, so a successful first
                        // read and every later read agree.
                        rtn = _DEF_ONSHI_GETPRESCRIPTIONINFO_TIME;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }

                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_ONSHI_GETPRESCRIPTIONINFO_TIME, value); }
        }

        /// <summary>
        /// UI表示後の時間待機時に使う定数
        /// </summary>
        public static int DEF_WAIT_CONSTANT_TIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_WAIT_CONSTANT_TIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    //取得出来なかったので、初期化（デフォルトの値をレジストリに書き込む）
                    try
                    {
                        // The default wait constant is 100. The code does not state a unit for
                        // this value.
                        setInt32Value(DEF_REGNAME_WAIT_CONSTANT_TIME, 100);
                        rtn = 100;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_WAIT_CONSTANT_TIME, value); }
        }

        /// <summary>
        /// オペレーション関連:利用同意(同一医療機関等)
        /// 固定メッセージ表示設定
        /// [メッセージ]
        /// 過去の資格情報・薬剤・特定健診情報を
        /// ご利用いたします
        /// 
        /// 
        /// 
        /// 
        /// ※次の画面に移行しない場合は他の操作を
        /// お試しください
        /// </summary>
        public static string DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_MESSAGE);
                if (rtn == null)
                {
                    //メッセージはアプリケーションコードで定義する
                    try
                    {
                        // The default consent message comes from
                        // _DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE, so line breaks in it follow
                        // that constant and not this getter.
                        setStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_MESSAGE, _DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE);
                        rtn = _DEF_OPERATION_CONSENT_CONFIRMATION_MESSAGE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_MESSAGE, value); }
        }
        /// <summary>
        /// オペレーション関連:利用同意(同一医療機関等)
        /// 固定タイトル表示設定
        /// [タイトル]
        /// 過去の情報を
        /// 利用いたします
        /// </summary>
        public static string DEF_OPERATION_CONSENT_CONFIRMATION_TITLE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_TITLE);
                if (rtn == null)
                {
                    try
                    {
                        // The title default uses the same escaped "\\n" form as the messages
                        // above: one backslash-n pair splits the two parts of the title.
                        setStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_TITLE, "過去の情報を\\n利用いたします");
                        rtn = "過去の情報を\\n利用いたします";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_OPERATION_CONSENT_CONFIRMATION_TITLE, value); }
        }

        /// <summary>
        /// テストGetVersionの結果
        /// 0:成功（ポーリングが成功する）
        /// 0以外:エラー
        /// </summary>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETVERSION_RESULT
        {
            // Unlike the string and int properties, this getter seeds nothing. It returns what
            // getRegistry gives for the name, with 0 passed as the second argument. Per its doc
            // comment, 0 means the test GetVersion succeeds and any other number is an error.
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERSION_RESULT, 0); }
            // The value is stored as an unsigned 32-bit number, so negative codes cannot be set
            // through this property.
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERSION_RESULT, value); }
        }

        /// <summary>
        /// テストGetVersion呼出時の固定応答遅延時間1
        /// </summary>
        public static int DEF_ONSHI_AUTH_DEBUG_GETVERSION_RESPONSE_DELAYTIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERSION_RESPONSE_DELAYTIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The test response delay for GetVersion defaults to 1000 ms, the same as
                        // the other test delays in this class.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERSION_RESPONSE_DELAYTIME,
                             1000);
                        rtn = 1000;

                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERSION_RESPONSE_DELAYTIME, value); }
        }

        /// <summary>
        /// GetVersion呼出情報
        /// 0:当アプリは未対応(厚)
        /// 1:当アプリは対応済み(厚)
        /// </summary>
        public static uint DEF_GET_FACEAUTH_VERSION
        {
            // The doc comment names 0 and 1 as the meaningful values. The setter stores any uint
            // without checking its range.
            get { return getRegistry(DEF_REGNAME_GET_FACEAUTH_VERSION, 0); }
            set { setUInt32Value(DEF_REGNAME_GET_FACEAUTH_VERSION, value); }
        }


        #region 医療機関等コード相違返却モードの設定
        /// <summary>
        /// テストGetMedicalCodeの結果
        /// 0：成功、035：医療機関等コード不一致
        /// </summary>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESULT
        {
            // Because this is a uint, the code documented as 035 is stored and compared as 35. The
            // leading zero does not survive.
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESULT, 0); }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESULT, value); }
        }

        /// <summary>
        /// テストGetMedicalCode呼出時の固定応答遅延時間1
        /// </summary>
        public static int DEF_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESPONSE_DELAYTIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESPONSE_DELAYTIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The GetMedicalCode test delay is seeded to 1000 ms only when the read
                        // returns DEF_GETINTVALUE_FAIL. Any other stored number is used as is.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESPONSE_DELAYTIME,
                             1000);
                        rtn = 1000;

                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETMEDICAL_CODE_RESPONSE_DELAYTIME, value); }

        }

        /// <summary>
        /// 点数表識別コード 0: 医科 1: 歯科 2: 薬剤 3: 食事療養 4: 訪問看護 6: 生活療養
        /// </summary>
        public static string DEF_GET_POINT_TABLE_CODE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_GET_POINT_TABLE_CODE);
                if (rtn == null)
                {
                    try
                    {
                        // The table code is kept as a string, so "0" is stored and compared as
                        // text, not as a number. The codes listed in the doc comment skip 5.
                        setStringValue(DEF_REGNAME_GET_POINT_TABLE_CODE, "0");
                        rtn = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_GET_POINT_TABLE_CODE, value); }
        }
        #endregion

        #region GetCertificateExpiry
        /// <summary>
        /// テストGetCertificateExpiryの結果
        /// 0:成功
        /// 610:当日が有効期限最終日
        /// 611:有効期限3日前
        /// 612:有効期限2日前
        /// 613:有効期限経過
        /// </summary>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESULT
        {
            // Per the doc comment, 610 to 613 select the certificate-expiry cases. This getter
            // does not write a default back to the store.
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESULT, 0); }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESULT, value); }
        }

        /// <summary>
        /// テスト時のGetCertificateExpiry呼出時の固定応答遅延時間
        /// </summary>
        public static int DEF_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESPONSE_DELAYTIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESPONSE_DELAYTIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The certificate-expiry test delay follows the same 1000 ms default and
                        // the same fallback as the other delay settings.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESPONSE_DELAYTIME,
                             1000);
                        rtn = 1000;

                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCERTIFICATE_EXPIRY_RESPONSE_DELAYTIME, value); }

        }

        /// <summary>
        /// 確認の必要な診療年月。形式:yyyymm
        /// </summary>
        public static string DEF_GET_CERTIFICATE_EXPIRY
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_GET_CERTIFICATE_EXPIRY);
                if (rtn == null)
                {
                    try
                    {
                        // The default comes from _DEF_GET_CERTIFICATE_EXPIRY. Neither the getter
                        // nor the setter checks the yyyymm format, so any string can be stored.
                        setStringValue(DEF_REGNAME_GET_CERTIFICATE_EXPIRY, _DEF_GET_CERTIFICATE_EXPIRY);
                        rtn = _DEF_GET_CERTIFICATE_EXPIRY;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_GET_CERTIFICATE_EXPIRY, value); }
        }
        #endregion

        #region GetRefillPrescriptionInfoAsync用の境界値コードモードの設定
        /// <summary>
        /// GetRefillPrescriptionInfoAsyncの結果
        /// 0:成功
        /// 704:紐づく処方情報が存在しない
        /// 706:次回の調剤予定の処方内容が存在しない
        /// 710:次回の調剤日が存在しない
        /// 711:今回の調剤結果の有効期限の75%以上を超えていない
        /// 713:処方情報に不整合がある
        /// </summary>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT
        {
            // The getter only reads. Codes 704 to 713 from the doc comment become active only once
            // a caller sets them through this setter.
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT, 0); }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_RESULT, value); }
        }

        /// <summary>
        /// This is a uint with its own stored name, separate from the _RESULT property above. Like
        /// that property, it reads through getRegistry with 0 as the second argument and writes
        /// nothing on get.
        /// </summary>
        public static uint ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO
        {
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO, 0); }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO, value); }
        }

        /// <summary>
        /// テスト時のGetRefillPrescriptionInfoAsync呼出時の固定応答遅延時間
        /// </summary>
        public static int DEF_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The refill test delay defaults to 1000 ms and falls back to
                        // DEF_GETINTVALUE_FAIL if the write fails.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME,
                            1000);
                        rtn = 1000;

                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFILL_PRESCRIPTION_INFO_DELAYTIME, value); }
        }


        #endregion


        /// <summary>
        /// エラーコード(900)用のメッセージ
        /// </summary>
        public static string DEF_ERRMSG_900
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_ERRMSG_900);
                if (rtn == null)
                {
                    try
                    {
                        // The error-900 text comes from _DEF_ERRMSG_900, in the same way error 950
                        // comes from its own constant.
                        setStringValue(DEF_REGNAME_ERRMSG_900, _DEF_ERRMSG_900);
                        rtn = _DEF_ERRMSG_900;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_ERRMSG_900, value); }
        }


        /// <summary>
        /// 資格確認アプリを起動してから初期化完了までの待ち時間
        /// 単位：msec
        /// </summary>
        public static int DEF_INITIALIZA_ADDITIONAL_TIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_INITIALIZA_ADDITIONAL_TIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 1200000 ms is 1,200,000 / 1000 = 1200 s, which is 20 minutes of waiting
                        // after the eligibility app starts before initialization counts as
                        // complete.
                        setInt32Value(DEF_REGNAME_INITIALIZA_ADDITIONAL_TIME, 1200000);
                        rtn = 1200000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_INITIALIZA_ADDITIONAL_TIME, value); }
        }

        /// <summary>
        /// 資格確認アプリ終了時の待ち時間(単位：msec)
        /// </summary>
        public static int DEF_PROCESS_EXIT_WAIT_TIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_PROCESS_EXIT_WAIT_TIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The stored value is written as 60 * 1000, while rtn is assigned the
                        // literal 60000. Both are one minute and must be kept equal if the default
                        // changes.
                        setInt32Value(DEF_REGNAME_PROCESS_EXIT_WAIT_TIME, 60 * 1000);
                        rtn = 60000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_PROCESS_EXIT_WAIT_TIME, value); }
        }

        /// <summary>
        /// 赤枠印刷(再交付引換証)未対応時のタイトル
        /// </summary>
        public static string DEF_REFILL_NO_SUPPORTED_TITLE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_TITLE);
                if (rtn == null)
                {
                    try
                    {
                        // The title and message defaults from here onward come from
                        // underscore-prefixed constants, so their wording is edited in those
                        // constants.
                        setStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_TITLE, _DEF_REFILL_NO_SUPPORTED_TITLE);
                        rtn = _DEF_REFILL_NO_SUPPORTED_TITLE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_TITLE, value); }
        }

        /// <summary>
        /// 赤枠印刷(再交付引換証)未対応時のメッセージ
        /// </summary>
        public static string DEF_REFILL_NO_SUPPORTED_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_MESSAGE, _DEF_REFILL_NO_SUPPORTED_MESSAGE);
                        rtn = _DEF_REFILL_NO_SUPPORTED_MESSAGE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_REFILL_NO_SUPPORTED_MESSAGE, value); }
        }

        /// <summary>
        /// 申請書(限定枠エラー)未対応時のタイトル
        /// </summary>
        public static string DEF_SUBMISSION_SELECTION_TITLE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_SUBMISSION_SELECTION_TITLE);
                if (rtn == null)
                {
                    try
                    {
                        // The title and the message for the submission-selection case are stored
                        // under separate names, so each is seeded on its own first read.
                        setStringValue(DEF_REGNAME_SUBMISSION_SELECTION_TITLE, _DEF_SUBMISSION_SELECTION_TITLE);
                        rtn = _DEF_SUBMISSION_SELECTION_TITLE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_SUBMISSION_SELECTION_TITLE, value); }
        }

        /// <summary>
        /// 申請書(限定枠エラー)未対応時のメッセージ
        /// </summary>
        public static string DEF_SUBMISSION_SELECTION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_SUBMISSION_SELECTION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SUBMISSION_SELECTION_MESSAGE, _DEF_SUBMISSION_SELECTION_MESSAGE);
                        rtn = _DEF_SUBMISSION_SELECTION_MESSAGE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_SUBMISSION_SELECTION_MESSAGE, value); }
        }

        /// <summary>
        /// 公費番号選択(再交付引換証)未対応時のタイトル
        /// </summary>
        public static string DEF_PUBLIC_EXPENSE_INFORMATION_TITLE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_TITLE);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_TITLE, _DEF_PUBLIC_EXPENSE_INFORMATION_TITLE);
                        rtn = _DEF_PUBLIC_EXPENSE_INFORMATION_TITLE;
                    }
                    catch (Exception ex)
                    {
                        // From this getter on, a failed write-back is logged at Warn level, but
                        // the getter still returns null.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_TITLE, value); }
        }

        /// <summary>
        /// 公費番号選択(再交付引換証)未対応時のメッセージ
        /// </summary>
        public static string DEF_PUBLIC_EXPENSE_INFORMATION_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_MESSAGE, _DEF_PUBLIC_EXPENSE_INFORMATION_MESSAGE);
                        rtn = _DEF_PUBLIC_EXPENSE_INFORMATION_MESSAGE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_MESSAGE, value); }
        }

        /// <summary>
        /// 公費負担医療情報未対応時のレジストリ値 戻り値
        /// </summary>
        public static uint ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT
        {
            // The public-expense test result is a uint with no default written back. It keeps
            // whatever getRegistry returns for the name.
            get { return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT, 0); }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_RESULT, value); }
        }

        /// <summary>
        /// 公費負医療情報未対応時のレジストリ値（メッセージ）
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                if (rtn == null)
                {
                    try
                    {
                        // The default text comes from _DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO,
                        // and a failed write leaves the result null.
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO, _DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO);
                        rtn = _DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO, value); }
        }

        /// <summary>
        /// 公費負医療情報パスのレジストリ値（メッセージ）
        /// </summary>
        public static string DEF_ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH
        {
            get
            {
                // The stored name here is ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2, not a
                // DEF_REGNAME_ constant. The setter uses the same name, so get and set stay
                // paired.
                string rtn = getStringValue(ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2, _ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH);
                        rtn = _ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2_PATH;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(ONSHI_AUTH_DEBUG_GETPUBLICEXPENSE_INFO2, value); }
        }

        /// <summary>
        /// 保険データ未照合エラー時のタイトル
        /// </summary>
        public static string DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE);
                if (rtn == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE, _DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE);
                        rtn = _DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_TITLE, value); }
        }

        /// <summary>
        /// 保険データ未照合エラー時のメッセージ
        /// </summary>
        public static string DEF_PUBLIC_EXPENSE_INFORMATION_FAILURE_MESSAGE
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_MESSAGE);
                if (rtn == null)
                {
                    try
                    {
                        // The default literal appears again on the next line. Both copies must
                        // match, or the first read and later reads will differ.
                        setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_MESSAGE, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        rtn = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_PUBLIC_EXPENSE_INFORMATION_FAILURE_MESSAGE, value); }
        }

        /// <summary>
        /// 検証番号照合エラー時のレジストリ値 戻り値
        /// </summary>
        public static uint ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_RESULT
        {
            get
            {
                // The verification-number test result reads through getRegistry with 0 as the
                // second argument. It has no seeding and no logging.
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_RESULT, 0);
            }
            set { setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_RESULT, value); }
        }


        /// <summary>
        /// 検証番号照合エラー時のレジストリ値（情報フォルダパス）
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO);
                if (rtn == null)
                {
                    try
                    {
                        // The seeded default is an empty string. Once written, later reads return
                        // that empty string rather than null, so the null branch runs only while
                        // nothing is stored.
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO, "");
                        rtn = "";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETVERIFICATIONNUMBERB_INFO, value); }
        }
        
        public static int OCR_DEBUG_MODE
        {
            get
            {
                // Any int other than DEF_GETINTVALUE_FAIL is returned as read. The getter does not
                // limit the mode to particular values.
                int rtn = getInt32Value(DEF_REGNAME_OCR_DEBUG_MODE);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    //デフォルトは 0=本番モード
                    try
                    {
                        setInt32Value(DEF_REGNAME_OCR_DEBUG_MODE, 0);
                        rtn = 0;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_OCR_DEBUG_MODE, value); }
        }
        public static string DEF_OCR_PIN
        {
            get
            {
                string rtn = getStringValue(DEF_REGNAME_OCR_PIN);
                if (rtn == null)
                {
                    //取れない場合は初期化（デフォルトの値を設定）
                    try
                    {
                        // The catch below is empty. A failed write of the empty default leaves rtn
                        // null and nothing is logged, unlike the ReaderLog calls above.
                        setStringValue(DEF_REGNAME_OCR_PIN, "");
                        rtn = "";
                    }
                    catch (Exception)
                    {
                    }
                }
                return rtn;
            }
            set { setStringValue(DEF_REGNAME_OCR_PIN, value); }

        }
        public static int DEF_OCR_GET_CAPTURE_RES
        {
            get
            {
                // The three OCR capture settings have the same shape: they seed 0, and their catch
                // is empty. A failed seed returns DEF_GETINTVALUE_FAIL with no log entry.
                int rtn = getInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES, 0);
                        rtn = 0;
                    }
                    catch (Exception)
                    {
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES, value); }
        }

        public static int DEF_OCR_GET_CAPTURE_RES_CODE
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES_CODE);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // As with the capture result above, 0 is written and returned on the first
                        // read. If the write fails, the sentinel is returned silently.
                        setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES_CODE, 0);
                        rtn = 0;
                    }
                    catch (Exception)
                    { 
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_RES_CODE, value); }
        }

        public static int DEF_OCR_GET_CAPTURE_DELAYTIME
        {
            get
            {
                int rtn = getInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_DELAYTIME);
                if (rtn == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The capture delay is seeded to 0 rather than the 1000 used by the test
                        // delays above, so by default no delay is applied wherever this value is
                        // used.
                        setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_DELAYTIME, 0);
                        rtn = 0;
                    }
                    catch (Exception)
                    {
                    }
                }
                return rtn;
            }
            set { setInt32Value(DEF_REGNAME_OCR_GET_CAPTURE_DELAYTIME, value); }
        }
    }
}
