/*
 * Exposes camera, spoofing-check, inference-engine and DEF_ERRMSG_ settings as static properties
 * of Configure. Each property is backed by a named value that is read through getStringValue or
 * getInt32Value and written through setStringValue or setInt32Value. Every getter reads first.
 * When the read reports absence (null for strings, DEF_GETINTVALUE_FAIL for ints), the getter
 * writes a default and returns it, so the first read of a missing value also stores it. If that
 * write throws, the message is logged through ReaderLog and the getter returns the absence marker
 * instead of the default. Setters write straight through without catching anything, and no value
 * is parsed or range-checked here.
 */
using System;
using Microsoft.Win32;
using System.Security;
using NLog;
using System.Windows;

namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// 3Dカメラセンサーの横サイズ 
        /// gui2 real3D camera tab
        ///     Sensor size 
        ///     horizontal <- this
        /// </summary>
        public static String DEF_3DCAMERA_SENSOR_SIZE_H  
        {
            // Getter pattern shared by every string property below. It reads the value stored
            // under DEF_REGNAME_3DCAMERA_SENSOR_SIZE_H, and if nothing is there it stores
            // _DEF_3DCAMERA_SENSOR_SIZE_H and returns that instead. For example, on a fresh setup
            // the first call writes the default and returns it, and later calls find the stored
            // string and skip the write.
            get
            {
                // Only null counts as missing. An empty string that was stored earlier is not
                // null, so it is returned as is and does not trigger the default.
                String ret = getStringValue(DEF_REGNAME_3DCAMERA_SENSOR_SIZE_H);
                if (ret == null)
                {
                    // The try covers only the write-back of the default. A failure inside
                    // getStringValue itself is not caught here.
                    try
                    {
                        setStringValue(DEF_REGNAME_3DCAMERA_SENSOR_SIZE_H, _DEF_3DCAMERA_SENSOR_SIZE_H);
                        // ret is assigned only after the write succeeds. If setStringValue throws,
                        // this line is skipped and the getter returns null rather than the
                        // default, so callers must be ready for null.
                        ret = _DEF_3DCAMERA_SENSOR_SIZE_H;
                    }
                    catch (Exception e)
                    {
                        // The exception is logged at Warn level by message only and is not
                        // rethrown. A failed write therefore shows up only in the log and as a
                        // null return.
                        ReaderLog.Warn(e.Message);
                    }
                }
                // The result is either the stored string, the freshly written default, or null
                // when the default could not be written.
                return ret;
            }
            // The setter has no try/catch, so any exception from setStringValue propagates to the
            // caller. The string is stored exactly as given, without checking that it is numeric.
            set
            {
                setStringValue(DEF_REGNAME_3DCAMERA_SENSOR_SIZE_H, value);
            }
        }

        /// <summary>
        /// 3Dカメラセンサーの焦点距離 
        /// gui2 real3D camera tab
        ///     <- this
        /// </summary>
        public static String DEF_3DCAMERA_FOCAL_LENGTH  
        {
            // Same read, default-on-null, write-back pattern, keyed by
            // DEF_REGNAME_3DCAMERA_FOCAL_LENGTH with _DEF_3DCAMERA_FOCAL_LENGTH as the fallback.
            get
            {
                String ret = getStringValue(DEF_REGNAME_3DCAMERA_FOCAL_LENGTH);
                if (ret == null)
                {
                    try
                    {
                        // The default is persisted here, not just returned. Once written, a later
                        // change to _DEF_3DCAMERA_FOCAL_LENGTH has no effect on a store that
                        // already holds a value.
                        setStringValue(DEF_REGNAME_3DCAMERA_FOCAL_LENGTH, _DEF_3DCAMERA_FOCAL_LENGTH);
                        ret = _DEF_3DCAMERA_FOCAL_LENGTH;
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
                // Writing through this setter replaces whatever default was persisted by an
                // earlier get.
                setStringValue(DEF_REGNAME_3DCAMERA_FOCAL_LENGTH, value);
            }
        }

        /// <summary>
        /// 3Dカメラ撮影角αの最大値
        /// gui2 real3D camera tab
        ///     shooting angle
        /// α<- this
        /// </summary>
        public static String DEF_3DCAMERA_ALPHA_ANGLE  
        {
            // Reads the alpha angle string. A null read writes _DEF_3DCAMERA_ALPHA_ANGLE and
            // returns it, unless the write throws.
            get
            {
                String ret = getStringValue(DEF_REGNAME_3DCAMERA_ALPHA_ANGLE);
                if (ret == null)
                {
                    try
                    {
                        // Both the write and the return use the same constant, so the stored and
                        // returned values agree when the write succeeds.
                        setStringValue(DEF_REGNAME_3DCAMERA_ALPHA_ANGLE , _DEF_3DCAMERA_ALPHA_ANGLE );
                        ret = _DEF_3DCAMERA_ALPHA_ANGLE;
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
                // The alpha and beta angles are stored under separate keys and set independently,
                // and nothing here relates one to the other.
                setStringValue(DEF_REGNAME_3DCAMERA_ALPHA_ANGLE, value);
            }
        }

        /// <summary>
        /// 3Dカメラ撮影角βの最大値
        /// gui2 real3D camera tab
        ///     shooting angle
        /// β<- this
        /// </summary>
        public static String DEF_3DCAMERA_BETA_ANGLE  
        {
            // The beta angle getter follows the alpha pattern, with
            // DEF_REGNAME_3DCAMERA_BETA_ANGLE and _DEF_3DCAMERA_BETA_ANGLE.
            get
            {
                String ret = getStringValue(DEF_REGNAME_3DCAMERA_BETA_ANGLE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_3DCAMERA_BETA_ANGLE , _DEF_3DCAMERA_BETA_ANGLE );
                        ret = _DEF_3DCAMERA_BETA_ANGLE;
                    }
                    catch (Exception e)
                    {
                        // A failed default write leaves ret null, so this angle comes back as null
                        // on that call. The next call retries the write.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_3DCAMERA_BETA_ANGLE, value);
            }
        }

        /// <summary>
        /// Real3Dフェイスパラメータ深さ欠落率
        /// gui2 real3D face parameter tab
        ///     depth loss rate
        /// </summary>
        public static String DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE  
        {
            // The depth missing rate is kept as a string. Any numeric interpretation happens in
            // the caller, not in this property.
            get
            {
                String ret = getStringValue(DEF_REGNAME_SPOOFING_PARAM_DEPTH_MISSING_RATE);
                if (ret == null)
                {
                    try
                    {
                        // The first read on a store without this key creates it with
                        // _DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE, so a read has a side effect.
                        setStringValue(DEF_REGNAME_SPOOFING_PARAM_DEPTH_MISSING_RATE, _DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE);
                        ret = _DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE;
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
                setStringValue(DEF_REGNAME_SPOOFING_PARAM_DEPTH_MISSING_RATE, value);
            }
        }

        /// <summary>
        /// Real3Dフェイスパラメータ顔サイズ最小値
        /// gui2 real3D face parameter tab
        ///     face size (small side)
        /// </summary>
        public static String DEF_SPOOFING_PARAM_MIN_FACE_SIZE  
        {
            // Minimum face size getter. The minimum and maximum sizes are independent keys, and
            // neither accessor checks that the minimum stays at or below the maximum.
            get
            {
                String ret = getStringValue(DEF_REGNAME_SPOOFING_PARAM_MIN_FACE_SIZE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SPOOFING_PARAM_MIN_FACE_SIZE, _DEF_SPOOFING_PARAM_MIN_FACE_SIZE);
                        ret = _DEF_SPOOFING_PARAM_MIN_FACE_SIZE;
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
                // Any string, including one below the stored maximum or a non-number, is written
                // unchanged.
                setStringValue(DEF_REGNAME_SPOOFING_PARAM_MIN_FACE_SIZE, value);
            }
        }

        /// <summary>
        /// Real3Dフェイスパラメータ顔サイズ最大値
        /// gui2 real3D face parameter tab
        ///     face size 
        ///     (large side)
        /// </summary>
        public static String DEF_SPOOFING_PARAM_MAX_FACE_SIZE  
        {
            // Maximum face size getter, same pattern with DEF_REGNAME_SPOOFING_PARAM_MAX_FACE_SIZE
            // and _DEF_SPOOFING_PARAM_MAX_FACE_SIZE.
            get
            {
                String ret = getStringValue(DEF_REGNAME_SPOOFING_PARAM_MAX_FACE_SIZE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SPOOFING_PARAM_MAX_FACE_SIZE, _DEF_SPOOFING_PARAM_MAX_FACE_SIZE);
                        ret = _DEF_SPOOFING_PARAM_MAX_FACE_SIZE;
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
                // Setting only the maximum leaves the minimum as stored, so a pair updated one at
                // a time can be out of order between the two calls.
                setStringValue(DEF_REGNAME_SPOOFING_PARAM_MAX_FACE_SIZE, value);
            }
        }

        /// <summary>
        /// Plane認証用のパラメータ
        /// 360以下のものをバックグランドとみなす(バックグランドの深さを除外する)
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/MinFaceDistance_BG
        /// </summary>
        public static String DEF_FACESD_MIN_FACE_DIS_BG
        {
            // The background distance threshold is read as a string. A null read stores
            // _DEF_FACESD_MIN_FACE_DIS_BG and returns it.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BG);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BG, _DEF_FACESD_MIN_FACE_DIS_BG);
                        ret = _DEF_FACESD_MIN_FACE_DIS_BG;
                    }
                    catch (Exception e)
                    {
                        // The log line carries only e.Message, so the key that failed is not named
                        // in the log text.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BG, value);
            }
        }




        /// <summary>
        /// Body認証用のパラメータ
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/MinFaceDistance_BODY
        /// </summary>
        public static String DEF_FACESD_MIN_FACE_DIS_BODY
        {
            // Body minimum distance getter, same pattern with DEF_REGNAME_FACESD_MIN_FACE_DIS_BODY
            // and its _DEF_ constant.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BODY);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BODY, _DEF_FACESD_MIN_FACE_DIS_BODY);
                        ret = _DEF_FACESD_MIN_FACE_DIS_BODY;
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
                setStringValue(DEF_REGNAME_FACESD_MIN_FACE_DIS_BODY, value);
            }
        }

        /// <summary>
        /// Body認証用のパラメータ
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/MaxFaceDistance_BODY
        /// </summary>
        public static String DEF_FACESD_MAX_FACE_DIS_BODY
        {
            // Body maximum distance getter. As with the face sizes, min and max are stored
            // separately and nothing here orders them.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_MAX_FACE_DIS_BODY);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_MAX_FACE_DIS_BODY, _DEF_FACESD_MAX_FACE_DIS_BODY);
                        ret = _DEF_FACESD_MAX_FACE_DIS_BODY;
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
                setStringValue(DEF_REGNAME_FACESD_MAX_FACE_DIS_BODY, value);
            }
        }

        /// <summary>
        /// Body認証用のパラメータ : Body領域の分割数
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/FaceDivideBodyNum
        /// </summary>
        public static String DEF_FACESD_FACE_DIVIDE_BODY_NUM
        {
            // The division count is returned as a string, so a non-integer stored value passes
            // through unchanged and must be handled by whoever parses it.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_FACE_DIVIDE_BODY_NUM);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_FACE_DIVIDE_BODY_NUM, _DEF_FACESD_FACE_DIVIDE_BODY_NUM);
                        ret = _DEF_FACESD_FACE_DIVIDE_BODY_NUM;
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
                setStringValue(DEF_REGNAME_FACESD_FACE_DIVIDE_BODY_NUM, value);
            }
        }

        /// <summary>
        /// Body認証用のパラメータ : 傾き判定(2.0=傾き0.2)
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/FaceSlopeBodySize
        /// </summary>
        public static String DEF_FACESD_FACE_SLOPE_BODY_SIZE
        {
            // Slope threshold getter, with _DEF_FACESD_FACE_SLOPE_BODY_SIZE as the fallback when
            // the read gives null.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_FACE_SLOPE_BODY_SIZE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_FACE_SLOPE_BODY_SIZE, _DEF_FACESD_FACE_SLOPE_BODY_SIZE);
                        ret = _DEF_FACESD_FACE_SLOPE_BODY_SIZE;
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
                setStringValue(DEF_REGNAME_FACESD_FACE_SLOPE_BODY_SIZE, value);
            }
        }

        /// <summary>
        /// Body認証用のパラメータ : 左右判定(1.0=左右0.1)
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/FaceLRRangSize
        /// </summary>
        public static String DEF_FACESD_FACE_LR_RANG_SIZE
        {
            // Unlike most properties here, the fallback is the literal "1.0" rather than a _DEF_
            // constant. Changing it means editing both the write and the assignment below it.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_FACE_LR_RANG_SIZE);
                if (ret == null)
                {
                    try
                    {
                        // The literal is written and then returned, so a successful first read
                        // yields "1.0" both in the store and to the caller.
                        setStringValue(DEF_REGNAME_FACESD_FACE_LR_RANG_SIZE, "1.0");
                        ret = "1.0";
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
                setStringValue(DEF_REGNAME_FACESD_FACE_LR_RANG_SIZE, value);
            }
        }

        /// <summary>
        /// Plane認証用のパラメータ(ビック or スモールフェイス)
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/PlaneFaceSize
        /// </summary>
        public static String DEF_FACESD_PLANE_FACE_SIZE
        {
            // Plane face size getter, falling back to _DEF_FACESD_PLANE_FACE_SIZE when the stored
            // value is null.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SIZE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SIZE, _DEF_FACESD_PLANE_FACE_SIZE);
                        ret = _DEF_FACESD_PLANE_FACE_SIZE;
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
                setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SIZE, value);
            }
        }

        /// <summary>
        /// Plane認証用の欠落バイト追加のパラメータ
        /// Plane : 向き／大きさの未使用
        /// Plane : 欠落バイト追加率
        /// /HKCU/SOFTWARE/RALDELIO/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/DepthMissingRate
        /// </summary>
        public static String DEF_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE
        {
            // Plane depth missing rate is stored under
            // DEF_REGNAME_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE, a separate key from
            // DEF_SPOOFING_PARAM_DEPTH_MISSING_RATE, so the two rates are read and set
            // independently.
            get
            {
                String ret = getStringValue(DEF_REGNAME_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE, _DEF_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE);
                        ret = _DEF_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE;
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
                setStringValue(DEF_REGNAME_SPOOFING_PARAM_PLANE_DEPTH_MISSING_RATE, value);
            }
        }

        /// <summary>
        /// Plane認証用のパラメータ
        /// 向き判定の閾値
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_New/PlaneFaceScore1/X,Y,Z  0.0~1.0
        /// </summary>
        public static String DEF_FACESD_PLANE_FACE_SCORE1
        {
            // Orientation score threshold getter. The documented 0.0 to 1.0 range is not enforced
            // on read or write.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE1);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE1, _DEF_FACESD_PLANE_FACE_SCORE1);
                        ret = _DEF_FACESD_PLANE_FACE_SCORE1;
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
                setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE1, value);
            }
        }
        /// <summary>
        /// Plane認証用のパラメータ
        /// 大きさ判定の閾値
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_New/PlaneFaceScore2/X,Y,Z  0.0~1.0
        /// </summary>
        public static String DEF_FACESD_PLANE_FACE_SCORE2
        {
            // Size score threshold getter. Like the left/right range and margin properties, it
            // hardcodes "1.0" as its fallback instead of using a _DEF_ constant.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE2);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE2, "1.0");
                        ret = "1.0";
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
                // A value outside 0.0 to 1.0, or a non-numeric string, is stored unchanged.
                setStringValue(DEF_REGNAME_FACESD_PLANE_FACE_SCORE2, value);
            }
        }

        /// <summary>
        /// DEF_SPOOFING_DETECT_FLAG (0:未使用 1:真正なり有りを使用)
        /// </summary>
        public static int DEF_SPOOFING_DETECT_FLAG
        {
            // Integer variant of the pattern. Absence is signalled by getInt32Value returning
            // DEF_GETINTVALUE_FAIL rather than null.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_SPOOFING_DETECT_FLAG);
                // Any stored value equal to DEF_GETINTVALUE_FAIL is indistinguishable from a
                // missing one, so it is overwritten with 1 on the next read.
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_SPOOFING_DETECT_FLAG, 1);
                        // If setInt32Value throws, this assignment is skipped and the caller
                        // receives DEF_GETINTVALUE_FAIL itself, not 1. Callers comparing against 0
                        // or 1 must allow for that sentinel.
                        ret = 1;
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
                // Setting DEF_GETINTVALUE_FAIL here does not stick: the next get sees the
                // sentinel, writes 1 and returns 1.
                setInt32Value(DEF_REGNAME_SPOOFING_DETECT_FLAG, value);
            }
        }

        /// <summary>
        /// エンジンモード(0: CPUコア数 /1 : NPU (自動 1コア)　)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/ModelLoadType
        /// </summary>
        public static int DEF_DEEPFACE_DEVICE_SETTING
        {
            // Device setting getter with a fallback of 1, both written and returned when the read
            // fails.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_DEEPFACE_DEVICE_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_DEEPFACE_DEVICE_SETTING, 1);
                        ret = 1;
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
                // The int is stored unchecked, so values other than the documented 0 and 1 are
                // accepted.
                setInt32Value(DEF_REGNAME_DEEPFACE_DEVICE_SETTING, value);
            }

        }

        /// <summary>
        /// 推論スレット数(0:0 自動、1～8 スレット数)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/DLThreadNumber
        /// </summary>
        public static int DEF_DEEPFACE_NUMOFTHREAD_SETTING
        {
            // Thread count getter. The fallback is 0, unlike the device and precision settings,
            // which fall back to 1.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_DEEPFACE_NUMOFTHREAD_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Zero is written as the default and returned. For example, a store
                        // missing this key yields 0 on first read and holds 0 afterwards.
                        setInt32Value(DEF_REGNAME_DEEPFACE_NUMOFTHREAD_SETTING, 0);
                        ret = 0;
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
                // Counts outside the documented 0 to 8 are written as given, and no bound is
                // applied here.
                setInt32Value(DEF_REGNAME_DEEPFACE_NUMOFTHREAD_SETTING, value);
            }
        }

        /// <summary>
        /// 推論精度(0:32bit or 1:10bit)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/DLPrecision
        /// </summary> 
        public static int DEF_DEEPFACE_PRECISION_SETTING
        {
            // Precision getter with fallback 1, following the same sentinel check as the other int
            // properties.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_DEEPFACE_PRECISION_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_DEEPFACE_PRECISION_SETTING, 1);
                        ret = 1;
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
                setInt32Value(DEF_REGNAME_DEEPFACE_PRECISION_SETTING, value);
            }
        }

        /// <summary>
        /// エンジンモード(0: CPUコア数 /1 : NPU (自動 1コア)　)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/ModelLoadType
        /// </summary>
        public static int DEF_FACESDR_DEVICE_SETTING
        {
            // FACESDR device setting, keyed by DEF_REGNAME_FACESDR_DEVICE_SETTING, not the
            // DEF_REGNAME_DEEPFACE_ constant. Each accessor touches only its own key constant.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACESDR_DEVICE_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Same fallback value as the DEEPFACE device property, so both start at 1
                        // when their keys are absent.
                        setInt32Value(DEF_REGNAME_FACESDR_DEVICE_SETTING, 1);
                        ret = 1;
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
                setInt32Value(DEF_REGNAME_FACESDR_DEVICE_SETTING, value);
            }

        }

        /// <summary>
        /// 推論スレット数(0:0 自動、1～8 スレット数)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/DLThreadNumber
        /// </summary>
        public static int DEF_FACESDR_NUMOFTHREAD_SETTING
        {
            // FACESDR thread count, falling back to 0 like its DEEPFACE counterpart.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACESDR_NUMOFTHREAD_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACESDR_NUMOFTHREAD_SETTING, 0);
                        ret = 0;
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
                setInt32Value(DEF_REGNAME_FACESDR_NUMOFTHREAD_SETTING, value);
            }
        }

        /// <summary>
        /// 推論精度(0:32bit or 1:10bit)
        /// /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/35.0.0.0_1/FaceRealDLL/FaceSD_New/DLPrecision
        /// </summary> 
        public static int DEF_FACESDR_PRECISION_SETTING
        {
            // FACESDR precision, falling back to 1. A failed write returns DEF_GETINTVALUE_FAIL as
            // in the other int getters.
            get
            {
                int ret = getInt32Value(DEF_REGNAME_FACESDR_PRECISION_SETTING);
                if (ret == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FACESDR_PRECISION_SETTING, 1);
                        ret = 1;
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
                setInt32Value(DEF_REGNAME_FACESDR_PRECISION_SETTING, value);
            }
        }

        /// <summary>
        /// モデル集のしきい値共通
        /// double 0.0～1.0
        /// 0.8/0.85/0.9/0.95/1.0
        /// </summary>
        public static String DEF_FACESDR_MODEL_THRESH
        {
            // Shared model threshold kept as a string. The listed steps 0.8 to 1.0 are not
            // enforced, and any string can be stored and returned.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESDR_MODEL_THRESH);
                if (ret == null)
                {
                    try
                    {
                        // Falls back to _DEF_FACESDR_MODEL_THRESH and persists it, so later reads
                        // return the stored copy.
                        setStringValue(DEF_REGNAME_FACESDR_MODEL_THRESH, _DEF_FACESDR_MODEL_THRESH);
                        ret = _DEF_FACESDR_MODEL_THRESH;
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
                setStringValue(DEF_REGNAME_FACESDR_MODEL_THRESH, value);
            }
        }

        /// <summary>
        ///  /HKCU/SOFTWARE/Real3D/FaceSDK_Real3D/FaceRealDLL/FaceSD_New/Margin
        /// (Face)顔マージンのサイズ 
        /// option
        /// </summary>
        public static String DEF_FACESDR_FACE_MARGIN
        {
            // Face margin getter, with the literal "1.0" as its fallback instead of a named
            // default.
            get
            {
                String ret = getStringValue(DEF_REGNAME_FACESDR_FACE_MARGIN);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_FACESDR_FACE_MARGIN, "1.0");
                        ret = "1.0";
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
                setStringValue(DEF_REGNAME_FACESDR_FACE_MARGIN, value);
            }
        }
        /// <summary>
        /// The DEF_ERRMSG_ properties use the same read, default-on-null, write-back pattern with
        /// their own _DEF_ERRMSG_ constants. They differ only in logging a failed write at Info
        /// rather than Warn.
        /// </summary>
        public static String DEF_ERRMSG_001
        {
            get
            {
                // A stored message overrides the compiled-in default, so whatever text is stored
                // under this key is what callers get.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_001);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_001, _DEF_ERRMSG_001);
                        ret = _DEF_ERRMSG_001;
                    }
                    catch (Exception e)
                    {
                        // Info level, unlike the Warn used by the numeric settings above, so this
                        // failure is logged at a lower level. The getter still returns null.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                // Stores the given text directly. An exception from setStringValue is not caught
                // and reaches the caller.
                setStringValue(DEF_REGNAME_ERRMSG_001, value);
            }
        }
        public static String DEF_ERRMSG_002
        {
            get
            {
                // Only a null read falls back. A stored empty string is returned instead of
                // _DEF_ERRMSG_002.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_002);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_002, _DEF_ERRMSG_002);
                        ret = _DEF_ERRMSG_002;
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
                setStringValue(DEF_REGNAME_ERRMSG_002, value);
            }
        }
        public static String DEF_ERRMSG_003
        {
            get
            {
                // Each message has its own key and default constant, so editing one message never
                // changes another.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_003);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_003, _DEF_ERRMSG_003);
                        ret = _DEF_ERRMSG_003;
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
                setStringValue(DEF_REGNAME_ERRMSG_003, value);
            }
        }
        public static String DEF_ERRMSG_004
        {
            get
            {
                // Reads the 004 message. DEF_ERRMSG_004_b further down uses a different key,
                // DEF_REGNAME_ERRMSG_004_b, and is stored separately.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_004);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_004, _DEF_ERRMSG_004);
                        ret = _DEF_ERRMSG_004;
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
                setStringValue(DEF_REGNAME_ERRMSG_004, value);
            }
        }
        public static String DEF_ERRMSG_005
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_005);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_005, _DEF_ERRMSG_005);
                        ret = _DEF_ERRMSG_005;
                    }
                    catch (Exception e)
                    {
                        // A failed default write returns null for this message on this call, and
                        // the write is retried on the next get.
                        ReaderLog.Info(e.Message);
                    }
                }
                return ret;
            }
            set
            {
                setStringValue(DEF_REGNAME_ERRMSG_005, value);
            }
        }
        public static String DEF_ERRMSG_006
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_006);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_006, _DEF_ERRMSG_006);
                        ret = _DEF_ERRMSG_006;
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
                setStringValue(DEF_REGNAME_ERRMSG_006, value);
            }
        }
        public static String DEF_ERRMSG_007
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_007);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_007, _DEF_ERRMSG_007);
                        ret = _DEF_ERRMSG_007;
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
                setStringValue(DEF_REGNAME_ERRMSG_007, value);
            }
        }
        public static String DEF_ERRMSG_008
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_008);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_008, _DEF_ERRMSG_008);
                        ret = _DEF_ERRMSG_008;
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
                setStringValue(DEF_REGNAME_ERRMSG_008, value);
            }
        }
        public static String DEF_ERRMSG_009
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_009);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_009, _DEF_ERRMSG_009);
                        ret = _DEF_ERRMSG_009;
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
                setStringValue(DEF_REGNAME_ERRMSG_009, value);
            }
        }
        public static String DEF_ERRMSG_010
        {
            get
            {
                // Same pattern for the 010 entry, defaulting to _DEF_ERRMSG_010.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_010);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_010, _DEF_ERRMSG_010);
                        ret = _DEF_ERRMSG_010;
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
                setStringValue(DEF_REGNAME_ERRMSG_010, value);
            }
        }

        public static String DEF_ERRMSG_011
        {
            get
            {
                // Same pattern for the 011 entry, defaulting to _DEF_ERRMSG_011.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_011);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_011, _DEF_ERRMSG_011);
                        ret = _DEF_ERRMSG_011;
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
                setStringValue(DEF_REGNAME_ERRMSG_011, value);
            }
        }
        public static String DEF_ERRMSG_012
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_012);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_012, _DEF_ERRMSG_012);
                        ret = _DEF_ERRMSG_012;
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
                setStringValue(DEF_REGNAME_ERRMSG_012, value);
            }
        }

        public static String DEF_ERRMSG_013
        {
            get
            {
                // The first read on a store missing DEF_REGNAME_ERRMSG_013 writes _DEF_ERRMSG_013
                // there, so a read can modify the store.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_013);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_013, _DEF_ERRMSG_013);
                        ret = _DEF_ERRMSG_013;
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
                setStringValue(DEF_REGNAME_ERRMSG_013, value);
            }
        }

        public static String DEF_ERRMSG_014
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_014);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_014, _DEF_ERRMSG_014);
                        ret = _DEF_ERRMSG_014;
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
                setStringValue(DEF_REGNAME_ERRMSG_014, value);
            }
        }
        
        /// <summary>
        /// The 101 to 103 entries follow the same accessor pattern with their own key and default
        /// constants.
        /// </summary>
        public static String DEF_ERRMSG_101
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_101);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_101, _DEF_ERRMSG_101);
                        ret = _DEF_ERRMSG_101;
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
                setStringValue(DEF_REGNAME_ERRMSG_101, value);
            }
        }

        public static String DEF_ERRMSG_102
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_102);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_102, _DEF_ERRMSG_102);
                        ret = _DEF_ERRMSG_102;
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
                setStringValue(DEF_REGNAME_ERRMSG_102, value);
            }
        }

        public static String DEF_ERRMSG_103
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_103);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_103, _DEF_ERRMSG_103);
                        ret = _DEF_ERRMSG_103;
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
                setStringValue(DEF_REGNAME_ERRMSG_103, value);
            }
        }

        /// <summary>
        /// The 901 to 906 entries follow the same pattern. A value written through the setter
        /// persists until it is set again.
        /// </summary>
        public static String DEF_ERRMSG_901
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_901);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_901, _DEF_ERRMSG_901);
                        ret = _DEF_ERRMSG_901;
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
                setStringValue(DEF_REGNAME_ERRMSG_901, value);
            }
        }
        /// <summary>
        /// Same pattern for the 902 entry, defaulting to _DEF_ERRMSG_902.
        /// </summary>
        public static String DEF_ERRMSG_902
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_902);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_902, _DEF_ERRMSG_902);
                        ret = _DEF_ERRMSG_902;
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
                setStringValue(DEF_REGNAME_ERRMSG_902, value);
            }
        }
        public static String DEF_ERRMSG_903
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_903);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_903, _DEF_ERRMSG_903);
                        ret = _DEF_ERRMSG_903;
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
                setStringValue(DEF_REGNAME_ERRMSG_903, value);
            }
        }
        public static String DEF_ERRMSG_904
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_904);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_904, _DEF_ERRMSG_904);
                        ret = _DEF_ERRMSG_904;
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
                setStringValue(DEF_REGNAME_ERRMSG_904, value);
            }
        }
        public static String DEF_ERRMSG_905
        {
            get
            {
                // Reads the 905 entry and falls back to _DEF_ERRMSG_905 when the stored value is
                // null.
                String ret = getStringValue(DEF_REGNAME_ERRMSG_905);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_905, _DEF_ERRMSG_905);
                        ret = _DEF_ERRMSG_905;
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
                setStringValue(DEF_REGNAME_ERRMSG_905, value);
            }
        }
        public static String DEF_ERRMSG_906
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_906);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_906, _DEF_ERRMSG_906);
                        ret = _DEF_ERRMSG_906;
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
                setStringValue(DEF_REGNAME_ERRMSG_906, value);
            }
        }


        /// <summary>
        /// Accessor keyed by DEF_REGNAME_ERRMSG_XXX907 with default _DEF_ERRMSG_XXX907, otherwise
        /// identical to the other message properties.
        /// </summary>
        public static String DEF_ERRMSG_XXX907
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_XXX907);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_XXX907, _DEF_ERRMSG_XXX907);
                        ret = _DEF_ERRMSG_XXX907;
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
                setStringValue(DEF_REGNAME_ERRMSG_XXX907, value);
            }
        }
        /// <summary>
        /// Accessor for DEF_REGNAME_ERRMSG_004_b with default _DEF_ERRMSG_004_b. It is read and
        /// written independently of DEF_ERRMSG_004.
        /// </summary>
        public static String DEF_ERRMSG_004_b
        {
            get
            {
                String ret = getStringValue(DEF_REGNAME_ERRMSG_004_b);
                if (ret == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ERRMSG_004_b, _DEF_ERRMSG_004_b);
                        ret = _DEF_ERRMSG_004_b;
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
                // As with every setter here, the value is written without validation and any store
                // exception propagates to the caller.
                setStringValue(DEF_REGNAME_ERRMSG_004_b, value);
            }
        }
    }
}
