/*
 * Exposes one static property per stored setting: screen titles and messages, two tool file paths,
 * a paired device ID, sound volume levels, a multi-channel count and a series of guidance texts.
 * Each getter follows the same lazy-default path. It reads its own key with getStringValue or
 * getInt32Value, and if that reports failure (null for strings, DEF_GETINTVALUE_FAIL for ints) it
 * writes a default with the matching setter and returns that default. Only the write is inside a
 * try; a write exception is logged through ReaderLog and swallowed, and the failure marker itself
 * is returned. Each setter writes its key directly, with no checks.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace EvdeLio
{
    /// <summary>
    /// Config
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// Title setting whose default is an inline literal, not a _DEF_ constant, so the same text
        /// appears twice in the getter. Both copies must be edited together, or the first read
        /// would store one text and return another.
        /// </summary>
        static public string DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_TITLE
        {
            // Returns the stored title. On a read where nothing is stored yet, it seeds the store
            // with the default so that later reads come straight from it. An exception thrown by
            // getStringValue itself is outside any try here and reaches the caller.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_TITLE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // Because the write comes before the assignment, a throwing setStringValue
                    // skips the assignment and result stays null. The default is therefore only
                    // returned once it has been written.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_TITLE, "医療費助成受給者証を利用いたします" );
                        // デフォルト値で返却する
                        result = "医療費助成受給者証を利用いたします";
                    }
                    catch( Exception ex )
                    {
                        // A failed seed is logged at Info and swallowed, so the getter goes on to
                        // return null for this call, and the next read tries to seed again.
                        ReaderLog.Info( ex.Message );
                    }
                }

                // Three outcomes: a stored value is returned unchanged; nothing stored with a
                // successful write returns the literal; nothing stored with a throwing write
                // returns null.
                return result;
            }
            // Writes the value as given, with no validation and no try, so an exception from
            // setStringValue propagates to the code that assigned the property. Once a non-null
            // value is stored, the getter returns it and never re-seeds the default.
            set
            {

                // 設定値を保存
                setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_TITLE, value );
            }
        }

        /// <summary>
        /// 公費（自治体向け）資格確認画面メッセージの取得
        /// </summary>
        static public string DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE
        {
            // Same read-then-seed path, but the default comes from
            // _DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE. Changing that constant only
            // affects a store with nothing under this key yet; a value already written keeps being
            // returned.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // A null read is the only trigger for seeding, so any non-null stored value is
                    // returned as is, whatever its content.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE, _DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE );
                        // デフォルト値で返却する
                        result = _DEF_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE;
                    }
                    catch( Exception ex )
                    {
                        // Swallowed after logging; result is still null here and is returned as
                        // such.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // The value written here replaces the seeded default for every later read of the
            // message.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_MESSAGE, value );
            }
        }

        /// <summary>
        /// 公費（自治体向け）資格確認画面メッセージの取得
        /// </summary>
        static public string DEF_PHONE_PUBLIC_EXPENCE_INFORMATION_CONFIRMATION_SELECT_MESSAGE
        {
            // This property reads and writes the key
            // DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE, whose name lacks the PHONE
            // and CONFIRMATION parts of the property name. A search for the key using the property
            // name will not find it.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // The default is _DEF_PHONE_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE; the key
                    // and constant names differ from each other as well as from the property.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE, _DEF_PHONE_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE );
                        // デフォルト値で返却する
                        result = _DEF_PHONE_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE;
                    }
                    catch(Exception ex)
                    {
                        // Logging at Info keeps the screen flow going; the caller receives null
                        // instead of the default.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Writes the same key the getter reads, so a value stored here is what the next get
            // returns.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PUBLIC_EXPENCE_INFORMATION_SELECT_MESSAGE, value );
            }
        }

        /// <summary>
        /// 受付完了画面処方箋受付なし紙資格スマホ画面メッセージの取得
        /// </summary>
        static public string DEF_CONFIRMATION_COMPLETE_SP_MESSAGE
        {
            // Completion-screen message stored under DEF_REGNAME_CONFIRMATION_COMPLETE_SP_MESSAGE,
            // with _DEF_CONFIRMATION_COMPLETE_SP_MESSAGE as its default. The caller gets the
            // stored text, the seeded default, or null when seeding throws.
            get
            {
                //　文字列で返却する
                string result = getStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_SP_MESSAGE );

                //　読み込み失敗なら
                if ( result == null )
                {
                    // Seeding happens at most once per successful write; after that the null
                    // branch is not taken again for this key.
                    try
                    {
                        //　デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_SP_MESSAGE, _DEF_CONFIRMATION_COMPLETE_SP_MESSAGE );
                        //　デフォルト値で返却する
                        result = _DEF_CONFIRMATION_COMPLETE_SP_MESSAGE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // No try block, unlike the getter's seed, so a failing write surfaces to the assigning
            // code instead of being logged.
            set
            {
                //　設定値を保存
                setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_SP_MESSAGE, value );
            }
        }

        /// <summary>
        /// 受付完了画面処方箋受付あり紙資格スマホ画面メッセージの取得
        /// </summary>
        static public string DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE
        {
            // Prescription variant whose default is an inline literal. In a regular C# string
            // "\\n" is an escaped backslash followed by n, so the stored text holds the two
            // characters backslash and n, not a line break.
            get
            {
                //　文字列で返却する
                string result = getStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE );

                //　読み込み失敗なら
                if ( result == null )
                {
                    // The literal is written and then assigned separately; the two copies must
                    // stay identical, or the seeded value and the value returned on that first
                    // call would differ.
                    try
                    {
                        //　デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE, "終了ボタンを押し、当薬局で調\\n剤を希望する処方箋等を受付窓\\n口にご提出ください。" );
                        //　デフォルト値で返却する
                        result = "終了ボタンを押し、当薬局で調\\n剤を希望する処方箋等を受付窓\\n口にご提出ください。";
                    }
                    catch ( Exception ex )
                    {
                        // On a throwing write the literal is not returned; result remains null.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                //　設定値を保存
                setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE, value );
            }
        }

        /// <summary>
        /// 受付完了画面処方箋受付なし紙資格スマホ画面メッセージの取得
        /// </summary>
        static public string DEF_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE
        {
            // Shares the exact default literal of the prescription variant but uses its own key,
            // DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE. Editing either key or
            // either literal leaves the other untouched.
            get
            {
                //　文字列で返却する
                string result = getStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE );

                //　読み込み失敗なら
                if ( result == null )
                {
                    // Writes the literal under the NO_PRESCRIPTION key only; the prescription key
                    // is seeded independently by its own getter.
                    try
                    {
                        //　デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE, "終了ボタンを押し、当薬局で調\\n剤を希望する処方箋等を受付窓\\n口にご提出ください。" );
                        //　デフォルト値で返却する
                        result = "終了ボタンを押し、当薬局で調\\n剤を希望する処方箋等を受付窓\\n口にご提出ください。";
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Values set here are independent of DEF_CONFIRMATION_COMPLETE_PRESCRIPTION_SP_MESSAGE
            // even though both start from the same text.
            set
            {
                //　設定値を保存
                setStringValue( DEF_REGNAME_CONFIRMATION_COMPLETE_NO_PRESCRIPTION_SP_MESSAGE, value );
            }
        }

        /// <summary>
        /// 資格確認中断終了画面スマホタイトルの取得
        /// </summary>
        static public string DEF_PHONE_TIMEOUT_SP_TITLE
        {
            // Timeout title with an inline literal default that also contains the two-character
            // backslash-n sequence, not a real newline.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_TITLE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // Example: with nothing stored, the literal is written under
                    // DEF_REGNAME_PHONE_TIMEOUT_SP_TITLE and returned; the next read finds it and
                    // skips this block.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_TITLE, "資格確認を\\n中止しました" );
                        // デフォルト値で返却する
                        result = "資格確認を\\n中止しました";
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Overwrites the seeded literal; the literal in the getter is not consulted again
            // while a stored value exists.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_TITLE, value );
            }
        }

        /// <summary>
        /// 資格確認中断エラー終了画面スマホメッセージの取得
        /// </summary>
        static public string DEF_PHONE_TIMEOUT_SP_MESSAGE
        {
            // Timeout message whose default is _DEF_PHONE_TIMEOUT_SP_MESSAGE rather than a
            // literal.
            get
            {
                // 文字列で返却する
                string result = getStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_MESSAGE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_MESSAGE, _DEF_PHONE_TIMEOUT_SP_MESSAGE );
                        // デフォルト値で返却する
                        result = _DEF_PHONE_TIMEOUT_SP_MESSAGE;
                    }
                    catch ( Exception ex )
                    {
                        // Logged at Info; the property then yields null for this call.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PHONE_TIMEOUT_SP_MESSAGE, value );
            }
        }

        /// <summary>
        /// 暗証番号照合エラー画面スマホタイトルの取得
        /// </summary>
        static public string DEF_PASSCODE_VERIFICATION_ERROR_TITLE
        {
            // Passcode verification error title, keyed by
            // DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_TITLE with
            // _DEF_PASSCODE_VERIFICATION_ERROR_TITLE as default.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_TITLE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_TITLE, _DEF_PASSCODE_VERIFICATION_ERROR_TITLE );
                        // デフォルト値で返却する
                        result = _DEF_PASSCODE_VERIFICATION_ERROR_TITLE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                // Null is possible here only when both the read returned null and the seeding
                // write threw.
                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_TITLE, value );
            }
        }

        /// <summary>
        /// 暗証番号照合エラー終了画面スマホメッセージの取得
        /// </summary>
        static public string DEF_PASSCODE_VERIFICATION_ERROR_MESSAGE
        {
            // Paired message for the same error, with its own key and constant, so title and
            // message are seeded and changed independently.
            get
            {
                // 文字列で返却する
                string result = getStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_MESSAGE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_MESSAGE, _DEF_PASSCODE_VERIFICATION_ERROR_MESSAGE );
                        // デフォルト値で返却する
                        result = _DEF_PASSCODE_VERIFICATION_ERROR_MESSAGE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Assigning here does not touch the matching title setting.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PASSCODE_VERIFICATION_ERROR_MESSAGE, value );
            }
        }


        /// <summary>
        /// 暗証番号入力スタッフ呼び出し終了画面スマホタイトルの取得
        /// </summary>
        static public string DEF_PASSCODE_CALLSTAFF_TITLE
        {
            // The property name carries a PASSCODE prefix, but the key DEF_REGNAME_CALLSTAFF_TITLE
            // and the default _DEF_CALLSTAFF_TITLE do not, so look for the shorter names when
            // tracing where the value is stored.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_CALLSTAFF_TITLE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // The default constant is written first; result is assigned only if that write
                    // returns normally.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CALLSTAFF_TITLE, _DEF_CALLSTAFF_TITLE );
                        // デフォルト値で返却する
                        result = _DEF_CALLSTAFF_TITLE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_CALLSTAFF_TITLE, value );
            }
        }

        /// <summary>
        /// 暗証番号入力スタッフ呼び出し終了1画面スマホメッセージの取得
        /// </summary>
        static public string DEF_CALLSTAFF_MESSAGE1
        {
            // First staff-call message. It has its own key, DEF_REGNAME_CALLSTAFF_MESSAGE1,
            // separate from MESSAGE2, so each can be empty of a stored value and seeded on its
            // own.
            get
            {
                // 文字列で返却する
                string result = getStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE1 );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE1, _DEF_CALLSTAFF_MESSAGE1 );
                        // デフォルト値で返却する
                        result = _DEF_CALLSTAFF_MESSAGE1;
                    }
                    catch ( Exception ex )
                    {
                        // Swallowed after logging at Info; result stays null.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE1, value );
            }
        }

        /// <summary>
        /// 暗証番号入力スタッフ呼び出し終了画面2スマホメッセージの取得
        /// </summary>
        static public string DEF_CALLSTAFF_MESSAGE2
        {
            // Second staff-call message under DEF_REGNAME_CALLSTAFF_MESSAGE2, defaulting to
            // _DEF_CALLSTAFF_MESSAGE2. Reading MESSAGE1 never seeds this key.
            get
            {
                // 文字列で返却する
                string result = getStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE2 );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE2, _DEF_CALLSTAFF_MESSAGE2 );
                        // デフォルト値で返却する
                        result = _DEF_CALLSTAFF_MESSAGE2;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Writes only MESSAGE2's key.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_CALLSTAFF_MESSAGE2, value );
            }
        }

        /// <summary>
        /// マイナポータルサイトから確認してくださいタイトルの取得
        /// </summary>
        static public string DEF_PASSCODE_SCREEN_AFTER_SELECT_MYNUMBER_TITLE
        {
            // As with the staff-call title, the key and default drop the PASSCODE prefix of the
            // property name: DEF_REGNAME_SCREEN_AFTER_SELECT_MYNUMBER_TITLE and
            // _DEF_SCREEN_AFTER_SELECT_MYNUMBER_TITLE.
            get
            {
                // タイトルを文字列で返却する
                string result = getStringValue( DEF_REGNAME_SCREEN_AFTER_SELECT_MYNUMBER_TITLE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_SCREEN_AFTER_SELECT_MYNUMBER_TITLE, _DEF_SCREEN_AFTER_SELECT_MYNUMBER_TITLE );
                        // デフォルト値で返却する
                        result = _DEF_SCREEN_AFTER_SELECT_MYNUMBER_TITLE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                // Returns the stored title, the seeded default, or null after a failed write.
                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_SCREEN_AFTER_SELECT_MYNUMBER_TITLE, value );
            }
        }

        /// <summary>
        /// Stored device ID whose default is an empty string. Once seeding succeeds, the getter
        /// returns a non-null empty value rather than null. A caller that needs an actual ID has to
        /// check for empty as well as null, and null is still possible when seeding throws.
        /// </summary>
        static public string DEF_PAIR_READER_DEVICE_ID
        {
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_PAIR_READER_DEVICE_ID );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // After this write the key holds a non-null value, so later reads return the
                    // empty string from the store and this block is not reached again.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PAIR_READER_DEVICE_ID, "" );
                        // デフォルト値で返却する
                        result = "";
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Stores the ID as given; the getter returns it unchanged on later reads.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PAIR_READER_DEVICE_ID, value );
            }
        }

        /// <summary>設定ツールファイルパスの取得</summary>
        static public string DEF_SETTING_TOOL_FILE_PATH
        {
            // Returns the setting tool path as stored. Nothing here checks that the path is well
            // formed or that a file exists there.
            get
            {
                // 設定ツールファイルパスを文字列で返却する
                string result = getStringValue( DEF_REGNAME_SETTING_TOOL_FILE_PATH );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_SETTING_TOOL_FILE_PATH, _DEF_SETTING_TOOL_FILE_PATH );
                        // デフォルト値で返却する
                        result = _DEF_SETTING_TOOL_FILE_PATH;
                    }
                    catch(Exception ex)
                    {
                        // Path settings log a failed seed at Warn rather than Info, but otherwise
                        // behave alike: the exception is swallowed and the getter returns null.
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // A new path takes effect for every later read; there is no caching between reads
            // beyond what the store helpers do.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_SETTING_TOOL_FILE_PATH, value );
            }
        }

        /// <summary>見守りツールファイルパスの取得</summary>
        static public string DEF_FANWATCHING_TOOL_FILE_PATH
        {
            // Same path handling for the second tool, with its own key
            // DEF_REGNAME_FANWATCHING_TOOL_FILE_PATH and default _DEF_FANWATCHING_TOOL_FILE_PATH.
            get
            {
                // 見守りツールファイルパスを文字列で返却する
                string result = getStringValue( DEF_REGNAME_FANWATCHING_TOOL_FILE_PATH );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_FANWATCHING_TOOL_FILE_PATH, _DEF_FANWATCHING_TOOL_FILE_PATH );
                        // デフォルト値で返却する
                        result = _DEF_FANWATCHING_TOOL_FILE_PATH;
                    }
                    catch(Exception ex)
                    {
                        // Warn level, matching the other path setting; result is still null at
                        // this point.
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_FANWATCHING_TOOL_FILE_PATH, value );
            }
        }

        /// <summary>音声多重化利用回数</summary>
        static public int DEF_SOUND_MULTI_CHANNEL_COUNT
        {
            // Integer settings detect a missing value by comparing with DEF_GETINTVALUE_FAIL
            // instead of null, since an int cannot be null. As a result, a stored number equal to
            // that marker is treated as missing and overwritten with the default. Example: nothing
            // stored, so the marker is returned, 1 is written and returned, and later reads return
            // 1.
            get
            {
                // 音声多重化利用回数を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_MULTI_CHANNEL_COUNT );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // If setInt32Value throws, result keeps the marker, so the caller receives
                    // DEF_GETINTVALUE_FAIL itself rather than 1.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_MULTI_CHANNEL_COUNT, 1 );
                        // デフォルト値で返却する
                        result = 1;
                    }
                    catch ( Exception ex )
                    {
                        // This integer setting logs at Info, while the volume settings below log
                        // at Warn.
                        ReaderLog.Info( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // Assigning DEF_GETINTVALUE_FAIL here would make the next get take the failure branch
            // and reset the count to 1.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_MULTI_CHANNEL_COUNT, value );
            }
        }

        /// <summary>音声ガイドの再生音量</summary>
        static public int DEF_SOUND_VOLUME_GUIDE
        {
            // Guide volume defaulting to 60, the same number the MIDDLE level uses. The two are
            // separate keys, so changing one does not change the other.
            get
            {
                // 音声ガイドの再生音量を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // 60 is written first and only then assigned; on a throwing write the getter
                    // returns the DEF_GETINTVALUE_FAIL marker instead of 60.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE, 60 );
                        // デフォルト値で返却する
                        result = 60;
                    }
                    catch ( Exception ex )
                    {
                        // Volume settings log a failed seed at Warn; the exception goes no
                        // further.
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // No range check: any int, including negatives or values above the MAX setting, is
            // written as is.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE, value );
            }
        }

        /// <summary>音声ガイドの再生音量最大</summary>
        static public int DEF_SOUND_VOLUME_GUIDE_MAX
        {
            // Maximum guide level, defaulting to _DEF_SOUND_VOLUME_GUIDE_MAX. Nothing here relates
            // the MAX, HIGH, MIDDLE, LOW and MUTE levels to one another; each is stored and
            // defaulted independently.
            get
            {
                // 音声ガイドの再生音量最大を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MAX );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MAX, _DEF_SOUND_VOLUME_GUIDE_MAX );
                        // デフォルト値で返却する
                        result = _DEF_SOUND_VOLUME_GUIDE_MAX;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // Changing MAX does not adjust the other guide levels or the current guide volume.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MAX, value );
            }
        }

        /// <summary>音声ガイドの再生音量大</summary>
        static public int DEF_SOUND_VOLUME_GUIDE_HIGH
        {
            // HIGH level, default from _DEF_SOUND_VOLUME_GUIDE_HIGH.
            get
            {
                // 音声ガイドの再生音量大を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_HIGH );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_HIGH, _DEF_SOUND_VOLUME_GUIDE_HIGH );
                        // デフォルト値で返却する
                        result = _DEF_SOUND_VOLUME_GUIDE_HIGH;
                    }
                    catch ( Exception ex )
                    {
                        // After this log the getter returns the marker value rather than a volume.
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_HIGH, value );
            }
        }

        /// <summary>音声ガイドの再生音量中</summary>
        static public int DEF_SOUND_VOLUME_GUIDE_MIDDLE
        {
            // MIDDLE level with the inline default 60, unlike HIGH and LOW, which take theirs from
            // constants.
            get
            {
                // 音声ガイドの再生音量中を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MIDDLE );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // Example: an empty store returns the marker, 60 is written and returned, and
                    // the next read returns 60 directly.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MIDDLE, 60 );
                        // デフォルト値で返却する
                        result = 60;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MIDDLE, value );
            }
        }

        /// <summary>音声ガイドの再生音量小</summary>
        static public int DEF_SOUND_VOLUME_GUIDE_LOW
        {
            // LOW level, defaulting to _DEF_SOUND_VOLUME_GUIDE_LOW.
            get
            {
                // 音声ガイドの再生音量小を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_LOW );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_LOW, _DEF_SOUND_VOLUME_GUIDE_LOW );
                        // デフォルト値で返却する
                        result = _DEF_SOUND_VOLUME_GUIDE_LOW;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // Written independently of the other levels; the getter returns whatever int is
            // stored.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_LOW, value );
            }
        }

        /// <summary>音声ガイドの再生音量ミュート</summary>
        static public int DEF_SOUND_VOLUME_GUIDE_MUTE
        {
            // MUTE level with inline default 0. A stored 0 reads back as 0 only while
            // DEF_GETINTVALUE_FAIL is not 0; if they were equal, every read would take the seeding
            // branch.
            get
            {
                // 音声ガイドの再生音量ミュートを数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MUTE );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // Seeds 0 and returns it; on a throwing write the marker is returned instead.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MUTE, 0 );
                        // デフォルト値で返却する
                        result = 0;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_GUIDE_MUTE, value );
            }
        }
        /// <summary>スタッフ呼び出しの再生音量</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF
        {
            // Staff-call volume defaulting to 90, the same number its MIDDLE level uses, but
            // stored under a separate key. Example: first read on an empty store writes and
            // returns 90; after assigning 50, the next read returns 50.
            get
            {
                // スタッフ呼び出しの再生音量を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // The literal 90 appears twice and both copies must match.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF, 90 );
                        // デフォルト値で返却する
                        result = 90;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // No clamping against DEF_SOUND_VOLUME_CALL_STAFF_MAX or any other level.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF, value );
            }
        }

        /// <summary>スタッフ呼び出しの再生音量最大</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF_MAX
        {
            // Maximum staff-call level, default _DEF_SOUND_VOLUME_CALL_STAFF_MAX, kept separately
            // from the guide's maximum.
            get
            {
                // スタッフ呼び出しの再生音量最大を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MAX );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MAX, _DEF_SOUND_VOLUME_CALL_STAFF_MAX );
                        // デフォルト値で返却する
                        result = _DEF_SOUND_VOLUME_CALL_STAFF_MAX;
                    }
                    catch ( Exception ex )
                    {
                        // Swallowed at Warn; the caller sees DEF_GETINTVALUE_FAIL.
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MAX, value );
            }
        }

        /// <summary>スタッフ呼び出しの再生音量大</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF_HIGH
        {
            // HIGH staff-call level, default from _DEF_SOUND_VOLUME_CALL_STAFF_HIGH.
            get
            {
                // スタッフ呼び出しの再生音量大を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_HIGH );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_HIGH, _DEF_SOUND_VOLUME_CALL_STAFF_HIGH );
                        // デフォルト値で返却する
                        result = _DEF_SOUND_VOLUME_CALL_STAFF_HIGH;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_HIGH, value );
            }
        }

        /// <summary>スタッフ呼び出しの再生音量中</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF_MIDDLE
        {
            // MIDDLE staff-call level with inline default 90.
            get
            {
                // スタッフ呼び出しの再生音量中を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MIDDLE );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MIDDLE, 90 );
                        // デフォルト値で返却する
                        result = 90;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MIDDLE, value );
            }
        }

        /// <summary>スタッフ呼び出しの再生音量小</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF_LOW
        {
            // LOW staff-call level with inline default 30, whereas the guide LOW level takes its
            // default from a constant.
            get
            {
                // スタッフ呼び出しの再生音量小を数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_LOW );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    // 30 is only returned when the write succeeds; otherwise result keeps the
                    // marker.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_LOW, 30 );
                        // デフォルト値で返却する
                        result = 30;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_LOW, value );
            }
        }

        /// <summary>スタッフ呼び出しの再生音量ミュート</summary>
        static public int DEF_SOUND_VOLUME_CALL_STAFF_MUTE
        {
            // Staff-call MUTE level with inline default 0, subject to the same condition as the
            // guide MUTE: 0 must differ from DEF_GETINTVALUE_FAIL to read back as 0.
            get
            {
                // スタッフ呼び出しの再生音量ミュートを数値で返却する
                int result = getInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MUTE );

                // 読み込み失敗なら
                if ( result == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MUTE, 0 );
                        // デフォルト値で返却する
                        result = 0;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Warn( ex.Message );
                    }
                }

                // 値の返却
                return result;
            }
            // Writes the level as given; no relation to the other staff-call levels is enforced.
            set
            {
                // 設定値を保存
                setInt32Value( DEF_REGNAME_SOUND_VOLUME_CALL_STAFF_MUTE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-1-1文言の取得
        /// </summary>
        static public string DEF_STANDBY_GUIDANCE
        {
            // First of the guidance texts, keyed DEF_REGNAME_STANDBY_GUIDANCE with default
            // _DEF_STANDBY_GUIDANCE. These texts use the string path, logging at Info, and can
            // return null when seeding throws.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_STANDBY_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    // Each guidance key is seeded separately, on the first read of its own
                    // property.
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_STANDBY_GUIDANCE, _DEF_STANDBY_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_STANDBY_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_STANDBY_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-1-2文言の取得
        /// </summary>
        static public string DEF_STANDBY_CARD_GUIDANCE
        {
            // Card standby guidance, key DEF_REGNAME_STANDBY_CARD_GUIDANCE, default
            // _DEF_STANDBY_CARD_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_STANDBY_CARD_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_STANDBY_CARD_GUIDANCE, _DEF_STANDBY_CARD_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_STANDBY_CARD_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Replacing this text does not affect DEF_STANDBY_GUIDANCE.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_STANDBY_CARD_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-1-3文言の取得
        /// </summary>
        static public string DEF_SCREENAFTERSELECTMYNUMBER_GUIDANCE
        {
            // Guidance keyed DEF_REGNAME_SCREENAFTERSELECTMYNUMBER_GUIDANCE. Its names run the
            // words together, unlike DEF_REGNAME_SCREEN_AFTER_SELECT_MYNUMBER_TITLE above, so the
            // two are distinct keys.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_SCREENAFTERSELECTMYNUMBER_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_SCREENAFTERSELECTMYNUMBER_GUIDANCE, _DEF_SCREENAFTERSELECTMYNUMBER_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_SCREENAFTERSELECTMYNUMBER_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_SCREENAFTERSELECTMYNUMBER_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-2-1文言の取得
        /// </summary>
        static public string DEF_READINGCARDERROR1_GUIDANCE
        {
            // The card-error guidance comes as three numbered properties, each with its own key
            // and default constant; this one uses READINGCARDERROR1.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_READINGCARDERROR1_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_READINGCARDERROR1_GUIDANCE, _DEF_READINGCARDERROR1_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_READINGCARDERROR1_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        // Logged at Info; result stays null for this call.
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_READINGCARDERROR1_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-2-2文言の取得
        /// </summary>
        static public string DEF_READINGCARDERROR2_GUIDANCE
        {
            // Second card-error text, read and seeded independently of the first and third.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_READINGCARDERROR2_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_READINGCARDERROR2_GUIDANCE, _DEF_READINGCARDERROR2_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_READINGCARDERROR2_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_READINGCARDERROR2_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-2-3文言の取得
        /// </summary>
        static public string DEF_READINGCARDERROR3_GUIDANCE
        {
            // Third card-error text under DEF_REGNAME_READINGCARDERROR3_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_READINGCARDERROR3_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_READINGCARDERROR3_GUIDANCE, _DEF_READINGCARDERROR3_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_READINGCARDERROR3_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            // Writes only the third card-error key.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_READINGCARDERROR3_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-3文言の取得
        /// </summary>
        static public string DEF_SELECTAUTH_GUIDANCE
        {
            // Guidance keyed DEF_REGNAME_SELECTAUTH_GUIDANCE with default
            // _DEF_SELECTAUTH_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_SELECTAUTH_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_SELECTAUTH_GUIDANCE, _DEF_SELECTAUTH_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_SELECTAUTH_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_SELECTAUTH_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-4文言の取得
        /// </summary>
        static public string DEF_FACEPREVIEW_GUIDANCE
        {
            // Guidance keyed DEF_REGNAME_FACEPREVIEW_GUIDANCE, default _DEF_FACEPREVIEW_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_FACEPREVIEW_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_FACEPREVIEW_GUIDANCE, _DEF_FACEPREVIEW_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_FACEPREVIEW_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_FACEPREVIEW_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-6-1文言の取得
        /// </summary>
        static public string DEF_PININPUT1_GUIDANCE
        {
            // First PIN-input guidance; the second input and the final input have separate keys
            // below.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_PININPUT1_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PININPUT1_GUIDANCE, _DEF_PININPUT1_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_PININPUT1_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PININPUT1_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-6-2文言の取得
        /// </summary>
        static public string DEF_PININPUT2_GUIDANCE
        {
            // Second PIN-input guidance, default _DEF_PININPUT2_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_PININPUT2_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PININPUT2_GUIDANCE, _DEF_PININPUT2_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_PININPUT2_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PININPUT2_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-6-3文言の取得
        /// </summary>
        static public string DEF_PINFINALINPUT_GUIDANCE
        {
            // Final PIN-input guidance under DEF_REGNAME_PINFINALINPUT_GUIDANCE, with its own
            // default, so it can differ from both earlier PIN texts.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_PINFINALINPUT_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_PINFINALINPUT_GUIDANCE, _DEF_PINFINALINPUT_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_PINFINALINPUT_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_PINFINALINPUT_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-8-1文言の取得
        /// </summary>
        static public string DEF_FACEAUTHNG1_GUIDANCE
        {
            // First face-authentication NG text, key DEF_REGNAME_FACEAUTHNG1_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_FACEAUTHNG1_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_FACEAUTHNG1_GUIDANCE, _DEF_FACEAUTHNG1_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_FACEAUTHNG1_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                return result;
            }
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_FACEAUTHNG1_GUIDANCE, value );
            }
        }

        /// <summary>
        /// 託送ガイダンス画面6-8-2文言の取得
        /// </summary>
        static public string DEF_FACEAUTHNG2_GUIDANCE
        {
            // Second face-authentication NG text, key DEF_REGNAME_FACEAUTHNG2_GUIDANCE, default
            // _DEF_FACEAUTHNG2_GUIDANCE.
            get
            {
                // 値を文字列で返却する
                string result = getStringValue( DEF_REGNAME_FACEAUTHNG2_GUIDANCE );

                // 読み込み失敗なら
                if ( result == null )
                {
                    try
                    {
                        // デフォルト値で設定値初期化
                        setStringValue( DEF_REGNAME_FACEAUTHNG2_GUIDANCE, _DEF_FACEAUTHNG2_GUIDANCE );
                        // デフォルト値で返却する
                        result = _DEF_FACEAUTHNG2_GUIDANCE;
                    }
                    catch ( Exception ex )
                    {
                        ReaderLog.Info( ex.Message );
                    }
                }

                // Null here means the read found nothing and the seeding write threw.
                return result;
            }
            // Stores the text as given; the next get returns it in place of the default.
            set
            {
                // 設定値を保存
                setStringValue( DEF_REGNAME_FACEAUTHNG2_GUIDANCE, value );
            }
        }

    }
}
