/*
 * Exposes settings and screen texts as static properties that read a stored value on each get and
 * store the given value on each set. A get calls getStringValue or getInt32Value with the
 * property's DEF_REGNAME_ key. If that yields null, or DEF_GETINTVALUE_FAIL for ints, it writes
 * the matching _DEF_ default, so the first read of a missing entry fills the store and later reads
 * find it. If that write throws, only the message is logged through ReaderLog.Info and the
 * unresolved result is returned. Setters store values without any check.
 */
using System;

namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// ログインID（環境設定で登録したデバイスID、016 RegistForm が deviceId に書き込む）
        /// </summary>
        public static string DEF_LOGIN_ID
        {
            get
            {
                // Worked case: with no login ID entry stored, this yields null, so the default is
                // written and returned. The next read gets the stored value without writing again.
                string ret = getStringValue(DEF_REGNAME_LOGIN_ID);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_LOGIN_ID, _DEF_LOGIN_ID);
                        // ret is assigned only after the write succeeds, so a failed write leaves
                        // ret null.
                        ret = _DEF_LOGIN_ID;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // Returns null when the entry is missing and the default could not be written.
                return ret;
            }
            set
            {
                // Stores the value as given; nothing here checks its format or length.
                setStringValue(DEF_REGNAME_LOGIN_ID, value);
            }
        }

        /// <summary>
        /// カードリーダ名（016 RegistForm が readerName に書き込む）
        /// </summary>
        public static string DEF_CARD_READER_NAME
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_CARD_READER_NAME);
                // Only null counts as missing. Any other string, an empty one included, is
                // returned as stored and no default is written.
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CARD_READER_NAME, _DEF_CARD_READER_NAME);
                        ret = _DEF_CARD_READER_NAME;
                    }
                    catch (Exception e)
                    {
                        // Only the exception message is logged, not the key. ret remains null.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_CARD_READER_NAME, value);
            }
        }

        /// <summary>
        /// 医療機関コード
        /// </summary>
        public static string DEF_MEDICAL_INSTITUTION_CODE
        {
            get
            {
                // This read sits outside the try, so only the default write is guarded by the
                // catch below.
                string ret = getStringValue(DEF_REGNAME_MEDICAL_INSTITUTION_CODE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_MEDICAL_INSTITUTION_CODE, _DEF_MEDICAL_INSTITUTION_CODE);
                        ret = _DEF_MEDICAL_INSTITUTION_CODE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // Nothing is cached in the property: each get calls getStringValue again, so a
                // value changed in the store is seen on the next read.
                return ret;
            }
            set
            {
                // A later get reads back through getStringValue, because the property keeps no
                // copy of the value.
                setStringValue(DEF_REGNAME_MEDICAL_INSTITUTION_CODE, value);
            }
        }

        /// <summary>
        /// 氏名表示の最大文字数
        /// </summary>
        public static int DEF_NAME_LENGTH
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_NAME_LENGTH);
                // Ints have no null, so DEF_GETINTVALUE_FAIL marks a missing entry. Any stored
                // value equal to it is treated the same way and replaced.
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_NAME_LENGTH, _DEF_NAME_LENGTH);
                        // Example: with the entry absent, the read yields DEF_GETINTVALUE_FAIL,
                        // _DEF_NAME_LENGTH is written, and that same default is returned.
                        ret = _DEF_NAME_LENGTH;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // If the write threw, ret still holds DEF_GETINTVALUE_FAIL, and that sentinel is
                // what the caller receives as the length.
                return ret;
            }
            set
            {
                // No range check: zero or negative lengths are stored as given.
                setInt32Value(DEF_REGNAME_NAME_LENGTH, value);
            }
        }

        /// <summary>
        /// 置き忘れブザーの鳴動間隔[ms]
        /// </summary>
        public static int DEF_TIMER_FOR_ADD_BUZZER
        {
            get
            {
                // Returned in milliseconds exactly as stored; the getter does not convert units or
                // clamp the interval.
                int ret = getInt32Value(DEF_REGNAME_TIMER_FOR_ADD_BUZZER);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER_FOR_ADD_BUZZER, _DEF_TIMER_FOR_ADD_BUZZER);
                        ret = _DEF_TIMER_FOR_ADD_BUZZER;
                    }
                    catch (Exception e)
                    {
                        // The exception is swallowed after logging, so the write step never throws
                        // out of the getter and the sentinel is returned instead.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_TIMER_FOR_ADD_BUZZER, value);
            }
        }

        /// <summary>
        /// ブザー鳴動間隔[ms]（ブザ音）
        /// </summary>
        public static int DEF_TIMER_FOR_CARD_ALARM_DO
        {
            get
            {
                // Same read, default and write-back sequence as DEF_TIMER_FOR_ADD_BUZZER, under
                // its own key and default.
                int ret = getInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_DO);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_DO, _DEF_TIMER_FOR_CARD_ALARM_DO);
                        ret = _DEF_TIMER_FOR_CARD_ALARM_DO;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Stores the interval without validation, zero included.
                setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_DO, value);
            }
        }

        /// <summary>
        /// ブザー鳴動間隔[ms]（音程注意）
        /// </summary>
        public static int DEF_TIMER_FOR_CARD_ALARM_CARE
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CARE);
                // The sentinel test runs before the try, so a read that reports failure always
                // leads to an attempted write of _DEF_TIMER_FOR_CARD_ALARM_CARE.
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CARE, _DEF_TIMER_FOR_CARD_ALARM_CARE);
                        ret = _DEF_TIMER_FOR_CARD_ALARM_CARE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CARE, value);
            }
        }

        /// <summary>
        /// ブザー鳴動間隔[ms]（操作無効）
        /// </summary>
        public static int DEF_TIMER_FOR_CARD_ALARM_CANCEL
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CANCEL);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The default is written before ret is assigned, so ret becomes the
                        // default only if the store accepted it.
                        setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CANCEL, _DEF_TIMER_FOR_CARD_ALARM_CANCEL);
                        ret = _DEF_TIMER_FOR_CARD_ALARM_CANCEL;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // A value stored here replaces the default for every later read, since the getter
                // only writes when the read fails.
                setInt32Value(DEF_REGNAME_TIMER_FOR_CARD_ALARM_CANCEL, value);
            }
        }

        /// <summary>
        /// OCR照合スコア閾値
        /// </summary>
        public static int DEF_OCR_KEY_MATCH_THRESHOLD
        {
            get
            {
                // The threshold is returned as the raw stored int. This property does not compare
                // it with DEF_OCR_NG_THRESHOLD or enforce any order between the two.
                int ret = getInt32Value(DEF_REGNAME_OCR_KEY_MATCH_THRESHOLD);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_OCR_KEY_MATCH_THRESHOLD, _DEF_OCR_KEY_MATCH_THRESHOLD);
                        ret = _DEF_OCR_KEY_MATCH_THRESHOLD;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Any int is accepted, including one equal to DEF_GETINTVALUE_FAIL, which the next
                // get would then overwrite with the default.
                setInt32Value(DEF_REGNAME_OCR_KEY_MATCH_THRESHOLD, value);
            }
        }

        /// <summary>
        /// OCR NG閾値
        /// </summary>
        public static int DEF_OCR_NG_THRESHOLD
        {
            get
            {
                // Read and defaulted independently of DEF_OCR_KEY_MATCH_THRESHOLD. Each has its
                // own key, so one can be missing while the other is stored.
                int ret = getInt32Value(DEF_REGNAME_OCR_NG_THRESHOLD);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_OCR_NG_THRESHOLD, _DEF_OCR_NG_THRESHOLD);
                        ret = _DEF_OCR_NG_THRESHOLD;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_OCR_NG_THRESHOLD, value);
            }
        }

        /// <summary>
        /// 資格確認サービス送信タイムアウト[ms]
        /// </summary>
        public static int ONSHI_AUTH_SERVICE_POST_TIMEOUT
        {
            get
            {
                // The timeout in ms is taken as stored, and a zero or negative value is returned
                // unchanged.
                int ret = getInt32Value(DEF_REGNAME_ONSHI_AUTH_SERVICE_POST_TIMEOUT);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_SERVICE_POST_TIMEOUT, _DEF_ONSHI_AUTH_SERVICE_POST_TIMEOUT);
                        ret = _DEF_ONSHI_AUTH_SERVICE_POST_TIMEOUT;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // On a failed default write this returns DEF_GETINTVALUE_FAIL rather than
                // _DEF_ONSHI_AUTH_SERVICE_POST_TIMEOUT.
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_SERVICE_POST_TIMEOUT, value);
            }
        }

        /// <summary>
        /// 資格確認-利用規約更新（UpdateTerms）に渡す更新基準
        /// </summary>
        public static string ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS
        {
            get
            {
                // A string setting, so absence is detected by null rather than by
                // DEF_GETINTVALUE_FAIL. The value is returned as text without parsing.
                string ret = getStringValue(DEF_REGNAME_ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS, _DEF_ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS);
                        ret = _DEF_ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // The text is stored without checking that it has any particular form.
                setStringValue(DEF_REGNAME_ONSHI_AUTH_ACCEPT_UPDATEAFTER_CALCULATE_PERIOD_SUCCESS, value);
            }
        }

        /// <summary>
        /// 資格確認-試験用-UpdateTerms 結果
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_UPDATETERM_RESULT
        {
            get
            {
                // An int read like the others. A missing entry is filled with
                // _DEF_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT on first read and kept from then on.
                int ret = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT, _DEF_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT);
                        ret = _DEF_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Setting this overrides the default for all later reads until it is set again.
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_UPDATETERM_RESULT, value);
            }
        }

        /// <summary>
        /// 待機画面タイトル
        /// </summary>
        public static string DEF_STANDBY_TITLE
        {
            get
            {
                // Screen text is returned exactly as stored; the getter does no trimming, wrapping
                // or length limiting.
                string ret = getStringValue(DEF_REGNAME_STANDBY_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_STANDBY_TITLE, _DEF_STANDBY_TITLE);
                        // The first read of a missing entry returns the built-in title it has just
                        // written.
                        ret = _DEF_STANDBY_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_STANDBY_TITLE, value);
            }
        }

        /// <summary>
        /// 待機画面メッセージ
        /// </summary>
        public static string DEF_STANDBY_MESSAGE
        {
            get
            {
                // Read under its own key, separately from DEF_STANDBY_TITLE, so one can be
                // customized while the other still falls back to its default.
                string ret = getStringValue(DEF_REGNAME_STANDBY_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_STANDBY_MESSAGE, _DEF_STANDBY_MESSAGE);
                        ret = _DEF_STANDBY_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Replaces the stored message. A later get returns it without falling back,
                // because it is no longer null.
                setStringValue(DEF_REGNAME_STANDBY_MESSAGE, value);
            }
        }

        /// <summary>
        /// 認証方法選択画面タイトル
        /// </summary>
        public static string DEF_SELECT_AUTH_PROCESS_TITLE
        {
            get
            {
                // A get on a missing entry writes to the store, so even a read of this title
                // changes stored settings the first time.
                string ret = getStringValue(DEF_REGNAME_SELECT_AUTH_PROCESS_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SELECT_AUTH_PROCESS_TITLE, _DEF_SELECT_AUTH_PROCESS_TITLE);
                        ret = _DEF_SELECT_AUTH_PROCESS_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // Returns null only when the entry is missing and writing
                // _DEF_SELECT_AUTH_PROCESS_TITLE threw.
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_SELECT_AUTH_PROCESS_TITLE, value);
            }
        }

        /// <summary>
        /// 認証方法選択画面メッセージ
        /// </summary>
        public static string DEF_SELECT_AUTH_MESSAGE
        {
            get
            {
                // Same null test and write-back as the title above; the message and title do not
                // depend on each other.
                string ret = getStringValue(DEF_REGNAME_SELECT_AUTH_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SELECT_AUTH_MESSAGE, _DEF_SELECT_AUTH_MESSAGE);
                        ret = _DEF_SELECT_AUTH_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_SELECT_AUTH_MESSAGE, value);
            }
        }

        /// <summary>
        /// 顔認証画面タイトル
        /// </summary>
        public static string DEF_FACE_AUTH_PROCESS_TITLE
        {
            get
            {
                // Each call repeats the store read; there is no cached copy to refresh after a
                // set.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_PROCESS_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_PROCESS_TITLE, _DEF_FACE_AUTH_PROCESS_TITLE);
                        ret = _DEF_FACE_AUTH_PROCESS_TITLE;
                    }
                    catch (Exception e)
                    {
                        // The message text is all that is logged. The caller gets null and cannot
                        // tell a failed write from any other cause.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_PROCESS_TITLE, value);
            }
        }

        /// <summary>
        /// 顔認証NG画面タイトル
        /// </summary>
        public static string DEF_FACE_AUTH_NG_TITLE
        {
            get
            {
                // Only a null read triggers _DEF_FACE_AUTH_NG_TITLE; an existing entry is never
                // overwritten by the getter.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_NG_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_NG_TITLE, _DEF_FACE_AUTH_NG_TITLE);
                        ret = _DEF_FACE_AUTH_NG_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_NG_TITLE, value);
            }
        }

        /// <summary>
        /// 顔認証NG画面メッセージ（再試行）
        /// </summary>
        public static string DEF_FACE_AUTH_NG_MESSAGE
        {
            get
            {
                // The retry message and DEF_FACE_AUTH_NG_MESSAGE2 use separate keys, so each falls
                // back to its own default.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE, _DEF_FACE_AUTH_NG_MESSAGE);
                        ret = _DEF_FACE_AUTH_NG_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE, value);
            }
        }

        /// <summary>
        /// 顔認証NG画面メッセージ（暗証番号へ）
        /// </summary>
        public static string DEF_FACE_AUTH_NG_MESSAGE2
        {
            get
            {
                // Read, default and write-back follow the same order as DEF_FACE_AUTH_NG_MESSAGE,
                // under its own key.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE2);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE2, _DEF_FACE_AUTH_NG_MESSAGE2);
                        ret = _DEF_FACE_AUTH_NG_MESSAGE2;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_NG_MESSAGE2, value);
            }
        }

        /// <summary>
        /// 顔認証NG（暗証番号不可）画面タイトル
        /// </summary>
        public static string DEF_FACE_AUTH_PIN_CLOSE_TITLE
        {
            get
            {
                // Returned as stored; the getter adds nothing to the title.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_TITLE, _DEF_FACE_AUTH_PIN_CLOSE_TITLE);
                        ret = _DEF_FACE_AUTH_PIN_CLOSE_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_TITLE, value);
            }
        }

        /// <summary>
        /// 顔認証NG（暗証番号不可）画面メッセージ
        /// </summary>
        public static string DEF_FACE_AUTH_PIN_CLOSE_MESSAGE
        {
            get
            {
                // On a missing entry, _DEF_FACE_AUTH_PIN_CLOSE_MESSAGE is written first and
                // returned only if that write did not throw.
                string ret = getStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_MESSAGE, _DEF_FACE_AUTH_PIN_CLOSE_MESSAGE);
                        ret = _DEF_FACE_AUTH_PIN_CLOSE_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_AUTH_PIN_CLOSE_MESSAGE, value);
            }
        }

        /// <summary>
        /// 暗証番号入力画面タイトル
        /// </summary>
        public static string DEF_PASSWORD_AUTH_PROCESS_TITLE
        {
            get
            {
                // Stored text wins over the built-in title whenever the read gives anything other
                // than null.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_AUTH_PROCESS_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_AUTH_PROCESS_TITLE, _DEF_PASSWORD_AUTH_PROCESS_TITLE);
                        ret = _DEF_PASSWORD_AUTH_PROCESS_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_AUTH_PROCESS_TITLE, value);
            }
        }

        /// <summary>
        /// 暗証番号NG画面タイトル
        /// </summary>
        public static string DEF_PASSWORD_NG_TITLE
        {
            get
            {
                // Same pattern as the other title properties: null leads to writing
                // _DEF_PASSWORD_NG_TITLE and returning it.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_NG_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_NG_TITLE, _DEF_PASSWORD_NG_TITLE);
                        ret = _DEF_PASSWORD_NG_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_NG_TITLE, value);
            }
        }

        /// <summary>
        /// 暗証番号NG画面メッセージ（{0} に残り回数の案内が入る）
        /// </summary>
        public static string DEF_PASSWORD_NG_MESSAGE
        {
            get
            {
                // No formatting happens here, so a {0} in the stored text is returned untouched.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_NG_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_NG_MESSAGE, _DEF_PASSWORD_NG_MESSAGE);
                        ret = _DEF_PASSWORD_NG_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // The text is stored as given. Nothing checks that the {0} placeholder is kept.
                setStringValue(DEF_REGNAME_PASSWORD_NG_MESSAGE, value);
            }
        }

        /// <summary>
        /// 暗証番号最終入力画面タイトル
        /// </summary>
        public static string DEF_PASSWORD_FINAL_INPUT_TITLE
        {
            get
            {
                // A missing entry yields _DEF_PASSWORD_FINAL_INPUT_TITLE on the first read, and
                // the stored copy on later reads.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_TITLE, _DEF_PASSWORD_FINAL_INPUT_TITLE);
                        ret = _DEF_PASSWORD_FINAL_INPUT_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_TITLE, value);
            }
        }

        /// <summary>
        /// 暗証番号最終入力画面メッセージ
        /// </summary>
        public static string DEF_PASSWORD_FINAL_INPUT_MESSAGE
        {
            get
            {
                // Read independently of the final input title, under its own key.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_MESSAGE, _DEF_PASSWORD_FINAL_INPUT_MESSAGE);
                        ret = _DEF_PASSWORD_FINAL_INPUT_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_FINAL_INPUT_MESSAGE, value);
            }
        }

        /// <summary>
        /// 暗証番号ロック画面タイトル
        /// </summary>
        public static string DEF_PASSWORD_LOCK_TITLE
        {
            get
            {
                // Returned as stored, with the default written back only on a null read.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_LOCK_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_LOCK_TITLE, _DEF_PASSWORD_LOCK_TITLE);
                        ret = _DEF_PASSWORD_LOCK_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_LOCK_TITLE, value);
            }
        }

        /// <summary>
        /// 暗証番号ロック画面メッセージ1
        /// </summary>
        public static string DEF_PASSWORD_LOCK_MESSAGE_1
        {
            get
            {
                // The two lock messages use separate keys, so either one can fall back to its
                // default while the other is customized.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_1);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_1, _DEF_PASSWORD_LOCK_MESSAGE_1);
                        ret = _DEF_PASSWORD_LOCK_MESSAGE_1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_1, value);
            }
        }

        /// <summary>
        /// 暗証番号ロック画面メッセージ2
        /// </summary>
        public static string DEF_PASSWORD_LOCK_MESSAGE_2
        {
            get
            {
                // Same handling as DEF_PASSWORD_LOCK_MESSAGE_1: null triggers writing
                // _DEF_PASSWORD_LOCK_MESSAGE_2.
                string ret = getStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_2);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_2, _DEF_PASSWORD_LOCK_MESSAGE_2);
                        ret = _DEF_PASSWORD_LOCK_MESSAGE_2;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_LOCK_MESSAGE_2, value);
            }
        }

        /// <summary>
        /// 資格確認完了画面タイトル
        /// </summary>
        public static string DEF_CONFIRMATION_COMPLETE_TITLE
        {
            get
            {
                // Null triggers writing _DEF_CONFIRMATION_COMPLETE_TITLE; any stored string is
                // returned as is.
                string ret = getStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_TITLE, _DEF_CONFIRMATION_COMPLETE_TITLE);
                        ret = _DEF_CONFIRMATION_COMPLETE_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_TITLE, value);
            }
        }

        /// <summary>
        /// 資格確認完了画面メッセージ
        /// </summary>
        public static string DEF_CONFIRMATION_COMPLETE_MESSAGE
        {
            get
            {
                // Read under its own key; a custom title does not affect whether this message
                // falls back.
                string ret = getStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_MESSAGE, _DEF_CONFIRMATION_COMPLETE_MESSAGE);
                        ret = _DEF_CONFIRMATION_COMPLETE_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONFIRMATION_COMPLETE_MESSAGE, value);
            }
        }

        /// <summary>
        /// 受付完了画面タイトル
        /// </summary>
        public static string DEF_RECEPTION_COMPLETE_TITLE
        {
            get
            {
                // A failed default write leaves ret null, so this title can come back null.
                string ret = getStringValue(DEF_REGNAME_RECEPTION_COMPLETE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_RECEPTION_COMPLETE_TITLE, _DEF_RECEPTION_COMPLETE_TITLE);
                        ret = _DEF_RECEPTION_COMPLETE_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_RECEPTION_COMPLETE_TITLE, value);
            }
        }

        /// <summary>
        /// 限度額情報提供画面タイトル
        /// </summary>
        public static string DEF_PROVIDING_LIMIT_INFORMATION_TITLE
        {
            get
            {
                // As with every property here, this read is outside the try; only the write of
                // _DEF_PROVIDING_LIMIT_INFORMATION_TITLE is caught and logged.
                string ret = getStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_TITLE, _DEF_PROVIDING_LIMIT_INFORMATION_TITLE);
                        ret = _DEF_PROVIDING_LIMIT_INFORMATION_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Stores the title as given; the next get returns it in place of the default.
                setStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_TITLE, value);
            }
        }
    }
}
