/*
 * Reads and writes the device's persisted settings: display messages, display size, timers, device
 * identity, server addresses, named-pipe parameters and camera setup. Each setting is a static
 * property on the partial Configure class, backed by the getStringValue/getInt32Value and
 * setStringValue/setInt32Value helpers. Most getters follow one path: read the named entry, and if
 * it is missing (null for strings, DEF_GETINTVALUE_FAIL for integers) write a built-in default
 * back and return it, so the first read seeds the store. If that write throws, the message is
 * logged through ReaderLog and the getter returns the unfilled result instead of the default. No
 * value is kept between accesses, setters write straight through without range checks, and
 * DEF_SERVER_IP_ADDRESS_LIST is derived from the two server-address getters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Win32;

namespace EvdeLio
{
    /// <summary>
    /// Config情報
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// デフォルトのマイナンバーカード読み取り中メッセージ
        /// </summary>
        public static String DEF_CHECKINGQUALIFICATIONS_MESSAGE
        {
            get
            {
                // The property holds no field of its own, so every access calls getStringValue
                // again rather than reusing an earlier result.
                String mess = getStringValue( DEF_REGNAME_CHECKINGQUALIFICATIONS_MESSAGE );
                // Only null triggers seeding. Any non-null result, including an empty string, is
                // returned unchanged and never replaced by the default.
                if ( mess == null )
                {
                    try
                    {
                        // The default is written before mess is assigned. If setStringValue
                        // throws, mess is still null, so the caller gets null rather than a
                        // default that was never saved.
                        setStringValue( DEF_REGNAME_CHECKINGQUALIFICATIONS_MESSAGE, _DEF_CHECKINGQUALIFICATIONS_MESSAGE );
                        mess = _DEF_CHECKINGQUALIFICATIONS_MESSAGE;
                    }
                    catch ( Exception exp )
                    {
                        // A failed seed is only logged at Warn level and not rethrown, so reading
                        // this property never fails because of the write; the caller must cope
                        // with a null result instead.
                        ReaderLog.Warn( exp.Message );
                    }
                }

                // The result is either the stored text, the freshly seeded default, or null when
                // the entry was missing and the seed write failed.
                return mess;
            }
            set
            {
                // The value is passed through with no validation. The next get returns whatever
                // the store then holds for this entry.
                setStringValue( DEF_REGNAME_CHECKINGQUALIFICATIONS_MESSAGE, value );
            }
        }

        /// <summary>
        /// デフォルトのマイナンバーカード不正カード応答メッセージ[title]
        /// </summary>
        public static String DEF_INVALIDQUALIFIED_TITLE
        {
            get
            {
                // Same seed-on-first-read path as the checking message, with
                // _DEF_INVALIDQUALIFIED_TITLE as the default written back when the entry is
                // absent.
                String mess = getStringValue( DEF_REGNAME_INVALIDQUALIFIED_TITLE );
                if ( mess == null )
                {
                    try
                    {
                        setStringValue( DEF_REGNAME_INVALIDQUALIFIED_TITLE, _DEF_INVALIDQUALIFIED_TITLE );
                        mess = _DEF_INVALIDQUALIFIED_TITLE;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_INVALIDQUALIFIED_TITLE, value );
            }
        }

        /// <summary>
        /// デフォルトのマイナンバーカード不正カード応答メッセージ[body]
        /// </summary>
        public static String DEF_INVALIDQUALIFIED_MESSAGE
        {
            get
            {
                String mess = getStringValue( DEF_REGNAME_INVALIDQUALIFIED_MESSAGE );
                if ( mess == null )
                {
                    try
                    {
                        // This default is an inline literal rather than a constant. Because of the
                        // doubled backslash it contains the two characters backslash and n at two
                        // places, not newline characters, and that escaped form is what gets
                        // stored.
                        setStringValue( DEF_REGNAME_INVALIDQUALIFIED_MESSAGE, "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。" );
                        // The literal is repeated here, so any change to the default text must be
                        // made in both places, or the stored value and the value returned on the
                        // seeding call will differ.
                        mess = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_INVALIDQUALIFIED_MESSAGE, value );
            }
        }

        /// <summary>
        /// デフォルトの資格確認受付可応答メッセージ[title]
        /// </summary>
        public static String DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE
        {
            get
            {
                // Title for the accepted-qualification response. It is seeded from
                // _DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE on the first read that finds no
                // entry.
                String mess = getStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_TITLE );
                if ( mess == null )
                {
                    try
                    {
                        setStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_TITLE, _DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE );
                        mess = _DEF_HEALTHINSURANCECARDREGISTACCEPT_TITLE;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_TITLE, value );
            }
        }

        /// <summary>
        /// デフォルトの資格確認受付可応答メッセージ[body]
        /// </summary>
        public static String DEF_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE
        {
            get
            {
                // Body text paired with the title above, seeded from its own constant. The two
                // entries are read and seeded independently, so one can exist without the other.
                String mess = getStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE );
                if ( mess == null )
                {
                    try
                    {
                        setStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE, _DEF_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE );
                        mess = _DEF_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_MESSAGE, value );
            }
        }

        /// <summary>
        /// デフォルトの表示部幅
        /// </summary>
        public static Int32 DEF_DISPLAY_WIDTH
        {
            get
            {
                // For integers a miss is reported by getInt32Value returning the
                // DEF_GETINTVALUE_FAIL sentinel rather than null.
                Int32 val = getInt32Value( DEF_REGNAME_DISPLAY_WIDTH );
                // A stored value that happens to equal the sentinel cannot be told apart from a
                // missing entry, so it is treated as absent and overwritten with the default on
                // read.
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Unlike DEF_DISPLAY_HEIGHT, the width default 480 is a literal, and it is
                        // written again on the next line; both must change together.
                        setInt32Value( DEF_REGNAME_DISPLAY_WIDTH, 480 );
                        val = 480;
                    }
                    catch ( Exception exp )
                    {
                        // If the write fails, val still holds DEF_GETINTVALUE_FAIL, and that
                        // sentinel is what callers receive as the width.
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_DISPLAY_WIDTH, value );
            }
        }

        /// <summary>
        /// デフォルトの表示部高さ
        /// </summary>
        public static Int32 DEF_DISPLAY_HEIGHT
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_DISPLAY_HEIGHT );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Height is seeded from the _DEF_DISPLAY_HEIGHT constant, while the width
                        // above uses a literal, so the two defaults are maintained in different
                        // places.
                        setInt32Value( DEF_REGNAME_DISPLAY_HEIGHT, _DEF_DISPLAY_HEIGHT );
                        val = _DEF_DISPLAY_HEIGHT;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_DISPLAY_HEIGHT, value );
            }
        }

        /// <summary>
        /// デフォルトの健康保険証確認実施タイマー
        /// </summary>
        public static Int32 DEF_TIMER_FOR_CHECK_MODE
        {
            get
            {
                // Reads the check-mode timer. A missing entry is seeded with 5000 by the block
                // below.
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_CHECK_MODE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 5000, repeated as a literal on the next line; the value is
                        // stored as a plain Int32 with no unit conversion.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_CHECK_MODE, 5000 );
                        val = 5000;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_CHECK_MODE, value );
            }
        }

        /// <summary>
        /// デフォルトの接続待機タイマー
        /// </summary>
        public static Int32 DEF_TIMER_FOR_WAITING_CONNECTION
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_WAITING_CONNECTION );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 100 for the connection wait timer. Like the others, it is
                        // persisted on the first read that finds no entry.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_WAITING_CONNECTION, 100 );
                        val = 100;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_WAITING_CONNECTION, value );
            }
        }

        /// <summary>
        /// デフォルトの初期化応答タイマー
        /// </summary>
        public static Int32 DEF_TIMER_FOR_INIT_RESPONSE
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_INIT_RESPONSE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Seeded from _DEF_TIMER_FOR_INIT_RESPONSE, so the default lives in that
                        // constant rather than in this property.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_INIT_RESPONSE, _DEF_TIMER_FOR_INIT_RESPONSE );
                        val = _DEF_TIMER_FOR_INIT_RESPONSE;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_INIT_RESPONSE, value );
            }
        }

        /// <summary>
        /// デフォルトの特徴点抽出応答タイマー
        /// </summary>
        public static Int32 DEF_TIMER_FOR_EXTRACT_FEATURE_RESPONSE
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_EXTRACT_FEATURE_RESPONSE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 60000 for the feature-extraction response timer, the same number
                        // used for DEF_TIMER_FOR_CONNECTION_PROCESS. The two are stored under
                        // separate entries and can diverge.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_EXTRACT_FEATURE_RESPONSE, 60000 );
                        val = 60000;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }

            // Writes through unchecked, so zero or a negative number is stored as given.
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_EXTRACT_FEATURE_RESPONSE, value );
            }
        }

        /// <summary>
        /// デフォルトの操作アラーム期間前回から[ms]
        /// </summary>
        public static Int32 DEF_TIMER_FOR_OPERATION_ALARM
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_OPERATION_ALARM );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 10000; with the [ms] unit in the summary, that is an interval of
                        // 10 seconds.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_OPERATION_ALARM, 10000 );
                        val = 10000;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_OPERATION_ALARM, value );
            }
        }

        /// <summary>
        /// デフォルトのｵﾝﾗｲﾝ資格認証処理ﾀｲﾏｰ
        /// </summary>
        public static Int32 DEF_TIMER_FOR_CONNECTION_PROCESS
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 60000 for the online qualification process timer; with
                        // millisecond timers that is one minute.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS, 60000 );
                        val = 60000;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS, value );
            }
        }

        /// <summary>
        /// デフォルトの資格安易定日通処理ﾀｲﾏｰ　待機表示用
        /// </summary>
        public static Int32 DEF_TIMER_FOR_CONNECTION_PROCESS_VISUALLY
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS_VISUALLY );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // This waiting-display timer has its own entry and default constant,
                        // separate from DEF_TIMER_FOR_CONNECTION_PROCESS, so changing one does not
                        // change the other.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS_VISUALLY, _DEF_TIMER_FOR_CONNECTION_PROCESS_VISUALLY );
                        val = _DEF_TIMER_FOR_CONNECTION_PROCESS_VISUALLY;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_CONNECTION_PROCESS_VISUALLY, value );
            }
        }

        /// <summary>
        /// デフォルトの[資格情報ｷｬﾝｾﾙ]処理ﾀｲﾏｰ 
        /// </summary>
        public static Int32 DEF_TIMER_FOR_ONSHILIB_CANCEL
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_ONSHILIB_CANCEL );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default comes from _DEF_TIMER_FOR_ONSHILIB_CANCEL; the entry is created
                        // the first time this is read while absent.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_ONSHILIB_CANCEL, _DEF_TIMER_FOR_ONSHILIB_CANCEL );
                        val = _DEF_TIMER_FOR_ONSHILIB_CANCEL;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_ONSHILIB_CANCEL, value );
            }
        }

        /// <summary>
        /// デフォルトのｶｰﾄﾞ確認NG表示時間
        /// </summary>
        public static Int32 DEF_TIMER_FOR_CARD_CHECK_NG
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_CARD_CHECK_NG );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Display time for the card-check NG result, seeded from
                        // _DEF_TIMER_FOR_CARD_CHECK_NG when missing.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_CARD_CHECK_NG, _DEF_TIMER_FOR_CARD_CHECK_NG );
                        val = _DEF_TIMER_FOR_CARD_CHECK_NG;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_CARD_CHECK_NG, value );
            }
        }

        /// <summary>
        /// デフォルトの機器情報VENDER ID
        /// </summary>
        public static String DEF_REGISTRATION_VENDER_ID
        {
            get
            {
                // Same seeding path as the message strings, but a failed write here is logged at
                // Info level rather than Warn.
                String mess = getStringValue( DEF_REGNAME_REGISTRATION_VENDER_ID );
                if ( mess == null )
                {
                    try
                    {
                        setStringValue( DEF_REGNAME_REGISTRATION_VENDER_ID, _DEF_REGISTRATION_VENDER_ID );
                        mess = _DEF_REGISTRATION_VENDER_ID;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Info( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_REGISTRATION_VENDER_ID, value );
            }
        }

        /// <summary>
        /// デフォルトの機器情報CLIENT IPADRESS
        /// </summary>
        public static String DEF_REGISTRATION_CLIENT_IPADRESS
        {
            get
            {
                // The entry name DEF_REGNAME_CLIENT_IPADRESS differs from the property name, so a
                // search by property name will not find the entry constant.
                String mess = getStringValue( DEF_REGNAME_CLIENT_IPADRESS );
                if ( mess == null )
                {
                    try
                    {
                        setStringValue( DEF_REGNAME_CLIENT_IPADRESS, _DEF_REGISTRATION_CLIENT_IPADRESS );
                        mess = _DEF_REGISTRATION_CLIENT_IPADRESS;
                    }
                    catch ( Exception exp )
                    {
                        // Logged at Info, like the vendor ID above; on failure the getter returns
                        // null.
                        ReaderLog.Info( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_CLIENT_IPADRESS, value );
            }
        }

        /// <summary>
        /// デフォルトのタッチ検知通知時間
        /// </summary>
        public static Int32 DEF_TIMER_FOR_TOUCH_TIME
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_FOR_TOUCH_TIME );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 100 for the touch notification time; a failed seed is logged at
                        // Info and leaves the sentinel as the result.
                        setInt32Value( DEF_REGNAME_TIMER_FOR_TOUCH_TIME, 100 );
                        val = 100;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Info( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_FOR_TOUCH_TIME, value );
            }
        }

        /// <summary>
        /// 個人情報
        /// </summary>
        public static String DEF_PERSONAL_INFORMATION
        {
            get
            {
                // No default is seeded here. When the entry is absent this returns whatever
                // getStringValue returns, null included, and callers must handle that.
                String data = getStringValue( DEF_REGNAME_PERSONAL_INFORMATION );
                return data;
            }
            set
            {
            }
        }

        /// <summary>
        /// 精度管理ﾃﾞｰﾀ出力処理：プロセス終了待機時間[ms]
        /// </summary>
        public static Int32 REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 500 ms wait for the accuracy-data output process to exit,
                        // written back on first read.
                        setInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME, 500 );
                        val = 500;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_WAIT_FOR_EXIT_TIME, value );
            }
        }

        /// <summary>
        /// 精度管理ﾃﾞｰﾀ出力処理：確認リトライ回数
        /// </summary>
        public static Int32 REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default of 10 confirmation retries for accuracy-data output. Zero or
                        // negative values set later are stored unchecked.
                        setInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT, 10 );
                        val = 10;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_REG_WRITE_ACCURACY_DATA_CHECK_RETRYCOUNT, value );
            }
        }

        /// <summary>
        /// モジュール間通信のﾘﾄﾗｲ回数
        /// カード検知時間(ms) = (モジュール間通信リトライ回数　+　１)　ｘ　(モジュール間通信リトライ時タイマ値　+　モジュール間通信チェックタイマ値)
        /// カードに対するリトライ回数
        /// </summary>
        public static Int32 DEF_CHECK_CARD_RETRY_MAX_COUNT
        {
            get
            {
                // Per the summary formula, detection time is (retries + 1) × (retry timer + check
                // timer). With the default 3 and timers summing to, say, 500 ms, that gives 4 ×
                // 500 = 2000 ms.
                Int32 val = getInt32Value( DEF_REGNAME_CHECK_CARD_RETRY_MAX_COUNT );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // The default of 3 retries means four attempts in total under that
                        // formula.
                        setInt32Value( DEF_REGNAME_CHECK_CARD_RETRY_MAX_COUNT, 3 );
                        val = 3;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_CHECK_CARD_RETRY_MAX_COUNT, value );
            }
        }

        /// <summary>
        /// 性別・住民票の特徴点抽出時FLG
        /// 0:等倍のまま
        /// 1:90%
        /// </summary>
        public static Int32 DEF_DATA_RESIZE_FLG
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_DATA_RESIZE_FLG );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 1 selects the 90% option described in the summary. The getter
                        // does not check the value, so anything other than 0 or 1 stored through
                        // the setter is returned as is.
                        setInt32Value( DEF_REGNAME_DATA_RESIZE_FLG, 1 );
                        val = 1;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_DATA_RESIZE_FLG, value );
            }
        }

        /// <summary>
        /// 送信用FFUｻｲｽﾞ[kb]
        /// </summary>
        public static Int32 DEF_NAME_PIPESENDSIZE
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_NAME_PIPESENDSIZE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Pipe send size in kilobytes per the summary, seeded from
                        // _DEF_NAME_PIPESENDSIZE.
                        setInt32Value( DEF_REGNAME_NAME_PIPESENDSIZE, _DEF_NAME_PIPESENDSIZE );
                        val = _DEF_NAME_PIPESENDSIZE;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_NAME_PIPESENDSIZE, value );
            }
        }

        /// <summary>
        /// 名前付きﾊﾟｲﾌﾟClient接続待機時間[msec]
        /// </summary>
        public static Int32 DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Client connection wait for the named pipe, seeded from its constant when
                        // absent.
                        setInt32Value( DEF_REGNAME_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER, _DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER );
                        val = _DEF_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_NAMED_PIPE_CLIENT_CONNECTION_WAIT_TIMER, value );
            }
        }

        /// <summary>
        /// 機器自身のIPｱﾄﾞﾚｽ(イントラネット接続時)
        /// </summary>
        public static String DEF_REGISTER_MY_INTRA_IP_ADDRESS
        {
            get
            {
                // Unlike most getters in this class, an absent entry is not seeded.
                String mess = getStringValue( DEF_REGNAME_MY_INTRA_IP_ADDRESS );
                if ( mess == null )
                {
                    // The empty string is returned to the caller but not written back, so the
                    // entry stays absent until the setter is used.
                    mess = "";
                }
                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_MY_INTRA_IP_ADDRESS, value );
            }
        }

        /// <summary>
        /// サーバーへの通信IPｱﾄﾞﾚｽ
        /// </summary>
        public static String DEF_SERVER_IP_ADDRESS
        {
            get
            {
                String mess = getStringValue( DEF_REGNAME_SERVER_IP_ADDRESS );
                if ( mess == null )
                {
                    try
                    {
                        // Primary server address default comes from _DEF_SERVER_IP_ADDRESS. This
                        // value becomes index 0 of DEF_SERVER_IP_ADDRESS_LIST.
                        setStringValue( DEF_REGNAME_SERVER_IP_ADDRESS, _DEF_SERVER_IP_ADDRESS );
                        mess = _DEF_SERVER_IP_ADDRESS;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_SERVER_IP_ADDRESS, value );
            }
        }

        /// <summary>
        /// サーバーへの通信IP副ｱﾄﾞﾚｽ
        /// </summary>
        public static String DEF_SERVER_IP_ADDRESS2
        {
            get
            {
                String mess = getStringValue( DEF_REGNAME_SERVER_IP_ADDRESS2 );
                if ( mess == null )
                {
                    try
                    {
                        // DEF_SERVER_IP_ADDRESS_LIST splits this value on commas, so one entry can
                        // carry several secondary addresses.
                        setStringValue( DEF_REGNAME_SERVER_IP_ADDRESS2, _DEF_SERVER_IP_ADDRESS2 );
                        mess = _DEF_SERVER_IP_ADDRESS2;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_SERVER_IP_ADDRESS2, value );
            }
        }

        /// <summary>
        /// サーバーへの通信IPｱﾄﾞﾚｽのリスト取得
        /// </summary>
        public static List<String> DEF_SERVER_IP_ADDRESS_LIST
        {
            get
            {
                // Both getters are called on every access, so the list is rebuilt each time. Split
                // needs a non-null secondary value; entries are not trimmed and empty pieces are
                // kept, so "B, C" yields "B" and " C", and an empty value yields one empty entry.
                List<String> IpList = DEF_SERVER_IP_ADDRESS2.Split( ',' ).ToList();
                // The primary address goes first. For primary "A" and secondary "B,C" the result
                // is ["A", "B", "C"]; duplicates are not removed.
                IpList.Insert( 0, DEF_SERVER_IP_ADDRESS );
                return IpList;
            }
        }

        /// <summary>
        /// FAReaderPipeモジュールの名前付きパイプ接続 - basename
        /// </summary>
        public static String DEF_FAREADER_PIPE_BASE_NAME
        {
            get
            {
                String mess = getStringValue( DEF_REGNAME_FAREADER_PIPE_BASE_NAME );
                if ( mess == null )
                {
                    try
                    {
                        // Base name for the FAReaderPipe named-pipe connection, seeded from
                        // _DEF_FAREADER_PIPE_BASE_NAME when absent.
                        setStringValue( DEF_REGNAME_FAREADER_PIPE_BASE_NAME, _DEF_FAREADER_PIPE_BASE_NAME );
                        mess = _DEF_FAREADER_PIPE_BASE_NAME;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_FAREADER_PIPE_BASE_NAME, value );
            }
        }

        /// <summary>
        /// 照合結果取得リトライ回数閾値
        /// </summary>
        public static Int32 DEF_ONSHIKAKUB_RETRY_THRESHOLD
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_ONSHIKAKUB_RETRY_THRESHOLD );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default threshold of 2 retries for fetching the match result.
                        setInt32Value( DEF_REGNAME_ONSHIKAKUB_RETRY_THRESHOLD, 2 );
                        val = 2;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_ONSHIKAKUB_RETRY_THRESHOLD, value );
            }
        }

        /// <summary>
        /// カメラの解像度
        /// </summary>
        public static Int32 DEF_CAMERA_RESOLUTION_X
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_X );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Camera resolution X, seeded from its constant. The Y value below has its
                        // own entry and is seeded separately.
                        setInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_X, _DEF_CAMERA_RESOLUTION_X );
                        val = _DEF_CAMERA_RESOLUTION_X;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_X, value );
            }
        }

        /// <summary>
        /// Vertical counterpart of DEF_CAMERA_RESOLUTION_X, using the same seed-on-read path with
        /// _DEF_CAMERA_RESOLUTION_Y.
        /// </summary>
        public static Int32 DEF_CAMERA_RESOLUTION_Y
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_Y );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        setInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_Y, _DEF_CAMERA_RESOLUTION_Y );
                        val = _DEF_CAMERA_RESOLUTION_Y;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_CAMERA_RESOLUTION_Y, value );
            }
        }


        /// <summary>
        /// 顔撮影のカメラのデバイス名
        /// </summary>
        public static String DEF_FACE_CAMERA_DEVICE_NAME
        {
            get
            {
                String mess = getStringValue(DEF_REGNAME_FACE_CAMERA_DEVICE_NAME);
                if (mess == null)
                {
                    try
                    {
                        // The device-name default is an inline literal, repeated on the next line;
                        // both copies must match.
                        setStringValue(DEF_REGNAME_FACE_CAMERA_DEVICE_NAME, "USB FHD Camera");
                        mess = "USB FHD Camera";
                    }
                    catch (Exception exp)
                    {
                        ReaderLog.Warn(exp.Message);
                    }
                }

                return mess;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACE_CAMERA_DEVICE_NAME, value);
            }
        }

        /// <summary>
        /// バーコード読取用カメラのデバイス名
        /// </summary>
        public static String DEF_OCR_CAMERA_DEVICE_NAME
        {
            get
            {
                String mess = getStringValue(DEF_REGNAME_OCR_CAMERA_DEVICE_NAME);
                if (mess == null)
                {
                    try
                    {
                        // Same inline-literal default pattern as the face camera name, under a
                        // separate entry.
                        setStringValue(DEF_REGNAME_OCR_CAMERA_DEVICE_NAME, "Barcode Camera");
                        mess = "Barcode Camera";
                    }
                    catch (Exception exp)
                    {
                        ReaderLog.Warn(exp.Message);
                    }
                }

                return mess;
            }
            set
            {
                setStringValue(DEF_REGNAME_OCR_CAMERA_DEVICE_NAME, value);
            }
        }

        /// <summary>
        /// Camera制御タイマー値[ms(basler)]
        /// </summary>
        public static Int32 DEF_TIMER_4_CAMERA_IMAGE
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_TIMER_4_CAMERA_IMAGE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default 2000 for the camera control timer, in milliseconds per the
                        // summary.
                        setInt32Value( DEF_REGNAME_TIMER_4_CAMERA_IMAGE, 2000 );
                        val = 2000;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_TIMER_4_CAMERA_IMAGE, value );
            }
        }

        /// <summary>
        /// Integer setting seeded with 2 on first read. The SEC suffix in the name is the only
        /// indication of its unit in this code.
        /// </summary>
        public static Int32 DEF_NOT_GET_IMAGE_SEC
        {
            get
            {
                Int32 val = getInt32Value(DEF_REGNAME_NOT_GET_IMAGE_SEC);
                if (val == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_NOT_GET_IMAGE_SEC, 2);
                        val = 2;
                    }
                    catch (Exception exp)
                    {
                        ReaderLog.Warn(exp.Message);
                    }
                }
                return val;
            }
            set
            {
                setInt32Value(DEF_REGNAME_NOT_GET_IMAGE_SEC, value);
            }
        }
        
        /// <summary>
        /// 顔撮影のカメラ種別
        /// 0=未定義
        /// 1=FUJIFILM X-E3
        /// 2=basler
        /// 3=buffalo
        /// </summary>
        public static Int32 DEF_FACE_CAMERA_TYPE
        {
            get
            {
                Int32 val = getInt32Value(DEF_REGNAME_FACE_CAMERA_TYPE);
                if (val == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Default 2, one of the codes listed in the summary. The getter does not
                        // check that a stored value falls within 0 to 3.
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_TYPE, 2);
                        val = 2;
                    }
                    catch (Exception exp)
                    {
                        ReaderLog.Warn(exp.Message);
                    }
                }

                return val;
            }
            set
            {
                setInt32Value(DEF_REGNAME_FACE_CAMERA_TYPE, value);
            }
        }
        

        /// <summary>
        /// OCR撮影のカメラ種別
        /// 0=未定義
        /// 1=FUJIFILM X-E3
        /// 2=basler
        /// </summary>
        public static Int32 DEF_OCR_CAMERA_TYPE
        {
            get
            {
                Int32 val = getInt32Value(DEF_REGNAME_OCR_CAMERA_TYPE);
                if (val == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The OCR camera type defaults to 2 as well, but is stored under its own
                        // entry, so the face and OCR types can differ.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_TYPE, 2);
                        val = 2;
                    }
                    catch (Exception exp)
                    {
                        ReaderLog.Warn(exp.Message);
                    }
                }

                return val;
            }
            set
            {
                setInt32Value(DEF_REGNAME_OCR_CAMERA_TYPE, value);
            }
        }

        /// <summary> 3D 解像度(画像)x </summary>
        public static Int32 DEF_3D_CAMERA_IMG_RES_X
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_X );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default image width 1920, paired with the 1080 height below.
                        setInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_X, 1920 );
                        val = 1920;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_X, value );
            }
        }
        /// <summary> 3D 解像度(画像)y </summary>
        public static Int32 DEF_3D_CAMERA_IMG_RES_Y
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_Y );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default image height 1080; with the width above, this gives a 1920 ×
                        // 1080 default image size.
                        setInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_Y, 1080 );
                        val = 1080;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_3D_CAMERA_IMG_RES_Y, value );
            }
        }
        /// <summary> 3D 回転値 </summary>
        public static RotateFlipType DEF_3D_CAMERA_ROTATE
        {
            get
            {
                // The rotation is stored as the integer value of RotateFlipType and cast back on
                // read.
                Int32 val = getInt32Value( DEF_REGNAME_3D_CAMERA_ROTATE );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // 3 is the RotateFlipType value of Rotate270FlipNone, which the next line
                        // returns directly.
                        setInt32Value( DEF_REGNAME_3D_CAMERA_ROTATE, 3 );
                        // This returns from inside the try, so the cast below is skipped only when
                        // the seed write succeeds.
                        return RotateFlipType.Rotate270FlipNone;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                // The cast does not validate. If the seed failed, the DEF_GETINTVALUE_FAIL
                // sentinel is cast, and any stored integer outside 0 to 7 also becomes an unnamed
                // RotateFlipType value.
                return ( RotateFlipType ) val;
            }
            set
            {
                // Stores the enum's underlying integer, so a round trip through get returns the
                // same RotateFlipType.
                setInt32Value( DEF_REGNAME_3D_CAMERA_ROTATE, ( Int32 ) value );
            }
        }
        /// <summary> 表示部 回転値 </summary>
        public static RotateFlipType DEF_CAMERA_ROTATE_DISP
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_CAMERA_ROTATE_DISP );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // 7 is the RotateFlipType value of Rotate270FlipX, which the next line
                        // returns, so the display default rotates 270 degrees and flips
                        // horizontally.
                        setInt32Value( DEF_REGNAME_CAMERA_ROTATE_DISP, 7 );
                        return RotateFlipType.Rotate270FlipX;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                // As with the 3D rotation, a failed seed or out-of-range stored integer is cast
                // without checks.
                return ( RotateFlipType ) val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_CAMERA_ROTATE_DISP, ( Int32 ) value );
            }
        }
        /// <summary> 3D 解像度(深度)x </summary>
        public static Int32 DEF_3D_CAMERA_DPT_RES_X
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_X );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Depth width is seeded from its constant, while the depth height below
                        // uses a literal 480.
                        setInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_X, _DEF_3D_CAMERA_DPT_RES_X );
                        val = _DEF_3D_CAMERA_DPT_RES_X;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_X, value );
            }
        }
        /// <summary> 3D 解像度(深度)y </summary>
        public static Int32 DEF_3D_CAMERA_DPT_RES_Y
        {
            get
            {
                Int32 val = getInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_Y );
                if ( val == DEF_GETINTVALUE_FAIL )
                {
                    try
                    {
                        // Default depth height 480, repeated as a literal on the next line.
                        setInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_Y, 480 );
                        val = 480;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }
                return val;
            }
            set
            {
                setInt32Value( DEF_REGNAME_3D_CAMERA_DPT_RES_Y, value );
            }
        }
        /// <summary> 3D ｶﾒﾗｾﾝｻｰｻｲｽﾞW </summary>
        public static String DEF_3DCAMERA_SENSOR_SIZE_W
        {
            get
            {
                // The sensor width is kept as a string rather than a number, so any parsing is
                // left to callers.
                String mess = getStringValue( DEF_REGNAME_3DCAMERA_SENSOR_SIZE_W );
                if ( mess == null )
                {
                    try
                    {
                        // Seeded from _DEF_3DCAMERA_SENSOR_SIZE_W when absent; on a failed write
                        // the getter returns null.
                        setStringValue( DEF_REGNAME_3DCAMERA_SENSOR_SIZE_W, _DEF_3DCAMERA_SENSOR_SIZE_W );
                        mess = _DEF_3DCAMERA_SENSOR_SIZE_W;
                    }
                    catch ( Exception exp )
                    {
                        ReaderLog.Warn( exp.Message );
                    }
                }

                return mess;
            }
            set
            {
                setStringValue( DEF_REGNAME_3DCAMERA_SENSOR_SIZE_W, value );
            }
        }
    }
}
