/*
 * Declares what the main window offers to other code: a summary image, the end-button flag,
 * references to the admin control and the end-confirmation window, and setters that show status,
 * mode, face-match result, fan status, version, device name and error text. It also covers the
 * patient-screen image, enabling the buttons, exiting the app and setting the sound controller.
 * MainWindow implements it and raises its PropertyChanged.
 */
using FaceAuthReader.Properties;

namespace FaceAuthReader
{
    public interface IMainWindow : System.ComponentModel.INotifyPropertyChanged
    {
        // サマリー画像
        System.Windows.Media.ImageSource SummaryImage { get; set; }

        // 終了ボタンの有効化フラグ
        bool isBtnEndEnabled { get; set; }

        //AdminWindow のユーザーコントロールのポインタ
        AdminWindowUserControlMain AdminWindowControlMain { get; set; }

        //最終確認画面へのポインタ
        SystemEndConfirm fFinalAnswer { get; set; }

        // メインディスプレイ表示関数 
        int ShowMainDisplay();

        // 操作モード設定
        void setProcessMode(EvdeLio.CommConst.DEF_PROCESS_MODE modeResult);

        /// <summary>
        /// In MainWindow, each enum value chooses a label text and colors; an unlisted value only
        /// turns the background white.
        /// </summary>
        void setMainStatus(EvdeLio.CommConst.DEF_APP_STAUTS val);

        //ステータス取得
        string getMainStatus();

        // 顔照合結果設定
        void setFaceVerify(string faceResult);

        // 顔照合結果取得
        string getFaceVerify();

        // FANステータス設定
        void setFANStatus(string fanResult);

        // アプリバージョン設定
        void setAppVer(string appVer);

        // エラー情報　メッセージエリア
        void setErrorMessage(string messaggeArea);


        // サーバー返却　エラー情報　メッセージエリア
        void setErrorDetailMessage(string retCode);

        /// <summary>
        /// エラー分岐番号の設定
        /// </summary>
        /// <param name="branchNo">分岐番号</param>
        void setErrorBranchNo(string branchNo);

        // デバイス名設定
        void setDeviceName(string devName);

        /// <summary>
        /// ボタン有効化処理
        /// </summary>
        /// <param name="bFlg">有効判定</param>
        void enabledButton(bool bFlg);

        // 患者画面イメージ表示
        void ShowPatientScreen(int displayID);

        // アプリケーション終了
        void appEnd();

        // サウンドコントローラ設定
        void SetSoundController(EvdeLio.SoundController controller);
    }
}
