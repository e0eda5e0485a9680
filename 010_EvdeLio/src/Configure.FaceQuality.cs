/*
 * Exposes one static, read-write property for each of a set of stored settings: no-operation
 * messages, face-verification thresholds, paired MAX/MIN face-quality bounds, two timers and an
 * APPS version selector. Every getter reads its key through getStringValue or getInt32Value. If
 * the key is missing, the getter writes a default back with setStringValue or setInt32Value and
 * returns that default, so the first read seeds the store. If that write-back fails, the error is
 * logged as a warning and the getter returns null (or DEF_GETINTVALUE_FAIL for int settings).
 * Setters write straight through. The class caches nothing, so each access goes back to the store.
 */
using System;
using Microsoft.Win32;
using System.Security;
using NLog;
using System.Windows;

namespace EvdeLio
{
    /// <summary>
    /// コンフィグークラス        
    /// </summary>
    public partial class Configure
    {
        #region レジストリ定義

        #region レジストリ定義 - メッセージ

        /// <summary>
        /// DEF_NOOPERATION_MESSAGE_905 : MODE_NOOPERATION用メッセージ905
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_905
        {
            // Reads message 905 from the store on every access. Because nothing is held in the
            // class, a change made to the store elsewhere shows up on the next read.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_905);
                // Only null counts as missing. An empty string, or any other stored text, is
                // returned unchanged and the default is not applied to it.
                if (tmpString == null)
                {
                    // Only the write-back is guarded. An exception thrown by getStringValue above
                    // is not caught here and reaches the caller of the getter.
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_905, _DEF_NOOPERATION_MESSAGE_905);
                        // This is assigned only after the write succeeds. If setStringValue
                        // throws, tmpString stays null, so the caller never receives a default
                        // that was not persisted.
                        tmpString = _DEF_NOOPERATION_MESSAGE_905;
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged and the exception is swallowed, so a failed
                        // write-back becomes a null return instead of an error the caller can see.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                // Writes the given text without checking it. Unlike the getter, this setter lets
                // any exception from setStringValue propagate to the caller.
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_905, value);
            }
        }
        /// <summary>
        /// DEF_NOOPERATION_MESSAGE_906 : MODE_NOOPERATION用メッセージ906
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_906
        {
            // Follows the same read, seed and return path as message 905, but uses key
            // DEF_REGNAME_NOOPERATION_MESSAGE_906 with _DEF_NOOPERATION_MESSAGE_906 as its
            // fallback. The keys are independent, so seeding one never seeds the other.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_906);
                if (tmpString == null)
                {
                    try
                    {
                        // After the first successful seed, later reads return the stored copy. A
                        // later change to _DEF_NOOPERATION_MESSAGE_906 then has no effect on
                        // stores that were already seeded.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_906, _DEF_NOOPERATION_MESSAGE_906);
                        tmpString = _DEF_NOOPERATION_MESSAGE_906;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                // A value stored here replaces any default that an earlier read seeded.
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_906, value);
            }
        }
       
        /// <summary>
        /// DEF_NOOPERATION_MESSAGE_950 : MODE_NOOPERATION用メッセージ950
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_950
        {
            // A read of message 950 writes to the store at most once. The write happens only on
            // the null branch, and after it succeeds, later reads take the non-null path.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_950);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_950, _DEF_NOOPERATION_MESSAGE_950);
                        tmpString = _DEF_NOOPERATION_MESSAGE_950;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                // Returns null only when the key was missing and the attempt to seed it failed.
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_950, value);
            }
        }
        /// <summary>
        /// DEF_NOOPERATION_MESSAGE_XXX907 : MODE_NOOPERATION用メッセージ907
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_XXX907
        {
            // The getter reads key DEF_REGNAME_NOOPERATION_MESSAGE_XXX907 and seeds it from
            // _DEF_NOOPERATION_MESSAGE_XXX907. The setter below writes the same key, so whatever
            // is set here is what later reads return.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_XXX907);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_XXX907, _DEF_NOOPERATION_MESSAGE_XXX907);
                        tmpString = _DEF_NOOPERATION_MESSAGE_XXX907;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                // On the normal paths this is either the stored text or the default that was just
                // persisted.
                return tmpString;
            }
            set
            {
                // Writing through this setter means the default field is never consulted again for
                // this key, unless the stored value is later removed so that the read returns
                // null.
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_XXX907, value);
            }
        }
        #endregion レジストリ定義 - メッセージ

        #region レジストリ定義 - 顔認証画面
        /// <summary>
        /// DEF_FACE_VERIFY_THRESHOLD_MAX : 顔認証判断しきい値（最大
        /// </summary>
        public static string DEF_FACE_VERIFY_THRESHOLD_MAX
        {
            // Unlike most getters here, the default is an inline literal rather than a field.
            // Trace: key absent, so getStringValue gives null, "10000" is written and "10000" is
            // returned; later reads return "10000" from the store until it is set.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MAX, "10000");
                        // This literal repeats the one written above, so both must change
                        // together. Otherwise the first read returns one value while the store
                        // keeps another, and later reads switch to the stored one.
                        tmpString = "10000";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                // The threshold is handed back as text. Parsing it is left to the caller, and
                // non-numeric stored text passes through unchanged.
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_VERIFY_THRESHOLD_MIN : 顔認証判断しきい値（最小
        /// </summary>
        public static string DEF_FACE_VERIFY_THRESHOLD_MIN
        {
            // Seeds from _DEF_FACE_VERIFY_THRESHOLD_MIN. Nothing here compares it with
            // DEF_FACE_VERIFY_THRESHOLD_MAX, so the store can hold a MIN greater than the MAX.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MIN, _DEF_FACE_VERIFY_THRESHOLD_MIN);
                        tmpString = _DEF_FACE_VERIFY_THRESHOLD_MIN;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                // Neither this setter nor the MAX setter keeps the pair ordered. Any ordering has
                // to be enforced by whoever calls them.
                setStringValue(DEF_REGNAME_FACE_VERIFY_THRESHOLD_MIN, value);
            }
        }
        /// <summary>
        /// DEF_TIMER4FACE_VERIFICATION_MAX : タイマーFOR顔認証開始（MAX
        /// </summary>
        public static int DEF_TIMER4FACE_VERIFICATION_MAX
        {
            // This int setting uses getInt32Value, and DEF_GETINTVALUE_FAIL marks a missing or
            // unreadable key. Trace: the key is absent, the sentinel is returned, 10000 is written
            // and 10000 is returned.
            get
            {
                int tmpInt = getInt32Value(DEF_REGNAME_TIMER4FACE_VERIFICATION_MAX);
                // A stored value equal to DEF_GETINTVALUE_FAIL cannot be told apart from a missing
                // key. It is overwritten with 10000 on the next read.
                if (tmpInt == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER4FACE_VERIFICATION_MAX, 10000);
                        tmpInt = 10000;
                    }
                    catch (Exception ex)
                    {
                        // If the write fails, tmpInt keeps DEF_GETINTVALUE_FAIL, so the caller
                        // receives the sentinel itself rather than 10000.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpInt;
            }
            set
            {
                // Setting DEF_GETINTVALUE_FAIL here has the same effect as a missing key: the next
                // read replaces it with 10000.
                setInt32Value(DEF_REGNAME_TIMER4FACE_VERIFICATION_MAX, value);
            }
        }
        #endregion レジストリ定義 - 顔認証画面

        #region レジストリ定義 - 顔検察パラメータ
        /// <summary>
        /// DEF_FACE_QUALITY_CAP_MAX : 顔状態鼻(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_CAP_MAX
        {
            // First of the paired face-quality bounds. Each MAX and MIN has its own key and
            // getter, and only null triggers seeding, so one half of a pair can be seeded while
            // the other already holds a stored value.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MAX, _DEF_FACE_QUALITY_CAP_MAX);
                        tmpString = _DEF_FACE_QUALITY_CAP_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_CAP_MIN : 顔状態鼻(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_CAP_MIN
        {
            // The CAP bound seeds "0" as its MIN. Combined with _DEF_FACE_QUALITY_CAP_MAX from the
            // getter above, this gives the range used on a fresh store.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MIN, "0");
                        // Same paired literal as the write above. A first read on an empty key
                        // returns "0".
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_CAP_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_HAIR_MAX : 顔状態髪の毛(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_HAIR_MAX
        {
            // HAIR_MAX falls back to the field _DEF_FACE_QUALITY_HAIR_MAX, while HAIR_MIN below
            // uses the literal "0". Changing the range default therefore means editing a field for
            // one end and a literal for the other.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MAX, _DEF_FACE_QUALITY_HAIR_MAX);
                        tmpString = _DEF_FACE_QUALITY_HAIR_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_HAIR_MIN : 顔状態髪の毛(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_HAIR_MIN
        {
            // A first read of HAIR_MIN on a store without the key writes "0" and returns "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_HAIR_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SUNGLASS_MAX : 顔状態サングラス(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_SUNGLASS_MAX
        {
            // The SUNGLASS upper bound falls back to _DEF_FACE_QUALITY_SUNGLASS_MAX. Like every
            // bound here, it is returned as a string and is not validated.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MAX, _DEF_FACE_QUALITY_SUNGLASS_MAX);
                        tmpString = _DEF_FACE_QUALITY_SUNGLASS_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SUNGLASS_MIN : 顔状態サングラス(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_SUNGLASS_MIN
        {
            // The SUNGLASS lower bound seeds "0". Empty text stored under this key is returned as
            // empty, not replaced with "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SUNGLASS_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_WINK_MAX : 顔状態ロールアップ・ロールダウン(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_WINK_MAX
        {
            // WINK seeds "9" as its upper bound. With WINK_MIN seeding "0", a fresh store ends up
            // with the range "0" to "9" after both are read once.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MAX, "9");
                        // Must match the "9" written above, or the first read and the stored value
                        // will differ.
                        tmpString = "9";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_WINK_MIN : 顔状態ロールアップ・ロールダウン(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_WINK_MIN
        {
            // Lower WINK bound, seeded as "0" on the first read of a missing key.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_WINK_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_EYE_MAX : 顔状態目(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_EYE_MAX
        {
            // EYE seeds "100" as its upper bound, so on a fresh store the EYE range is "0" to
            // "100" once both getters have run.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MAX, "100");
                        tmpString = "100";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_EYE_MIN : 顔状態目(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_EYE_MIN
        {
            // The EYE lower bound seeds "0". If the write fails, null is returned, and a caller
            // that parses it needs to handle that case.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_EYE_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_MASK_MAX : 顔状態マスク(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_MASK_MAX
        {
            // MASK seeds "50" as its upper bound. With MASK_MIN seeding "0", a fresh store holds
            // "0" to "50".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MAX, "50");
                        // Kept equal to the literal written above so the first read matches what
                        // the store now holds.
                        tmpString = "50";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_MASK_MIN : 顔状態マスク(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_MASK_MIN
        {
            // The MASK lower bound seeds "0" on the first read of a missing key.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_MASK_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_OPENMOUTH_MAX : 顔状態開口(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_OPENMOUTH_MAX
        {
            // OPENMOUTH_MAX falls back to _DEF_FACE_QUALITY_OPENMOUTH_MAX. After the first
            // successful read, the stored copy wins over that field.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MAX, _DEF_FACE_QUALITY_OPENMOUTH_MAX);
                        tmpString = _DEF_FACE_QUALITY_OPENMOUTH_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_OPENMOUTH_MIN : 顔状態開口(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_OPENMOUTH_MIN
        {
            // The OPENMOUTH lower bound seeds "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_OPENMOUTH_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SMILE_MAX : 顔状態笑顔(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_SMILE_MAX
        {
            // SMILE_MAX falls back to _DEF_FACE_QUALITY_SMILE_MAX. Its MIN below uses the literal
            // "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MAX, _DEF_FACE_QUALITY_SMILE_MAX);
                        tmpString = _DEF_FACE_QUALITY_SMILE_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SMILE_MIN : 顔状態笑顔(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_SMILE_MIN
        {
            // Lower SMILE bound, seeded as "0". A read whose write-back fails returns null, and
            // the next read tries to seed again.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SMILE_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_MOUTH_MAX : 顔状態口(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_MOUTH_MAX
        {
            // MOUTH seeds "100" as its upper bound, matching the EYE and ADAPT upper defaults.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MAX, "100");
                        tmpString = "100";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_MOUTH_MIN : 顔状態口(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_MOUTH_MIN
        {
            // The MOUTH lower bound seeds "0", so a fresh store holds the range "0" to "100".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_MOUTH_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_YAW_MAX : 顔状態横(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_YAW_MAX
        {
            // YAW is one of the pairs where both ends fall back to fields,
            // _DEF_FACE_QUALITY_YAW_MAX here and _DEF_FACE_QUALITY_YAW_MIN below. No literal in
            // this file fixes its range.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MAX, _DEF_FACE_QUALITY_YAW_MAX);
                        tmpString = _DEF_FACE_QUALITY_YAW_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_YAW_MIN : 顔状態横(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_YAW_MIN
        {
            // The YAW lower bound seeds from _DEF_FACE_QUALITY_YAW_MIN rather than "0". It is one
            // of the few MIN getters in this file without a literal default.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MIN, _DEF_FACE_QUALITY_YAW_MIN);
                        tmpString = _DEF_FACE_QUALITY_YAW_MIN;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_YAW_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_PITCH_MAX : 顔状態上下(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_PITCH_MAX
        {
            // PITCH uses field defaults for both ends, like YAW. The two getters seed
            // independently, so a failed write on one leaves the other unaffected.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MAX, _DEF_FACE_QUALITY_PITCH_MAX);
                        tmpString = _DEF_FACE_QUALITY_PITCH_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_PITCH_MIN : 顔状態上下(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_PITCH_MIN
        {
            // The PITCH lower bound seeds from _DEF_FACE_QUALITY_PITCH_MIN.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MIN, _DEF_FACE_QUALITY_PITCH_MIN);
                        tmpString = _DEF_FACE_QUALITY_PITCH_MIN;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_PITCH_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_BLUR_MAX : 顔状態ブレ(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_BLUR_MAX
        {
            // BLUR_MAX falls back to _DEF_FACE_QUALITY_BLUR_MAX. BLUR_MIN below seeds "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MAX, _DEF_FACE_QUALITY_BLUR_MAX);
                        tmpString = _DEF_FACE_QUALITY_BLUR_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_BLUR_MIN : 顔状態ブレ(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_BLUR_MIN
        {
            // The BLUR lower bound seeds "0" on the first read of a missing key.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_BLUR_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_FACE_MAX : 顔状態顔濃度(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_FACE_MAX
        {
            // FACE_MAX falls back to _DEF_FACE_QUALITY_FACE_MAX and is returned as stored text.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MAX, _DEF_FACE_QUALITY_FACE_MAX);
                        tmpString = _DEF_FACE_QUALITY_FACE_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_FACE_MIN : 顔状態顔濃度(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_FACE_MIN
        {
            // The FACE lower bound seeds "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_FACE_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_ILLUMINANCE_MAX : 顔状態照度(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_ILLUMINANCE_MAX
        {
            // ILLUMINANCE seeds both ends from fields, _DEF_FACE_QUALITY_ILLUMINANCE_MAX here and
            // _DEF_FACE_QUALITY_ILLUMINANCE_MIN below.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MAX, _DEF_FACE_QUALITY_ILLUMINANCE_MAX);
                        tmpString = _DEF_FACE_QUALITY_ILLUMINANCE_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_ILLUMINANCE_MIN : 顔状態照度(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_ILLUMINANCE_MIN
        {
            // The ILLUMINANCE lower bound seeds from its own field. Nothing here requires it to be
            // smaller than the upper bound.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MIN, _DEF_FACE_QUALITY_ILLUMINANCE_MIN);
                        tmpString = _DEF_FACE_QUALITY_ILLUMINANCE_MIN;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_ILLUMINANCE_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_ADAPT_MAX : 顔状態適用範囲(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_ADAPT_MAX
        {
            // ADAPT seeds "100" as its upper bound, but its lower bound below seeds from a field,
            // so the fresh range depends on _DEF_FACE_QUALITY_ADAPT_MIN.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MAX, "100");
                        tmpString = "100";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_ADAPT_MIN : 顔状態適用範囲(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_ADAPT_MIN
        {
            // The ADAPT lower bound falls back to _DEF_FACE_QUALITY_ADAPT_MIN, unlike most MIN
            // getters here, which use "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MIN, _DEF_FACE_QUALITY_ADAPT_MIN);
                        tmpString = _DEF_FACE_QUALITY_ADAPT_MIN;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_ADAPT_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SIZE_S_MAX : 顔状態サイズ（小顔）(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_SIZE_S_MAX
        {
            // SIZE_S seeds "10000" as its upper bound. With SIZE_S_MIN seeding "100", a fresh
            // store holds the range "100" to "10000".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MAX, "10000");
                        // Must stay equal to the "10000" written above.
                        tmpString = "10000";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SIZE_S_MIN : 顔状態サイズ（小顔）(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_SIZE_S_MIN
        {
            // SIZE_S is the only lower bound in this file seeded with a nonzero literal, "100".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MIN, "100");
                        tmpString = "100";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_S_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SIZE_L_MAX : 顔状態サイズ（大顔）(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_SIZE_L_MAX
        {
            // SIZE_L seeds "10000" as its upper bound, the same as SIZE_S_MAX. Each has its own
            // key, so changing one leaves the other unchanged.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MAX, "10000");
                        tmpString = "10000";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_SIZE_L_MIN : 顔状態サイズ（大顔）(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_SIZE_L_MIN
        {
            // The SIZE_L lower bound seeds "0", so a fresh store holds the range "0" to "10000".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_SIZE_L_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_BREAK_MAX : 顔状態品質スコア(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_BREAK_MAX
        {
            // BREAK seeds "0" as its upper bound. With BREAK_MIN also seeding "0", a fresh store
            // holds a range whose two ends are both "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MAX, "0");
                        // Repeats the "0" written above, so the first read and later reads agree.
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_BREAK_MIN : 顔状態品質スコア(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_BREAK_MIN
        {
            // The BREAK lower bound seeds "0", equal to the seeded upper bound.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_BREAK_MIN, value);
            }
        }


        /// <summary>
        /// DEF_FACE_QUALITY_DIFFICULTY_MAX : 顔状態枚数制限(MAX)
        /// </summary>
        public static string DEF_FACE_QUALITY_DIFFICULTY_MAX
        {
            // DIFFICULTY_MAX falls back to _DEF_FACE_QUALITY_DIFFICULTY_MAX, while its MIN seeds
            // the literal "0".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MAX, _DEF_FACE_QUALITY_DIFFICULTY_MAX);
                        tmpString = _DEF_FACE_QUALITY_DIFFICULTY_MAX;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_DIFFICULTY_MIN : 顔状態枚数制限(MIN)
        /// </summary>
        public static string DEF_FACE_QUALITY_DIFFICULTY_MIN
        {
            // The DIFFICULTY lower bound seeds "0" on the first read of a missing key.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_DIFFICULTY_MIN, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_THRESHOLD_MAX
        /// </summary>
        public static string DEF_FACE_QUALITY_THRESHOLD_MAX
        {
            // THRESHOLD seeds "50" as its upper bound. With THRESHOLD_MIN seeding "0", a fresh
            // store holds the range "0" to "50".
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MAX);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MAX, "50");
                        tmpString = "50";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MAX, value);
            }
        }
        /// <summary>
        /// DEF_FACE_QUALITY_THRESHOLD_MIN
        /// </summary>
        public static string DEF_FACE_QUALITY_THRESHOLD_MIN
        {
            // The THRESHOLD lower bound seeds "0". If the write fails, the getter returns null.
            get
            {
                string tmpString = getStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MIN);
                if (tmpString == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MIN, "0");
                        tmpString = "0";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpString;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_QUALITY_THRESHOLD_MIN, value);
            }
        }
        #endregion レジストリ定義 - 顔検察パラメータ

        #region レジストリ定義 - 作業前開始処理
        /// <summary>
        /// DEF_TIMER_FOR_WAITING_EXIT : タイマーFOR退場指定
        /// </summary>
        public static int DEF_TIMER_FOR_WAITING_EXIT
        {
            // Int setting read through getInt32Value. A missing key, or a stored value equal to
            // DEF_GETINTVALUE_FAIL, is replaced by 10000, the same default as
            // DEF_TIMER4FACE_VERIFICATION_MAX but under its own key.
            get
            {
                int tmpInt = getInt32Value(DEF_REGNAME_TIMER_FOR_WAITING_EXIT);
                if (tmpInt == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER_FOR_WAITING_EXIT, 10000);
                        // Assigned only after setInt32Value succeeds. If the write fails, the
                        // caller gets DEF_GETINTVALUE_FAIL rather than 10000.
                        tmpInt = 10000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpInt;
            }
            set
            {
                // Writes the value without a range check. A negative or zero value is stored as
                // given and returned by the getter.
                setInt32Value(DEF_REGNAME_TIMER_FOR_WAITING_EXIT, value);
            }
        }
        #endregion レジストリ定義 - 作業前開始処理
        #region レジストリ定義 - APPS
        /// <summary>
        /// DEF_APPS_VERSION : APPSバージョン選択
        /// </summary>
        public static int DEF_APPS_VERSION
        {
            // Version selector seeded with 1 when getInt32Value returns DEF_GETINTVALUE_FAIL.
            // Trace: key absent, so 1 is written and 1 is returned; later reads return the stored
            // number.
            get
            {
                int tmpInt = getInt32Value(DEF_REGNAME_APPS_VERSION);
                if (tmpInt == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_APPS_VERSION, 1);
                        tmpInt = 1;
                    }
                    catch (Exception ex)
                    {
                        // A failed seed is only logged, so callers can receive
                        // DEF_GETINTVALUE_FAIL in place of a version number.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return tmpInt;
            }
            set
            {
                // Any int is accepted. Storing DEF_GETINTVALUE_FAIL makes the next read reset the
                // selector to 1.
                setInt32Value(DEF_REGNAME_APPS_VERSION, value);
            }
        }
        #endregion レジストリ定義 - APPS

        #endregion レジストリ定義
    }
}
