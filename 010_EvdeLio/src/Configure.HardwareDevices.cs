/*
 * Exposes hardware settings as static read-write properties that all share one
 * read-through-with-default pattern: device names, wait times, channel numbers, LED command
 * strings, a board type, a flag and an I2C id. Each getter reads its value by key through
 * getInt32Value or getStringValue. A miss is DEF_GETINTVALUE_FAIL for integers and null for
 * strings; on a miss the getter writes a fixed default back with the matching setter and returns
 * it, so the first read seeds the store and later reads find the stored value. If that write
 * throws, the message is logged through ReaderLog.Info and the getter returns the miss value
 * itself. Setters write the given value straight through without checks.
 */
using System;

namespace EvdeLio
{
    /// <summary>
    /// 設定情報管理
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// デバイス確認時のウエイトタイム(ミリ秒)
        /// </summary>
        public static int DEF_HW_DEVICECHECK_WAITTIME
        {
            get
            {
                // Reads the stored integer for this key. Only a return of DEF_GETINTVALUE_FAIL is
                // treated as a miss; any other integer, including zero or a negative number, is
                // returned as found.
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECK_WAITTIME);
                // A stored value that equals DEF_GETINTVALUE_FAIL cannot be told apart from a
                // missing entry, so this read replaces it with the default.
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Persists 1000 before ret is changed. If setInt32Value throws, the
                        // assignment below is skipped and ret keeps the fail marker, so the caller
                        // never gets a default that was not saved.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECK_WAITTIME, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged and the exception is swallowed. The entry
                        // stays missing, so the next read of this property attempts the same write
                        // again.
                        ReaderLog.Info(ex.Message);
                    }
                }
                // Worked cases: stored 500 returns 500. A missing entry with a successful write
                // stores 1000 and returns 1000. A missing entry with a failing write returns
                // DEF_GETINTVALUE_FAIL.
                return ret;
            }
            set
            {
                // Writes value unchanged with no range check. The next read returns exactly this
                // number, unless it equals DEF_GETINTVALUE_FAIL, in which case the getter
                // overwrites it with 1000.
                setInt32Value(DEF_REGNAME_HW_DEVICECHECK_WAITTIME, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_10KEY
        /// </summary>
        public static string DEF_HW_DEVICENAME_10KEY
        {
            get
            {
                // For strings only null counts as a miss. Any non-null string from the store is
                // returned unchanged, whatever its content.
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_10KEY);
                if (ret == null)
                {
                    try
                    {
                        // The default is the _DEF_HW_DEVICENAME_10KEY value. The same value feeds
                        // both the write and ret, so the persisted default and the returned one
                        // stay equal.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_10KEY, _DEF_HW_DEVICENAME_10KEY);
                        ret = _DEF_HW_DEVICENAME_10KEY;
                    }
                    catch (Exception ex)
                    {
                        // After a failed write ret is still null, so callers of this getter can
                        // receive a null device name.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Stores the given name unchanged; the device name is not validated or trimmed
                // here.
                setStringValue(DEF_REGNAME_HW_DEVICENAME_10KEY, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_FACECAMERA
        /// </summary>
        public static string DEF_HW_DEVICENAME_FACECAMERA
        {
            get
            {
                // Same pattern as the 10-key name, but the default is a literal rather than a
                // field.
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_FACECAMERA);
                if (ret == null)
                {
                    try
                    {
                        // The literal appears twice, once in the write and once in ret. Changing
                        // the default means editing both lines, or the first read would return
                        // text that differs from what later reads find.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_FACECAMERA, "USB FHD Camera");
                        ret = "USB FHD Camera";
                    }
                    catch (Exception ex)
                    {
                        // A failed seed leaves ret null, so the face camera name can come back as
                        // null.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_DEVICENAME_FACECAMERA, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_OCRCAMERA
        /// </summary>
        public static string DEF_HW_DEVICENAME_OCRCAMERA
        {
            get
            {
                // Reads the OCR camera name; only null triggers seeding.
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_OCRCAMERA);
                if (ret == null)
                {
                    try
                    {
                        // Literal default "Barcode Camera", written and returned as the same text
                        // so the first and later reads agree.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_OCRCAMERA, "Barcode Camera");
                        ret = "Barcode Camera";
                    }
                    catch (Exception ex)
                    {
                        // On failure the name stays null and the write is retried on the next
                        // read.
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_DEVICENAME_OCRCAMERA, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_NFC1
        /// </summary>
        public static string DEF_HW_DEVICENAME_NFC1
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_NFC1);
                if (ret == null)
                {
                    try
                    {
                        // NFC1 and NFC2 both default to "NFC Port/PaSoRi 400 USB". On a fresh
                        // store the two properties therefore return equal strings until one of
                        // them is set.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_NFC1, "NFC Port/PaSoRi 400 USB");
                        ret = "NFC Port/PaSoRi 400 USB";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Setting NFC1 writes only its own key, so NFC2 keeps its stored or default name.
                setStringValue(DEF_REGNAME_HW_DEVICENAME_NFC1, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_NFC2
        /// </summary>
        public static string DEF_HW_DEVICENAME_NFC2
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_NFC2);
                if (ret == null)
                {
                    try
                    {
                        // Same literal as NFC1's default. A distinct second reader name has to
                        // come from the setter or from a value already in the store.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_NFC2, "NFC Port/PaSoRi 400 USB");
                        ret = "NFC Port/PaSoRi 400 USB";
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_DEVICENAME_NFC2, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_AUDIOCODEC
        /// </summary>
        public static string DEF_HW_DEVICENAME_AUDIOCODEC
        {
            get
            {
                // The codec name and the codec id below are read under separate keys, so either
                // one can be present while the other is seeded with its default.
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_AUDIOCODEC);
                if (ret == null)
                {
                    try
                    {
                        // Default taken from _DEF_HW_DEVICENAME_AUDIOCODEC; used for both the
                        // persisted value and the returned one.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_AUDIOCODEC, _DEF_HW_DEVICENAME_AUDIOCODEC);
                        ret = _DEF_HW_DEVICENAME_AUDIOCODEC;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_DEVICENAME_AUDIOCODEC, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICEID_AUDIOCODEC
        /// </summary>
        public static string DEF_HW_DEVICEID_AUDIOCODEC
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_DEVICEID_AUDIOCODEC);
                if (ret == null)
                {
                    try
                    {
                        // Seeds the codec id from _DEF_HW_DEVICEID_AUDIOCODEC on the first read
                        // that finds no entry.
                        setStringValue(DEF_REGNAME_HW_DEVICEID_AUDIOCODEC, _DEF_HW_DEVICEID_AUDIOCODEC);
                        ret = _DEF_HW_DEVICEID_AUDIOCODEC;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Changing the id does not touch the codec name, and changing the name does not
                // touch the id.
                setStringValue(DEF_REGNAME_HW_DEVICEID_AUDIOCODEC, value);
            }
        }

        /// <summary>
        /// DEF_HW_RECEIVE_WAITTIME
        /// </summary>
        public static int DEF_HW_RECEIVE_WAITTIME
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_RECEIVE_WAITTIME);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Default from _DEF_HW_RECEIVE_WAITTIME. If this write fails, the getter
                        // returns DEF_GETINTVALUE_FAIL, so a caller that uses the result directly
                        // as a wait length gets that marker instead.
                        setInt32Value(DEF_REGNAME_HW_RECEIVE_WAITTIME, _DEF_HW_RECEIVE_WAITTIME);
                        ret = _DEF_HW_RECEIVE_WAITTIME;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_RECEIVE_WAITTIME, value);
            }
        }

        /// <summary>
        /// DEF_HW_PROCESS_WAITTIME
        /// </summary>
        public static int DEF_HW_PROCESS_WAITTIME
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_PROCESS_WAITTIME);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Defaults to 0, so on a fresh store this process wait is zero until a
                        // value is set.
                        setInt32Value(DEF_REGNAME_HW_PROCESS_WAITTIME, 0);
                        ret = 0;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_PROCESS_WAITTIME, value);
            }
        }

        /// <summary>
        /// DEF_HW_DEVICENAME_LCD
        /// </summary>
        public static string DEF_HW_DEVICENAME_LCD
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_DEVICENAME_LCD);
                if (ret == null)
                {
                    try
                    {
                        // The LCD name default comes from _DEF_HW_DEVICENAME_LCD; as with the
                        // other names, a failed write yields null.
                        setStringValue(DEF_REGNAME_HW_DEVICENAME_LCD, _DEF_HW_DEVICENAME_LCD);
                        ret = _DEF_HW_DEVICENAME_LCD;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_DEVICENAME_LCD, value);
            }
        }

        /// <summary>
        /// テンキー終了前のウェイト時間(ミリ秒)
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_10KEY
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_10KEY);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Defaults to 0 ms, unlike the camera, NFC and audio codec counterparts
                        // below, which default to 1.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_10KEY, 0);
                        ret = 0;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_10KEY, value);
            }
        }

        /// <summary>
        /// 顔画像取得カメラ終了前ウェイト時間
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_FACECAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_FACECAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // A fresh store gives 1 here. The OCR camera, NFC1, NFC2 and audio codec
                        // wait-before-off values also default to 1, each under its own key.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_FACECAMERA, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_FACECAMERA, value);
            }
        }

        /// <summary>
        /// OCRカメラ終了前ウェイト時間
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_OCRCAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_OCRCAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Same default of 1 as the face camera, stored separately so each device's
                        // wait can be tuned alone.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_OCRCAMERA, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_OCRCAMERA, value);
            }
        }

        /// <summary>
        /// NFC1終了前ウェイト時間
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_NFC1
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC1);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Default 1 for NFC1; a failed write returns DEF_GETINTVALUE_FAIL instead.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC1, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC1, value);
            }
        }

        /// <summary>
        /// NFC2終了前ウェイト時間
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_NFC2
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC2);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Default 1 for NFC2, independent of the NFC1 value above.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC2, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_NFC2, value);
            }
        }

        /// <summary>
        /// 音声コーデック終了前ウェイト時間
        /// </summary>
        public static int DEF_HW_BEFORE_OFF_AUDIOCODEC
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BEFORE_OFF_AUDIOCODEC);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Default 1 for the audio codec wait before it is turned off.
                        setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_AUDIOCODEC, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BEFORE_OFF_AUDIOCODEC, value);
            }
        }

        /// <summary>
        /// テンキー起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_10KEY
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_10KEY);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The six power-on waits (10-key, face camera, OCR camera, NFC1, NFC2,
                        // audio codec) each default to 1000 under separate keys, so changing one
                        // leaves the rest at their stored or default values.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_10KEY, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_10KEY, value);
            }
        }

        /// <summary>
        /// 顔画像取得カメラ起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_FACECAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_FACECAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Face camera power-on wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_FACECAMERA, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_FACECAMERA, value);
            }
        }

        /// <summary>
        /// OCRカメラ起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_OCRCAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_OCRCAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // OCR camera power-on wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_OCRCAMERA, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_OCRCAMERA, value);
            }
        }

        /// <summary>
        /// NFC1起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_NFC1
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC1);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // NFC1 power-on wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC1, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC1, value);
            }
        }

        /// <summary>
        /// NFC2起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_NFC2
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC2);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // NFC2 power-on wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC2, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_NFC2, value);
            }
        }

        /// <summary>
        /// 音声コーデック起動前のウエイト時間
        /// </summary>
        public static int DEF_HW_POWERON_WAITTIME_AUDIOCODEC
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_AUDIOCODEC);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Audio codec power-on wait seeded to 1000 on a miss, matching the other
                        // five devices.
                        setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_AUDIOCODEC, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_POWERON_WAITTIME_AUDIOCODEC, value);
            }
        }


        /// <summary>
        /// バックライトの輝度切替値
        /// </summary>
        public static int DEF_HW_BRIGHTNESS_LOWVALUE
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_BRIGHTNESS_LOWVALUE);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Defaults to 15. The setter accepts any integer, so no brightness range
                        // is enforced here.
                        setInt32Value(DEF_REGNAME_HW_BRIGHTNESS_LOWVALUE, 15);
                        ret = 15;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_BRIGHTNESS_LOWVALUE, value);
            }
        }

        /// <summary>
        /// ファンスピード「高」
        /// </summary>
        public static int DEF_HW_FANSPEED_HIGH
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANSPEED_HIGH);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The high speed is seeded from _DEF_HW_FANSPEED_HIGH. The low speed below
                        // has its own key and default, and nothing here keeps the low value below
                        // the high one.
                        setInt32Value(DEF_REGNAME_HW_FANSPEED_HIGH, _DEF_HW_FANSPEED_HIGH);
                        ret = _DEF_HW_FANSPEED_HIGH;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_FANSPEED_HIGH, value);
            }
        }

        /// <summary>
        /// ファンスピード「低」
        /// </summary>
        public static int DEF_HW_FANSPEED_LOW
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_FANSPEED_LOW);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Low speed seeded from _DEF_HW_FANSPEED_LOW, independent of the high
                        // speed property.
                        setInt32Value(DEF_REGNAME_HW_FANSPEED_LOW, _DEF_HW_FANSPEED_LOW);
                        ret = _DEF_HW_FANSPEED_LOW;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_FANSPEED_LOW, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(音声)」
        /// </summary>
        public static int DEF_HW_CHANNELNO_AUDIO
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_AUDIO);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The six channel defaults are 0 audio, 2 OCR camera, 4 face camera, 3
                        // NFC1, 8 NFC2 and 6 10-key. They are all distinct, but the setters do not
                        // check new values for duplicates.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_AUDIO, 0);
                        ret = 0;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Stores the audio channel as given; a value already used by another device is
                // accepted.
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_AUDIO, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(OCRカメラ)」
        /// </summary>
        public static int DEF_HW_CHANNELNO_OCRCAM
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_OCRCAM);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // OCR camera channel defaults to 2.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_OCRCAM, 2);
                        ret = 2;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_OCRCAM, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(顔画像取得カメラ)」
        /// </summary>
        public static int DEF_HW_CHANNELNO_FACECAM
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_FACECAM);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Face camera channel defaults to 4.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_FACECAM, 4);
                        ret = 4;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_FACECAM, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(NFCカード)1」
        /// </summary>
        public static int DEF_HW_CHANNELNO_NFC1CARD
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC1CARD);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // NFC1 channel defaults to 3.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC1CARD, 3);
                        ret = 3;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC1CARD, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(NFCカード)2」
        /// </summary>
        public static int DEF_HW_CHANNELNO_NFC2PHONE
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC2PHONE);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // This property defaults to 8 and is the channel whose summary names the
                        // second NFC input.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC2PHONE, 8);
                        ret = 8;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_NFC2PHONE, value);
            }
        }

        /// <summary>
        /// 「入力デバイス番号(10キー)」
        /// </summary>
        public static int DEF_HW_CHANNELNO_10KEY
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_CHANNELNO_10KEY);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // 10-key channel defaults to 6.
                        setInt32Value(DEF_REGNAME_HW_CHANNELNO_10KEY, 6);
                        ret = 6;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_CHANNELNO_10KEY, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_NLED_B
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_NLED_B
        {
            get
            {
                // Reads the command string for this LED channel. The text is returned as stored
                // and is not parsed or checked here.
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_B);
                if (ret == null)
                {
                    try
                    {
                        // Each of the six LED command properties, together with the OCR LED one,
                        // seeds from its own field, so one channel's default can be changed
                        // without affecting the others.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_B, _DEF_HW_PWMGENCOMMAND_NLED_B);
                        ret = _DEF_HW_PWMGENCOMMAND_NLED_B;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_B, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_NLED_R
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_NLED_R
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_R);
                if (ret == null)
                {
                    try
                    {
                        // R channel of the first LED group, seeded from
                        // _DEF_HW_PWMGENCOMMAND_NLED_R.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_R, _DEF_HW_PWMGENCOMMAND_NLED_R);
                        ret = _DEF_HW_PWMGENCOMMAND_NLED_R;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_R, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_NLED_G
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_NLED_G
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_G);
                if (ret == null)
                {
                    try
                    {
                        // G channel of the first LED group, seeded from
                        // _DEF_HW_PWMGENCOMMAND_NLED_G.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_G, _DEF_HW_PWMGENCOMMAND_NLED_G);
                        ret = _DEF_HW_PWMGENCOMMAND_NLED_G;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_NLED_G, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_BLED_B
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_BLED_B
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_B);
                if (ret == null)
                {
                    try
                    {
                        // B channel of the second LED group; the key and field are separate from
                        // the first group's B channel.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_B, _DEF_HW_PWMGENCOMMAND_BLED_B);
                        ret = _DEF_HW_PWMGENCOMMAND_BLED_B;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_B, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_BLED_R
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_BLED_R
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_R);
                if (ret == null)
                {
                    try
                    {
                        // R channel of the second LED group, seeded from
                        // _DEF_HW_PWMGENCOMMAND_BLED_R.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_R, _DEF_HW_PWMGENCOMMAND_BLED_R);
                        ret = _DEF_HW_PWMGENCOMMAND_BLED_R;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_R, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_BLED_G
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_BLED_G
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_G);
                if (ret == null)
                {
                    try
                    {
                        // G channel of the second LED group, seeded from
                        // _DEF_HW_PWMGENCOMMAND_BLED_G.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_G, _DEF_HW_PWMGENCOMMAND_BLED_G);
                        ret = _DEF_HW_PWMGENCOMMAND_BLED_G;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_BLED_G, value);
            }
        }

        /// <summary>
        /// DEF_HW_PWMGENCOMMAND_OCRLED
        /// </summary>
        public static string DEF_HW_PWMGENCOMMAND_OCRLED
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_OCRLED);
                if (ret == null)
                {
                    try
                    {
                        // The OCR LED command has its own key and default, separate from the
                        // colour channels above.
                        setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_OCRLED, _DEF_HW_PWMGENCOMMAND_OCRLED);
                        ret = _DEF_HW_PWMGENCOMMAND_OCRLED;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_PWMGENCOMMAND_OCRLED, value);
            }
        }


        /// <summary>
        /// DEF_HW_BOARDTYPE
        /// </summary>
        public static string DEF_HW_BOARDTYPE
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_BOARDTYPE);
                if (ret == null)
                {
                    try
                    {
                        // The board type is kept as a string and seeded from _DEF_HW_BOARDTYPE; no
                        // set of allowed values is checked here.
                        setStringValue(DEF_REGNAME_HW_BOARDTYPE, _DEF_HW_BOARDTYPE);
                        ret = _DEF_HW_BOARDTYPE;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_HW_BOARDTYPE, value);
            }
        }

        /// <summary>
        /// テンキー確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_10KEY
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_10KEY);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The per-device check waits default to 1000 for the 10-key, both cameras
                        // and both NFC readers. The audio codec one takes its default from a
                        // field. DEF_HW_DEVICECHECK_WAITTIME at the top of the class is a separate
                        // key with its own default of 1000.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_10KEY, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_10KEY, value);
            }
        }

        /// <summary>
        /// 顔画像取得用カメラ確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_FACECAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_FACECAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Face camera check wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_FACECAMERA, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_FACECAMERA, value);
            }
        }

        /// <summary>
        /// OCR用カメラ確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_OCRCAMERA
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_OCRCAMERA);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // OCR camera check wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_OCRCAMERA, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_OCRCAMERA, value);
            }
        }

        /// <summary>
        /// NFC1確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_NFC1
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC1);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // NFC1 check wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC1, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC1, value);
            }
        }

        /// <summary>
        /// NFC2確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_NFC2
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC2);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // NFC2 check wait seeded to 1000 on a miss.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC2, 1000);
                        ret = 1000;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_NFC2, value);
            }
        }

        /// <summary>
        /// 音声コーデック確認用のウェイト時間
        /// </summary>
        public static int DEF_HW_DEVICECHECKWAITTIME_AUDIOCODEC
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_AUDIOCODEC);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The only check wait whose default is a field,
                        // _DEF_HW_DEVICECHECKWAITTIME_AUDIOCODEC, rather than the literal 1000.
                        setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_AUDIOCODEC, _DEF_HW_DEVICECHECKWAITTIME_AUDIOCODEC);
                        ret = _DEF_HW_DEVICECHECKWAITTIME_AUDIOCODEC;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_DEVICECHECKWAITTIME_AUDIOCODEC, value);
            }
        }

        /// <summary>
        /// 画面転送サービスを使用するフラグ
        /// </summary>
        public static int DEF_HW_USE_SCREENTRANSFER
        {
            get
            {
                int ret = getInt32Value(DEF_REGNAME_HW_USE_SCREENTRANSFER);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // The flag is stored as an int, not a bool. A fresh store gets 1, and any
                        // other integer written through the setter comes back unchanged.
                        setInt32Value(DEF_REGNAME_HW_USE_SCREENTRANSFER, 1);
                        ret = 1;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                setInt32Value(DEF_REGNAME_HW_USE_SCREENTRANSFER, value);
            }
        }

        /// <summary>
        /// SUSI2C I2Cのレジスタアドレス
        /// </summary>
        public static string DEF_HW_SUSII2C_ID
        {
            get
            {
                string ret = getStringValue(DEF_REGNAME_HW_SUSII2C_ID);
                if (ret == null)
                {
                    try
                    {
                        // The I2C id is kept as a string and returned exactly as stored; it is not
                        // converted to a number here.
                        setStringValue(DEF_REGNAME_HW_SUSII2C_ID, _DEF_HW_SUSII2C_ID);
                        ret = _DEF_HW_SUSII2C_ID;
                    }
                    catch (Exception ex)
                    {
                        ReaderLog.Info(ex.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Writes the id text unchanged; any parsing of it is left to the code that reads
                // this property.
                setStringValue(DEF_REGNAME_HW_SUSII2C_ID, value);
            }
        }
    }
}
