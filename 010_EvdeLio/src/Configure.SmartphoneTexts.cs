/*
 * Serves display texts for the smartphone reader sub screens, plus a few test-mode return values
 * and one delay setting, as static Configure properties backed by named stored values. Each string
 * getter reads through getStringValue; when that yields null it writes a default (a _DEF_ constant
 * or an inline literal) with setStringValue and returns it, so the first read seeds the store. If
 * that seeding write throws, only the exception message goes to ReaderLog.Info and the getter
 * returns null. Setters write straight through with no catch, so their exceptions reach the
 * caller. The two uint properties pass 0u as a fallback to getRegistry and never seed, and the int
 * delay seeds 1000 when getInt32Value returns DEF_GETINTVALUE_FAIL.
 */
using Microsoft.Win32;
using System;

namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
		/// 資格確認-訪和試験用-端末認証終了API
		/// 正常レスポンス仮想API戻り値。
		/// </summary>
		public static uint DEF_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT
        {
            // Passes 0u as the fallback argument to getRegistry. Unlike the string properties
            // below, nothing is written back here, so reading this property never creates the
            // stored value.
            get
            {
                // The value name and the fallback are the only inputs, and no field caches the
                // result, so each get goes back to getRegistry.
                return getRegistry(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT, 0u);
            }
            // Writes through setUInt32Value with no try/catch, so an exception from the write
            // reaches the caller instead of being logged, as it would be in a getter's seeding
            // step.
            set
            {
                setUInt32Value(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_ENDCHECKSP_RESULT,
                    value);
            }
        }

        /// <summary>
		/// 資格確認-訪和試験用-目視確認結果照会API
		/// 正常レスポンス仮想API戻り値。
		/// </summary>
		public static uint DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_RESULT
        {
            // Same read-only pattern as the property above, under its own value name: 0u is the
            // fallback, and no default is ever stored by this getter.
            get
            {
                return getRegistry(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_RESULT, 0u);
            }
            set
            {
                // Any uint is accepted and written unchecked, including 0u, which is also the
                // fallback the getter passes in.
                setUInt32Value(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_RESULT,
                    value);
            }
        }

        /// <summary>
        /// 資格確認-訪和試験用-目視確認結果照会API
        /// スタッフID。
        /// </summary>
        public static string DEF_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID
        {
            // Only a null read counts as missing. An empty string that is already stored is
            // returned as is and is never replaced.
            get
            {
                var result = getStringValue(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID);
                if (result == null)
                {
                    try
                    {
                        // Seeds the store with an empty string. result is assigned only after this
                        // call returns, so if the write throws, result is still null and the
                        // getter returns null rather than "".
                        setStringValue(
                            DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID,
                            "");
                        result = "";
                    }
                    catch (Exception e)
                    {
                        // Only e.Message is logged, not the value name or the stack trace, so the
                        // log line alone does not say which setting failed to seed.
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // The staff ID is passed through without checks on length, content, null or empty
                // text.
                setStringValue(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_STAFFID,
                    value);
            }
        }

        /// <summary>
        /// 資格確認-訪和試験用-目視確認用認証コード入力待ち時間。
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME
        {
            // The read result is compared with the sentinel DEF_GETINTVALUE_FAIL rather than with
            // null, since an int cannot be null. Any other number is returned exactly as read.
            get
            {
                var result = getInt32Value(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME);
                // Example: if the read returns DEF_GETINTVALUE_FAIL, 1000 is written and then
                // returned. A stored 2500 skips this block and is returned unchanged. A stored
                // value equal to the sentinel itself cannot be told apart from a failed read, so
                // it is overwritten with 1000.
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // If this write throws, result keeps the sentinel, so callers can receive
                        // DEF_GETINTVALUE_FAIL itself rather than 1000. Compare against that
                        // constant before using the number.
                        setInt32Value(
                            DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME,
                            1000);
                        // The 1000 here repeats the literal written just above. Change both
                        // together, or the first read returns a different number from the one
                        // later reads find stored.
                        result = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // No range check is done, so zero or negative numbers are stored as given and come
                // back unchanged from the getter.
                setInt32Value(
                    DEF_REGNAME_ONSHI_AUTH_DEBUG_PASSCODEVERIFY_DELAYTIME,
                    value);
            }
        }

        /// <summary>
		/// 患者誘導サブ画面タイトル文字列
		/// 初期表示時のタイトル。
		/// </summary>
		public static string DEF_PHONE_SELECT_TITLE
        {
            // Default comes from the _DEF_PHONE_SELECT_TITLE member. Because the same constant is
            // both written and returned, the first read and later reads agree once the write has
            // succeeded.
            get
            {
                // Each get calls getStringValue again instead of keeping a copy in a field, so a
                // value set through the setter is what the next get asks for.
                var result = getStringValue(DEF_REGNAME_PHONE_SELECT_TITLE);
                if (result == null)
                {
                    try
                    {
                        // The write happens before the assignment below. If it throws, the
                        // assignment is skipped and the getter returns the null it read.
                        setStringValue(
                            DEF_REGNAME_PHONE_SELECT_TITLE,
                            _DEF_PHONE_SELECT_TITLE);
                        result =
                            _DEF_PHONE_SELECT_TITLE;
                    }
                    catch (Exception e)
                    {
                        // Swallowing the exception keeps the getter from throwing, which moves the
                        // failure to the caller as a null return.
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // value goes to setStringValue unchecked, whether it is null, empty or long text.
                setStringValue(DEF_REGNAME_PHONE_SELECT_TITLE, value);
            }
        }

        /// <summary>
		/// 患者誘導サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_PHONE_SELECT_MESSAGE
        {
            // Seeds from _DEF_PHONE_SELECT_MESSAGE. The title and this message are seeded
            // separately, so one can already be stored while the other is still missing.
            get
            {
                var result = getStringValue(DEF_REGNAME_PHONE_SELECT_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // Nothing here takes a lock, so two threads reading this unset value at
                        // the same moment may each write the same default.
                        setStringValue(
                            DEF_REGNAME_PHONE_SELECT_MESSAGE,
                            _DEF_PHONE_SELECT_MESSAGE);
                        result =
                            _DEF_PHONE_SELECT_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PHONE_SELECT_MESSAGE, value);
            }
        }

        /// <summary>
		/// 読み取り失敗サブ画面タイトル文字列(カードリーダー未接続)
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_READER_NOT_CONNECT_SP_TITLE
        {
            get
            {
                // Reads under DEF_REGNAME_READER_NOT_CONNECT_SP_TITLE, and on null seeds from the
                // matching _DEF_ member, as in the properties above.
                var result = getStringValue(
                    DEF_REGNAME_READER_NOT_CONNECT_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_READER_NOT_CONNECT_SP_TITLE,
                            _DEF_READER_NOT_CONNECT_SP_TITLE);
                        result =
                            _DEF_READER_NOT_CONNECT_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                // Can be null here only when the read gave null and the seeding write threw.
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_READER_NOT_CONNECT_SP_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 読み取り失敗サブ画面メッセージ文字列(カードリーダー未接続)
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_READER_NOT_CONNECT_SP_MESSAGE
        {
            // This getter's default is an inline literal rather than a _DEF_ member, so the text
            // lives only in these two statements.
            get
            {
                var result = getStringValue(
                    DEF_REGNAME_READER_NOT_CONNECT_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // The doubled backslash makes the stored text contain a backslash followed
                        // by the letter n, not a line break, and the getter returns it in that
                        // form.
                        setStringValue(
                            DEF_REGNAME_READER_NOT_CONNECT_SP_MESSAGE,
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。");
                        // This literal repeats the one passed to setStringValue above. Edit both
                        // together, or the first read returns different text from what later reads
                        // find stored.
                        result =
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // Overwrites any seeded default. Later gets return this value and never fall back
                // to the literal again unless the read yields null.
                setStringValue(
                    DEF_REGNAME_READER_NOT_CONNECT_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// iPhone案内サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_IPHONE_GUIDE_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_IPHONE_GUIDE_SP_TITLE when the read returns null.
                var result = getStringValue(DEF_REGNAME_IPHONE_GUIDE_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        // Changing _DEF_IPHONE_GUIDE_SP_TITLE affects only stores where this value
                        // has not been seeded yet, since a stored string is returned in preference
                        // to the constant.
                        setStringValue(
                            DEF_REGNAME_IPHONE_GUIDE_SP_TITLE,
                            _DEF_IPHONE_GUIDE_SP_TITLE);
                        result =
                            _DEF_IPHONE_GUIDE_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_IPHONE_GUIDE_SP_TITLE, value);
            }
        }

        /// <summary>
		/// iPhone案内サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_IPHONE_GUIDE_SP_MESSAGE
        {
            get
            {
                // Paired with the title above by name only; the two share no code or state and are
                // read and seeded on their own.
                var result = getStringValue(DEF_REGNAME_IPHONE_GUIDE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_IPHONE_GUIDE_SP_MESSAGE,
                            _DEF_IPHONE_GUIDE_SP_MESSAGE);
                        result =
                            _DEF_IPHONE_GUIDE_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // Setting this does not touch the title value; each text has its own value name.
                setStringValue(DEF_REGNAME_IPHONE_GUIDE_SP_MESSAGE, value);
            }
        }

        /// <summary>
		/// パスワード認証サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_PASSWORD_AUTH_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_PASSWORD_AUTH_SP_TITLE on a null read.
                var result = getStringValue(DEF_REGNAME_PASSWORD_AUTH_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PASSWORD_AUTH_SP_TITLE,
                            _DEF_PASSWORD_AUTH_SP_TITLE);
                        result =
                            _DEF_PASSWORD_AUTH_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        // A failed seed here is logged at Info level through ReaderLog, the same
                        // level as the other properties use.
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_AUTH_SP_TITLE, value);
            }
        }

        /// <summary>
		/// Android案内サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_ANDROID_GUIDE_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_ANDROID_GUIDE_SP_TITLE on a null read.
                var result = getStringValue(DEF_REGNAME_ANDROID_GUIDE_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_ANDROID_GUIDE_SP_TITLE,
                            _DEF_ANDROID_GUIDE_SP_TITLE);
                        result =
                            _DEF_ANDROID_GUIDE_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ANDROID_GUIDE_SP_TITLE, value);
            }
        }

        /// <summary>
		/// Android案内サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_ANDROID_GUIDE_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_ANDROID_GUIDE_SP_MESSAGE on a null read. An empty stored string
                // does not trigger seeding.
                var result = getStringValue(DEF_REGNAME_ANDROID_GUIDE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_ANDROID_GUIDE_SP_MESSAGE,
                            _DEF_ANDROID_GUIDE_SP_MESSAGE);
                        result =
                            _DEF_ANDROID_GUIDE_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ANDROID_GUIDE_SP_MESSAGE, value);
            }
        }

        /// <summary>
		/// 設定エラーサブ画面タイトル文字列
		/// 初期表示時のタイトル。
		/// </summary>
		public static string DEF_PASSWORD_ERROR_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_PASSWORD_ERROR_SP_TITLE on a null read.
                var result = getStringValue(DEF_REGNAME_PASSWORD_ERROR_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PASSWORD_ERROR_SP_TITLE,
                            _DEF_PASSWORD_ERROR_SP_TITLE);
                        result =
                            _DEF_PASSWORD_ERROR_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_ERROR_SP_TITLE, value);
            }
        }

        /// <summary>
		/// 設定エラーサブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_PASSWORD_ERROR_SP_MESSAGE
        {
            get
            {
                // The default is an inline literal.
                var result = getStringValue(DEF_REGNAME_PASSWORD_ERROR_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // The same sentence is the default of DEF_READ_FAILURE_SP_MESSAGE, but
                        // each is stored under its own value name, so changing one stored text
                        // leaves the other as it was.
                        setStringValue(
                            DEF_REGNAME_PASSWORD_ERROR_SP_MESSAGE,
                            "スマートフォンをカードリーダーからはずしてください。");
                        // Must stay identical to the literal written just above for the first read
                        // to match what is stored.
                        result =
                            "スマートフォンをカードリーダーからはずしてください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_ERROR_SP_MESSAGE, value);
            }
        }

        /// <summary>
		/// 読み取り失敗サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_READ_FAILURE_SP_TITLE
        {
            get
            {
                // The default literal below includes the escaped backslash-n pair, as other inline
                // defaults in this class do.
                var result = getStringValue(DEF_REGNAME_READ_FAILURE_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        // Stored with a literal backslash and n inside, not an actual line break.
                        setStringValue(
                            DEF_REGNAME_READ_FAILURE_SP_TITLE,
                            "読み取りに\\n失敗しました");
                        result =
                            "読み取りに\\n失敗しました";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_READ_FAILURE_SP_TITLE, value);
            }
        }

        /// <summary>
		/// 読み取り失敗サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_READ_FAILURE_SP_MESSAGE
        {
            get
            {
                // Shares its default sentence with DEF_PASSWORD_ERROR_SP_MESSAGE; editing the
                // literal here does not change that property's default.
                var result = getStringValue(DEF_REGNAME_READ_FAILURE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_READ_FAILURE_SP_MESSAGE,
                            "スマートフォンをカードリーダーからはずしてください。");
                        result =
                            "スマートフォンをカードリーダーからはずしてください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_READ_FAILURE_SP_MESSAGE, value);
            }
        }

        /// <summary>
		/// パスワードロック時サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_PASSWORD_LOCK_SP_TITLE
        {
            get
            {
                // The default is an inline literal containing the backslash-n pair.
                var result = getStringValue(
                    DEF_REGNAME_PASSWORD_LOCK_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        // The written text and the text assigned to result below are separate
                        // copies of the same literal; keep them equal.
                        setStringValue(
                            DEF_REGNAME_PASSWORD_LOCK_SP_TITLE,
                            "暗証番号は\\n使用できません");
                        result =
                            "暗証番号は\\n使用できません";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_LOCK_SP_TITLE, value);
            }
        }

        /// <summary>
		/// パスワードロック時サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_PASSWORD_LOCK_SP_MESSAGE
        {
            get
            {
                // Unlike the title above, this message seeds from the
                // _DEF_PASSWORD_LOCK_SP_MESSAGE member rather than from a literal.
                var result = getStringValue(
                    DEF_REGNAME_PASSWORD_LOCK_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PASSWORD_LOCK_SP_MESSAGE,
                            _DEF_PASSWORD_LOCK_SP_MESSAGE);
                        result =
                            _DEF_PASSWORD_LOCK_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PASSWORD_LOCK_SP_MESSAGE, value);
            }
        }

        /// <summary>
		/// 目視確認時暗証番号入力サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_STAFF_VISUAL_GUIDE_TITLE
        {
            get
            {
                // Seeds from _DEF_STAFF_VISUAL_GUIDE_TITLE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_STAFF_VISUAL_GUIDE_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_STAFF_VISUAL_GUIDE_TITLE,
                            _DEF_STAFF_VISUAL_GUIDE_TITLE);
                        result =
                            _DEF_STAFF_VISUAL_GUIDE_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // Written unchecked; the getter returns exactly this value on later reads,
                // including an empty string.
                setStringValue(
                    DEF_REGNAME_STAFF_VISUAL_GUIDE_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 目視確認用暗証番号入力サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_STAFF_VISUAL_GUIDE_MESSAGE
        {
            get
            {
                // Seeds from _DEF_STAFF_VISUAL_GUIDE_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_STAFF_VISUAL_GUIDE_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_STAFF_VISUAL_GUIDE_MESSAGE,
                            _DEF_STAFF_VISUAL_GUIDE_MESSAGE);
                        result =
                            _DEF_STAFF_VISUAL_GUIDE_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_STAFF_VISUAL_GUIDE_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 暗証番号認証サブ画面認証時タイトル文字列
		/// 初期表示時のタイトル。
		/// </summary>
		public static string DEF_CERTIFICATION_NUMBER_AUTH_TITLE
        {
            get
            {
                // The default literal here is the same as the one in
                // DEF_CERTIFICATION_NUMBER_ERROR_TITLE, yet each has its own value name, so the
                // two titles can be set to different texts.
                var result = getStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_AUTH_TITLE);
                if (result == null)
                {
                    try
                    {
                        // No backslash-n pair in this literal, so the stored title has no break
                        // marker.
                        setStringValue(
                            DEF_REGNAME_CERTIFICATION_NUMBER_AUTH_TITLE,
                            "目視確認用パスコードを入力してください");
                        result =
                            "目視確認用パスコードを入力してください";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_AUTH_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 暗証番号認証サブ画面エラー時タイトル文字列
		/// 初期表示時のタイトル。
		/// </summary>
		public static string DEF_CERTIFICATION_NUMBER_ERROR_TITLE
        {
            get
            {
                // Same default sentence as the authentication title above; a change to one literal
                // does not carry over to the other.
                var result = getStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_TITLE,
                            "目視確認用パスコードを入力してください");
                        result =
                            "目視確認用パスコードを入力してください";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 暗証番号認証サブ画面エラー時メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE
        {
            get
            {
                // Seeds from the _DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE member rather than from a
                // literal.
                var result = getStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_MESSAGE,
                            _DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE);
                        result =
                            _DEF_CERTIFICATION_NUMBER_ERROR_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_CERTIFICATION_NUMBER_ERROR_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 目視確認受付サブ画面タイトル文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_STAFF_VISUAL_TITLE
        {
            get
            {
                // Seeds from _DEF_STAFF_VISUAL_TITLE on a null read.
                var result = getStringValue(DEF_REGNAME_STAFF_VISUAL_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_STAFF_VISUAL_TITLE,
                            _DEF_STAFF_VISUAL_TITLE);
                        result =
                            _DEF_STAFF_VISUAL_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_STAFF_VISUAL_TITLE, value);
            }
        }

        /// <summary>
		/// 目視確認受付サブ画面メッセージ文字列
		/// 初期表示時のメッセージ。
		/// </summary>
		public static string DEF_STAFF_VISUAL_MESSAGE
        {
            get
            {
                // Seeds from _DEF_STAFF_VISUAL_MESSAGE on a null read.
                var result = getStringValue(DEF_REGNAME_STAFF_VISUAL_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_STAFF_VISUAL_MESSAGE,
                            _DEF_STAFF_VISUAL_MESSAGE);
                        result =
                            _DEF_STAFF_VISUAL_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_STAFF_VISUAL_MESSAGE, value);
            }
        }

        /// <summary>
		/// スマホ認証入力待ちサブ画面タイトル文字列
		/// </summary>
		public static string DEF_PHONE_DETECT_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_PHONE_DETECT_SP_TITLE on a null read.
                var result = getStringValue(DEF_REGNAME_PHONE_DETECT_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PHONE_DETECT_SP_TITLE,
                            _DEF_PHONE_DETECT_SP_TITLE);
                        result =
                            _DEF_PHONE_DETECT_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PHONE_DETECT_SP_TITLE, value);
            }
        }

        /// <summary>
		/// スマホ認証入力待ちサブ画面メッセージ文字列
		/// </summary>
		public static string DEF_PHONE_DETECT_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_PHONE_DETECT_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_PHONE_DETECT_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PHONE_DETECT_SP_MESSAGE,
                            _DEF_PHONE_DETECT_SP_MESSAGE);
                        result =
                            _DEF_PHONE_DETECT_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PHONE_DETECT_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 資格確認書読み取り失敗サブ画面タイトル文字列(未登録)
		/// </summary>
		public static string DEF_INSURANCE_CARD_UNREGISTERED_SP_TITLE
        {
            get
            {
                // Seeds from _DEF_INSURANCE_CARD_UNREGISTERED_SP_TITLE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_TITLE,
                            _DEF_INSURANCE_CARD_UNREGISTERED_SP_TITLE);
                        result =
                            _DEF_INSURANCE_CARD_UNREGISTERED_SP_TITLE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 資格確認書読み取り失敗サブ画面メッセージ文字列(未登録)
		/// </summary>
		public static string DEF_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE,
                            _DEF_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE);
                        result =
                            _DEF_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_INSURANCE_CARD_UNREGISTERED_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 資格確認書読み取り失敗サブ画面メッセージ文字列(未確認読み取り)
		/// </summary>
		public static string DEF_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE,
                            _DEF_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE);
                        result =
                            _DEF_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_READ_FAILURE_UNRECOGNIZE_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// マイナンバーカード読み取り失敗サブ画面メッセージ文字列(スマートフォン以外)
		/// </summary>
		public static string DEF_INSURANCE_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE
        {
            get
            {
                // The value name used here, DEF_REGNAME_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE,
                // lacks the INSURANCE_ part of the property name, as does the _DEF_ default below.
                // Search by the value name when tracing where this text is stored.
                var result = getStringValue(
                    DEF_REGNAME_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE,
                            _DEF_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE);
                        result =
                            _DEF_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                // Writes under the same value name the getter reads, so a set value is what the
                // next get asks for.
                setStringValue(
                    DEF_REGNAME_READ_FAILURE_NOT_SMARTPHONE_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 読み取り失敗サブ画面メッセージ文字列(バージョン未対応)
		/// </summary>
		public static string DEF_VERSION_UNSUPPORTED_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_VERSION_UNSUPPORTED_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_VERSION_UNSUPPORTED_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_VERSION_UNSUPPORTED_SP_MESSAGE,
                            _DEF_VERSION_UNSUPPORTED_SP_MESSAGE);
                        result =
                            _DEF_VERSION_UNSUPPORTED_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_VERSION_UNSUPPORTED_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 有効性確認結果画面有効期限切れサブ画面ラベル文字列
		/// </summary>
		public static string DEF_CREDENTIAL_EXPIRED_SP_MESSAGE
        {
            get
            {
                // The inline default is the same text as the one in
                // DEF_READER_NOT_CONNECT_SP_MESSAGE and several failure messages below. Each copy
                // is separate, so an edit has to be repeated in every property that should change.
                var result = getStringValue(
                    DEF_REGNAME_CREDENTIAL_EXPIRED_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // Writes the backslash-n pair as two plain characters.
                        setStringValue(
                            DEF_REGNAME_CREDENTIAL_EXPIRED_SP_MESSAGE,
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。");
                        result =
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_CREDENTIAL_EXPIRED_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 接続失敗サブ画面メッセージ文字列
		/// </summary>
		public static string DEF_CONNECTION_ERROR_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_CONNECTION_ERROR_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_CONNECTION_ERROR_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_CONNECTION_ERROR_SP_MESSAGE,
                            _DEF_CONNECTION_ERROR_SP_MESSAGE);
                        result =
                            _DEF_CONNECTION_ERROR_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_CONNECTION_ERROR_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 資格確認無効確認結果サブ画面メッセージ文字列
		/// 無効。
		/// </summary>
		public static string DEF_INVALID_QUALIFIED_SP_MESSAGE
        {
            get
            {
                // Shares the inline default sentence with the surrounding failure messages but
                // reads and writes its own value name.
                var result = getStringValue(
                    DEF_REGNAME_INVALID_QUALIFIED_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_INVALID_QUALIFIED_SP_MESSAGE,
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。");
                        result =
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_INVALID_QUALIFIED_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 公費情報失敗サブ画面メッセージ文字列
		/// </summary>
		public static string DEF_EXPENSE_INFORMATION_FAILURE_MESSAGE
        {
            get
            {
                // Default is the same inline sentence; the two statements in the try block must
                // hold identical copies.
                var result = getStringValue(
                    DEF_REGNAME_EXPENSE_INFORMATION_FAILURE_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_EXPENSE_INFORMATION_FAILURE_MESSAGE,
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。");
                        result =
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_EXPENSE_INFORMATION_FAILURE_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 受診情報失敗サブ画面メッセージ文字列
		/// 
		/// 製品要件定義書-PPM2-09 （３）処理条件にて、
		/// 受診情報取得APIのエラー時の表示情報仕様は未定
		/// と記載されていたため、ユーザメッセージは仮のものとした。
		/// </summary>
		public static string DEF_REFERRAL_INFORMATION_FAILURE_SP_MESSAGE
        {
            get
            {
                // Seeds the shared closing sentence as a literal, with no _DEF_ member to change
                // it from one place.
                var result = getStringValue(
                    DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_SP_MESSAGE,
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。");
                        result =
                            "終了ボタンを押し、受付窓口ま\\nでお越しください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// キャンセルサブ画面タイトル文字列（スマートフォン）
		/// 資格確認キャンセルボタン選択時の処理にて、
		/// ※Webカメラの場合は設けないとのことで、
		/// （Android/iPhoneを意図しているものと解釈しました）
		/// 
		/// ※資格確認アプリのエラーメッセージ実装仕様書(Android版) と突合せて、
		/// 画面表示ラベル文字列を定義しました。
		/// </summary>
		public static string DEF_PHONE_CANCEL_SP_TITLE
        {
            get
            {
                // The title default is an inline literal with a backslash-n pair; the message
                // below seeds from a _DEF_ member instead.
                var result = getStringValue(
                    DEF_REGNAME_PHONE_CANCEL_SP_TITLE);
                if (result == null)
                {
                    try
                    {
                        // Stored exactly as written, backslash and n included.
                        setStringValue(
                            DEF_REGNAME_PHONE_CANCEL_SP_TITLE,
                            "資格確認を\\n中止しました");
                        result =
                            "資格確認を\\n中止しました";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PHONE_CANCEL_SP_TITLE,
                    value);
            }
        }

        /// <summary>
		/// キャンセルサブ画面メッセージ文字列（スマートフォン）
		/// 資格確認キャンセルボタン選択時の処理にて、
		/// ※Webカメラの場合は設けないとのことで、
		/// （Android/iPhoneを意図しているものと解釈しました）
		/// 
		/// ※資格確認アプリのエラーメッセージ実装仕様書(Android版) と突合せて、
		/// 画面表示ラベル文字列を定義しました。
		/// </summary>
		public static string DEF_PHONE_CANCEL_SP_MESSAGE
        {
            get
            {
                // Seeds from _DEF_PHONE_CANCEL_SP_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_PHONE_CANCEL_SP_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PHONE_CANCEL_SP_MESSAGE,
                            _DEF_PHONE_CANCEL_SP_MESSAGE);
                        result =
                            _DEF_PHONE_CANCEL_SP_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PHONE_CANCEL_SP_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 公費情報表示サブ画面タイトル文字列(1)
		/// </summary>
		public static string DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_TITLE
        {
            get
            {
                // Same inline default title as the list 2 property below, but under its own value
                // name, so the two lists can show different titles once set.
                var result = getStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_TITLE,
                            "医療費助成受給者証を利用いたします");
                        result =
                            "医療費助成受給者証を利用いたします";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 公費情報表示サブ画面メッセージ文字列(1)
		/// </summary>
		public static string DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE
        {
            get
            {
                // Seeds from _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE on a null read.
                var result = getStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE,
                            _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE);
                        result =
                            _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_1_MESSAGE,
                    value);
            }
        }

        /// <summary>
		/// 公費情報表示サブ画面タイトル文字列（2）
		/// </summary>
		public static string DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_TITLE
        {
            get
            {
                // Repeats the list 1 default title as a separate literal; changing one does not
                // change the other.
                var result = getStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_TITLE,
                            "医療費助成受給者証を利用いたします");
                        result =
                            "医療費助成受給者証を利用いたします";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_TITLE,
                    value);
            }
        }

        /// <summary>
		/// 公費情報表示サブ画面メッセージ文字列(2)
		/// </summary>
		public static string DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE
        {
            get
            {
                // Seeds from _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE on a null read. A
                // failed seed returns null here, as it does in every string getter in this class.
                var result = getStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(
                            DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE,
                            _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE);
                        result =
                            _DEF_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(
                    DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_LIST_2_MESSAGE,
                    value);
            }
        }
    }
}
