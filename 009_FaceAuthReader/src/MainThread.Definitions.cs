using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using DisplayControl;
using EvdeLio;
using FaceCamera;
using FaceVerify;
using FaceAuthReader.Properties;
using System.Resources;

namespace FaceAuthReader
{
    /// <summary>
    /// 顔認証リーダのメインクラス
    /// </summary>
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// デバイス状態変数有効フラグ
        /// </summary>
        [Flags]
        public enum DeviceValidFlags
        {
                                                // 定義フラグ  設定値(16進数)   変数値が意味するもの      デバイス状態スレッド制御の対応
                                                // ----------  -------  --------------------------  --------------------------------
                                                // 表示スレッド  (0x01)   CommDeviceStatus.Display     DisplayThreadStatus		
                                                // 顔カメラスレッド (0x02)   CommDeviceStatus.FaceCamera  FaceCameraThreadStatus
                                                // カードカメラ制御(0x04)   CommDeviceStatus.CardCamera  CameraThreadStatus
                                                // ICカードリーダ(0x08)   CommDeviceStatus.NfcCard     NfcThreadStatus
                                                // スマートフォン読取(0x10)   CommDeviceStatus.NfcSP       NfcSPThreadStatus
                                                // オーディオ(0x20)     CommDeviceStatus.Audio        AudioThreadStatus
                                                // テンキー通電(0x40)     CommDeviceStatus.TenKey       TenkeyThreadStatus

            None = 0,
            /// <summary>
            /// Each device owns one bit, so states can be combined and tested together. Display
            /// with FaceCamera is 0x01 | 0x02 = 0x03, and testing 0x03 &amp; NfcCard gives 0,
            /// meaning the card reader is not included.
            /// </summary>
            Display = 0x1,
            FaceCamera = 0x2,
            CardCamera = 0x4,
            NfcCard = 0x8,
            NfcSP = 0x10,
            Audio = 0x20,
            TenKey = 0x40,
            /// <summary>
            /// Every bit from Display to TenKey set: 0x01+0x02+0x04+0x08+0x10+0x20+0x40 = 0x7F. A
            /// new device bit such as 0x80 must also be added here, or All will leave it out.
            /// </summary>
            All = 0x7F
        }


        /// <summary>
        /// 画面表示スレッドに要求する処理
        /// </summary>
        internal enum DEF_MEVT : UInt32
        {
            /// <summary>
            /// 起動完了
            /// </summary>
            E00_START_UP = 0,

            /// <summary>
            /// 設定情報取得
            /// </summary>
            E01_SETUP_RES = 1,

            /// <summary>
            /// ICカード挿入検知
            /// </summary>
            E02_FIND_ICCARD_RES,

            /// <summary>
            /// 資格確認
            /// </summary>
            E03_AUTH_SYS,

            /// <summary>
            /// OCR
            /// </summary>
            E04_OCR_RES,

            /// <summary>
            /// 照合用写真取得
            /// </summary>
            E05_GET_FACE_RES,

            /// <summary>
            /// 画像特徴量取得
            /// </summary>
            E06_FEATURE_QUANTITY_RES,

            /// <summary>
            /// 顔画像取り込み
            /// </summary>
            E07_TAKE_FACE_RES,

            /// <summary>
            /// 顔認証
            /// </summary>
            E08_FA_RES,

            /// <summary>
            /// 顔認証NG
            /// </summary>
            E09_FA_NG,

            /// <summary>
            /// 資格確認（PINなし）
            /// </summary>
            E10_AUTH_NOPIN_RES,

            /// <summary>
            /// PIN入力開始
            /// </summary>
            E11_START_INPUT_PIN,

            /// <summary>
            /// PIN入力
            /// </summary>
            E12_PIN_INPUT,

            /// <summary>
            /// 資格確認（PIN有）
            /// </summary>
            E13_AUTH_PIN_RES,

            /// <summary>
            /// 同意確認
            /// </summary>
            E14_CONF_AGREE,

            /// <summary>
            /// 有効性確認
            /// </summary>
            E15_CONF_VARIDITY,

            /// <summary>
            /// 同意取得
            /// </summary>
            E16_GET_AGREE,

            /// <summary>
            /// 高額療養費制度該当確認
            /// </summary>
            E17_EXPENSIVE,

            /// <summary>
            /// ICカード排出
            /// </summary>
            E18_EJECT,

            /// <summary>
            /// ICカード監視停止
            /// </summary>
            E19_STOP_MONITORING_CARD_RES,

            /// <summary>
            /// 有人モード決定
            /// </summary>
            E20_CHECK_MODE_RES,

            /// <summary>
            /// 目視確認
            /// </summary>
            E21_VISUALLYAUTH_RES,

            /// <summary>
            /// 初回登録受付
            /// </summary>
            E22_FIRST_REGIST_RECEPTION,

            /// <summary>
            /// 初回登録
            /// </summary>
            E23_FIRST_REGIST_RES,

            /// <summary>
            /// 初回登録完了
            /// </summary>
            E24_FIRST_REGIST_COMPLLETE_RES,

            /// <summary>
            /// 初回登録途中終了
            /// </summary>
            E25_FIRST_REGIST_EXIT_RES,

            /// <summary>
            /// 顔認証タイムアウト
            /// </summary>
            E26_FA_TIMEOUT,

            /// <summary>
            /// ブザータイムアウト
            /// </summary>
            E27_BUZZER_TIMEOUT,

            /// <summary>
            /// 回転方向確定タイムアウト
            /// </summary>
            E28_ROTATION_TIMEOUT,

            /// <summary>
            /// 起動待ち合わせタイムアウト
            /// </summary>
            E29_WAITING_CONNECT_TIMEOUT,

            /// <summary>
            /// スレッド間エラー通知
            /// </summary>
            E30_ERROR_NOTIFICATION,

            /// <summary>
            /// 取り消し
            /// </summary>
            E31_CANCELLATION,

            /// <summary>
            /// アプリ終了
            /// </summary>
            E32_EXIT_APP,

            /// <summary>
            /// 終了
            /// </summary>
            E33_EXIT,

            /// <summary>
            /// 同意確認（薬剤）
            /// </summary>
            E34_CONF_AGREE_PHARM,

            /// <summary>
            /// 接続処理確認応答受信タイムアウト
            /// </summary>
            E35_CONNECTION_PROCESS_TIMEOUT,

            /// <summary>
            /// 資格確認（非同期）
            /// </summary>
            E36_RECORD_INSURANCE_ASYNC_RES,

            /// <summary>
            /// 同意確認（診療）
            /// </summary>
            E37_CONF_AGREE_DIAGNOSIS,      

            /// <summary>
            /// 処方箋発行画面
            /// </summary>
            E38_PRESCRIPTION_ISSUANCE_FORM,

            /// <summary>
            /// 処方種別選択画面
            /// </summary>
            E39_SELECT_KIND_OF_PRESCRIPTION,

            /// <summary>
            /// 一括発行かそうでないかの選択画面
            /// </summary>
            E40_SELECT_ALL_OR_NOT,

            /// <summary>
            /// 処方箋選択
            /// </summary>
            E41_SELECT_PRESCRIPTIONT,

            /// <summary>
            /// 同意確認（手術）
            /// </summary>
            E42_CONF_AGREE_OPERATION,

            /// <summary>
            /// リフィル処方箋対応外メッセージ
            /// </summary>
            E43_REFILL_NO_SUPPORTED,

            /// <summary>
            /// 公費リスト提供
            /// </summary>
            E44_PUBLICLY_FUNDED,

            /// <summary>
            /// 包括同意
            /// </summary>
            E45_INCLUSIVE_CONSENT,

            /// <summary>
            /// 継承確認
            /// </summary>
            E46_INHERITANCE_CONFIMATION,

            /// <summary>
            /// 同意情報確認
            /// </summary>
            E47_CONSENT_INFORMATION_CONFIRMATION,

            /// <summary>
            /// 同意情報確認（戻る）
            /// </summary>
            E48_CONSENT_INFORMATION_RETURN,

            /// <summary>
            /// 次へ（証明書無効化）
            /// </summary>
            E49_CERTIFICATE_INVALIDATION_NEXT,

            /// <summary>
            /// 紹介状選択画面
            /// </summary>
            E50_SELECT_REFERRAL,

            /// <summary>
            /// 紹介状選択画面（戻る）
            /// </summary>
            E51_SELECT_REFERRAL_RETURN,

            /// <summary>
            /// 処方種別選択画面（戻る）
            /// </summary>
            E52_SELECT_KIND_OF_PRESCRIPTION_RETURN,

            /// <summary>
            /// スマートフォン利用
            /// </summary>
            E53_SP_USAGE,

            /// <summary>
            /// スタッフモード
            /// </summary>
            E54_STAFF_MODE,

            /// <summary>
            /// 操作中断
            /// </summary>
            E55_OPERATION_ABORT,

            /// <summary>
            /// スマートフォン選択
            /// </summary>
            E56_SP_SELECT,

            /// <summary>
            /// スマートフォン読取リトライ
            /// </summary>
            E57_SP_SCAN_RETRY,

            /// <summary>
            /// スマートフォンPIN入力
            /// </summary>
            E58_SP_PIN_INPUT,
            
            /// <summary>
            /// スマートフォンPINリトライ
            /// </summary>
            E59_SP_PIN_RETRY,

            /// <summary>
            /// スマートフォン有無確認
            /// </summary>
            E60_SP_EXISTS_RES,
            
            /// <summary>
            /// スマートフォンPIN入力応答
            /// </summary>
            E61_SP_PIN_INPUT_RES,

            /// <summary>
            /// スマートフォン顔認証応答
            /// </summary>
            E62_SP_FACE_AUTH_RES,
            
            /// <summary>
            /// スマートフォン取り外し
            /// </summary>
            E63_SP_EJECT,

            /// <summary>
            /// スマートフォン監視停止
            /// </summary>
            E64_SP_MONITORING_STOP_RES,

            /// <summary>
            /// 証明書番号入力画面
            /// </summary>
            E65_CERTIFICATE_NUMBER_INPUT,

            /// <summary>
            /// QRコードパスコード確認
            /// </summary>
            E66_PASSCODE_VERIFY_RES,

            /// <summary>
            /// 公費リスト提供
            /// </summary>
            E67_SUBSIDY_LIST,

            /// <summary>
            /// 公費情報提供
            /// </summary>
            E68_SUBSIDY_INFO_PROVIDE,

            /// <summary>
            /// 公費一覧の選択
            /// </summary>
            E69_SUBSIDY_SELECT,

            /// <summary>
            /// 操作終了
            /// </summary>
            E70_OPERATION_END,

            /// <summary>
            /// カードリーダ接続
            /// </summary>
            E71_CARDREADER_CONNECT_RES,

            /// <summary>
            /// 公費一覧の選択リセット
            /// </summary>
            E72_SUBSIDY_SELECT_RESET,

            /// <summary>
            /// スタッフ目視確認案内
            /// </summary>
            E73_STAFF_VISUALLY_GUIDE,

            /// <summary>
            /// スマートフォン置き忘れ
            /// </summary>
            E74_SP_LEFT_BEHIND_RES,

            /// <summary>
            /// パイプ切断通知時
            /// </summary>
            E75_PIPE_DISCONNECTED_NOTIFY,
            /// <summary>
            /// 表示切替
            /// </summary>
            E76_DISPLAY_CHANGE,
            /// <summary>
            /// リーダ本体電源OFF
            /// </summary>
            E77_READER_POWER_OFF,
            /// <summary>
            /// リーダ再起動
            /// </summary>
            E78_READER_REBOOT,
            /// <summary>
            /// ブザー延長用
            /// </summary>
            E79_BUZZER_EXTEND,
            /// <summary>
            /// ブザー開始用
            /// </summary>
            E80_BUZZER_START,
        }

        /// <summary>
        /// 状態遷移処理状態
        /// </summary>
        internal enum DEF_STATE : UInt32
        {
            /// <summary>
            /// 初期化待ち
            /// </summary>
            S_00_WAITING_FORINIT = 0,

            /// <summary>
            /// 無人のみ運用_待受画面
            /// </summary>
            S_01_STANDBY_UNATTENDEDOPERATION = 1,

            /// <summary>
            /// 無人のみ運用_OCR中
            /// </summary>
            S_02_OCR_UNATTENDEDOPERATION = 2,

            /// <summary>
            /// 無人のみ運用_顔認証中
            /// </summary>
            S_03_FA_UNATTENDEDOPERATION = 3,

            /// <summary>
            /// 無人のみ運用_PIN確認中
            /// </summary>
            S_04_PIN_UNATTENDEDOPERATION = 4,

            /// <summary>
            /// 無人のみ運用_成功_資格確認時のPIN入力
            /// </summary>
            S_05_SUCCESS_UNATTENDEDOPERATION_AND_PIN = 5,

            /// <summary>
            /// 無人のみ運用_成功_ICカード排出
            /// </summary>
            S_06_EJECT = 6,

            /// <summary>
            /// 無人のみ運用_失敗
            /// </summary>
            S_07_ERROR = 7,

            /// <summary>
            /// 有人のみ運用_待受画面
            /// </summary>
            S_08_STANDBY_VISUALLYOPERATION = 8,

            /// <summary>
            /// 有人のみ運用_確認待ち
            /// </summary>
            S_09_WAITINGAUTH_VISUALLYOPERATION = 9,

            /// <summary>
            /// 有人のみ運用_完了
            /// </summary>
            S_10_SUCCESS_VISUALLYOPERATION = 10,

            /// <summary>
            /// PIN固定運用_待受中
            /// </summary>
            S_11_STANDBY_PINFIXEDOPERATION = 11,

            /// <summary>
            /// PIN固定運用_PIN確認中
            /// </summary>
            S_12_PINAUTH_PINFIXEDOPERATION = 12,

            /// <summary>
            /// 初回登録
            /// </summary>
            S_13_FIRSTREGISTRATION = 13,

            /// <summary>
            /// スマートフォンによる照合情報出力_顔認証前
            /// </summary>
            S_14_SMARTPHONE_AUTHENTICATION_BEFORE_DETECT = 14,

            /// <summary>
            /// スタッフモード_顔認証前
            /// </summary>
            S_15_STAFF_MODE_BEFORE_DETECT = 15,

            /// <summary>
            /// スマートフォンによる照合情報出力_顔認証後
            /// </summary>
            S_16_SMARTPHONE_AUTHENTICATION_AFTER_DETECT = 16,

            /// <summary>
            /// スタッフモード_顔認証後
            /// </summary>
            S_17_STAFF_MODE_AFTER_DETECT = 17,

            /// <summary>
            /// 管理者向け画面表示
            /// </summary>
            S_18_ADMIN_WINDOW_DISPLAY = 18,
        }

        /// <summary>
        /// アプリケーション終了オプション
        /// </summary>
        private enum AppCloseOption{
			/// <summary>
			/// アプリケーション終了
			/// </summary>
			/// <remarks></remarks>
			NONE = 0,

			/// <summary>
			/// シャットダウン
			/// </summary>
			/// <remarks></remarks>
			SHUTDOWN = 1,

			/// <summary>
			/// 再起動
			/// </summary>
			/// <remarks></remarks>
			REBOOT = 2,
		}

        /// <summary>
        /// Win32 enumeration keeps calling this for each window while it returns true and stops at
        /// the first false.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);  // EnumDesktopWindows 関数に渡すコールバック関数

        /// <summary>
        /// Signature shared by the event-handling functions. The event and message are passed by
        /// read-only reference, so a handler cannot replace the caller's values.
        /// </summary>
        private delegate int MatrixFunctions(in DEF_MEVT evt, in CommMessage msg);

        /// <summary>明るさ設定のツマミ押下可否</summary>
        private void EnableBrightnessSettingButton()
        {
            // This changes a WPF control, so it must run on the thread that owns the admin window.
            // WPF throws if another thread touches the control.
            _mWindow.AdminWindowControlMain.settingBrightnessBtn.IsEnabled = true;
        }

        /// <summary>
		/// 警告メッセージ表示
		/// </summary>
		/// <remarks></remarks>
		private void DisplayWarningMessage(){
			//テンキー有
			if ((mTenkeyUseFlg == true) && (HardwareDriver.HardwareDriver.Instance.GetComportAvailable() == false)){
				//テンキー解除
				_mWindow.setFANStatus("テンキーが認識できません");
                // The keypad warning only shows when the keypad is configured for use. An
                // unavailable COM port raises no warning when mTenkeyUseFlg is false.
                _mSubWindow.setFANStatus("テンキーが認識できません");
            }
            //FAN低下有
            else if (mFANPowerDownFlg == true){
				//FAN低下
				_mWindow.setFANStatus("FAN性能が低下しています");
                // Only reached when there is no keypad warning, so the keypad message takes
                // priority and only one warning shows at a time. Once the keypad is recognised,
                // the next call can show the fan warning instead.
                _mSubWindow.setFANStatus("FAN性能が低下しています");
            }
            else{
				//警告メッセージ非表示
				_mWindow.setFANStatus("");
                // Both windows always get the same text in every branch, so the main and sub
                // displays never show different warnings.
                _mSubWindow.setFANStatus("");
            }
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // Later calls do nothing, so Dispose can be called more than once without disposing
            // the timers, threads or event twice.
            if (!disposedValue)
            {
                // Managed resources are only touched on the explicit Dispose path. Other objects
                // may already be gone when this runs from finalisation.
                if (disposing)
                {
                    // The flag is cleared before the event is signalled, so a loop that waits on
                    // the event and then checks the flag reads false when it wakes. In the other
                    // order it could wake, still read true and wait again.
                    this.thisThreadStatus = false;
                    // Signalling releases any thread blocked on the event, so shutdown does not
                    // hang on a wait that would never be set otherwise.
                    this.thisThreadEvent?.Set();
                    // The event is disposed right after it is signalled. Once this runs, any
                    // further Set or Wait on it throws ObjectDisposedException.
                    this.thisThreadEvent?.Dispose();

                    // Timer
                    BuzzerRingingTimer?.Dispose();
                    // The null-conditional calls cover timers that were never created, for example
                    // when Dispose runs before initialisation finished. Timers are disposed before
                    // the worker threads so no new timer tick starts while the threads are being
                    // shut down.
                    FaceAuthenticationTimer?.Dispose();
                    WaitingConnectionTimer?.Dispose();
                    RotationTimer?.Dispose();
                    ConnectionProcessSendTimer?.Dispose();
                    AppExitTimer?.Dispose();
                    CardCheckNgTimer?.Dispose();

                    // Thread
                    mDisplayThread?.Dispose();
                    // Worker threads are released last, after their wake-up event and the timers
                    // that could post work to them.
                    mFaceCameraThread?.Dispose();
                    mFaceVerifyThread?.Dispose();
                }
                // Set whether or not managed cleanup ran, so a call with disposing false also
                // blocks any later cleanup.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point. Cleanup belongs in Dispose(bool), and this method only forwards to
        /// it with disposing set to true.
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            // Tells the runtime not to finalise this object, because its cleanup has already run.
            GC.SuppressFinalize(this);
        }
    }
}
