/*
 * Exposes screen titles and messages as static string properties of the partial Configure class.
 * Each property is tied to one key name, read through getStringValue and written through
 * setStringValue. Every getter reads its key first. When the read yields null, it writes a default
 * back and then returns that default, so the first read seeds an absent entry and later reads find
 * it. If that write throws, the message is logged through ReaderLog and the getter returns null.
 * Setters hand the value straight to setStringValue. Keys come from DEF_REGNAME_ members; defaults
 * come from underscore-prefixed members or inline literals.
 */
using Microsoft.Win32;
using System;

namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// The getter and setter share one key, so a value assigned here is what the next read
        /// returns. The default is consulted only while the key reads as null.
        /// </summary>
        public static string DEF_PROVIDING_LIMIT_INFORMATION_MESSAGE
        {
            get
            {
                // getStringValue sits outside the try block, so any exception it raises reaches
                // the caller instead of being logged and swallowed here.
                string ret = getStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_MESSAGE);
                // Only null counts as absent. Any other value, whatever its text, is returned
                // unchanged, and the default is never written over it.
                if (ret == null)
                {
                    try
                    {
                        // The write comes before the assignment. If setStringValue throws, ret is
                        // still null, so the caller gets null rather than a default that was never
                        // stored.
                        setStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_MESSAGE, _DEF_PROVIDING_LIMIT_INFORMATION_MESSAGE);
                        ret = _DEF_PROVIDING_LIMIT_INFORMATION_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        // Only the exception message is logged, at Info level, and the exception
                        // is swallowed. Nothing was stored, so the next read finds null again and
                        // retries the write.
                        ReaderLog.Info(e.Message);
                    }
                }
                // Returns one of three things: the stored value, the default that was just
                // written, or null after a failed write.
                return ret;
            }

            set
            {
                // There is no null check or catch. The value goes straight to setStringValue, and
                // any exception it raises propagates to the code doing the assignment.
                setStringValue(DEF_REGNAME_PROVIDING_LIMIT_INFORMATION_MESSAGE, value);
            }
        }
        /// <summary>
        /// Follows the same read-or-seed pattern as the property above, with its own key. Each
        /// title and message can therefore be changed without affecting the others.
        /// </summary>
        public static string DEF_SELECT_INFORMATION_TITLE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_SELECT_INFORMATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // Seeds the key from _DEF_SELECT_INFORMATION_TITLE. Once an entry is
                        // stored, later edits to that default member do not reach this key unless
                        // the key reads as null again.
                        setStringValue(DEF_REGNAME_SELECT_INFORMATION_TITLE, _DEF_SELECT_INFORMATION_TITLE);
                        ret = _DEF_SELECT_INFORMATION_TITLE;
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
                setStringValue(DEF_REGNAME_SELECT_INFORMATION_TITLE, value);
            }
        }
        /// <summary>
        /// Message counterpart of DEF_SELECT_INFORMATION_TITLE, seeded from
        /// _DEF_SELECT_INFORMATION_MESSAGE on the first null read.
        /// </summary>
        public static string DEF_SELECT_INFORMATION_MESSAGE
        {
            get
            {
                // Example: on the first read of an absent key, getStringValue gives null, the
                // default is written and returned. On the second read, the stored default comes
                // back and no write happens.
                string ret = getStringValue(DEF_REGNAME_SELECT_INFORMATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SELECT_INFORMATION_MESSAGE, _DEF_SELECT_INFORMATION_MESSAGE);
                        ret = _DEF_SELECT_INFORMATION_MESSAGE; 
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
                // Assigning any value, including one equal to the default, replaces whatever the
                // key held before.
                setStringValue(DEF_REGNAME_SELECT_INFORMATION_MESSAGE, value);
            }
        }
        /// <summary>
        /// 情報登録完了
        /// </summary>
        public static string DEF_PROVISION_COMPLETE_TITLE
        {
            get
            {
                // In the normal case, two reads in a row of an absent key perform one write,
                // because the second read sees the seeded value.
                string ret = getStringValue(DEF_REGNAME_PROVISION_COMPLETE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // Seeds from _DEF_PROVISION_COMPLETE_TITLE. A failure here leaves the key
                        // unset, so every later read repeats the write attempt until one succeeds.
                        setStringValue(DEF_REGNAME_PROVISION_COMPLETE_TITLE, _DEF_PROVISION_COMPLETE_TITLE);
                        ret = _DEF_PROVISION_COMPLETE_TITLE; 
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
                setStringValue(DEF_REGNAME_PROVISION_COMPLETE_TITLE, value);
            }
        }


        /// <summary>
        /// Unlike most properties, the default here is an inline literal rather than an
        /// underscore-prefixed member. It appears twice, once to store and once to return.
        /// </summary>
        public static string DEF_PROVISION_COMPLETE_MESSAGE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_PROVISION_COMPLETE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        // In a regular C# literal, \\n is an escaped backslash, so the stored text
                        // holds a backslash followed by n, not a line break. Both copies must stay
                        // identical, or the first read would return text that differs from what
                        // later reads return.
                        setStringValue(DEF_REGNAME_PROVISION_COMPLETE_MESSAGE, "カードを取り出して\\n待合室でお待ちください");
                        ret = "カードを取り出して\\n待合室でお待ちください"; 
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
                // Writes the assigned text under the same key that the getter reads, replacing the
                // seeded inline default.
                setStringValue(DEF_REGNAME_PROVISION_COMPLETE_MESSAGE, value);
            }
        }



        public static string DEF_END_TITLE
        {
            get
            {
                // Reads the key named by DEF_REGNAME_END_TITLE. The default _DEF_END_TITLE is used
                // only when this read yields null.
                string ret = getStringValue(DEF_REGNAME_END_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // If this write succeeds, the key holds _DEF_END_TITLE from then on, and
                        // later reads return the stored copy.
                        setStringValue(DEF_REGNAME_END_TITLE, _DEF_END_TITLE);
                        ret = _DEF_END_TITLE; 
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
                setStringValue(DEF_REGNAME_END_TITLE, value);
            }
        }


        /// <summary>
        /// Its inline default has the same text as the DEF_PROVISION_COMPLETE_MESSAGE default, but
        /// the two are stored under separate keys, so setting one leaves the other unchanged.
        /// </summary>
        public static string DEF_END_MESSAGE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_END_MESSAGE);
                if (ret == null)
                {
                    try
                    {

                        // The default literal is repeated in the assignment below. Both copies
                        // carry the backslash-n pair as written.
                        setStringValue(DEF_REGNAME_END_MESSAGE, "カードを取り出して\\n待合室でお待ちください");
                        ret = "カードを取り出して\\n待合室でお待ちください";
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
                setStringValue(DEF_REGNAME_END_MESSAGE, value);
            }
        }


        /// <summary>
        /// 照会結果確認（アクセスNG）
        /// </summary>
        public static string DEF_CONFIRMATION_NG_TITLE
        {
            get
            {
                // Reads the title key first. Like every getter here, it returns null rather than
                // the default when seeding the key fails.
                string ret = getStringValue(DEF_REGNAME_CONFIRMATION_NG_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // Seeds from _DEF_CONFIRMATION_NG_TITLE. The title and the two message
                        // parts below each keep a separate key.
                        setStringValue(DEF_REGNAME_CONFIRMATION_NG_TITLE, _DEF_CONFIRMATION_NG_TITLE);
                        ret = _DEF_CONFIRMATION_NG_TITLE; 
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
                setStringValue(DEF_REGNAME_CONFIRMATION_NG_TITLE, value);
            }
        }

        /// <summary>
        /// First of two message parts. Each part has its own key and its own default, so they can
        /// be edited independently.
        /// </summary>
        public static string DEF_CONFIRMATION_NG_MESSAGE_1
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_1);
                if (ret == null)
                {
                    try
                    {
                        // This same inline default also seeds
                        // DEF_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1,
                        // DEF_EXPORATION_OF_TERM_MESSAGE_1, DEF_CANCEL_MESSAGE and
                        // DEF_REGISTRATION_CONPLETE_MESSAGE. Changing that text means editing each
                        // copy, two per property.
                        setStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_1, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        ret = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。"; 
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
                setStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_1, value);
            }
        }

        /// <summary>
        /// Second message part. Its inline default matches the one in
        /// DEF_EXPORATION_OF_TERM_MESSAGE_2.
        /// </summary>
        public static string DEF_CONFIRMATION_NG_MESSAGE_2
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_2);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_2, "詳細は市区町村窓口にお問い合わせください。");
                        ret = "詳細は市区町村窓口にお問い合わせください。";
                    }
                    catch (Exception e)
                    {
                        // A failed seed is logged at Info level here, while the matching getter of
                        // DEF_EXPORATION_OF_TERM_MESSAGE_2 logs the same kind of failure at Error
                        // level.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_CONFIRMATION_NG_MESSAGE_2, value);
            }
        }


        /// <summary>
        /// 照会結果確認（期限切れ）
        /// </summary>
        public static string DEF_EXPIRATION_OF_TERM_TITLE
        {
            get
            {
                // Reads the key named by DEF_REGNAME_EXPIRATION_OF_TERM_TITLE. A null result
                // triggers seeding from _DEF_EXPIRATION_OF_TERM_TITLE.
                string ret = getStringValue(DEF_REGNAME_EXPIRATION_OF_TERM_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPIRATION_OF_TERM_TITLE, _DEF_EXPIRATION_OF_TERM_TITLE);
                        ret = _DEF_EXPIRATION_OF_TERM_TITLE; 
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
                setStringValue(DEF_REGNAME_EXPIRATION_OF_TERM_TITLE, value);
            }
        }

        /// <summary>
        /// Has its own key, separate from DEF_EXPORATION_OF_TERM_MESSAGE_1, although both start
        /// from the same inline default.
        /// </summary>
        public static string DEF_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1);
                if (ret == null)
                {
                    try
                    {
                        // After the first successful read, this key holds the shared message text.
                        // A later setter call on DEF_EXPORATION_OF_TERM_MESSAGE_1 does not alter
                        // it.
                        setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        ret = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。"; 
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
                setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_INITIAL_REGI_1, value);
            }
        }

        /// <summary>
        /// The two message properties can hold different texts once either setter has been used,
        /// even though both are seeded with the same literal.
        /// </summary>
        public static string DEF_EXPORATION_OF_TERM_MESSAGE_1
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_1);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_1, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        ret = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。"; 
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
                setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_1, value);
            }
        }

        /// <summary>
        /// Second part of the expiry message. It is seeded with the same inline text as
        /// DEF_CONFIRMATION_NG_MESSAGE_2.
        /// </summary>
        public static string DEF_EXPORATION_OF_TERM_MESSAGE_2
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_2);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_2, "詳細は市区町村窓口にお問い合わせください。");
                        ret = "詳細は市区町村窓口にお問い合わせください。";
                    }
                    catch (Exception e)
                    {
                        // Unlike most getters here, a failed seed is logged at Error level. The
                        // getter still returns null, and the exception does not propagate.
                        ReaderLog.Error(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_EXPORATION_OF_TERM_MESSAGE_2, value);
            }
        }

        /// <summary>
        /// 照会結果確認（OCR読み取りNG）
        /// </summary>
        public static string DEF_OCR_NG_TITLE
        {
            get
            {
                // Reads the OCR failure title key. A non-null stored value always wins over the
                // inline default below.
                string ret = getStringValue(DEF_REGNAME_OCR_NG_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // The inline title default holds a backslash-n pair between its two parts,
                        // stored as those two characters.
                        setStringValue(DEF_REGNAME_OCR_NG_TITLE, "読み取りに\\n失敗しました");
                        ret = "読み取りに\\n失敗しました"; 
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
                setStringValue(DEF_REGNAME_OCR_NG_TITLE, value);
            }
        }

        public static string DEF_OCR_NG_MESSAGE
        {
            get
            {
                // Reads the message key that pairs with DEF_OCR_NG_TITLE. The default comes from
                // _DEF_OCR_NG_MESSAGE rather than an inline literal.
                string ret = getStringValue(DEF_REGNAME_OCR_NG_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_OCR_NG_MESSAGE, _DEF_OCR_NG_MESSAGE);
                        ret = _DEF_OCR_NG_MESSAGE; 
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
                setStringValue(DEF_REGNAME_OCR_NG_MESSAGE, value);
            }
        }

        /// <summary>
        /// システム更新案内
        /// </summary>
        public static string DEF_UPDATE_NOTIFICATION_TITLE
        {
            get
            {
                // Returns the stored update-notification title, or seeds it from
                // _DEF_UPDATE_NOTIFICATION_TITLE when the read yields null.
                string ret = getStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_TITLE, _DEF_UPDATE_NOTIFICATION_TITLE);
                        ret = _DEF_UPDATE_NOTIFICATION_TITLE; 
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
                setStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_TITLE, value);
            }
        }
        /// <summary>
        /// システム更新案内メッセージ
        /// </summary>
        public static string DEF_UPDATE_NOTIFICATION_MESSAGE
        {
            get
            {
                // Message counterpart of the update-notification title. It uses its own key and
                // the default _DEF_UPDATE_NOTIFICATION_MESSAGE.
                string ret = getStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_MESSAGE, _DEF_UPDATE_NOTIFICATION_MESSAGE);
                        ret = _DEF_UPDATE_NOTIFICATION_MESSAGE; 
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
                setStringValue(DEF_REGNAME_UPDATE_NOTIFICATION_MESSAGE, value);
            }
        }
       
        /// <summary>
        /// 中止情報
        /// </summary>
        public static string DEF_CANCEL_TITLE
        {
            get
            {
                // Seeds from _DEF_CANCEL_TITLE. A failed write is logged at Info level and yields
                // null for this call only.
                string ret = getStringValue(DEF_REGNAME_CANCEL_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CANCEL_TITLE, _DEF_CANCEL_TITLE);
                        ret = _DEF_CANCEL_TITLE; 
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
                setStringValue(DEF_REGNAME_CANCEL_TITLE, value);
            }
        }

        /// <summary>
        /// 中止メッセージ
        /// </summary>
        public static string DEF_CANCEL_MESSAGE
        {
            get
            {
                // Reads the cancel message key. Its inline default is the shared text also used by
                // DEF_CONFIRMATION_NG_MESSAGE_1.
                string ret = getStringValue(DEF_REGNAME_CANCEL_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CANCEL_MESSAGE, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        ret = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。"; 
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
                setStringValue(DEF_REGNAME_CANCEL_MESSAGE, value);
            }
        }

        /// <summary>
        /// カードをお忘れの方
        /// </summary>
        public static string DEF_FORGET_CARD_TITLE
        {
            get
            {
                // Returns the stored title, or _DEF_FORGET_CARD_TITLE after writing it when the
                // key reads as null.
                string ret = getStringValue(DEF_REGNAME_FORGET_CARD_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FORGET_CARD_TITLE, _DEF_FORGET_CARD_TITLE);
                        ret = _DEF_FORGET_CARD_TITLE; 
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
                setStringValue(DEF_REGNAME_FORGET_CARD_TITLE, value);
            }
        }

        public static string DEF_FORGET_CARD_MESSAGE
        {
            get
            {
                // Same pattern, with _DEF_FORGET_CARD_MESSAGE as the default written on the first
                // null read.
                string ret = getStringValue(DEF_REGNAME_FORGET_CARD_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FORGET_CARD_MESSAGE, _DEF_FORGET_CARD_MESSAGE);
                        ret = _DEF_FORGET_CARD_MESSAGE; 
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
                setStringValue(DEF_REGNAME_FORGET_CARD_MESSAGE, value);
            }
        }

        /// <summary>
        /// 初回登録
        /// </summary>
        public static string DEF_FIRST_REGISTRATION_TITLE
        {
            get
            {
                // Reads the first-registration title key. The default
                // _DEF_FIRST_REGISTRATION_TITLE is written only when this read returns null.
                string ret = getStringValue(DEF_REGNAME_FIRST_REGISTRATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FIRST_REGISTRATION_TITLE, _DEF_FIRST_REGISTRATION_TITLE);
                        ret = _DEF_FIRST_REGISTRATION_TITLE; 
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
                setStringValue(DEF_REGNAME_FIRST_REGISTRATION_TITLE, value);
            }
        }

        public static string DEF_FIRST_REGISTRATION_MESSAGE
        {
            get
            {
                // Message counterpart of the first-registration title, seeded from
                // _DEF_FIRST_REGISTRATION_MESSAGE.
                string ret = getStringValue(DEF_REGNAME_FIRST_REGISTRATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FIRST_REGISTRATION_MESSAGE, _DEF_FIRST_REGISTRATION_MESSAGE);
                        ret = _DEF_FIRST_REGISTRATION_MESSAGE; 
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
                setStringValue(DEF_REGNAME_FIRST_REGISTRATION_MESSAGE, value);
            }
        }


        /// <summary>
        /// 健康保険証登録依頼
        /// </summary>

        public static string DEF_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE
        {
            get
            {
                // Reads the title key for the health insurance card registration request. The
                // default member is written back only when the key reads as null.
                string ret = getStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE, _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE);
                        ret = _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE; 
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
                setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_TITLE, value);
            }
        }


        public static string DEF_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE
        {
            get
            {
                // Message for the same request. Its key and default member are distinct from those
                // of the title above.
                string ret = getStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE, _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE);
                        ret = _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE; 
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
                setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_MESSAGE, value);
            }
        }


        /// <summary>
        /// 健康保険証登録依頼完了
        /// </summary>

        public static string DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE
        {
            get
            {
                // Reads the completion title key. It is seeded from
                // _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE on the first null read.
                string ret = getStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE, _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE);
                        ret = _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE; 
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
                setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_TITLE, value);
            }
        }

        public static string DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE
        {
            get
            {
                // Completion message. A failed seed is logged at Info level and returns null.
                string ret = getStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE, _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE);
                        ret = _DEF_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE; 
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
                setStringValue(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_COMPLETE_MESSAGE, value);
            }
        }


        public static string DEF_REGISTRATION_CONPLETE_TITLE
        {
            get
            {
                // Reads the key named by DEF_REGNAME_REGISTRATION_CONPLETE_TITLE and falls back to
                // the matching underscore-prefixed default.
                string ret = getStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_TITLE, _DEF_REGISTRATION_CONPLETE_TITLE);
                        ret = _DEF_REGISTRATION_CONPLETE_TITLE; 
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
                setStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_TITLE, value);
            }
        }

        public static string DEF_REGISTRATION_CONPLETE_MESSAGE
        {
            get
            {
                // Reads the registration-complete message key. Its inline default is the shared
                // message text, repeated in the two lines of the try block.
                string ret = getStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_MESSAGE, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
                        ret = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。"; 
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
                setStringValue(DEF_REGNAME_REGISTRATION_CONPLETE_MESSAGE, value);
            }
        }


        public static string DEF_REGISTRATION_NG_TITLE
        {
            get
            {
                // Reads the registration failure title key. A null read triggers seeding from
                // _DEF_REGISTRATION_NG_TITLE.
                string ret = getStringValue(DEF_REGNAME_REGISTRATION_NG_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REGISTRATION_NG_TITLE, _DEF_REGISTRATION_NG_TITLE);
                        ret = _DEF_REGISTRATION_NG_TITLE; 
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
                setStringValue(DEF_REGNAME_REGISTRATION_NG_TITLE, value);
            }
        }

        public static string DEF_REGISTRATION_NG_MESSAGE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_REGISTRATION_NG_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        // Writes _DEF_REGISTRATION_NG_MESSAGE under the message key. If this
                        // throws, the key stays absent and the getter returns null.
                        setStringValue(DEF_REGNAME_REGISTRATION_NG_MESSAGE,_DEF_REGISTRATION_NG_MESSAGE);
                        ret = _DEF_REGISTRATION_NG_MESSAGE; 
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
                setStringValue(DEF_REGNAME_REGISTRATION_NG_MESSAGE, value);
            }
        }

        /// <summary>
        /// カード再登録中
        /// </summary>
        public static string DEF_CARD_RELOCSTION_TITLE
        {
            get
            {
                // Reads the key named by DEF_REGNAME_CARD_RELOCSTION_TITLE. Only a title is
                // defined for this state in this class, with no message property.
                string ret = getStringValue(DEF_REGNAME_CARD_RELOCSTION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CARD_RELOCSTION_TITLE, _DEF_CARD_RELOCSTION_TITLE);
                        ret = _DEF_CARD_RELOCSTION_TITLE; 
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
                setStringValue(DEF_REGNAME_CARD_RELOCSTION_TITLE, value);
            }
        }


        /// <summary>
        /// 起立依頼中
        /// </summary>
        public static string DEF_STANDUP_TITLE
        {
            get
            {
                // Reads the stand-up request title key, seeded from _DEF_STANDUP_TITLE when
                // absent.
                string ret = getStringValue(DEF_REGNAME_STANDUP_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_STANDUP_TITLE, _DEF_STANDUP_TITLE);
                        ret = _DEF_STANDUP_TITLE; 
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
                setStringValue(DEF_REGNAME_STANDUP_TITLE, value);
            }
        }
        /// <summary>
        /// 起立依頼メッセージ
        /// </summary>
        public static string DEF_STANDUP_MESSAGE
        {
            get
            {
                // Message counterpart of the stand-up title, with the default
                // _DEF_STANDUP_MESSAGE.
                string ret = getStringValue(DEF_REGNAME_STANDUP_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_STANDUP_MESSAGE, _DEF_STANDUP_MESSAGE);
                        ret = _DEF_STANDUP_MESSAGE; 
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
                setStringValue(DEF_REGNAME_STANDUP_MESSAGE, value);
            }
        }


        /// <summary>
        /// 非操作形態
        /// </summary>
        public static string DEF_NOOPERATION_TITLE
        {
            get
            {
                // Reads the no-operation title key, falling back to _DEF_NOOPERATION_TITLE by
                // writing it first.
                string ret = getStringValue(DEF_REGNAME_NOOPERATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_NOOPERATION_TITLE, _DEF_NOOPERATION_TITLE);
                        ret = _DEF_NOOPERATION_TITLE; 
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
                setStringValue(DEF_REGNAME_NOOPERATION_TITLE, value);
            }
        }
        public static string DEF_NOOPERATION_MESSAGE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_NOOPERATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        // The default written here is an empty literal rather than a named member.
                        // After the first successful read, the key exists, so later reads return
                        // the stored value instead of null.
                        setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE, "");
                        ret = "";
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
                setStringValue(DEF_REGNAME_NOOPERATION_MESSAGE, value);
            }
        }


        /// <summary>
        /// 処理終了メッセージ
        /// </summary>
        public static string DEF_ENDPROCESSING_MESSAGE
        {
            get
            {
                // Reads the end-of-processing message key. It is seeded from
                // _DEF_ENDPROCESSING_MESSAGE when the read yields null.
                string ret = getStringValue(DEF_REGNAME_ENDPROCESSING_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ENDPROCESSING_MESSAGE, _DEF_ENDPROCESSING_MESSAGE);
                        ret = _DEF_ENDPROCESSING_MESSAGE; 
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
                setStringValue(DEF_REGNAME_ENDPROCESSING_MESSAGE, value);
            }
        }
        public static string DEF_REISSUE_MESSAGE
        {
            get
            {
                // Reads the reissue message key, falling back to _DEF_REISSUE_MESSAGE.
                string ret = getStringValue(DEF_REGNAME_REISSUE_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_REISSUE_MESSAGE, _DEF_REISSUE_MESSAGE);
                        ret = _DEF_REISSUE_MESSAGE; 
                    }
                    catch (Exception e)
                    {
                        // From this property to the end of the class, a failed seed is logged at
                        // Warn level instead of Info. The returned null and the retry on the next
                        // read are unchanged.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_REISSUE_MESSAGE, value);
            }
        }
        public static string DEF_MODE_CHANGE_ERROR_MESSAGE
        {
            get
            {
                // Reads the mode-change error message key. The default member is written only when
                // the key reads as null.
                string ret = getStringValue(DEF_REGNAME_MODE_CHANGE_ERROR_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_MODE_CHANGE_ERROR_MESSAGE, _DEF_MODE_CHANGE_ERROR_MESSAGE);
                        ret = _DEF_MODE_CHANGE_ERROR_MESSAGE; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_MODE_CHANGE_ERROR_MESSAGE, value);
            }
        }

        /// <summary>
		/// 薬剤情報閲覧同意
		/// </summary>
		public static string DEF_PHARMCONSENTCONFIRMATION_TITLE
        {
            get
            {
                // Reads the title key for the medication information consent screen. The fallback
                // is an inline literal.
                string ret = getStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        // This inline title default is also used by
                        // DEF_HEALTHCONSENTCONFIRMATION_TITLE, but each property stores it under
                        // its own key.
                        setStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_TITLE, "過去の情報を\\n利用いたします");
                        ret = "過去の情報を\\n利用いたします"; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_TITLE, value);
            }
        }

        public static string DEF_PHARMCONSENTCONFIRMATION_MESSAGE
        {
            get
            {
                // Message counterpart of the medication consent title, seeded from
                // _DEF_PHARMCONSENTCONFIRMATION_MESSAGE.
                string ret = getStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_MESSAGE, _DEF_PHARMCONSENTCONFIRMATION_MESSAGE);
                        ret = _DEF_PHARMCONSENTCONFIRMATION_MESSAGE; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_PHARMCONSENTCONFIRMATION_MESSAGE, value);
            }
        }


        /// <summary>
        /// 健診情報閲覧同意
        /// </summary>
        public static string DEF_HEALTHCONSENTCONFIRMATION_TITLE
        {
            get
            {
                // Reads the health checkup consent title key. Its inline default matches the
                // medication consent title.
                string ret = getStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_TITLE, "過去の情報を\\n利用いたします");
                        ret = "過去の情報を\\n利用いたします"; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_TITLE, value);
            }
        }

        public static string DEF_HEALTHCONSENTCONFIRMATION_MESSAGE
        {
            get
            {
                // Health checkup consent message. The default comes from
                // _DEF_HEALTHCONSENTCONFIRMATION_MESSAGE, and a failed write is logged at Warn
                // level.
                string ret = getStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_MESSAGE, _DEF_HEALTHCONSENTCONFIRMATION_MESSAGE);
                        ret = _DEF_HEALTHCONSENTCONFIRMATION_MESSAGE; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                setStringValue(DEF_REGNAME_HEALTHCONSENTCONFIRMATION_MESSAGE, value);
            }
        }


        /// <summary>
        /// 資格確認確認中
        /// </summary>
        public static string DEF_CHECKINGQUALIFICATIONS_TITLE
        {
            get
            {
                // Reads the title key for the eligibility-check-in-progress state, seeded from
                // _DEF_CHECKINGQUALIFICATIONS_TITLE on a null read.
                string ret = getStringValue(DEF_REGNAME_CHECKINGQUALIFICATIONS_TITLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_CHECKINGQUALIFICATIONS_TITLE, _DEF_CHECKINGQUALIFICATIONS_TITLE);
                        ret = _DEF_CHECKINGQUALIFICATIONS_TITLE; 
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }

            set
            {
                // Like every setter here, this writes through without checking the value, so
                // assigning null passes null to setStringValue.
                setStringValue(DEF_REGNAME_CHECKINGQUALIFICATIONS_TITLE, value);
            }
        }
    }
}
