/*
 * Provides static settings for the consent, referral and debug screens. Each setting is a get/set
 * property pair over one named key, read and written through the class's getInt32Value,
 * getStringValue and getRegistry helpers and their matching set helpers. The int and string
 * getters supply a default lazily: when the read returns DEF_GETINTVALUE_FAIL or null, they write
 * a default back under the same key and return it, so reading a setting can change the store. If
 * that write throws, the exception is caught and the caller gets the sentinel or null instead. The
 * uint getters pass 0u to getRegistry and have no write-back branch. Setters forward the value
 * unchecked and let any exception propagate.
 */
namespace EvdeLio
{
    /// <summary>
    /// Configureキークラス
    /// </summary>
    public partial class Configure
    {
        //---------------------------------------------------------
        // ONSHIAUTH(オンライン資格確認)
        //---------------------------------------------------------
        /// <summary>オンライン資格確認：処理中のOCR電源OFFまでの遅延時間を取得
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int 秒単位でOCR電源OFFまで遅れて判定できるようにする値が返ります</returns>
        public static int DEF_OCR_POWER_OFF_DELAYTIME
        {
            // Reading can write to the store. When no value is stored, the first read writes 1000
            // under the key, and later reads return the stored number without taking the fallback
            // branch. No lock is taken, so two threads reading for the first time at once may both
            // do the write-back, each writing the same 1000.
            get
            {
                // The returned number also acts as a status. DEF_GETINTVALUE_FAIL means no usable
                // value, so a stored value that happens to equal that sentinel is treated as
                // missing and overwritten with 1000.
                int result = getInt32Value(DEF_REGNAME_OCR_POWER_OFF_DELAYTIME);
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    // Unlike every other fallback in this class, this catch drops the exception
                    // without logging. A failed write-back leaves no trace, and the caller simply
                    // receives the sentinel.
                    try
                    {
                        // The write comes before result is reassigned. If setInt32Value throws,
                        // result still holds DEF_GETINTVALUE_FAIL, and that is what the property
                        // returns, not 1000.
                        setInt32Value(DEF_REGNAME_OCR_POWER_OFF_DELAYTIME, 1000);
                        result = 1000;
                    }
                    catch (System.Exception) { }
                }
                return result;
            }
            // There is no range check here. Zero, negative numbers and the DEF_GETINTVALUE_FAIL
            // value itself are all stored as given. Storing the sentinel makes the next read fall
            // back to 1000 and overwrite it. Exceptions from setInt32Value reach the caller.
            set
            {
                setInt32Value(DEF_REGNAME_OCR_POWER_OFF_DELAYTIME, value);
            }
        }

        /// <summary>ネットワーク接続確認エラー時の表示タイトル
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string 表示タイトル(改行コードは\\nで表示)</returns>
        public static string DEF_CONNECT_ERROR_TITLE
        {
            // The first read that finds nothing writes _DEF_CONNECT_ERROR_TITLE under the key and
            // returns it. Later reads return whatever the store holds, including text replaced
            // through the setter.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONNECT_ERROR_TITLE);
                // Only null triggers the fallback. An empty string from getStringValue is not
                // null, so it is returned unchanged and the default is not restored.
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONNECT_ERROR_TITLE, _DEF_CONNECT_ERROR_TITLE);
                        result = _DEF_CONNECT_ERROR_TITLE;
                    }
                    catch (System.Exception ex)
                    {
                        // This fallback logs at Warn, while most getters in this class log at
                        // Info. Either way the exception is swallowed and result stays null, so
                        // the caller receives null.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return result;
            }
            // Null or empty text is not rejected here. The value goes straight to setStringValue,
            // and anything it throws propagates out of the setter.
            set
            {
                setStringValue(DEF_REGNAME_CONNECT_ERROR_TITLE, value);
            }
        }

        /// <summary>API呼出再挑戦許可時間
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int API呼出再挑戦許可時間秒単位</returns>
        public static int DEF_API_RETRY_ALLOWED_TIME
        {
            get
            {
                int result = getInt32Value(DEF_REGNAME_API_RETRY_ALLOWED_TIME);
                // Same sentinel rule as the OCR delay: a stored value equal to
                // DEF_GETINTVALUE_FAIL cannot be told apart from a missing entry and is replaced
                // by 1200000.
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The default literal appears twice, once in the write and once in the
                        // assignment. If the two copies are edited apart, the first read returns
                        // the assigned number and every later read returns the stored one.
                        setInt32Value(DEF_REGNAME_API_RETRY_ALLOWED_TIME, 1200000);
                        result = 1200000;
                    }
                    catch (System.Exception ex)
                    {
                        // The failure is logged at Info. result keeps DEF_GETINTVALUE_FAIL, and
                        // that sentinel is returned.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setInt32Value(DEF_REGNAME_API_RETRY_ALLOWED_TIME, value);
            }
        }

        /// <summary>
        /// 有効期限切れエラー メッセージタイトル
        /// </summary>
        public static string DEF_EXPIRATION_OF_VALIDITY_TITLE
        {
            // The default comes from _DEF_EXPIRATION_OF_VALIDITY_TITLE. The same field feeds both
            // the write and the returned value, so the first read and later reads agree.
            get
            {
                string result = getStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_TITLE, _DEF_EXPIRATION_OF_VALIDITY_TITLE);
                        result = _DEF_EXPIRATION_OF_VALIDITY_TITLE;
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is swallowed after an Info log. result remains null, and
                        // null is returned.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_TITLE, value);
            }
        }

        /// <summary>
        /// 有効期限切れエラー メッセージ
        /// </summary>
        public static string DEF_EXPIRATION_OF_VALIDITY_MESSAGE
        {
            // Uses its own key, separate from the expiration title above. Title and message are
            // read and stored independently, so either can be customised alone.
            get
            {
                string result = getStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_MESSAGE, _DEF_EXPIRATION_OF_VALIDITY_MESSAGE);
                        result = _DEF_EXPIRATION_OF_VALIDITY_MESSAGE;
                    }
                    catch (System.Exception ex)
                    {
                        // A failed write-back leaves result null, so the message can be null even
                        // when the title above is not.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_EXPIRATION_OF_VALIDITY_MESSAGE, value);
            }
        }

        /// <summary>
        /// 包括同意画面 タイトル
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_TITLE
        {
            // The default here is an inline literal, not a _DEF_ field. Three other title getters
            // in this class use the same text, but each keeps its own key, so changing one stored
            // title leaves the others as they are.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_TITLE);
                if (result == null)
                {
                    try
                    {
                        // The escaped sequence in this literal yields a backslash followed by n,
                        // two characters, not a line-break character. This getter stores and
                        // returns it unconverted.
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_TITLE, "過去の情報を\\n利用いたします");
                        result = "過去の情報を\\n利用いたします";
                    }
                    catch (System.Exception ex)
                    {
                        // On failure result stays null, so the title is null, not the inline
                        // default.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_TITLE, value);
            }
        }

        /// <summary>
        /// 包括同意画面 質問メッセージ
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE
        {
            // The default question text is identical to the one in
            // DEF_CONSENT_INFO_INHERITANCE_MESSAGE, but the two are stored under different keys
            // and can diverge once either is set.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // The literal appears twice. Both copies must stay identical, or the first
                        // read returns a different text from the one written to the store.
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE, "過去の医療情報等の提供に同意しますか？");
                        result = "過去の医療情報等の提供に同意しますか？";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE, value);
            }
        }

        /// <summary>
        /// 包括同意画面 手術・傷病名、感染症情報
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION_INFORMATIONS
        {
            // The default matches the one in
            // DEF_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS. The keys are separate, so
            // the comprehensive consent screen and the status check screen can show different
            // labels.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION_INFORMATIONS);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION_INFORMATIONS, "手術・傷病名、感染症");
                        result = "手術・傷病名、感染症";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION_INFORMATIONS, value);
            }
        }

        /// <summary>
        /// 包括同意画面 手術
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION
        {
            // This is one of the short item labels for the comprehensive consent screen, next to
            // the diagnosis, pharm and health labels. Each has its own key and its own inline
            // default.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION, "手術");
                        result = "手術";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_OPERATION, value);
            }
        }

        /// <summary>
        /// 包括同意画面 診療
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE_DIAGNOSIS
        {
            // Once a default has been written on first read, it stays in the store. Editing the
            // literal afterwards changes the result only where the key is still missing.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_DIAGNOSIS);
                if (result == null)
                {
                    try
                    {
                        // The default text is 診療、お薬, the same literal that
                        // DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS uses under its own key.
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_DIAGNOSIS, "診療、お薬");
                        result = "診療、お薬";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_DIAGNOSIS, value);
            }
        }

        /// <summary>
        /// 包括同意画面 お薬
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE_PHARM
        {
            // Same lazy-default pattern as the other labels, with the literal お薬. A null from the
            // store is replaced, while any other text, empty included, is returned unchanged.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_PHARM);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_PHARM, "お薬");
                        result = "お薬";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_PHARM, value);
            }
        }

        /// <summary>
        /// 包括同意画面 健診
        /// </summary>
        public static string DEF_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH
        {
            // Only DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH is read and written here. The
            // status check screen's health label uses a different key.
            get
            {
                string result = getStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH, "健診");
                        result = "健診";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH, value);
            }
        }

        /// <summary>
        /// 過去情報の継承同意画面 タイトル
        /// </summary>
        public static string DEF_CONSENT_INFO_INHERITANCE_TITLE
        {
            // Shares its default text with the comprehensive consent title and the two
            // confirmation titles, each under a separate key.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_TITLE);
                if (result == null)
                {
                    try
                    {
                        // As with the other titles, the escaped sequence is stored as a backslash
                        // and n, not as a line break.
                        setStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_TITLE, "過去の情報を\\n利用いたします");
                        result = "過去の情報を\\n利用いたします";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_TITLE, value);
            }
        }

        /// <summary>
        /// 過去情報の継承同意画面 質問メッセージ
        /// </summary>
        public static string DEF_CONSENT_INFO_INHERITANCE_MESSAGE
        {
            // Like every string getter here, the result is null only when both the read returned
            // null and the write-back threw.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_MESSAGE, "過去の医療情報等の提供に同意しますか？");
                        result = "過去の医療情報等の提供に同意しますか？";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_INFO_INHERITANCE_MESSAGE, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_TITLE
        {
            // The default comes from _DEF_CONSENT_STATUS_CHECK_TITLE, so the written and returned
            // texts cannot differ.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_TITLE, _DEF_CONSENT_STATUS_CHECK_TITLE);
                        result = _DEF_CONSENT_STATUS_CHECK_TITLE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_TITLE, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ 手術・傷病名、感染症
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS
        {
            // One of five status check labels: operation informations, operation, diagnosis
            // informations, diagnosis, health and pharm minus one. Each has its own key and
            // supplies its default on first read.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS, "手術・傷病名、感染症");
                        result = "手術・傷病名、感染症";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION_INFORMATIONS, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ 手術
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_OPERATION
        {
            // The fallback runs again on any later read that gets null, for example after a failed
            // write-back. Each such read tries the write again.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION, "手術");
                        result = "手術";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_OPERATION, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ 診療、お薬
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS
        {
            // This label's default comes from a _DEF_ field, while its neighbours use inline
            // literals. Either way, the value only matters while the key is still unset.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS, _DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS);
                        result = _DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS_INFORMATIONS, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ 診療
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS
        {
            // The default 診療、お薬 is written and returned as two separate copies of the literal.
            // Keep them equal.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS, "診療、お薬");
                        result = "診療、お薬";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_DIAGNOSIS, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ 健診
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_HEALTH
        {
            // Independent of DEF_COMPREHENSIVE_CONSENT_MESSAGE_HEALTH. Setting one does not affect
            // the other.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_HEALTH);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_HEALTH, "健診");
                        result = "健診";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_HEALTH, value);
            }
        }

        /// <summary>
        /// 同意状態確認画面メッセージ お薬
        /// </summary>
        public static string DEF_CONSENT_STATUS_CHECK_MESSAGE_PHARM
        {
            // As everywhere in this class, a throwing setStringValue in the getter is logged and
            // swallowed, while the same exception in the setter below propagates.
            get
            {
                string result = getStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_PHARM);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_PHARM, "お薬");
                        result = "お薬";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_CONSENT_STATUS_CHECK_MESSAGE_PHARM, value);
            }
        }

        /// <summary>
        /// 手術情報同意確認画面タイトル
        /// </summary>
        public static string DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_TITLE
        {
            // The default is an inline literal holding an escaped line-break sequence, identical
            // to the other consent titles.
            get
            {
                string result = getStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_TITLE, "過去の情報を\\n利用いたします");
                        result = "過去の情報を\\n利用いたします";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_TITLE, value);
            }
        }

        /// <summary>
        /// 手術情報同意確認画面メッセージ
        /// </summary>
        public static string DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE
        {
            // The default comes from _DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE.
            // Pairs with the title above under a separate key.
            get
            {
                string result = getStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE, _DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE);
                        result = _DEF_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_OPERATION_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE, value);
            }
        }

        /// <summary>
        /// 診療情報・薬剤情報同意確認画面タイトル
        /// </summary>
        public static string DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_TITLE
        {
            // The title for the diagnosis and pharm confirmation screen. It has the same default
            // text as the operation confirmation title but its own key.
            get
            {
                string result = getStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_TITLE, "過去の情報を\\n利用いたします");
                        result = "過去の情報を\\n利用いたします";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_TITLE, value);
            }
        }

        /// <summary>
        /// 診療情報・薬剤情報同意確認画面メッセージ
        /// </summary>
        public static string DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE
        {
            // The default comes from _DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE.
            // Returns null only if the read gave null and the write-back threw.
            get
            {
                string result = getStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE, _DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE);
                        result = _DEF_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_DIAGNOSIS_INFORMATIONS_CONSENT_CONFIRMATION_MESSAGE, value);
            }
        }

        /// <summary>
        /// 文書選択画面タイトル
        /// </summary>
        public static string DEF_REFERRAL_SELECT_TITLE
        {
            // The default comes from _DEF_REFERRAL_SELECT_TITLE, written on the first read that
            // finds the key empty.
            get
            {
                string result = getStringValue(DEF_REGNAME_REFERRAL_SELECT_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REFERRAL_SELECT_TITLE, _DEF_REFERRAL_SELECT_TITLE);
                        result = _DEF_REFERRAL_SELECT_TITLE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_REFERRAL_SELECT_TITLE, value);
            }
        }

        /// <summary>
        /// 紹介状情報取得失敗画面タイトル
        /// </summary>
        public static string DEF_REFERRAL_INFORMATION_FAILURE_TITLE
        {
            // The default comes from _DEF_REFERRAL_INFORMATION_FAILURE_TITLE. The failure message
            // below uses a separate key.
            get
            {
                string result = getStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_TITLE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_TITLE, _DEF_REFERRAL_INFORMATION_FAILURE_TITLE);
                        result = _DEF_REFERRAL_INFORMATION_FAILURE_TITLE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_TITLE, value);
            }
        }

        /// <summary>
        /// 紹介状情報取得失敗画面メッセージ
        /// </summary>
        public static string DEF_REFERRAL_INFORMATION_FAILURE_MESSAGE
        {
            get
            {
                string result = getStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_MESSAGE);
                if (result == null)
                {
                    try
                    {
                        // The literal contains two escaped line-break sequences, so it splits into
                        // three segments wherever they are turned into breaks. The getter itself
                        // returns the backslash-n pairs as stored.
                        setStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_MESSAGE, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        result = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_REFERRAL_INFORMATION_FAILURE_MESSAGE, value);
            }
        }

        /// <summary>
        /// 利用規約最終更新日
        /// </summary>
        public static string DEF_TERMS_LAST_UPDATE_DATE
        {
            // Held and returned as a plain string. No date parsing or format check happens here,
            // so any text the setter stores comes back unchanged.
            get
            {
                string result = getStringValue(DEF_REGNAME_TERMS_LAST_UPDATE_DATE);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_TERMS_LAST_UPDATE_DATE, _DEF_TERMS_LAST_UPDATE_DATE);
                        result = _DEF_TERMS_LAST_UPDATE_DATE;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_TERMS_LAST_UPDATE_DATE, value);
            }
        }

        /// <summary>ダミー同意履歴情報取得API：処理中待機時間
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int 待機時間(秒)</returns>
        public static int DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME
        {
            // Same integer pattern with a default of 1000. A stored DEF_GETINTVALUE_FAIL is
            // overwritten, and a failed write returns the sentinel.
            get
            {
                int result = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME);
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME, 1000);
                        result = 1000;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_DELAYTIME, value);
            }
        }

        /// <summary>ダミー同意履歴情報取得API：返却リザルト
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>uint 返却リザルト</returns>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT
        {
            // This getter has no write-back branch of its own. The 0u passed to getRegistry along
            // with the key is the only fallback value this code supplies.
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT, 0u);
            }
            // The write goes through setUInt32Value, a different helper from the getRegistry read,
            // with the same key constant on both sides. No range check is applied.
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_RESULT, value);
            }
        }

        /// <summary>ダミー同意履歴情報取得API：返却同意情報
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string 返却同意情報(0o1和形式で指定)</returns>
        public static string DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO
        {
            // The default comes from _DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO. The text is
            // stored and returned unparsed.
            get
            {
                string result = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO, _DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO);
                        result = _DEF_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETCONSENTRECORD_INFO, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API 返却MNP薬剤情報レコード リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string 返却薬剤情報</returns>
        public static string ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA
        {
            // This property name lacks the DEF_ prefix its neighbours carry, but it uses a
            // DEF_REGNAME_ key like the rest. Callers must use the name as spelled.
            get
            {
                string result = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA, _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA);
                        result = _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA;
                    }
                    catch (System.Exception ex)
                    {
                        // This fallback logs at Warn, unlike the Info level used by the
                        // surrounding debug settings. result stays null.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API 待機時間 リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int 待機時間</returns>
        public static int DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_DELAYTIME
        {
            // The key constant is spelled GETACCRACYFILE, while the string property above uses
            // GETACCURACYFILE. Both are distinct constants and are used as they stand.
            get
            {
                int result = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_DELAYTIME);
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The same 1000 default as the other delay settings, written and returned
                        // as two separate literals.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_DELAYTIME, 1000);
                        result = 1000;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_DELAYTIME, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API リザルトコード リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>uint リザルトコード</returns>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_RESULT
        {
            // Read with 0u as the fallback argument and no write-back, like the other uint result
            // codes.
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_RESULT, 0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPINFO_RESULT, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API 返却MNPメッセージレコード リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string 返却薬剤情報</returns>
        public static string ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA
        {
            // Also named without the DEF_ prefix. The default comes from
            // _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA.
            get
            {
                string result = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA, _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA);
                        result = _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA;
                    }
                    catch (System.Exception ex)
                    {
                        // Logged at Warn. result remains null and is returned.
                        ReaderLog.Warn(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API 待機時間 リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int 待機時間</returns>
        public static int DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_DELAYTIME
        {
            // Separate from the MNPINFO delay above, so the two debug calls can be given different
            // waits.
            get
            {
                int result = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_DELAYTIME);
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_DELAYTIME, 1000);
                        result = 1000;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_DELAYTIME, value);
            }
        }

        /// <summary>ダミー薬剤情報取得API リザルトコード リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>uint リザルトコード</returns>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_RESULT
        {
            // The setter stores any uint, zero included, with no check.
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_RESULT, 0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCRACYFILE_MNPMSG_RESULT, value);
            }
        }

        /// <summary>ダミー紹介状一覧取得API 待機時間
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>int 待機時間</returns>
        public static int DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME
        {
            // Defaults to 1000 on first read, with the same sentinel rule as the other int
            // settings.
            get
            {
                int result = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME);
                if (result == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME, 1000);
                        result = 1000;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_DELAYTIME, value);
            }
        }

        /// <summary>ダミー紹介状一覧取得API リザルトコード 
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>uint リザルトコード</returns>
        public static uint DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT
        {
            // Read through getRegistry with 0u and no write-back. Written through setUInt32Value.
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT, 0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_RESULT, value);
            }
        }

        /// <summary>ダミー紹介状一覧取得API：返却情報
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string 返却情報</returns>
        public static string DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO
        {
            // The default comes from _DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO. The text is
            // passed back without parsing.
            get
            {
                string result = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO, _DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO);
                        result = _DEF_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREFERRALLIST_INFO, value);
            }
        }

        /// <summary>カードリーダー機器名
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>string カードリーダー機器名</returns>
        public static string DEF_PAIR_CARDREADER_DEVICE_NAME
        {
            // The default comes from _DEF_PAIR_CARDREADER_DEVICE_NAME. An empty stored name is not
            // null, so it is returned as is and the default is not reapplied.
            get
            {
                string result = getStringValue(DEF_REGNAME_PAIR_CARDREADER_DEVICE_NAME);
                if (result == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PAIR_CARDREADER_DEVICE_NAME, _DEF_PAIR_CARDREADER_DEVICE_NAME);
                        result = _DEF_PAIR_CARDREADER_DEVICE_NAME;
                    }
                    catch (System.Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return result;
            }
            set
            {
                setStringValue(DEF_REGNAME_PAIR_CARDREADER_DEVICE_NAME, value);
            }
        }

        /// <summary>保険資格検証API 返却リザルトコード リジストリのキー値
        /// definition.xmlより読み込む
        /// </summary>
        /// <returns>uint リザルトコード</returns>
        public static uint DEF_ONSHI_AUTH_DEBUG_CHECKSP_RESULT
        {
            // The last uint result code, using the same getRegistry read with 0u and the same
            // setUInt32Value write as the other result codes.
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKSP_RESULT, 0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKSP_RESULT, value);
            }
        }
    }
}
