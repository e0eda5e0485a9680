/*
 * Exposes camera, light, backlight, screen-brightness, timer, sound, guidance, reboot and retry
 * settings as static properties of the partial Configure class, each tied to one named entry read
 * and written through getInt32Value/setInt32Value or getStringValue/setStringValue. A getter reads
 * its entry, and when an int read equals DEF_GETINTVALUE_FAIL or a string read is null, it writes
 * a default back and returns that default. The first read of a missing entry therefore seeds the
 * store, and later reads find the stored value. If the write-back throws, only the message is
 * logged through ReaderLog.Info, and the getter returns the unchanged failure result. Setters
 * write straight through with no range check and no exception handling;
 * DEF_SELF_CHECK_DEBUGGER_FLAG is the one getter that returns a fallback without writing anything.
 */
using System;

namespace EvdeLio
{
    /// <summary>
    /// 認証処理系の設定を取得するためのクラスです
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// OCRカメラの明るさを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_BRIGHTNESS
        {
            // Nothing is cached in this class, so every get calls getInt32Value again, and it may
            // also write when the entry is missing. Callers that read this in a loop pay for one
            // store lookup per access.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_BRIGHTNESS);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    // The write-back and the assignment share one try, so intValue changes only
                    // after setInt32Value returns normally. If the write throws, intValue still
                    // holds DEF_GETINTVALUE_FAIL, and the caller receives that sentinel rather
                    // than 0.
                    try
                    {
                        // Persisting 0 means the next read finds a real value and skips this
                        // branch. The fallback runs once per missing entry, not on every access,
                        // as long as the write succeeds.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_BRIGHTNESS, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        // Only ex.Message is kept, at Info level; the type and stack are dropped.
                        // The exception is swallowed, so the caller gets no error, only the
                        // sentinel return value.
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns one of three things: the stored brightness, 0 just seeded, or
                // DEF_GETINTVALUE_FAIL when both the read and the write-back failed.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Writes value exactly as given, with no range check and no try/catch. Any
                // exception from setInt32Value reaches the caller, unlike the getter's write-back,
                // which is caught and logged.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_BRIGHTNESS, value);
            }
        }

        /// <summary>
        /// OCRカメラの彩度を取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_SATURATION
        {
            // Follows the same read-then-seed steps as brightness, but the fallback comes from the
            // _DEF_OCR_CAMERA_SATURATION field rather than a literal. Changing that field changes
            // what a fresh entry is seeded with; entries already stored keep their old value.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_SATURATION);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writes the field's value and then returns it, so on success the stored
                        // value and the returned value are identical. An entry that already holds
                        // a different value never reaches this line, because the branch runs only
                        // on a failed read.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_SATURATION, _DEF_OCR_CAMERA_SATURATION);
                        intValue = _DEF_OCR_CAMERA_SATURATION;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        // A failed seed leaves nothing stored, so the next read of saturation
                        // tries the same write again.
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored saturation, the seeded field value, or DEF_GETINTVALUE_FAIL
                // when both the read and the write failed.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // The setter accepts any int. Storing the same number as DEF_GETINTVALUE_FAIL
                // would make the next get treat it as missing and overwrite it with the default.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_SATURATION, value);
            }
        }

        /// <summary>
        /// OCRカメラの色相を取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_HUE
        {
            // A stored hue equal to DEF_GETINTVALUE_FAIL cannot be told apart from a missing entry
            // here. It is overwritten with _DEF_OCR_CAMERA_HUE on the next read.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_HUE);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The read on the line above sits outside the try, so only exceptions from
                        // this write-back are caught. Anything thrown by getInt32Value itself is
                        // not handled in this getter.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_HUE, _DEF_OCR_CAMERA_HUE);
                        // The local is assigned only after the write succeeds, which keeps the
                        // returned hue and the stored hue in step on the success path.
                        intValue = _DEF_OCR_CAMERA_HUE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // No camera range is checked here, so whatever int is passed becomes what later
                // gets return.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_HUE, value);
            }
        }

        /// <summary>
        /// OCRカメラのコントラストを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_CONTRAST
        {
            // Contrast uses the field-default variant: a failed read writes
            // _DEF_OCR_CAMERA_CONTRAST, and the getter then returns that same value.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_CONTRAST);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding happens inside a getter, so reading contrast can change stored
                        // state the first time round. A code path that only reads settings can
                        // still cause a write.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_CONTRAST, _DEF_OCR_CAMERA_CONTRAST);
                        intValue = _DEF_OCR_CAMERA_CONTRAST;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        // The catch is for Exception, so any exception type raised by the
                        // write-back is logged and swallowed here.
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // On a fresh store where seeding succeeds, the result is _DEF_OCR_CAMERA_CONTRAST.
                // When seeding fails, the result is DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Unlike the getter, this setter has no try/catch, so a failed write surfaces as
                // an exception at the assignment site.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_CONTRAST, value);
            }
        }

        /// <summary>
        /// OCRカメラのシャープネスを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_SHARPNESS
        {
            // Sharpness falls back to the literal 0, as brightness, gain and focus do, while the
            // other camera settings here use _DEF_ fields. A fresh entry reads as 0 and is stored
            // as 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_SHARPNESS);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 0 before returning it means a stored 0 afterwards is an ordinary
                        // value. Only DEF_GETINTVALUE_FAIL, not 0, triggers this branch again.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_SHARPNESS, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // A legitimately stored 0 passes straight through, because the failure check
                // compares against DEF_GETINTVALUE_FAIL only.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // The value passed in replaces whatever was seeded earlier, and later reads return
                // it unchanged.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_SHARPNESS, value);
            }
        }

        /// <summary>
        /// OCRカメラのガンマを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_GAMMA
        {
            // Gamma takes its fallback from _DEF_OCR_CAMERA_GAMMA, and the value is written back
            // so the field is consulted only while the entry is missing.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_GAMMA);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // If this write throws, the field value is not returned. The caller sees
                        // DEF_GETINTVALUE_FAIL instead and must handle it as a non-setting.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_GAMMA, _DEF_OCR_CAMERA_GAMMA);
                        intValue = _DEF_OCR_CAMERA_GAMMA;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored gamma, the seeded _DEF_OCR_CAMERA_GAMMA, or
                // DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_OCR_CAMERA_GAMMA, value);
            }
        }

        /// <summary>
        /// OCRカメラのゲインを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_GAIN
        {
            // Gain seeds the literal 0 on a failed read, the same as sharpness and focus.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_GAIN);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 0 here stores the default for later reads. If this throws,
                        // nothing is stored, and the next read repeats the attempt.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_GAIN, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // A stored gain of 0 and a freshly seeded 0 look the same to the caller.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_OCR_CAMERA_GAIN, value);
            }
        }

        /// <summary>
        /// OCRカメラのホワイトバランスを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_WHITE_BALANCE
        {
            // White balance seeds _DEF_OCR_CAMERA_WHITE_BALANCE when the read returns
            // DEF_GETINTVALUE_FAIL.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_WHITE_BALANCE);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The value is seeded only when the read fails. A stored value keeps
                        // precedence over the field even if the field is changed later.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_WHITE_BALANCE, _DEF_OCR_CAMERA_WHITE_BALANCE);
                        intValue = _DEF_OCR_CAMERA_WHITE_BALANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored or seeded white balance, or the failure sentinel when seeding
                // threw.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_OCR_CAMERA_WHITE_BALANCE, value);
            }
        }

        /// <summary>
        /// OCRカメラのフォーカスを取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_FOCUS
        {
            // Focus is the fourth camera setting with a literal 0 fallback; the others are
            // brightness, sharpness and gain.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_FOCUS);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Once this write succeeds, the entry exists, and later reads skip the
                        // seeding branch.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_FOCUS, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Callers receive DEF_GETINTVALUE_FAIL rather than 0 when both the read and the
                // seed failed.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_OCR_CAMERA_FOCUS, value);
            }
        }

        /// <summary>
        /// OCRカメラの露出を取得・設定します
        /// </summary>
        public static int DEF_OCR_CAMERA_EXPOSURE
        {
            // Exposure is the only camera setting here with a negative default. A missing entry is
            // seeded with -6, so this getter can return a negative number even on a fresh store.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_CAMERA_EXPOSURE);

                //取得失敗時はデフォルト値(-6)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The literal -6 is both written and returned, so on success the stored
                        // and returned exposure are identical.
                        setInt32Value(DEF_REGNAME_OCR_CAMERA_EXPOSURE, -6);
                        intValue = -6;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored exposure, the seeded -6, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Negative values are accepted and stored as they are, which the -6 default
                // already requires.
                setInt32Value(DEF_REGNAME_OCR_CAMERA_EXPOSURE, value);
            }
        }

        /// <summary>
        /// スタッフ画面ログイン情報の保存を取得・設定します
        /// </summary>
        public static string DEF_STAFF_SCREEN_CREDENTIALS
        {
            // This is a string setting, so failure is signalled by getStringValue returning null
            // rather than by DEF_GETINTVALUE_FAIL.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_STAFF_SCREEN_CREDENTIALS);

                //取得失敗時は暗号化した空文字を設定
                if (StringValue == null)
                {
                    // Encryption runs inside the try, so an exception from CryptUtil.EncryptString
                    // is logged the same way as a failed write. In that case the getter returns
                    // null.
                    try
                    {
                        // The default is passed through CryptUtil.EncryptString, so what gets
                        // seeded is CryptUtil output rather than raw text.
                        string cryptStr = CryptUtil.EncryptString("");
                        // The seeded entry holds the encrypted form. A later non-null read returns
                        // that stored string without any decryption in this getter.
                        setStringValue(DEF_REGNAME_STAFF_SCREEN_CREDENTIALS, cryptStr);
                        // The local is updated only after the write succeeds, so the returned
                        // string matches what was stored.
                        StringValue = cryptStr;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        // Failures from the encryption step and from the write share this log
                        // path, so the message alone may be all that distinguishes them.
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored string as read, the encrypted empty default, or null when
                // both the read and the seeding failed.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Stores value verbatim without calling CryptUtil. The getter's default is the
                // only place in this file that encrypts anything for this entry.
                setStringValue(DEF_REGNAME_STAFF_SCREEN_CREDENTIALS, value);
            }
        }

        /// <summary>
        /// システム画面からの端末再起動を許可するフラグを取得・設定します
        /// </summary>
        public static int DEF_SELF_REBOOT_ALLOW_FLG
        {
            // The flag is an int. This getter only ever seeds 0, and the setter does not restrict
            // values to 0 or 1.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SELF_REBOOT_ALLOW_FLG);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding 0 makes the missing-entry case persist as 0 from then on.
                        setInt32Value(DEF_REGNAME_SELF_REBOOT_ALLOW_FLG, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored flag, the seeded 0, or DEF_GETINTVALUE_FAIL. Code that tests
                // for non-zero would treat the sentinel as set if the sentinel is non-zero.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Any int is stored, and nothing in this file reads it back except this property's
                // getter.
                setInt32Value(DEF_REGNAME_SELF_REBOOT_ALLOW_FLG, value);
            }
        }

        /// <summary>
        /// 待受画面からのスタッフ対応画面への遷移を許可するフラグを取得・設定します
        /// </summary>
        public static int DEF_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG
        {
            // Follows the same zero-default pattern as the reboot-allow flag.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The first read of a missing entry writes 0, so the flag is recorded even
                        // if nothing ever sets it.
                        setInt32Value(DEF_REGNAME_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored flag or the seeded 0, or the failure sentinel when seeding
                // threw.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // The setter writes value directly, so clearing the flag means assigning 0
                // explicitly.
                setInt32Value(DEF_REGNAME_SUBWINDOW_SUMMARY_DISPLAY_ALLOW_FLAG, value);
            }
        }

        /// <summary>
        ///端末再起動の最大実行回数を取得・設定します
        /// </summary>
        public static int DEF_SELF_REBOOT_MAX_TIMES
        {
            // The maximum reboot count seeds 1 when missing. Combined with the remaining count's
            // default of 1, a fresh store reports max = remain = 1.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SELF_REBOOT_MAX_TIMES);

                //取得失敗時はデフォルト値(1)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 1 here stores the default for later reads. A failure leaves the
                        // entry missing, and the seed is retried on the next get.
                        setInt32Value(DEF_REGNAME_SELF_REBOOT_MAX_TIMES, 1);
                        intValue = 1;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored maximum, the seeded 1, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // No lower bound is enforced, so 0 or negative counts are stored as given.
                setInt32Value(DEF_REGNAME_SELF_REBOOT_MAX_TIMES, value);
            }
        }

        /// <summary>
        /// スタッフ呼出時呼出音を取得・設定します
        /// </summary>
        public static string DEF_CALLSTAFF_SOUND
        {
            // The default sound comes from the _DEF_CALLSTAFF_SOUND field. Only a null read
            // triggers it, so a stored empty string passes through unchanged.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_CALLSTAFF_SOUND);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is written first and returned only if the write
                        // succeeds.
                        setStringValue(DEF_REGNAME_CALLSTAFF_SOUND, _DEF_CALLSTAFF_SOUND);
                        StringValue = _DEF_CALLSTAFF_SOUND;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored sound string, _DEF_CALLSTAFF_SOUND, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // The string is stored as given; passing null goes straight to setStringValue.
                setStringValue(DEF_REGNAME_CALLSTAFF_SOUND, value);
            }
        }

        /// <summary>
        /// 起動時のパネルタッチ要求フラグを取得・設定します
        /// 0:タッチ不要
        /// 1:エラー時タッチ要求
        /// 255:常にタッチ要求
        /// </summary>
        public static string DEF_PANEL_TOUCH
        {
            // The summary lists 0, 1 and 255, but the value is read and stored as a string. This
            // getter does no parsing or check against those three, so a stored "7" is returned as
            // "7".
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_PANEL_TOUCH);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field _DEF_PANEL_TOUCH is seeded, so the persisted format is
                        // whatever that field holds.
                        setStringValue(DEF_REGNAME_PANEL_TOUCH, _DEF_PANEL_TOUCH);
                        StringValue = _DEF_PANEL_TOUCH;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Callers must parse the returned string themselves and also handle null, which
                // means both the read and the seeding failed.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // No validation against 0, 1 or 255 happens on write.
                setStringValue(DEF_REGNAME_PANEL_TOUCH, value);
            }
        }

        /// <summary>
        ///端末再起動の残り実行回数を取得・設定します
        /// </summary>
        public static int DEF_SELF_REBOOT_REMAIN_TIMES
        {
            // The remaining reboot count seeds 1 when missing, matching the maximum's default.
            // Nothing here decrements, clamps or compares it against DEF_SELF_REBOOT_MAX_TIMES.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SELF_REBOOT_REMAIN_TIMES);

                //取得失敗時はデフォルト値(1)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding 1 means a missing entry behaves as if one reboot remains.
                        setInt32Value(DEF_REGNAME_SELF_REBOOT_REMAIN_TIMES, 1);
                        intValue = 1;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored count, the seeded 1, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Any int is accepted, so the stored remaining count can exceed the maximum or go
                // below zero.
                setInt32Value(DEF_REGNAME_SELF_REBOOT_REMAIN_TIMES, value);
            }
        }

        /// <summary>
        /// デバッガ接続チェックフラグを取得・設定します
        /// </summary>
        public static int DEF_SELF_CHECK_DEBUGGER_FLAG
        {
            // Unlike the other getters, a failed read here returns 0 without seeding the store.
            // The entry stays missing, every later read repeats the lookup and returns 0, and
            // nothing is logged.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_CHECK_DEBUGGER_FLAG);

                //取得失敗時は0を返す
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    // Returns 0 directly, with no write and no try/catch, so this getter never
                    // returns DEF_GETINTVALUE_FAIL.
                    return 0;
                }

                // A stored value other than DEF_GETINTVALUE_FAIL is returned unchanged.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Assigning through the setter is the only way this entry gets created, since the
                // getter never writes.
                setInt32Value(DEF_REGNAME_CHECK_DEBUGGER_FLAG, value);
            }
        }
        /// <summary>
        /// バックライトR値(エラー)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_ERROR_R
        {
            // The three error-backlight getters seed (R, G, B) = (255, 0, 0) on a fresh store.
            // Each channel is seeded independently: if only G's write fails, a caller can see R =
            // 255, G = DEF_GETINTVALUE_FAIL, B = 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_R);

                //取得失敗時はデフォルト値(R:255)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 255 is written for the red channel. No clamping to 0..255 exists in this
                        // file, but the default stays within that range.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_R, 255);
                        intValue = 255;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored red value, the seeded 255, or the failure sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Values outside 0..255 are stored as given.
                setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_R, value);
            }
        }
        /// <summary>
        /// バックライトG値(エラー)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_ERROR_G
        {
            // The green channel of the error colour seeds 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_G);

                //取得失敗時はデフォルト値(G:0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding 0 here persists the default for later reads; a failed write
                        // leaves nothing stored.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_G, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored green value, the seeded 0, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_G, value);
            }
        }
        /// <summary>
        /// バックライトB値(エラー)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_ERROR_B
        {
            // The blue channel of the error colour also seeds 0, completing the (255, 0, 0)
            // default.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_B);

                //取得失敗時はデフォルト値(B:0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 0 stores this channel independently of the other two.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_B, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored blue value, the seeded 0, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_BACKLIGHT_ERROR_B, value);
            }
        }
        /// <summary>
        /// バックライトR値(IDLE)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_IDLE_R
        {
            // The idle-backlight getters seed (R, G, B) = (0, 255, 0) on a fresh store; this
            // channel seeds 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_R);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding 0 here is independent of the idle G and B writes.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_R, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored idle red value, the seeded 0, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_R, value);
            }
        }
        /// <summary>
        /// バックライトG値(IDLE)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_IDLE_G
        {
            // The idle green channel seeds 255, the only non-zero channel of the idle default.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_G);

                //取得失敗時はデフォルト値(G:255)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 255 is stored and then returned, so a fresh idle colour reads as (0,
                        // 255, 0) when all three seeds succeed.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_G, 255);
                        intValue = 255;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored idle green value, the seeded 255, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_G, value);
            }
        }
        /// <summary>
        /// バックライトB値(IDLE)を取得・設定します
        /// </summary>
        public static int DEF_BACKLIGHT_IDLE_B
        {
            // The idle blue channel seeds 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_B);

                //取得失敗時はデフォルト値(0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // This write finishes seeding the idle colour for blue.
                        setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_B, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored idle blue value, the seeded 0, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_BACKLIGHT_IDLE_B, value);
            }
        }
        /// <summary>
        /// OCR光源の明るさを取得・設定します
        /// </summary>
        public static int DEF_OCR_LIGHT_BRIGHTNESS
        {
            // The OCR light brightness seeds from the _DEF_OCR_LIGHT_BRIGHTNESS field rather than
            // a literal.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_OCR_LIGHT_BRIGHTNESS);

                //取得失敗時はデフォルト値を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The field value is stored and returned together on success.
                        setInt32Value(DEF_REGNAME_OCR_LIGHT_BRIGHTNESS, _DEF_OCR_LIGHT_BRIGHTNESS);
                        intValue = _DEF_OCR_LIGHT_BRIGHTNESS;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored brightness, the field default, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_OCR_LIGHT_BRIGHTNESS, value);
            }
        }
        /// <summary>
        /// NFC光源のR値を取得・設定します
        /// </summary>
        public static int DEF_NFC_LIGHT_R
        {
            // The NFC-light getters seed (R, G, B) = (0, 0, 255) on a fresh store; this red
            // channel seeds 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_NFC_LIGHT_R);

                //取得失敗時はデフォルト値(R:0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Seeding 0 persists the red channel on its own; the other two channels
                        // are seeded by their own getters.
                        setInt32Value(DEF_REGNAME_NFC_LIGHT_R, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored NFC red value, the seeded 0, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_NFC_LIGHT_R, value);
            }
        }
        /// <summary>
        /// NFC光源のG値を取得・設定します
        /// </summary>
        public static int DEF_NFC_LIGHT_G
        {
            // The NFC green channel seeds 0.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_NFC_LIGHT_G);

                //取得失敗時はデフォルト値(G:0)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 0 here is independent of the other NFC channel writes.
                        setInt32Value(DEF_REGNAME_NFC_LIGHT_G, 0);
                        intValue = 0;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored NFC green value, the seeded 0, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_NFC_LIGHT_G, value);
            }
        }
        /// <summary>
        /// NFC光源のB値を取得・設定します
        /// </summary>
        public static int DEF_NFC_LIGHT_B
        {
            // The NFC blue channel seeds 255, the only non-zero NFC default.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_NFC_LIGHT_B);

                //取得失敗時はデフォルト値(B:255)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Once all three NFC seeds succeed, a fresh store reads back as (0, 0,
                        // 255).
                        setInt32Value(DEF_REGNAME_NFC_LIGHT_B, 255);
                        intValue = 255;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored NFC blue value, the seeded 255, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_NFC_LIGHT_B, value);
            }
        }

        /// <summary>
        /// 画面輝度(低輝度)の設定値を取得・設定します
        /// </summary>
        public static int DEF_SCREENBRIGHTNESSLOW_VALUE
        {
            // Low screen brightness seeds 15 and high brightness seeds 100. Nothing here keeps low
            // below high, so setters can store any pair, for example low 120 and high 50.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SCREENBRIGHTNESSLOW_VALUE);

                //取得失敗時はデフォルト値(15)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The literal 15 is written and returned on success.
                        setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSLOW_VALUE, 15);
                        intValue = 15;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored low value, the seeded 15, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSLOW_VALUE, value);
            }
        }
        /// <summary>
        /// 画面輝度(高輝度)の設定値を取得・設定します
        /// </summary>
        public static int DEF_SCREENBRIGHTNESSHIGH_VALUE
        {
            // High screen brightness seeds 100 when missing.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SCREENBRIGHTNESSHIGH_VALUE);

                //取得失敗時はデフォルト値(100)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 100 here persists the default for later reads.
                        setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSHIGH_VALUE, 100);
                        intValue = 100;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored high value, the seeded 100, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSHIGH_VALUE, value);
            }
        }
        /// <summary>
        /// リバースエンジニアリングチェックインターバルを取得・設定します
        /// </summary>
        public static int DEF_REVERSE_ENGINEERING_CHECK_INTERVAL
        {
            // This interval seeds 2000 when the read fails. The summary gives no unit.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_REVERSE_ENGINEERING_CHECK_INTERVAL);

                //取得失敗時はデフォルト値(2000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 2000 is written first and returned only if the write succeeds.
                        setInt32Value(DEF_REGNAME_REVERSE_ENGINEERING_CHECK_INTERVAL, 2000);
                        intValue = 2000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // A stored 0 is returned as 0, because only DEF_GETINTVALUE_FAIL triggers the
                // default.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_REVERSE_ENGINEERING_CHECK_INTERVAL, value);
            }
        }
        /// <summary>
        /// 音声ループタイマーインターバル(ms)を取得・設定します
        /// </summary>
        public static int DEF_AUDIOLOOPTIMERINTERVAL_VALUE
        {
            // The audio loop interval, in ms per the summary, seeds 1000, which is one second.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_AUDIOLOOPTIMERINTERVAL_VALUE);

                //取得失敗時はデフォルト値(1000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 1000 stores the default; a failure leaves the entry missing for
                        // the next read.
                        setInt32Value(DEF_REGNAME_AUDIOLOOPTIMERINTERVAL_VALUE, 1000);
                        intValue = 1000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // A stored 0 or a negative interval is returned unchanged, since no range check
                // exists here.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_AUDIOLOOPTIMERINTERVAL_VALUE, value);
            }
        }
        /// <summary>
        /// 画面輝度変更タイマーインターバル(ms)の設定値を取得・設定します
        /// </summary>
        public static int DEF_SCREENBRIGHTNESSCHANGETIMERINTERVAL_VALUE
        {
            // The brightness-change interval seeds 30000 ms, which is 30 seconds.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SCREENBRIGHTNESSCHANGETIMERINTERVAL_VALUE);

                //取得失敗時はデフォルト値(30000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 30000 is stored and then returned, so a fresh store reads 30000.
                        setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSCHANGETIMERINTERVAL_VALUE, 30000);
                        intValue = 30000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored interval, the seeded 30000, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_SCREENBRIGHTNESSCHANGETIMERINTERVAL_VALUE, value);
            }
        }
        /// <summary>
        /// 画面切り替えタイマーインターバル(ms)の設定値を取得・設定します
        /// </summary>
        public static int DEF_SCREENSWITCHINGTIMERINTERVAL_VALUE
        {
            // The screen-switching interval seeds 1000 ms, which is one second.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_SCREENSWITCHINGTIMERINTERVAL_VALUE);

                //取得失敗時はデフォルト値(1000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The literal 1000 is written and returned on success.
                        setInt32Value(DEF_REGNAME_SCREENSWITCHINGTIMERINTERVAL_VALUE, 1000);
                        intValue = 1000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored interval, the seeded 1000, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_SCREENSWITCHINGTIMERINTERVAL_VALUE, value);
            }
        }
        /// <summary>
        /// パネルタッチキャンセルタイマーインターバル(ms)の設定値を取得・設定します
        /// </summary>
        public static int DEF_PANELTOUCHTIMERINTERVAL_VALUE
        {
            // The panel-touch cancel interval seeds 5000 ms, which is five seconds.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_PANELTOUCHTIMERINTERVAL_VALUE);

                //取得失敗時はデフォルト値(5000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 5000 persists the default for later reads.
                        setInt32Value(DEF_REGNAME_PANELTOUCHTIMERINTERVAL_VALUE, 5000);
                        intValue = 5000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored interval, the seeded 5000, or DEF_GETINTVALUE_FAIL.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_PANELTOUCHTIMERINTERVAL_VALUE, value);
            }
        }
        /// <summary>
        /// インジケータ点滅タイマーインターバル(ms)の設定値を取得・設定します
        /// </summary>
        public static int DEF_INDICATORBLINKINGTIMERINTERVAL_VALUE
        {
            // The indicator blinking interval seeds 1000 ms, the same default as the audio loop
            // and screen-switching intervals.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_INDICATORBLINKINGTIMERINTERVAL_VALUE);

                //取得失敗時はデフォルト値(1000)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 1000 is stored and then returned on success.
                        setInt32Value(DEF_REGNAME_INDICATORBLINKINGTIMERINTERVAL_VALUE, 1000);
                        intValue = 1000;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored interval, the seeded 1000, or the sentinel.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setInt32Value(DEF_REGNAME_INDICATORBLINKINGTIMERINTERVAL_VALUE, value);
            }
        }

        /// <summary>
        /// 認証完了時の完了音を取得・設定します
        /// </summary>
        public static string DEF_AUTH_COMPLETE_SOUND
        {
            // The completion sound is a string setting that seeds _DEF_AUTH_COMPLETE_SOUND on a
            // null read. A stored empty string is returned as is.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_AUTH_COMPLETE_SOUND);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is written before being returned.
                        setStringValue(DEF_REGNAME_AUTH_COMPLETE_SOUND, _DEF_AUTH_COMPLETE_SOUND);
                        StringValue = _DEF_AUTH_COMPLETE_SOUND;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored string, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_AUTH_COMPLETE_SOUND, value);
            }
        }

        /// <summary>
        /// 通信確認ON時の完了音を取得・設定します
        /// </summary>
        public static string DEF_CHECK_ON_SOUND
        {
            // The check-ON sound seeds _DEF_CHECK_ON_SOUND when getStringValue returns null.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_CHECK_ON_SOUND);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is persisted so later reads find it stored.
                        setStringValue(DEF_REGNAME_CHECK_ON_SOUND, _DEF_CHECK_ON_SOUND);
                        StringValue = _DEF_CHECK_ON_SOUND;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored string, the field default, or null when seeding threw.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_CHECK_ON_SOUND, value);
            }
        }

        /// <summary>
        /// 通信確認OFF時の完了音を取得・設定します
        /// </summary>
        public static string DEF_CHECK_OFF_SOUND
        {
            // The check-OFF sound has its own entry and its own default, _DEF_CHECK_OFF_SOUND,
            // separate from the ON sound.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_CHECK_OFF_SOUND);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The OFF default is seeded independently, so one of the pair can be
                        // stored while the other is still missing.
                        setStringValue(DEF_REGNAME_CHECK_OFF_SOUND, _DEF_CHECK_OFF_SOUND);
                        StringValue = _DEF_CHECK_OFF_SOUND;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored string, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_CHECK_OFF_SOUND, value);
            }
        }

        /// <summary>
        /// SP選択画面(案内)中止ガイダンスを取得・設定します
        /// </summary>
        public static string DEF_SP_CANCEL_GUIDANCE
        {
            // The cancel guidance seeds _DEF_SP_CANCEL_GUIDANCE on a null read.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_SP_CANCEL_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is written first and returned only if the write
                        // succeeds.
                        setStringValue(DEF_REGNAME_SP_CANCEL_GUIDANCE, _DEF_SP_CANCEL_GUIDANCE);
                        StringValue = _DEF_SP_CANCEL_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_SP_CANCEL_GUIDANCE, value);
            }
        }

        /// <summary>
        /// SP選択画面(案内)タイムアウトガイダンスを取得・設定します
        /// </summary>
        public static string DEF_SP_TIMEOUT_GUIDANCE
        {
            // The timeout guidance seeds _DEF_SP_TIMEOUT_GUIDANCE, a separate entry from the
            // cancel guidance.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_SP_TIMEOUT_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is persisted for later reads.
                        setStringValue(DEF_REGNAME_SP_TIMEOUT_GUIDANCE, _DEF_SP_TIMEOUT_GUIDANCE);
                        StringValue = _DEF_SP_TIMEOUT_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_SP_TIMEOUT_GUIDANCE, value);
            }
        }

        /// <summary>
        /// エラー表示時のガイダンスを取得・設定します
        /// </summary>
        public static string DEF_ERROR_GUIDANCE
        {
            // The error guidance seeds _DEF_ERROR_GUIDANCE when the read yields null.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_ERROR_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is written before being returned.
                        setStringValue(DEF_REGNAME_ERROR_GUIDANCE, _DEF_ERROR_GUIDANCE);
                        StringValue = _DEF_ERROR_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_ERROR_GUIDANCE, value);
            }
        }

        /// <summary>
        /// スタッフ呼出ガイダンス（スタッフ呼出ボタン）を取得・設定します
        /// </summary>
        public static string DEF_CALLSTAFFSOUND_GUIDANCE
        {
            // The staff-call button guidance seeds _DEF_CALLSTAFFSOUND_GUIDANCE. It is separate
            // from the SP-screen variant below.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_CALLSTAFFSOUND_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is persisted so the branch does not run again while the
                        // entry exists.
                        setStringValue(DEF_REGNAME_CALLSTAFFSOUND_GUIDANCE, _DEF_CALLSTAFFSOUND_GUIDANCE);
                        StringValue = _DEF_CALLSTAFFSOUND_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_CALLSTAFFSOUND_GUIDANCE, value);
            }
        }

        /// <summary>
        /// スタッフ呼出ガイダンス（SP選択（初期ボタン））を取得・設定します
        /// </summary>
        public static string DEF_CALLSTAFFSOUNDSP_GUIDANCE
        {
            // The SP-screen staff-call guidance has its own default,
            // _DEF_CALLSTAFFSOUNDSP_GUIDANCE.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_CALLSTAFFSOUNDSP_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // Seeding here is independent of the button guidance entry.
                        setStringValue(DEF_REGNAME_CALLSTAFFSOUNDSP_GUIDANCE, _DEF_CALLSTAFFSOUNDSP_GUIDANCE);
                        StringValue = _DEF_CALLSTAFFSOUNDSP_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_CALLSTAFFSOUNDSP_GUIDANCE, value);
            }
        }

        /// <summary>
        /// 待受中（テンキー）ガイダンスを取得・設定します
        /// </summary>
        public static string DEF_STANDBY_TENKEY_GUIDANCE
        {
            // The standby ten-key guidance seeds _DEF_STANDBY_TENKEY_GUIDANCE on a null read.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_STANDBY_TENKEY_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is written and returned together on success.
                        setStringValue(DEF_REGNAME_STANDBY_TENKEY_GUIDANCE, _DEF_STANDBY_TENKEY_GUIDANCE);
                        StringValue = _DEF_STANDBY_TENKEY_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_STANDBY_TENKEY_GUIDANCE, value);
            }
        }

        /// <summary>
        /// 待受中（テンキー（認証カードのみ））ガイダンスを取得・設定します
        /// </summary>
        public static string DEF_STANDBY_CARD_TENKEY_GUIDANCE
        {
            // The card-only ten-key variant uses a separate entry and the default
            // _DEF_STANDBY_CARD_TENKEY_GUIDANCE.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_STANDBY_CARD_TENKEY_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // Seeding here does not touch the plain ten-key entry.
                        setStringValue(DEF_REGNAME_STANDBY_CARD_TENKEY_GUIDANCE, _DEF_STANDBY_CARD_TENKEY_GUIDANCE);
                        StringValue = _DEF_STANDBY_CARD_TENKEY_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_STANDBY_CARD_TENKEY_GUIDANCE, value);
            }
        }

        /// <summary>
        /// 待受中（戻り）ガイダンスを取得・設定します
        /// </summary>
        public static string DEF_STANDBY_RETURN_GUIDANCE
        {
            // The return guidance seeds _DEF_STANDBY_RETURN_GUIDANCE when missing.
            get
            {
                //レジストリデータを取得
                string StringValue = getStringValue(DEF_REGNAME_STANDBY_RETURN_GUIDANCE);

                //取得失敗時はデフォルト値を設定
                if (StringValue == null)
                {
                    try
                    {
                        // The field value is persisted before being returned.
                        setStringValue(DEF_REGNAME_STANDBY_RETURN_GUIDANCE, _DEF_STANDBY_RETURN_GUIDANCE);
                        StringValue = _DEF_STANDBY_RETURN_GUIDANCE;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // Returns the stored guidance, the field default, or null.
                return StringValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                setStringValue(DEF_REGNAME_STANDBY_RETURN_GUIDANCE, value);
            }
        }

        /// <summary>
        /// 周辺機器確認リトライ回数を取得・設定します
        /// </summary>
        public static int DEF_HW_DEVICECHECK_MAX_RETRY_COUNT
        {
            // The device-check retry count seeds 3 when the read fails.
            get
            {
                //レジストリデータを取得
                int intValue = getInt32Value(DEF_REGNAME_HW_DEVICECHECK_MAX_RETRY_COUNT);

                //取得失敗時はデフォルト値(3)を設定
                if (intValue == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 3 persists the default; a failure leaves the entry missing for
                        // the next read.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECK_MAX_RETRY_COUNT, 3);
                        intValue = 3;
                    }
                    catch (Exception ex)
                    {
                        //レジストリ操作へ失敗した場合はログに出力する
                        string strLogMsge = ex.Message;
                        ReaderLog.Info(strLogMsge);
                    }
                }

                // A stored 0 or a negative count is returned unchanged, since only
                // DEF_GETINTVALUE_FAIL triggers the default.
                return intValue;
            }

            //属性プロパティの場合受け取える値はvalueキーワードになる
            set
            {
                // Any int is stored, with no lower or upper bound on the retry count.
                setInt32Value(DEF_REGNAME_HW_DEVICECHECK_MAX_RETRY_COUNT, value);
            }
        }
    }
}
