using System;
using System.Runtime.InteropServices;

namespace EvdeLio
{
    // ==========φ ========================================================
    // Device Power On/Off request message definition
    // ==========φ ========================================================

    // デバイス初期化情報
    // Device Power On Response message header definition
    [Serializable()]
    public class msgDevicePowerOnMsgRes
    {
        /// <summary>
        /// BinaryFormatter writes private fields too, so the private Int32 fields in these classes
        /// are part of every serialized body even though no member sets or reads them. Fields are
        /// matched by name, so renaming, adding or removing one changes the data that the peer's
        /// copy of the class must match.
        /// </summary>
        public int resultCode;               // 処理結果コード
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
        Int32 nextAction;               // Shall be set to “0” to indicate that the core is to complete booting.
        Int32 status;                   // Status of rear LED
    }

    // ==========φ ================================================
    // Device Power Off Response message header definition
    // ==========φ ================================================
    [Serializable()]
    public class msgDevicePowerOffMsgRes
    {
        public int resultCode;               // 処理結果コード
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ======================================================
    // Device Power On Initiation request message header definition
    // ==========φ ======================================================
    [Serializable()]
    public class msgDevicePowerInitMsgReq
    {
        public int trgDeviceType;            // 起動対象デバイス
        Int32 statusCode;               // 装置駆動状態    Status of core board application
        Int32 powerMode;                // 電源動作状態    Power on mode (always 1, warm boot)
    }

    // ==========φ =============================================
    // Device Power On Initiation response message definition
    // ==========φ =============================================
    [Serializable()]
    public class msgDevicePowerInitMsgRes
    {
        /// <summary>
        /// getMsgBody gives null rather than an instance when the body cannot be read, so test for
        /// null before reading resultFlg; a default instance reports false.
        /// </summary>
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ =====================================================
    // WDT timer reset request/response message definition
    // ==========φ =====================================================

    // ==========φ =====================================
    // WDTタイマリセット応答用メッセージ定義
    // ==========φ =====================================
    [Serializable()]
    public class msgWDTResetMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ======================================================
    // Screen brightness request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // スクリーンの輝度設定要求用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetScreenBrightnessMsgReq
    {
        /// <summary>
        /// setMsgBody sends this under DEF_MSGID_SET_SCREEN_BRIGHTNESS_REQ, but setMsgHead also
        /// sends that ID with no body. In that case the receiver gets no new instance of this class
        /// from the pipe.
        /// </summary>
        public int brightnessValue;          // 輝度設定値
        Int32 screenBrightness;         // 輝度設定値 Shall be set to maximum 0~255 values
    }

    // ==========φ ======================================================
    // Screen brightness request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // スクリーンの輝度設定応答用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetScreenBrightnessMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ======================================================
    // Rear indicator request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // 裏面インジケータ制御要求用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetRearIndicatorMsgReq
    {
        /// <summary>
        /// The three colour components are independent public fields. BinaryFormatter matches them
        /// by name, so their order does not matter but their names do.
        /// </summary>
        public int colorRed, colorGreen, colorBlue;
        Int32 indicator;                // Set rear LED indicator colour value. Light off (0), To set Green Light (1),Light steadily in Amber (2),To Blink Amber (3)
                                        // 裏面インジケータ色変更要求値。消灯(0), 緑点灯(1), 橙点灯(2), 橙点滅(3)
        Int32 blinkingCycle;            // Default value to blink rear LED per minute (60). Min 30 and Max 120 cycle per since the Rear indicator will in ON state during the time of APP launch.
                                        // 裏面インジケータ指定時の点滅周期。フィールド含むアプリ起動からタブレット終了までの表示色比率(%)が点灯。タブレット終了からフィールドを含むアプリ終了までの表示色比率(%)が点滅。インジケータの裏面で判別するため、装置の電源オフまでは点灯
    }

    // ==========φ ======================================================
    // Rear indicator request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // 裏面インジケータ制御応答用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetRearIndicatorMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ======================================================
    // NFC OFF/ON request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // NFC OFF/ON要求用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetNFCStatusMsgReq
    {
        public int nfcType, changeType;
        Int32 status;                   // 0 message is ON, 1 message is OFF
    }

    // ==========φ ======================================================
    // NFC OFF/ON request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // NFC OFF/ON応答用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgSetNFCStatusMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ===================================================
    // NFC remote setting request/response message definition
    // ==========φ ===================================================

    // ==========φ =============================================
    // NFCリモート設定要求用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgNFCSettingMsgReq
    {
        public int changeTypeNFC1, changeTypeNFC2;
        Int32 status;                   // Remote setting/Remote release (0), Remote cancellation (1)
        Int32 plans_category;
    }

    // ==========φ ===================================================
    // NFC remote setting request/response message definition
    // ==========φ ===================================================

    // ==========φ =============================================
    // NFCリモート設定応答用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgNFCSettingMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
        /// <summary>
        /// power, hostEmu and nfcAntennaMode are private, so a receiver of this response can read
        /// only resultFlg through the class.
        /// </summary>
        Int32 power;                    // NFC module power status
        Int32 hostEmu;                  // Host based card emulation support
        Int32 nfcAntennaMode;           // NFC module modulation status
    }

    // ==========φ ======================================================
    // Light ON/OFF request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // ライトON/OFF要求用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgLightSwitchMsgReq
    {
        /// <summary>
        /// Only brightnessValue can be set by a sender; lightSwitch is private.
        /// </summary>
        public int brightnessValue;          // ライト輝度
        Int32 lightSwitch;              // 0 message is ON, 1 message is OFF
    }

    // ==========φ ======================================================
    // Light ON/OFF request/response message definition
    // ==========φ ======================================================

    // ==========φ =============================================
    // ライトON/OFF応答用メッセージ定義
    // ==========φ =============================================
    [Serializable()]
    public class msgLightSwitchMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ==============
    // 3.電源制御
    // ==========φ ==============

    // ==========φ =====================================================
    // 3.1.1 装置電源ON要求
    // ==========φ =====================================================
    [Serializable()]
    public class msgDevicePowerOnMsgReq
    {
    }

    // ==========φ =====================================================
    // 3.2.1 装置電源OFF要求
    // ==========φ =====================================================
    [Serializable()]
    public class msgDevicePowerOffMsgReq
    {
    }

    // ==========φ ==============================
    // 18.WDTタイマ、各種ON/OFF制御、
    //    スクリーン輝度、描画処理
    // ==========φ ==============================

    // ==========φ =====================================================
    // 18-20.1 WDTタイマリセット要求
    // ==========φ =====================================================
    [Serializable()]
    public class msgWDTResetMsgReq
    {
    }

    // ==========φ ================================
    // 18-23.2 初期描画要求/応答
    // ==========φ ================================
    [Serializable()]
    public class msgInitDrawMsgReq
    {
        /// <summary>
        /// Holds a live object, and setMsgBody serializes the whole graph under it, so every type
        /// reachable from it must be [Serializable] or serialization throws. A receiver gets a new
        /// copy, not the original object.
        /// </summary>
        public object trgWindow;             // 描画対象Window (プロセス内のみ)
        Int32 operatingMode;            // Set drawing operating mode 運用・検証モード
                                        // 0: Operation mode 運用モード
                                        // 1: Verification mode 検証モード
        Int32 deviceMode;               // Set drawing device mode 画面処理モード
                                        // 0: Normal mode 通常モード
                                        // 1: Retry mode リトライモード
        Int32 eventLog;                 // Enable or disable activity log 動作ログ出力有効/無効
                                        // 0: Disable
                                        // 1: Enable
        Int32 screenLog;                // Enable or disable captured image 取得画像出力無効/有効
                                        // 0: Disable
                                        // 1: Enable

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string pipeName;         // Name of the named pipe to be used for communication from us to the entity that sent us the message. (NULL ending).
    }

    // ==========φ ================================
    // 18-23.2 初期描画要求/応答
    // ==========φ ================================
    [Serializable()]
    public class msgInitDrawMsgRes
    {
        /// <summary>
        /// Unlike the other responses here, statusCode and threadId are public, so a receiver can
        /// read them after getMsgBody.
        /// </summary>
        public bool resultFlg;               // 処理結果 (true:成功)
        public Int32 statusCode;

        public Int32 threadId;
    }

    // ==========φ ================================
    // 18-23.3 描画開始要求/応答
    // ==========φ ================================
    [Serializable()]
    public class msgStartDrawMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;
    }

    // ==========φ =============================
    // 18-23.4 描画停止要求/応答
    // ==========φ =============================
    [Serializable()]
    public class msgStopDrawMsgReq
    {
        /// <summary>
        /// CommMessage sends DEF_MSGID_STOP_DRAW_REQ only through setMsgHead, which carries no
        /// body.
        /// </summary>
        Int32 holdFace;
    }

    // ==========φ =============================
    // 18-23.4 描画停止要求/応答
    // ==========φ =============================
    [Serializable()]
    public class msgStopDrawMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;
    }

    // ==========φ ===============================
    // 18-23.5 描画再開要求/応答
    // ==========φ ===============================
    [Serializable()]
    public class msgResumeDrawMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;
    }

    // ==========φ ==============================
    // 18-23.6 描画終了要求/応答
    // ==========φ ==============================
    [Serializable()]
    public class msgExitDrawMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;
    }

    // ==========φ ============================================
    // 18-23.7 装置異常確認要求/応答
    // ==========φ ============================================
    [Serializable()]
    public class msgDeviceValidCheckMsgRes
    {
        /// <summary>
        /// resultValue, deviceStatus and deviceData are public and readable by the receiver;
        /// statusCode is private.
        /// </summary>
        public int resultValue;              // 有効性確認結果
        Int32 statusCode;
        public Int32 deviceStatus;
        public Int32 deviceData;
    }

    // ==========φ =============================================
    // 18-17.2 NFCインジケータ制御要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgSetNFCIndicatorMsgReq
    {
        public int colorRed, colorGreen, colorBlue;
        Int32 indicator;                // Blue (0), Orange (1)
        Int32 status;                   // Light off (0), Steady light (1), Blink(2)-Cycle(2000ms)
    }

    // ==========φ =============================================
    // 18-17.2 NFCインジケータ制御要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgSetNFCIndicatorMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ =============================================
    // 18-17.3 ハードウェア制御スレッド終了通知要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgHardwareThreadEndMsgReq
    {
        /// <summary>
        /// CommMessage sends DEF_MSGID_HARDWARE_THREAD_END_REQ only through setMsgHead, with no
        /// body.
        /// </summary>
        Int32 endCode;
    }

    // ==========φ =============================================
    // 18-17.3 ハードウェア制御スレッド終了通知要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgHardwareThreadEndMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ =============================================
    // 18-17.4 G-driver IO制御の初期化 要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgInitGpioPwmMsgReq
    {
    }

    // ==========φ =============================================
    // 18-17.4 G-driver IO制御の初期化 要求/応答
    // ==========φ =============================================
    [Serializable()]
    public class msgInitGpioPwmMsgRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Shall be set to “0” to indicate a nominal response.
    }

    // ==========φ ======================================================
    // 4.1 ブルーLED制御要求
    // ==========φ ======================================================
    [Serializable()]
    public class msgBLEDSwitchControlReq
    {
        /// <summary>
        /// CommMessage sends DEF_MSGID_BLED_SWITCH_CONTROL_REQ only through setMsgHead, with no
        /// body.
        /// </summary>
        Int32 switchStatus;             // ON / OFF
    }

    // ==========φ ======================================================
    // 4.1 ブルーLED制御応答
    // ==========φ ======================================================
    [Serializable()]
    public class msgBLEDSwitchControlRes
    {
        public bool resultFlg;               // 処理結果 (true:成功)
        Int32 statusCode;               // Always 0 (DEF_FC_SUCCESS)
    }
}
