using System;
using System.Security.Cryptography;
using System.Net.Http;
using System.Net.Security;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Common.Utility;
using Common;

namespace OnshiAuth
{
    /// <summary>
    /// 紐付け認証Api
    /// </summary>
    public partial class OnshiAuthApi
    {
        /// <summary>
        /// KernelApi
        /// </summary>
        static readonly KernelApi kapi = new KernelApi();

        /// <summary>
        /// OnshiAuthApiメイン処理クラスのインスタンス
        /// </summary>
        static readonly OnshiAuthApi apiInstance = new OnshiAuthApi();

        /// <summary>
        /// 認証モード
        /// </summary> 
        public enum AuthMode
        {
            /// <summary>
            /// The numbers 0, 1 and 2 follow the same order as AplMode.Mode (UnAttended, PinAuth,
            /// NoPinDelegate).
            /// </summary>
            MODE_UNATTENDED = 0,
            MODE_PINAUTH,
            MODE_NOPINAUTHDELEGATE
        }

        /// <summary>
        /// APIの返却値
        /// </summary>
        public enum ReturnCode : uint
        {
            /// <summary>
            /// 正常終了
            /// </summary>
            E_SUCCESS = 0x00000000,
            /// <summary>
            /// 3ケ月切れ
            /// </summary>
            E_EXPIRATION_WITHIN_3_MONTHS = 0x00000001,
            /// <summary>
            /// カード排出完了
            /// </summary>
            E_CARD_EJECTED = 0x00000002,
            /// <summary>
            /// カード排出中
            /// </summary>
            E_CARD_NOT_EJECT = 0x00000003,
            /// <summary>
            /// スマートフォン離脱
            /// </summary>
            E_SP_EJECTED = 0x00000006,
            /// <summary>
            /// スマートフォン離脱前
            /// </summary>
            E_SP_NOT_EJECT = 0x00000007,
            /// <summary>
            /// メモリエラー
            /// </summary>
            E_MEMORY_ERROR = 0x01000003,
            /// <summary>
            /// 未対応
            /// </summary>
            E_RW_NOT_CHECKED = 0x01000004,
            /// <summary>
            /// CardLib内部エラー
            /// </summary>
            E_CARDLIB_INTERNAL_ERROR = 0x0100000F,
            /// <summary>
            /// リーダー未検出エラー
            /// </summary>
            E_RW_NOT_FOUND = 0x02000001,
            /// <summary>
            /// カードアクセスエラー
            /// </summary>
            E_CARD_ACCESS_ERROR = 0x03000001,
            /// <summary>
            /// カード未検出エラー
            /// </summary>
            E_CARD_NOT_FOUND = 0x03000002,
            /// <summary>
            /// カードエラー
            /// </summary>
            E_CARD_NOT_SUPPORTED = 0x03000003,
            /// <summary>
            /// トークン未対応エラー
            /// </summary>
            E_TOKEN_NOT_SUPPORTED = 0x03000004,
            /// <summary>
            /// PIN認証ロック
            /// </summary>
            E_PIN_BLOCKED = 0x04000001,
            /// <summary>
            /// PIN照会エラー
            /// </summary>
            E_VERIFY_ERROR = 0x04000002,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_1 = 0x04000011,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_2 = 0x04000012,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_3 = 0x04000013,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_4 = 0x04000014,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_5 = 0x04000015,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_6 = 0x04000016,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_7 = 0x04000017,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_8 = 0x04000018,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG_9 = 0x04000019,
            /// <summary>
            /// PIN間違い
            /// </summary>
            E_PIN_WRONG = 0x04000020,
            /// <summary>
            /// 認証局証明書期限切れ
            /// </summary>
            E_CERTIFICATE_EXPIRED = 0x81000000,
            /// <summary>
            /// パラメータエラー
            /// </summary>
            E_PARAM_ERROR = 0x81000001,
            /// <summary>
            /// 二重起動防止エラー
            /// </summary>
            E_ALREADY_IN_USE = 0x81000002,
            /// <summary>
            /// 未登録
            /// </summary>
            E_IS_NOT_REGISTERED = 0x81000003,
            /// <summary>
            /// アカウントプールログイン失敗
            /// </summary>
            E_LOGIN_FAILED = 0x81000004,
            /// <summary>
            /// ネットワークエラー
            /// </summary>
            E_NETWORK_ERROR = 0x81000005,
            /// <summary>
            /// 初期化されていない
            /// </summary>
            E_NOT_INITIALIZED = 0x81000006,
            /// <summary>
            /// 初期紐付けが必要
            /// </summary>
            E_NEED_FIRSTLINK = 0x81000007,
            /// <summary>
            /// ユーザーがキャンセルした
            /// </summary>
            E_REQUEST_WAS_CANCELLED = 0x81000008,
            /// <summary>
            /// 被保険者・資格情報未取得
            /// </summary>
            E_INSURANCEINFO_NOT_FOUND = 0x81000009,
            /// <summary>
            /// スタッフ認証に失敗
            /// </summary>
            E_STAFF_AUTHENTICATTION_FAILED = 0x81000010,
            /// <summary>
            /// 無人認証モードに変更された
            /// </summary>
            E_CHANGED_TO_UNATTENDED_MODE = 0x81000011,
            /// <summary>
            /// PIN認証モードに変更された
            /// </summary>
            E_CHANGED_TO_PIN_AUTHENTICATION = 0x81000012,
            /// <summary>
            /// モードが異なっています
            /// </summary>
            E_DIFFERENT_MODES = 0x81000013,
            /// <summary>
            /// 認証局証明書失効済み
            /// </summary>
            E_CERTIFICATE_IS_REVOKED = 0x81999999,
            /// <summary>
            /// 紐付け出力エラー
            /// </summary>
            E_OUTPUT_ERROR = 0x82000002,
            /// <summary>
            /// 設定値が正しくありません
            /// </summary>
            E_SETTING_VALUE_IS_NOT_CORRECT = 0x82000003,
            /// <summary>
            /// 資格情報マネージャーの設定にエラーが発生しました
            /// </summary>
            E_CREDENTIAL_MANAGER_CONFIG_ERROR = 0x82000004,
            /// <summary>
            ///  内部エラー
            /// </summary>
            E_INTERNAL_ERROR = 0xF000_0000,
            /// <summary>
            ///  未知のエラー
            /// </summary>
            E_UNKNOWN_ERROR = 0xF000_0001

        };

        /// <summary>
        /// IOnshiAuthMainTask
        /// </summary>
        private static IOnshiAuthMainTask MainTask;

        /// <summary>
        /// OnshiAuthApiのコンストラクタ
        /// </summary>
        public OnshiAuthApi()
        {
            // Runs from the static apiInstance initializer before any static method touches
            // MainTask. MainTask is declared after apiInstance and must not get an initializer,
            // because that would run later and overwrite the instance set here. The null check
            // stops a later "new OnshiAuthApi()" from replacing the shared task.
            if (MainTask == null)
            {
                // OnshiAuthMainTaskのインスタンス生成
                OnshiAuthMainTask.OnshiAuthMainTaskInstance = new OnshiAuthMainTask();
                // The published OnshiAuthMainTaskInstance and MainTask are one object, so state
                // changed through either is seen by both.
                MainTask = OnshiAuthMainTask.OnshiAuthMainTaskInstance;
            }
        }

        /// <summary>
        /// GUIのメッセージを表示する関数のテンプレート
        /// </summary>
        /// <param name="readerName"></param>
        public delegate void CheckCardCallBack(string readerName);

        /// <summary>
        /// Web APIを通してログインを行い、セッショントークンの取得
        /// </summary>
        /// <param name="deviceId"> 
        /// デバイス識別子
        /// </param>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>.
        public static async Task<uint> InitializeAsync(string deviceId, string readerName, CancellationToken token)
        {
            // The wrapped task decides the result. Cancellation is only looked at after it
            // finishes.
            uint int_ret = await MainTask.InitializeAsync(deviceId, readerName, token);

            // If cancellation was requested by the time the call returned, the caller gets
            // E_REQUEST_WAS_CANCELLED even when the inner result was 0 (success).
            if (token.IsCancellationRequested)
            {
                int_ret = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return int_ret;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="deviceId">デバイス識別子</param>
        /// <param name="token">token</param>
        public static async Task<uint> FinalizeAsync(string deviceId, CancellationToken token)
        {
            // Same rule as InitializeAsync: a cancelled token replaces any finishing code with
            // E_REQUEST_WAS_CANCELLED.
            uint int_ret = await MainTask.FinalizeAsync(deviceId, token);

            if (token.IsCancellationRequested)
            {
                int_ret = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return int_ret;
        }


        /// <summary>
        /// PINなし認証確認 
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>.
        public static async Task<OnshiAuthResult> NoPinAuthAsync(string readerName, CancellationToken token, string staffId = null)
        {
            // false selects the normal authentication path. The FirstLink wrapper passes true.
            OnshiAuthResult result = await MainTask.NoPinAuthAsync(readerName, false, token);
            if (token.IsCancellationRequested)
            {
                // Only RetCode is overwritten. InsuranceId keeps whatever the task filled in, so
                // callers should check RetCode first.
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result;
        }

        /// <summary>
        /// First-link variant of NoPinAuthAsync. It uses the same call with the flag set to true
        /// and returns only the code, so InsuranceId is dropped.
        /// </summary>
        public static async Task<uint> NoPinAuthFirstLinkAsync(string readerName, CancellationToken token, bool linkInfoFlag = true)
        {
            OnshiAuthResult result = await MainTask.NoPinAuthAsync(readerName, linkInfoFlag, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result.RetCode;
        }

        /// <summary>
        /// PIN認証確認 
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <param name="pin"> 
        /// 認証用暗証番号
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static async Task<OnshiAuthResult> PinAuthAsync(string readerName, string pin, CancellationToken token)
        {
            // false selects the normal path. PinAuthFirstLinkAsync passes true with the same
            // reader and PIN.
            OnshiAuthResult result = await MainTask.PinAuthAsync(readerName, pin, false, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result;
        }

        /// <summary>
        /// First-link variant of PinAuthAsync. Only the result code reaches the caller.
        /// </summary>
        public static async Task<uint> PinAuthFirstLinkAsync(string readerName, string pin, CancellationToken token)
        {
            OnshiAuthResult result = await MainTask.PinAuthAsync(readerName, pin, true, token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result.RetCode;
        }


        /// <summary>
        /// PINなし代理署名
        /// </summary>
        /// <param name="token"></param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static async Task<OnshiAuthResult> NoPinDelegateAsync(CancellationToken token)
        {
            // The delegate flow takes no reader name, only the token.
            OnshiAuthResult result = await MainTask.NoPinDelegateAsync(token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result;
        }

        /// <summary>
        /// Returns only the code from the delegate flow, with the same cancellation override as the
        /// other wrappers.
        /// </summary>
        public static async Task<uint> NoPinDelegateFirstLinkAsync(CancellationToken token)
        {
            OnshiAuthResult result = await MainTask.NoPinDelegateAsync(token);
            if (token.IsCancellationRequested)
            {
                result.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return result.RetCode;
        }

        /// <summary>
        /// SSLクライアント証明書の作成とプリンシパル生成ユーザー情報設定
        /// </summary>
        /// <param name="deviceId">デバイス識別子</param>
        /// <param name="password">パスワード</param>
        /// <param name="readerName">読み取り装置名</param>
        /// <param name="action">アクション</param>
        /// <param name="token"></param>
        public static async Task<uint> Setup(string deviceId, string password, string readerName, string action, CancellationToken token)
        {
            // password and action go to the task unchanged. This layer checks neither of them.
            uint int_ret = await MainTask.Setup(deviceId, password, readerName, action, token);

            if (token.IsCancellationRequested)
            {
                int_ret = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return int_ret;
        }


        /// <summary>
        ///  モードを問い合わせる
        /// </summary>
        /// <param name="mode">
        /// モード
        /// </param>
        /// <returns>
        /// 0：　正常終了
        /// 上記以外　： エラーコード
        /// </returns>
        public static uint ModeInquiry(out uint mode)
        {
            // メインタスク呼び出し
            uint int_ret = MainTask.ModeInquiry(out mode);

            // 復帰
            return int_ret;

        }

        /// <summary>
        /// カードを確認する 
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <param name="callBack"> 
        /// GUIメッセージ表示処理抜き込み関数
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static uint CheckCard(string readerName, CheckCardCallBack callBack, CancellationToken token)
        {
            // メインタスク呼び出し
            uint int_ret = MainTask.CheckCard(readerName, callBack, token);

            // 復帰
            return int_ret;
        }

        //後方互換用
        public static uint CheckCard(string readerName, CheckCardCallBack callBack)
        {
            // This overload passes CancellationToken.None, so a check started through it cannot be
            // cancelled by the caller.
            return MainTask.CheckCard(readerName, callBack, CancellationToken.None);
        }

        /// <summary>
        /// カードの確認を終了する 
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static uint EndCheck (string readerName)
        {
            // Synchronous and has no token, so no cancellation override applies.
            uint int_ret = MainTask.EndCheck(readerName);

            return int_ret;
        }


        /// <summary>
        /// カードを排出する
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <returns> 
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static uint CheckCardEject(string readerName)
        {
            // メインタスク呼び出し
            uint int_ret = MainTask.CheckCardEject(readerName);

            // 復帰
            return int_ret;
        }


        /// <summary>
        /// 認証ログ記録処理
        /// </summary>
        /// <param name="readerName"> 
        /// 読み取り装置名
        /// </param>
        /// <param name="insuranceId">
        /// 被保険者証ID
        /// </param>
        /// <param name="limitConsFlg"> 
        /// 限度額適用情報記録同意
        /// </param>
        /// <param name="diseasesConsFlg"> 
        /// 特定疾病療養受療証情報記録同意
        /// </param>
        /// <param name="healthConsFlg"> 
        /// 特定健康診査情報系記録同意
        /// </param>
        /// <param name="pharmConsFlg"> 
        /// 薬剤情報記録同意
        /// </param>
        /// <param name="bioAuthResult"> 
        /// 生体認証結果記録同意
        /// </param>
        /// <param name="token"></param>
        /// <returns>
        /// 0 : 正常終了
        /// 上記以外：エラーコード
        /// </returns>
        public static async Task<uint> RecordInsuranceAsync(string readerName, string insuranceId, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, bool bioAuthResult, CancellationToken token)
        {
            // The result object only carries the code. The method returns a plain uint.
            OnshiAuthResult onshiAuthResult = new OnshiAuthResult();

            uint int_ret = await MainTask.RecordInsuranceAsync(readerName, insuranceId, limitConsFlg, diseasesConsFlg, healthConsFlg, pharmConsFlg, bioAuthResult, token);

            onshiAuthResult.RetCode = int_ret;
            // The cancellation check happens after RetCode is set, so it wins over the task's own
            // code.
            if (token.IsCancellationRequested)
            {
                onshiAuthResult.RetCode = (uint)ReturnCode.E_REQUEST_WAS_CANCELLED;
            }

            return onshiAuthResult.RetCode;
        }


        /// <summary>
        /// 被保険者名を取得
        /// </summary>
        /// <param name="readerName">
        /// 読み取り装置名
        /// </param>
        /// <param name="insuranceId">
        /// 被保険者証情報
        /// </param>
        /// <param name="name">
        /// 被保険者名
        /// </param>
        /// <returns></returns>
        public static uint GetInsuredPersonName(string readerName, string insuranceId, out string name)
        {
            // name is an out parameter assigned by the task. Read it only when the return value is
            // 0.
            return MainTask.GetInsuredPersonName(readerName, insuranceId, out name);
        }

        /// <summary>
        /// 被保険者・資格情報取得
        /// </summary>
        /// <param name="readerName">
        /// 読み取り装置名
        /// </param>
        /// <param name="insuranceId">
        /// 被保険者証情報
        /// </param>
        /// <param name="insuranceKeyList">
        /// 取得する情報
        /// </param>
        /// <returns></returns>
        public static OnshiAuthInfo GetInsuredInfo(string readerName, string insuranceId, string insuranceKeyList)
        {
            // The return value is an object, so errors come back in OnshiAuthInfo.RetCode, not as
            // a uint.
            return MainTask.GetInsuredInfo(readerName, insuranceId, insuranceKeyList);
        }

        /// <summary>
        /// 認証に必要な同意情報の取得
        /// </summary>
        /// <param name="readerName">
        /// 読み取り装置名
        /// </param>
        /// <param name="insuranceId">
        /// 被保険者証情報
        /// </param>
        /// <param name="specificDiseasesDiseaseCategoryExists">
        /// 特定保健情報の有無
        /// </param>
        /// <returns></returns>
        public static uint GetSpecificDiseasesCertificateInfoExists(string readerName, string insuranceId, out bool specificDiseasesDiseaseCategoryExists)
        {
            return MainTask.GetSpecificDiseasesCertificateInfoExists(readerName, insuranceId, out specificDiseasesDiseaseCategoryExists);
        }

        /// <summary>
        ///  正解ファイルの取得
        /// </summary>
        /// <param name="readerName"> 読み取り装置名</param>
        /// <param name="vendorId"> 対象端末のベンダID</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<OnshiAccurResult> GetAccuracyFile(string readerName, string vendorId, CancellationToken token)
        {
            // There is no cancellation override here, unlike the other async wrappers. The task's
            // result, including its RetCode, is passed through as is.
            return await MainTask.GetAccuracyFileAsync(readerName, vendorId, token);
        }

        /// <summary>
        /// 処理中リーダに合致するエラー情報の残数を確認します。
        /// </summary>
        /// <param name="readerName">リーダー名</param>
        /// <param name="remainNumber">PIN入力可能な回数</param>
        /// <returns>
        /// 0：正常
        /// 上記以外　：　エラーコード
        /// </returns>
        public static uint GetRemainingPinInputs(string readerName, out uint remainNumber)
        {
            remainNumber = 0x00;
            // remainNumber is an out parameter, so the value left in it is the one assigned by
            // GetPinRemainNumber.
            return MainTask.GetPinRemainNumber(readerName,out remainNumber);
        }
    }
}
