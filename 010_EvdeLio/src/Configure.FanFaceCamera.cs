/*
 * Exposes fan, power-on wait, ten-key, NFC retry, face camera, fixed message, timer and
 * serial-port settings as static properties backed by a value store reached through getInt32Value,
 * setInt32Value, getStringValue and setStringValue. Each getter reads its named value; when the
 * read reports DEF_GETINTVALUE_FAIL, or null for strings, it writes a built-in default back and
 * returns that default. The first read of a missing value therefore seeds the store, and later
 * reads return the stored value directly. A failed write is only logged through ReaderLog, so the
 * caller then gets the failure sentinel or null. Most properties also have a setter that writes
 * straight through; a few are read-only, and a few also treat zero as missing.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace EvdeLio
{
    public partial class Configure
    {
        #region Const

        #region 機能で使用する値

        #region  周辺デバイス制御系_ファン
        /// <summary>
        /// 故障時のファンPWM制御値
        /// </summary>
        public static int DEF_HW_FAN_FAULTPWM
        {
            // Writes the given value straight to the store with no range check; the next get
            // returns it as long as the store read succeeds.
            set { setInt32Value(DEF_REGNAME_HW_FAN_FAULTPWM, value); }
            get
            {
                // Only DEF_GETINTVALUE_FAIL is taken to mean no value exists yet, so any other
                // number, including zero or a negative, is returned exactly as stored.
                int ret = getInt32Value(DEF_REGNAME_HW_FAN_FAULTPWM);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The default is written before ret changes. If setInt32Value throws, ret
                        // still holds DEF_GETINTVALUE_FAIL, and that sentinel is what the caller
                        // receives.
                        setInt32Value(DEF_REGNAME_HW_FAN_FAULTPWM, 50);
                        ret = 50;
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged; the exception never reaches the code that
                        // read the property.
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                // Example: with an empty store and a successful write, 50 is stored and returned,
                // and every later read returns 50 from the store without writing again.
                return ret;
            }
        }
        /// <summary>
        /// Same read-or-seed pattern as DEF_HW_FAN_FAULTPWM, with 1000 as the seeded default.
        /// </summary>
        public static int DEF_HW_FAN_FAULTROTATION
        {
            set { setInt32Value(DEF_REGNAME_HW_FAN_FAULTROTATION, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FAN_FAULTROTATION);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_FAN_FAULTROTATION, 1000);
                        ret = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// The default comes from the _DEF_HW_FANCHECK_PWM1 field instead of a literal. Changing
        /// that field only affects what a store with no value is seeded with; values already stored
        /// are kept.
        /// </summary>
        public static int DEF_HW_FANCHECK_PWM1
        {
            set { setInt32Value(DEF_REGNAME_HW_FANCHECK_PWM1, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANCHECK_PWM1);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The same field is both written and returned, so the first read and later
                        // reads agree.
                        setInt32Value(DEF_REGNAME_HW_FANCHECK_PWM1, _DEF_HW_FANCHECK_PWM1);
                        ret = _DEF_HW_FANCHECK_PWM1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Read-or-seed pattern with 1000 as the default; the setter stores any value unchecked,
        /// including zero or negatives.
        /// </summary>
        public static int DEF_HW_FANCHECK_INTERVAL
        {
            set { setInt32Value(DEF_REGNAME_HW_FANCHECK_INTERVAL, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANCHECK_INTERVAL);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_FANCHECK_INTERVAL, 1000);
                        ret = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Read-or-seed pattern seeding 10000. Nothing here relates it to DEF_HW_FANCHECK_INTERVAL,
        /// so callers must keep the two values consistent themselves.
        /// </summary>
        public static int DEF_HW_FANCHECK_MAXTIME
        {
            set { setInt32Value(DEF_REGNAME_HW_FANCHECK_MAXTIME, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANCHECK_MAXTIME);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_FANCHECK_MAXTIME, 10000);
                        ret = 10000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Read-or-seed pattern seeding 10; a stored 0 is returned as 0, not replaced.
        /// </summary>
        public static int DEF_HW_FANCHECKMAXRETRYCOUNT
        {
            set { setInt32Value(DEF_REGNAME_HW_FANCHECKMAXRETRYCOUNT, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANCHECKMAXRETRYCOUNT);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_FANCHECKMAXRETRYCOUNT, 10);
                        ret = 10;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// ファンチェック開始待ち時間
        /// </summary>
        public static int DEF_HW_FANCHECKWAITTIME
        {
            set { setInt32Value(DEF_REGNAME_HW_FANCHECKWAITTIME, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANCHECKWAITTIME);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_FANCHECKWAITTIME, 1000);
                        ret = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        // テンキー終了時、電源OFF前待ち時間
        public static int DEF_HW_POWERON_WAITTIME_BEFORE_ON
        {
            // Read-or-seed pattern seeding 100; a stored zero is returned as zero.
            set { setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_BEFORE_ON, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_BEFORE_ON);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_BEFORE_ON, 100);
                        ret = 100;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// String variant of the pattern, using getStringValue and setStringValue.
        /// </summary>
        public static String DEF_HW_DEVICEID_10KEY
        {
            set { setStringValue(DEF_REGNAME_HW_DEVICEID_10KEY, value); }
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_DEVICEID_10KEY);
                // Only null counts as missing. An empty string is returned as stored and is never
                // replaced by _DEF_HW_DEVICEID_10KEY.
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_HW_DEVICEID_10KEY, _DEF_HW_DEVICEID_10KEY);
                        ret = _DEF_HW_DEVICEID_10KEY;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                // If setStringValue threw, ret is still null here, so callers receive null rather
                // than the default.
                return ret;
            }
        }
        #endregion
        #region  周辺デバイス制御系（NFC関連)
        /// <summary>
        /// ON-CHIP-NFCが稼働し始まる前に設定しておくとベター
        /// </summary>
        public static int DEF_HW_OC_NFC_POWERINIT_MAX_RETRY_COUNT
        {
            // The setter does not check whether the on-chip NFC has already started; it only
            // writes the value.
            set { setInt32Value(DEF_REGNAME_HW_OC_NFC_POWERINIT_MAX_RETRY_COUNT, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_OC_NFC_POWERINIT_MAX_RETRY_COUNT);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeds zero, which the inline note defines as no retry. Unlike the
                        // getters under the later region, a stored 0 here is kept and returned.
                        setInt32Value(
                            DEF_REGNAME_HW_OC_NFC_POWERINIT_MAX_RETRY_COUNT,
                            0       //0はリトライしない。
                        );
                        ret = 0;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        #endregion
        #region  エラー系
        #endregion
        #region  音声系
        #endregion
        #region  カメラ
        /// <summary>
        /// Face camera properties from here on share the read-or-seed pattern and differ only in
        /// key and default. None of them clamps a value to a range the camera accepts; setters
        /// write whatever they are given.
        /// </summary>
        public static int DEF_FACE_CAMERA_FPS
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_FPS, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_FPS);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The value is written first and ret changes only if that write succeeds,
                        // so a failed write returns DEF_GETINTVALUE_FAIL instead of 30.
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_FPS, 30);
                        ret = 30;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Zero is both the seeded default and an ordinary stored value, so a returned 0 cannot
        /// tell a seeded default from a deliberate setting.
        /// </summary>
        public static int DEF_FACE_CAMERA_BRIGHTNESS
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_BRIGHTNESS, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_BRIGHTNESS);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_BRIGHTNESS, 0);
                        ret = 0;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// The default comes from the _DEF_FACE_CAMERA_SATURATION field rather than a literal; the
        /// same field is written and returned.
        /// </summary>
        public static int DEF_FACE_CAMERA_SATURATION
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_SATURATION, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_SATURATION);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_SATURATION, _DEF_FACE_CAMERA_SATURATION);
                        ret = _DEF_FACE_CAMERA_SATURATION;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds zero, which is indistinguishable from a stored zero, as with brightness.
        /// </summary>
        public static int DEF_FACE_CAMERA_HUE
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_HUE, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_HUE);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_HUE, 0);
                        ret = 0;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 50.
        /// </summary>
        public static int DEF_FACE_CAMERA_CONTRAST
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_CONTRAST, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_CONTRAST);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_CONTRAST, 50);
                        ret = 50;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 50, the same default as contrast, but it is stored under its own key, so the two
        /// can be changed independently.
        /// </summary>
        public static int DEF_FACE_CAMERA_SHARPNESS
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_SHARPNESS, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_SHARPNESS);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_SHARPNESS, 50);
                        ret = 50;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 300.
        /// </summary>
        public static int DEF_FACE_CAMERA_GAMMA
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_GAMMA, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_GAMMA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_GAMMA, 300);
                        ret = 300;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 0.
        /// </summary>
        public static int DEF_FACE_CAMERA_GAIN
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_GAIN, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_GAIN);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_GAIN, 0);
                        ret = 0;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 1; the property passes the number through and gives it no meaning of its own.
        /// </summary>
        public static int DEF_FACE_CAMERA_WHITE_BALANCE
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_WHITE_BALANCE, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_WHITE_BALANCE);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_WHITE_BALANCE, 1);
                        ret = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 1, passed through unchanged like white balance.
        /// </summary>
        public static int DEF_FACE_CAMERA_FOCUS
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_FOCUS, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_FOCUS);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_FOCUS, 1);
                        ret = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Seeds 1, passed through unchanged.
        /// </summary>
        public static int DEF_FACE_CAMERA_EXPOSURE
        {
            set { setInt32Value(DEF_REGNAME_FACE_CAMERA_EXPOSURE, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACE_CAMERA_EXPOSURE);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACE_CAMERA_EXPOSURE, 1);
                        ret = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        #endregion
        #region  画像系
        #endregion
        #region 帳票の固定メッセージ
        /// <summary>
        /// The message text default comes from _DEF_EXPIRATION_DATE_APPROACHING_MESSAGE; an empty
        /// stored string is returned as is, because only null triggers seeding.
        /// </summary>
        public static string DEF_EXPIRATION_DATE_APPROACHING_MESSAGE
        {
            set { setStringValue(DEF_REGNAME_EXPIRATION_DATE_APPROACHING_MESSAGE, value); }
            get
            {
                string ret = getStringValue(DEF_REGNAME_EXPIRATION_DATE_APPROACHING_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_EXPIRATION_DATE_APPROACHING_MESSAGE, _DEF_EXPIRATION_DATE_APPROACHING_MESSAGE);
                        ret = _DEF_EXPIRATION_DATE_APPROACHING_MESSAGE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Same string pattern, but the default is a literal written inline.
        /// </summary>
        public static string DEF_MODE_ERROR_MESSAGE
        {
            set { setStringValue(DEF_REGNAME_MODE_ERROR_MESSAGE, value); }
            get
            {
                string ret = getStringValue(DEF_REGNAME_MODE_ERROR_MESSAGE);
                if (ret == null)
                {
                    try
                    {
                        // The same literal appears in the write and in the return. If one is
                        // edited and not the other, the first read returns different text from
                        // what later reads get from the store.
                        setStringValue(DEF_REGNAME_MODE_ERROR_MESSAGE, @"職員をお呼びください。職員は、端末の運転モードの設定を確認してください。");
                        ret = @"職員をお呼びください。職員は、端末の運転モードの設定を確認してください。";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        #endregion
        #region 運転モード

        /// <summary>
        /// タイマー更新間隔(ms)
        /// </summary>
        /// <returns></returns>
        public static Int32 DEF_TIMER_FOR_UPDATE_DISPLAY
        {
            // Has no setter. Among these properties, only this getter's seeding writes
            // DEF_REGNAME_TIMER_FOR_UPDATE_DISPLAY, using _DEF_TIMER_FOR_UPDATE_DISPLAY.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_TIMER_FOR_UPDATE_DISPLAY);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_TIMER_FOR_UPDATE_DISPLAY, _DEF_TIMER_FOR_UPDATE_DISPLAY);
                        ret = _DEF_TIMER_FOR_UPDATE_DISPLAY;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        public static int DEF_FORGET_RINGING_WAIT_TIMER
        {
            // Read-only; seeds 1000 when the read reports DEF_GETINTVALUE_FAIL.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FORGET_RINGING_WAIT_TIMER);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FORGET_RINGING_WAIT_TIMER, 1000);
                        ret = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        public static int DEF_FADEOUT_PROCESSING_TIME
        {
            get
            {
                // The key is DEF_REG_NAME_FADEOUT_PROCESSING_TIME, spelled with an extra
                // underscore compared with the other keys; the read and the seed both use that
                // same constant.
                int ret = getInt32Value(DEF_REG_NAME_FADEOUT_PROCESSING_TIME);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REG_NAME_FADEOUT_PROCESSING_TIME, 50);
                        ret = 50;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        public static int DEF_SELF_REBOOT_WAIT_TIMER
        {
            // Read-only; seeds 10000 when missing.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_SELF_REBOOT_WAIT_TIMER);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_SELF_REBOOT_WAIT_TIMER, 10000);
                        ret = 10000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }
        #endregion

        #region その他

        /// <summary>
        /// From here on, zero is treated like a failed read.
        /// </summary>
        public static Int32 DEF_HW_COM_BAUD_RATE
        {
            set { setInt32Value(DEF_REGNAME_HW_COM_BAUD_RATE, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_COM_BAUD_RATE);
                // Example: a stored 0 is overwritten with _DEF_HW_COM_BAUD_RATE on the next get,
                // so setting 0 through the setter never survives a read. A negative value is not
                // caught and is returned.
                if (ret == DEF_GETINTVALUE_FAIL || ret == 0) {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_COM_BAUD_RATE, _DEF_HW_COM_BAUD_RATE);
                        ret = _DEF_HW_COM_BAUD_RATE;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Zero also counts as missing here, so a stored 0 is replaced with 30000 on the next read.
        /// </summary>
        public static int DEF_HW_10KEY_RELEASE_ALLOWTIME
        {
            set { setInt32Value(DEF_REGNAME_HW_10KEY_RELEASE_ALLOWTIME, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_10KEY_RELEASE_ALLOWTIME);
                if (ret == DEF_GETINTVALUE_FAIL || ret == 0)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_10KEY_RELEASE_ALLOWTIME, 30000);
                        ret = 30000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Zero also counts as missing, so a stored 0 becomes 5 on the next read; any positive or
        /// negative value is returned unchanged.
        /// </summary>
        public static int DEF_HW_10KEY_TIMEOUT_THRESHOLD
        {
            set { setInt32Value(DEF_REGNAME_HW_10KEY_TIMEOUT_THRESHOLD, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_10KEY_TIMEOUT_THRESHOLD);
                if (ret == DEF_GETINTVALUE_FAIL || ret == 0)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_10KEY_TIMEOUT_THRESHOLD, 5);
                        ret = 5;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Zero also counts as missing, so a stored 0 is replaced with 5000 on the next read.
        /// </summary>
        public static int DEF_HW_10KEY_REOPEN_INTERVAL
        {
            set { setInt32Value(DEF_REGNAME_HW_10KEY_REOPEN_INTERVAL, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_10KEY_REOPEN_INTERVAL);
                if (ret == DEF_GETINTVALUE_FAIL || ret == 0)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_HW_10KEY_REOPEN_INTERVAL, 5000);
                        ret = 5000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Zero also counts as missing, so a stored 0 is replaced with 5000. Since zero is never
        /// returned, a caller using this as a timer interval does not get 0 from a successful read.
        /// </summary>
        public static int DEF_WPFLIBRARY_MONITORING_TIMER_INTERVAL
        {
            set { setInt32Value(DEF_REGNAME_WPFLIBRARY_MONITORING_TIMER_INTERVAL, value); }
            get
            {
                int ret = getInt32Value(DEF_REGNAME_WPFLIBRARY_MONITORING_TIMER_INTERVAL);
                if (ret == DEF_GETINTVALUE_FAIL || ret == 0)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_WPFLIBRARY_MONITORING_TIMER_INTERVAL, 5000);
                        ret = 5000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);  //エラー記録
                    }
                }
                return ret;
            }
        }

        #endregion

        #region FaceCamera_共通部品で使用

        #endregion
        #endregion
        #region テスト用

        #region  オンライン本人確認アプリ

        /// <summary>
        /// Test data holding the lines of a registry export text in file order, one list entry per
        /// line, with empty strings as blank lines. It is static and mutable, so code that changes
        /// the list changes it for all later readers.
        /// </summary>
        internal static List<string> _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA = new List<string>()
        {
            @"Windows Registry Editor Version 5.00",
            @"",
            @"[HKEY_LOCAL_MACHINE\Software\Lorvolin\FaceAuthReader]",
            @"",
            @"""FaceVerifyThresholdMax"" = ""1000"""
        };
        /// <summary>
        /// Test value kept as a plain string; it is not parsed or validated here.
        /// </summary>
        internal static string _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPINFO_ACCURDATA = @"00010101";
        /// <summary>
        /// Test file path; nothing here checks that the file exists.
        /// </summary>
        internal static string _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_MNPMSG_ACCURDATA = @"C:\testdata\AccurDataTerms.rtf";
        #endregion

        #region FaceCamera_共通部品で使用

        #endregion
        #endregion
        #endregion
    }
}
