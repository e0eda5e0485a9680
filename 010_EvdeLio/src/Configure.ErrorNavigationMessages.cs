/*
 * Serves a set of on-screen error and guidance texts as static string properties on the partial
 * Configure class, each backed by its own key constant in a store reached through getStringValue
 * and setStringValue. Each getter reads its key on every call and uses the stored text if there is
 * one. When the read returns null, the getter writes a built-in default under that key and returns
 * the default, so later reads take the stored path. If that write throws, the getter logs the
 * message and returns null. Each setter writes straight through, and a set made before the first
 * get means the default is never written.
 */
namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// エラー制御　システム異常(016)
        /// </summary>
        public static string DEF_ERRMSG_016
        {
            // The getter keeps no cached copy, so each read goes back to getStringValue, and a
            // later write to the same key shows up on the next read.
            get
            {
                // Worked case: the first read returns null, the default is written, and
                // _DEF_ERRMSG_016 is returned; the second read finds that text and returns it from
                // here without touching the try block.
                string value = getStringValue(DEF_REGNAME_ERRMSG_016);
                // Only null counts as absent. An empty string read back is returned as it is, and
                // the default is not written over it.
                if (value == null)
                {
                    try
                    {
                        // The default is written before it is assigned to value. If the write
                        // throws, value keeps the null that was read, so the getter returns null
                        // rather than the default.
                        setStringValue(DEF_REGNAME_ERRMSG_016, _DEF_ERRMSG_016);
                        value = _DEF_ERRMSG_016;
                    }
                    catch (System.Exception ex)
                    {
                        // Only the exception message is logged, at Info level, and the exception
                        // is swallowed, so a store failure never leaves this getter as an
                        // exception.
                        ReaderLog.Info(ex.Message);
                    }
                }
                // There are three possible results: the stored text, the default that was just
                // written, or null when the read was null and the write failed.
                return value;
            }
            // Unlike the getter, the setter has no try/catch, so an exception from setStringValue
            // reaches the caller. The value goes through with no null or content check here.
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_016, value);
            }
        }

        /// <summary>
        /// ネットワーク接続エラーの場合のエラーメッセージ
        /// </summary>
        public static string DEF_ERRMSG_951
        {
            // DEF_NAVIGATION_ERRMSG_010 and DEF_NOOPERATION_MESSAGE_010 carry the same summary but
            // read their own keys, so writing this property leaves those two texts unchanged.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_951);
                if (value == null)
                {
                    try
                    {
                        // Once this write succeeds, the key holds _DEF_ERRMSG_951 and later reads
                        // skip this block. If it fails, the next read tries the write again,
                        // because the null branch is entered again.
                        setStringValue(DEF_REGNAME_ERRMSG_951, _DEF_ERRMSG_951);
                        value = _DEF_ERRMSG_951;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                // A value written here replaces the default for all later reads, and the getter
                // never restores the default while the read returns non-null.
                setStringValue(DEF_REGNAME_ERRMSG_951, value);
            }
        }

        /// <summary>
        /// 基盤システム側でのシステムエラーの場合のエラーメッセージ（基盤コード１０１又は９９７の場合）
        /// </summary>
        public static string DEF_ERRMSG_952
        {
            // The summary mentions base codes 101 and 997, but the getter takes no code. It
            // returns one text for this key whichever code led the caller here.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_952);
                if (value == null)
                {
                    try
                    {
                        // The same key constant is used for the read and for the seeding write.
                        // Pairing a different key here would leave this key null and rewrite the
                        // default on every read.
                        setStringValue(DEF_REGNAME_ERRMSG_952, _DEF_ERRMSG_952);
                        value = _DEF_ERRMSG_952;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_952, value);
            }
        }

        /// <summary>
        /// IDライブを検知しない場合のエラーメッセージ（IDライブは電子証明書のみを取り扱います）
        /// </summary>
        public static string DEF_ERRMSG_019
        {
            // DEF_NAVIGATION_ERRMSG_008 has the same summary. This property seeds from the field
            // _DEF_ERRMSG_019, while that one seeds from an inline literal, so their first-read
            // texts come from different places.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_019);
                if (value == null)
                {
                    try
                    {
                        // The write takes the same field that is returned next, so the stored and
                        // returned texts cannot differ on the first read.
                        setStringValue(DEF_REGNAME_ERRMSG_019, _DEF_ERRMSG_019);
                        value = _DEF_ERRMSG_019;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_019, value);
            }
        }

        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、PINがロックされているエラーメッセージ
        /// </summary>
        public static string DEF_ERRMSG_020
        {
            // DEF_NAVIGATION_ERRMSG_004 and DEF_NOOPERATION_MESSAGE_007 share this summary. They
            // are three keys holding three separate texts, and editing one leaves the others as
            // they were.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_020);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_020, _DEF_ERRMSG_020);
                        value = _DEF_ERRMSG_020;
                    }
                    catch (System.Exception ex)
                    {
                        // A failed seeding write is logged and the getter returns null, so a
                        // caller that shows this text has to cope with null.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_020, value);
            }
        }

        /// <summary>
        ///  PIN入力（翌日以降アクセス制御付き)の場合で、指定文字列のアクセス制御エラーメッセージ
        /// </summary>
        public static string DEF_ERRMSG_021
        {
            // DEF_NAVIGATION_MSG_004 shares this summary but reads its own key and seeds from its
            // own default.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_021);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_021, _DEF_ERRMSG_021);
                        value = _DEF_ERRMSG_021;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_021, value);
            }
        }

        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、顔写真アクセス制御のエラーメッセージ
        /// </summary>
        public static string DEF_ERRMSG_022
        {
            // DEF_NAVIGATION_ERRMSG_005 shares this summary, and the two keys are stored apart.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_022);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_022, _DEF_ERRMSG_022);
                        value = _DEF_ERRMSG_022;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_022, value);
            }
        }

        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、入力値がNG時（最大回数まで残っている状態）の表示エラーメッセージ※最後に空白スペースを入力すること
        /// </summary>
        public static string DEF_ERRMSG_023
        {
            // The summary asks for the text to end with a blank space. The getter neither trims
            // nor appends, so that space has to be in the stored value or in _DEF_ERRMSG_023
            // itself.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_023);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_023, _DEF_ERRMSG_023);
                        // Whatever trailing characters _DEF_ERRMSG_023 has are returned unchanged
                        // on the first read and stored unchanged for later reads.
                        value = _DEF_ERRMSG_023;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                // The setter also passes text through untouched, so a value written here without
                // the trailing space is read back without it.
                setStringValue(DEF_REGNAME_ERRMSG_023, value);
            }
        }

        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、2回未実行の場合のエラーメッセージ
        /// </summary>
        public static string DEF_ERRMSG_024
        {
            // DEF_NAVIGATION_ERRMSG_007 shares this summary. Each keeps its own stored text.
            get
            {
                string value = getStringValue(DEF_REGNAME_ERRMSG_024);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_024, _DEF_ERRMSG_024);
                        value = _DEF_ERRMSG_024;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_024, value);
            }
        }
        
        /// <summary>
        /// 基盤システム側でのシステムエラーの場合のエラーメッセージ（基盤コード単位）
        /// 基盤コード101
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_001
        {
            // Base code 101 also appears in the summary of DEF_ERRMSG_952, but the two properties
            // use different keys and defaults, so they can hold different texts.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_001);
                if (value == null)
                {
                    try
                    {
                        // Seeds from _DEF_NAVIGATION_ERRMSG_001, following the same order as the
                        // other getters: write first, then assign.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_001, _DEF_NAVIGATION_ERRMSG_001);
                        value = _DEF_NAVIGATION_ERRMSG_001;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_001, value);
            }
        }


        /// <summary>
        /// 残りPIN入力回数0の場合のエラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_002
        {
            // This getter does not look at the remaining PIN count named in the summary. It only
            // returns the text stored for this key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_002);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_002, _DEF_NAVIGATION_ERRMSG_002);
                        value = _DEF_NAVIGATION_ERRMSG_002;
                    }
                    catch (System.Exception ex)
                    {
                        // As in the other getters of this family, the log level here is Info.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_002, value);
            }
        }


        /// <summary>
        /// PIN入力（他システムなど、回数制御が不要）の場合であれば検証NGのケース
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_003
        {
            // This is the first getter in this run whose default is an inline literal rather than
            // an underscore-prefixed field.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_003);
                if (value == null)
                {
                    try
                    {
                        // The literal appears twice, once written and once returned. Both copies
                        // must be identical, or the first read returns text that differs from what
                        // every later read returns.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_003, "暗証番号を\\n入力してください");
                        // In C# source, \\n yields a backslash followed by the letter n, not a
                        // line break, so the text holds those two characters between its two
                        // phrases.
                        value = "暗証番号を\\n入力してください";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_003, value);
            }
        }


        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き)の場合で、PINがロックされているエラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_004
        {
            // DEF_ERRMSG_020 and DEF_NOOPERATION_MESSAGE_007 share this summary. Only this one
            // writes an inline literal as its default.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_004);
                if (value == null)
                {
                    try
                    {
                        // This literal, with its two backslash-n pairs, is character for character
                        // the same as the one DEF_NAVIGATION_ERRMSG_009 writes, but the two are
                        // stored under separate keys.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_004, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        value = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_004, value);
            }
        }


        /// <summary>
        ///  PIN入力（翌日以降アクセス制御付き)の場合で、指定文字列のアクセス制御エラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_MSG_004
        {
            // The name differs from its neighbours because it lacks ERR, and callers must use it
            // as written. It reads DEF_REGNAME_NAVIGATION_MSG_004, not
            // DEF_REGNAME_NAVIGATION_ERRMSG_004.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_MSG_004);
                if (value == null)
                {
                    try
                    {
                        // Seeds from _DEF_NAVIGATION_MSG_004, so this key starts with a default
                        // that can differ from the literal DEF_NAVIGATION_ERRMSG_004 writes.
                        setStringValue(DEF_REGNAME_NAVIGATION_MSG_004, _DEF_NAVIGATION_MSG_004);
                        value = _DEF_NAVIGATION_MSG_004;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_MSG_004, value);
            }
        }


        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き)の場合で、顔写真アクセス制御のエラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_005
        {
            // Shares its summary with DEF_ERRMSG_022 and is stored independently of it.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_005);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_005, _DEF_NAVIGATION_ERRMSG_005);
                        value = _DEF_NAVIGATION_ERRMSG_005;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_005, value);
            }
        }


        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、入力値がNG時（最大回数まで残っている状態）の表示エラーメッセージ※最後に空白スペースを入力すること
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_006
        {
            // The trailing-space rule in the summary applies here as it does for DEF_ERRMSG_023:
            // nothing in the getter adds the space.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_006);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_006, _DEF_NAVIGATION_ERRMSG_006);
                        // _DEF_NAVIGATION_ERRMSG_006 is returned exactly as it is, so any trailing
                        // space it has reaches the caller on the first read.
                        value = _DEF_NAVIGATION_ERRMSG_006;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_006, value);
            }
        }


        /// <summary>
        /// PIN入力（翌日以降アクセス制御付き）の場合で、2回未実行の場合のエラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_007
        {
            // Shares its summary with DEF_ERRMSG_024, and each reads its own key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_007);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_007, _DEF_NAVIGATION_ERRMSG_007);
                        value = _DEF_NAVIGATION_ERRMSG_007;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_007, value);
            }
        }

        /// <summary>
        /// IDライブを検知しない場合のエラーメッセージ（IDライブは電子証明書のみを取り扱います）
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_008
        {
            // Shares its summary with DEF_ERRMSG_019 but seeds from an inline literal.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_008);
                if (value == null)
                {
                    try
                    {
                        // This literal has no backslash-n pairs, so it is stored and returned as a
                        // single run of text.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_008, "職員をお呼びください。職員は、端末の運転モードの設定を確認してください。");
                        value = "職員をお呼びください。職員は、端末の運転モードの設定を確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_008, value);
            }
        }

        /// <summary>
        /// 基盤システム側でのシステムエラーの場合のエラーメッセージ（基盤コード998の場合）
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_009
        {
            // The summary names base code 998. No code is passed in, so every caller gets the same
            // stored text for this key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_009);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_004 default. Both copies here
                        // must match each other, and keeping them in step with that property is a
                        // separate choice.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_009, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        value = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_009, value);
            }
        }

        /// <summary>
        /// ネットワーク接続エラーの場合のエラーメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_010
        {
            // Shares its summary with DEF_ERRMSG_951 and DEF_NOOPERATION_MESSAGE_010.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_010);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NOOPERATION_MESSAGE_010 default. The two keys
                        // still start from separate writes and can drift apart once either setter
                        // is used.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_010, "職員は院内のLANケーブル接続状況を確認してください。");
                        value = "職員は院内のLANケーブル接続状況を確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_010, value);
            }
        }

        /// <summary>
        /// 利用者用（降端末用）ランタイムへ通知されないシステム異常
        /// 基盤コード016 939 Exception
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_011
        {
            // The summary lists base codes 016 and 939. DEF_ERRMSG_016 is a different key, so the
            // two texts are set separately.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_011);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_011, _DEF_NAVIGATION_ERRMSG_011);
                        value = _DEF_NAVIGATION_ERRMSG_011;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_011, value);
            }
        }

        /// <summary>
        /// 利用者用（降端末用）ランタイムへ通知されたシステム異常
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_012
        {
            // DEF_NOOPERATION_MESSAGE_012 has the same summary and is stored under a different
            // key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_012);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_012, _DEF_NAVIGATION_ERRMSG_012);
                        value = _DEF_NAVIGATION_ERRMSG_012;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_012, value);
            }
        }

        /// <summary>
        /// 基盤からシステムエラーコードが返却された時のメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_013
        {
            // Seeds from _DEF_NAVIGATION_ERRMSG_013 through the same write-then-assign order.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_013);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_013, _DEF_NAVIGATION_ERRMSG_013);
                        value = _DEF_NAVIGATION_ERRMSG_013;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_013, value);
            }
        }

        /// <summary>
        /// カード返却を促す場合のメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_014
        {
            // Same pattern, keyed by DEF_REGNAME_NAVIGATION_ERRMSG_014.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_014);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_014, _DEF_NAVIGATION_ERRMSG_014);
                        value = _DEF_NAVIGATION_ERRMSG_014;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_014, value);
            }
        }

        /// <summary>
        /// ICカードドライブを通じプロパティオブジェクトからＳＴエラーイベントを通知された
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_015
        {
            // Same pattern, keyed by DEF_REGNAME_NAVIGATION_ERRMSG_015. The region after it
            // switches most defaults to inline literals.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_015);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_015, _DEF_NAVIGATION_ERRMSG_015);
                        value = _DEF_NAVIGATION_ERRMSG_015;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_015, value);
            }
        }
        #region 復旧方法の表記変更
        
        /// <summary>
        /// カード汚れ検知エラー発生時のメッセージ(本応対中に備え付けの軟器で拭いても改善なしの場合)
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_101
        {
            // The numeric suffixes do not line up across families. This text's default matches
            // DEF_NOOPERATION_MESSAGE_014, not DEF_NOOPERATION_MESSAGE_101.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_101);
                if (value == null)
                {
                    try
                    {
                        // Character for character the same as the literal
                        // DEF_NOOPERATION_MESSAGE_014 writes.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_101, "マイナンバーカードの汚れがないかを確認してください。再度実施してもできない場合は、職員をお呼びください。");
                        value = "マイナンバーカードの汚れがないかを確認してください。再度実施してもできない場合は、職員をお呼びください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_101, value);
            }
        }



        /// <summary>
        /// カード撮影不良エラー発生時のメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_102
        {
            // DEF_NOOPERATION_MESSAGE_101 has the same summary but seeds from a field, not from
            // this literal.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_102);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_902 default.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_102, "カメラレンズに汚れがないかを確認してください。");
                        value = "カメラレンズに汚れがないかを確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_102, value);
            }
        }


        /// <summary>
        /// ディスプレイタッチ座標値通知受信不良エラー発生時のメッセージ
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_103
        {
            // DEF_NOOPERATION_MESSAGE_102 has the same summary but seeds from a field.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_103);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_903 default.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_103, "液晶部分に損傷がないかを確認してください。");
                        value = "液晶部分に損傷がないかを確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_103, value);
            }
        }

        /// <summary>
        /// 顔認証実施失敗が規定回数超え（申請/暗証番号リセット）
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_901
        {
            // Seeds from the field _DEF_NAVIGATION_ERRMSG_901, unlike the literal-seeded
            // neighbours in this region.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_901);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_901, _DEF_NAVIGATION_ERRMSG_901);
                        value = _DEF_NAVIGATION_ERRMSG_901;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_901, value);
            }
        }


        /// <summary>
        /// カメラ画像読込みタイムアウト
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_902
        {
            // DEF_NOOPERATION_MESSAGE_901 shares this summary and reads a separate key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_902);
                if (value == null)
                {
                    try
                    {
                        // Must match the returned copy that follows. The same text is also written
                        // by DEF_NAVIGATION_ERRMSG_102.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_902, "カメラレンズに汚れがないかを確認してください。");
                        value = "カメラレンズに汚れがないかを確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_902, value);
            }
        }


        /// <summary>
        /// ディスプレイタッチ座標通知読込みタイムアウト
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_903
        {
            // DEF_NOOPERATION_MESSAGE_902 shares this summary, but its default text differs from
            // this one.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_903);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_103 default.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_903, "液晶部分に損傷がないかを確認してください。");
                        value = "液晶部分に損傷がないかを確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_903, value);
            }
        }

        /// <summary>
        /// ドライバＩＦからドライバエラー通知受信2回目以降　
        /// ドライバＩＦからドライバエラー通知を受信
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_904
        {
            // The summary marks this as the text for the second and later driver error notices,
            // with DEF_NAVIGATION_ERRMSG_905 for the first. Nothing here counts notices, so the
            // text shown depends only on which property is read.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_904);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_904, _DEF_NAVIGATION_ERRMSG_904);
                        value = _DEF_NAVIGATION_ERRMSG_904;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_904, value);
            }
        }

        /// <summary>
        /// ドライバＩＦからドライバエラー通知受信1回目　
        /// ドライバＩＦからドライバエラー通知を受信
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_905
        {
            // First-notice counterpart of DEF_NAVIGATION_ERRMSG_904, seeded from its own field.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_905);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_905, _DEF_NAVIGATION_ERRMSG_905);
                        value = _DEF_NAVIGATION_ERRMSG_905;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_905, value);
            }
        }

        /// <summary>
        ///リトライ処理　該当失敗（隠し）
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_906
        {
            // DEF_NAVIGATION_ERRMSG_907 writes the same default literal under a different key.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_906);
                if (value == null)
                {
                    try
                    {
                        // Both copies of this literal must stay equal to keep the first read
                        // consistent with later ones.
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_906, "顔認証装置ベンダに問合せを行ってください。");
                        value = "顔認証装置ベンダに問合せを行ってください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_906, value);
            }
        }

        /// <summary>
        ///リトライ処理の型・名前空間がnull点だった時（隠し）
        /// </summary>
        public static string DEF_NAVIGATION_ERRMSG_907
        {
            // Reads DEF_REGNAME_NAVIGATION_ERRMSG_907. Its default text equals that of
            // DEF_NAVIGATION_ERRMSG_906.
            get
            {
                string value = getStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_907);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_907, "顔認証装置ベンダに問合せを行ってください。");
                        value = "顔認証装置ベンダに問合せを行ってください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NAVIGATION_ERRMSG_907, value);
            }
        }
        #endregion 復旧方法の表記変更

        /// <summary>
        ///IYOM037 PIN入力（翌日以降アクセス制御付き）の場合で、PINがロックされているエラーメッセージ
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_007
        {
            // From this property on, failures are logged with ReaderLog.Warn instead of Info. The
            // control flow is unchanged.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_007);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_007, _DEF_NOOPERATION_MESSAGE_007);
                        value = _DEF_NOOPERATION_MESSAGE_007;
                    }
                    catch (System.Exception ex)
                    {
                        // Only the log level changes, so a failed seeding write still yields null
                        // from this getter.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_007, value);
            }
        }

        /// <summary>
        ///IYOM037 ネットワーク接続エラーの場合のエラーメッセージ
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_010
        {
            // Shares its summary with DEF_ERRMSG_951 and DEF_NAVIGATION_ERRMSG_010.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_010);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_010 default.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_010, "職員は院内のLANケーブル接続状況を確認してください。");
                        value = "職員は院内のLANケーブル接続状況を確認してください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_010, value);
            }
        }

        /// <summary>
        ///IYOM037 利用者用（降端末用）ランタイムへ通知されないシステム異常
        /// 基盤コード016 939 Exception
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_011
        {
            // Counterpart of DEF_NAVIGATION_ERRMSG_011 by summary, read through
            // DEF_REGNAME_NOOPERATION_MESSAGE_011.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_011);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_011, _DEF_NOOPERATION_MESSAGE_011);
                        value = _DEF_NOOPERATION_MESSAGE_011;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_011, value);
            }
        }

        /// <summary>
        ///IYOM037 利用者用（降端末用）ランタイムへ通知されたシステム異常
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_012
        {
            // Counterpart of DEF_NAVIGATION_ERRMSG_012 by summary, stored apart from it.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_012);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_012, _DEF_NOOPERATION_MESSAGE_012);
                        value = _DEF_NOOPERATION_MESSAGE_012;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_012, value);
            }
        }

        /// <summary>
        ///IYOM037 ST制御層からエラーイベント通知を受信
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_013
        {
            // Seeds from _DEF_NOOPERATION_MESSAGE_013, and failures are logged at Warn.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_013);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_013, _DEF_NOOPERATION_MESSAGE_013);
                        value = _DEF_NOOPERATION_MESSAGE_013;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_013, value);
            }
        }
        #region 復旧方法の表記変更

        /// <summary>
        /// カード汚れ検知エラー発生時のメッセージ(本応対中に備え付けの軟器で拭いても改善なしの場合)
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_014
        {
            // Its summary matches DEF_NAVIGATION_ERRMSG_101, and so does its default.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_014);
                if (value == null)
                {
                    try
                    {
                        // Same literal as the DEF_NAVIGATION_ERRMSG_101 default. Both copies here
                        // must stay identical.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_014, "マイナンバーカードの汚れがないかを確認してください。再度実施してもできない場合は、職員をお呼びください。");
                        value = "マイナンバーカードの汚れがないかを確認してください。再度実施してもできない場合は、職員をお呼びください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_014, value);
            }
        }
        /// <summary>
        /// カード撮影不良エラー発生時のメッセージ
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_101
        {
            // The summary matches DEF_NAVIGATION_ERRMSG_102, but the default comes from
            // _DEF_NOOPERATION_MESSAGE_101, not from that property's literal.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_101);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_101, _DEF_NOOPERATION_MESSAGE_101);
                        value = _DEF_NOOPERATION_MESSAGE_101;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_101, value);
            }
        }


        /// <summary>
        /// ディスプレイタッチ座標値通知受信不良エラー発生時のメッセージ
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_102
        {
            // The summary matches DEF_NAVIGATION_ERRMSG_103, and the default comes from a field.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_102);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_102, _DEF_NOOPERATION_MESSAGE_102);
                        value = _DEF_NOOPERATION_MESSAGE_102;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_102, value);
            }
        }


        /// <summary>
        /// カード券面取込み（カメラ）タイムアウト発生時のメッセージ
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_103
        {
            // Seeds from _DEF_NOOPERATION_MESSAGE_103 and follows the same null-only fallback.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_103);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_103, _DEF_NOOPERATION_MESSAGE_103);
                        value = _DEF_NOOPERATION_MESSAGE_103;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_103, value);
            }
        }


        /// <summary>
        /// 顔認証実施制限解除失敗（隠し）
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_900
        {
            // Keyed by DEF_REGNAME_NOOPERATION_MESSAGE_900, with its default from a field.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_900);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_900, _DEF_NOOPERATION_MESSAGE_900);
                        value = _DEF_NOOPERATION_MESSAGE_900;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_900, value);
            }
        }


        /// <summary>
        /// カメラ画像読込みタイムアウト
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_901
        {
            // DEF_NAVIGATION_ERRMSG_902 shares this summary. This one seeds from a field instead
            // of that property's literal.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_901);
                if (value == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_901, _DEF_NOOPERATION_MESSAGE_901);
                        value = _DEF_NOOPERATION_MESSAGE_901;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_901, value);
            }
        }


        /// <summary>
        /// ディスプレイタッチ座標通知読込みタイムアウト
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_902
        {
            // DEF_NAVIGATION_ERRMSG_903 shares this summary, but the default written here is a
            // different literal.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_902);
                if (value == null)
                {
                    try
                    {
                        // This literal is repeated exactly in DEF_NOOPERATION_MESSAGE_903 and
                        // DEF_NOOPERATION_MESSAGE_904, and each of the three keys is seeded
                        // separately.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_902, "職員はヘルプデスクに問合せを行ってください。");
                        value = "職員はヘルプデスクに問合せを行ってください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_902, value);
            }
        }


        /// <summary>
        /// ドライバＩＦからドライバエラー通知受信2回目以降　
        /// ドライバＩＦからドライバエラー通知を受信
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_903
        {
            // The second-and-later notice text. Like DEF_NAVIGATION_ERRMSG_904, it keeps no count
            // of notices.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_903);
                if (value == null)
                {
                    try
                    {
                        // The same literal as DEF_NOOPERATION_MESSAGE_902 and
                        // DEF_NOOPERATION_MESSAGE_904.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_903, "職員はヘルプデスクに問合せを行ってください。");
                        value = "職員はヘルプデスクに問合せを行ってください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_903, value);
            }
        }


        /// <summary>
        /// ドライバＩＦからドライバエラー通知受信1回目　
        /// ドライバＩＦからドライバエラー通知を受信
        /// </summary>
        public static string DEF_NOOPERATION_MESSAGE_904
        {
            // The first-notice counterpart of DEF_NOOPERATION_MESSAGE_903. Its default text is
            // identical, so the two differ only if a setter changes one of them.
            get
            {
                string value = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_904);
                if (value == null)
                {
                    try
                    {
                        // The written copy and the returned copy must stay equal, like every
                        // inline default in this file.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_904, "職員はヘルプデスクに問合せを行ってください。");
                        value = "職員はヘルプデスクに問合せを行ってください。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return value;
            }
            set
            {
                // Writes with no try/catch, so a store failure here reaches the caller, while the
                // same failure in the getter above would only be logged at Warn.
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE_904, value);
            }
        }
        #endregion 復旧方法の表記変更
    }
}
