/*
 * Lets an operator edit on-screen message texts stored as string values under a fixed HKLM
 * registry key. On load, the form builds the grid columns and reads every appSettings entry whose
 * key contains MESSAGE_ as a comma-separated row definition. It fills each row's message from the
 * registry and binds the list to the grid. The register button writes each checked row back after
 * checking line width and line count, then marks the message cell white or red. Row buttons reload
 * the stored text or insert a built-in default, and closing the form asks whether to reboot, exit
 * or stay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;


namespace FaceAuthReaderSettingTool {
    public partial class FaceAuthReaderSettingTool:Form {

        // Registry保存ディレクトリ
        internal const string DEF_REG_ROOT = @"Software\Lorvolin\FaceAuthReader\VariableMessage\ja";

        // 対象設定キー
        private const string DEF_TARGET_MSG_KEY = @"MESSAGE_";

        // メッセージ情報のリスト
        private List<MessageInfo> fMessageInfoList = new List<MessageInfo>();

        /// <summary>
        /// 
        /// </summary>
        public FaceAuthReaderSettingTool() {
            InitializeComponent();

            // Called in the constructor, so it runs before Load and before every handler that
            // writes to ReaderLog.
            EvdeLio.ReaderLog.startLog();

            // 最大化、最小化ボタンを無効
            MaximizeBox = false;
            // Together with the FixedSingle border set in the designer, this leaves the window at
            // a fixed size.
            MinimizeBox = false;

        }

        /// <summary>
        /// フォームロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMessageEditor_Load(object sender,EventArgs e) {

            // Order matters. Columns must exist before binding because titleInit turns
            // AutoGenerateColumns off. The list must be filled before it becomes the DataSource,
            // because a List<T> sends no change notice and later additions would not show.
            EvdeLio.ReaderLog.Info("frmMessageEditor_Load exec");

            //  コントロール内容初期化
            titleInit();

            // 更新対象メッセージ情報読み取り
            getMessage4Reg();

            //// 対象メッセージ情報をバインド
            gridMessageList.DataSource = fMessageInfoList;

        }

        /// <summary>
        /// タイトル初期化
        /// </summary>
        private void titleInit() {

            // Builds nine columns in a fixed order. The rest of the form reaches them by index (0
            // checkbox, 3 message, 4 width limit, 5 line limit, 7 registry key), so inserting or
            // reordering a column shifts every Cells[n] used below.
            EvdeLio.ReaderLog.Info("titleInit exec");

            // ヘッダ-行0 チェックボックス
            DataGridViewCheckBoxColumn colIsUpdate = new DataGridViewCheckBoxColumn() {
                DataPropertyName = "IsUpdate",
                HeaderText = "更新対象",  
            };

            // ヘッダ-行1 表示番号
            DataGridViewTextBoxColumn colDispNumber = new DataGridViewTextBoxColumn() {
                DataPropertyName = "DisplayNumber",
                HeaderText = "画面番号",
                ReadOnly = true
            };

            // ヘッダ-行2 画面名
            DataGridViewTextBoxColumn colDispName = new DataGridViewTextBoxColumn() {
                DataPropertyName = "DisplayName",
                HeaderText = "画面名",
                ReadOnly = true
            };

            // ヘッダー-行3 メッセージ
            DataGridViewTextBoxColumn colMessage = new DataGridViewTextBoxColumn() {
                DataPropertyName = "MessageString",
                HeaderText = "メッセージ（改行する場所には「\\n」を入力してください）",  
            };

            // ヘッダー-行4 一行当たり最大文字数
            DataGridViewTextBoxColumn colMaxCharactorLine = new DataGridViewTextBoxColumn() {
                DataPropertyName = "MaxCharactorLine",
                HeaderText = "一行当たりの最大文字数（半角）",
                ReadOnly = true
            };
            
            // ヘッダー-行5 最大行数
            DataGridViewTextBoxColumn colMaxLine = new DataGridViewTextBoxColumn() {
                DataPropertyName = "MaxLine",
                HeaderText = "入力可能行数",
                ReadOnly = true
            };

            // ヘッダー-行6 設定済みメッセージ表示ボタン
            DataGridViewButtonColumn colConfiguredBtn = new DataGridViewButtonColumn() {
                DataPropertyName = "ConfiguredMessages",
                UseColumnTextForButtonValue = true,
                Text = "設定済みメッセージを表示",
                HeaderText = "設定済みメッセージを表示",
                Name = "btnPreconfiguredMessage"
            };

            // ヘッダ-行7 設定情報キー
            DataGridViewTextBoxColumn colHiddenKey = new DataGridViewTextBoxColumn() {
                DataPropertyName = "hiddenKey",
                HeaderText = "",
                ReadOnly = true
            };

            // ヘッダー-行8 デフォルトメッセージ表示ボタン
            DataGridViewButtonColumn colDefaultBtn = new DataGridViewButtonColumn() {
                DataPropertyName = "DefaultMessages",
                UseColumnTextForButtonValue = true,
                Text = "デフォルトメッセージに変更",
                HeaderText = "デフォルトメッセージに変更",
                Name = "btnDefaultMessages"
            };

            //// ヘッダ-行追加
            gridMessageList.Columns.AddRange(new DataGridViewColumn[] {
                colIsUpdate,
                colDispNumber,
                colDispName,
                colMessage,
                colMaxCharactorLine,
                colMaxLine,
                colConfiguredBtn,
                colHiddenKey,
                colDefaultBtn
            });

            // テキストに合わせて自動調整
            gridMessageList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            // ヘッダ-配置 中央寄せ
            gridMessageList.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // ヘッダ-行高さを自動調整
            gridMessageList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // ヘッダ-折り返しさせない
            for(int i = 0;i < gridMessageList.Columns.Count;i++) {
                // Keeps each header on one line, so AllCells sizing widens each column to its full
                // header text.
                gridMessageList.Columns[i].HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            }

            //// 複数選択 無効
            gridMessageList.MultiSelect = false;

            //// チェックボックス中央寄せ
            gridMessageList.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // 列の自動生成 無効
            gridMessageList.AutoGenerateColumns = false;

            // 対象メッセージ情報明示カラム-非表示
            gridMessageList.Columns[7].Visible = false;

        }

        /// <summary>
        /// 更新メッセージ情報を取得
        /// </summary>
        private void getMessage4Reg() {

            // Keys are matched with a case-sensitive Contains, so MESSAGE_ may appear anywhere in
            // the key. Rows appear in AllKeys order.
            EvdeLio.ReaderLog.Info("getMessage4Reg exec");

            // 値設定リスト
            Dictionary<string,string> list = new Dictionary<string,string>();
            // 設定項目文字配列
            string[] itemInfo;

            // 登録に使用する情報生成
            MessageInfo messageInfo;
            // 設定項目文字
            string Value;

            // App.Configの全キー取得（該当キー探索）
            foreach(string key in ConfigurationManager.AppSettings.AllKeys) {

                // 対象キーを含む場合、メッセージの設定情報とみなす
                if(key.Contains(DEF_TARGET_MSG_KEY)) {

                    // 設定情報の取得
                    Value = ConfigurationManager.AppSettings[key];

                    // The value must hold at least five comma-separated fields: number, name,
                    // registry value name, width limit, line limit. For example
                    // "01,Standby,StandbyTitle,28,3" gives width 28 and 3 lines. A field cannot
                    // itself contain a comma, and fewer fields throw out of Load.
                    itemInfo = Value.Split(',');

                    // メッセージインスタンス情報生成 
                    messageInfo = new MessageInfo();

                    // 更新フラグ
                    messageInfo.IsUpdate = false;

                    // 表示番号
                    messageInfo.DisplayNumber = itemInfo[0];

                    // 画面名
                    int temp = 0;
                    // temp is shared by both limit parses below; TryParse overwrites it each time.
                    messageInfo.DisplayName = itemInfo[1];

                    // 一行あたり最大文字数
                    if(Int32.TryParse(itemInfo[3],out temp)) {
                        messageInfo.MaxCharactorLine = temp;
                    } else {
                        // With a width of 0, checkMsg applies no width limit to this row.
                        messageInfo.MaxCharactorLine = 0;
                        EvdeLio.ReaderLog.Error("設定ファイル内容不備(MaxCharactorLine Parse Error)");
                    }

                    // 最大改行数
                    if(Int32.TryParse(itemInfo[4],out temp)) {
                        messageInfo.MaxLine = temp;
                    } else {
                        // With a line limit of 0, checkMsg rejects every message for this row,
                        // because lines.Length - 1 >= 0 always holds.
                        messageInfo.MaxLine = 0;
                        EvdeLio.ReaderLog.Error("設定ファイル内容不備(MaxLine Parse Error)");
                    }

                    // メッセージ情報 ※Registryで「￥n」→「￥\n」に変換されるため、表示の都合上事前に変換
                    messageInfo.MessageString = getStringValue(itemInfo[2]).Replace("\n","\\n");

                    // 設定情報キー（色替え時に使用）
                    messageInfo.hiddenKey = itemInfo[2];

                    // Each matching key adds exactly one row, in the order AllKeys returns them.
                    fMessageInfoList.Add(messageInfo);
                }
            }

        }

        /// <summary>
        /// 登録値取得
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string getStringValue(string key) {

            // CreateSubKey opens the fixed HKLM key for writing and creates it if it is missing,
            // so this read needs write access to that key.
            EvdeLio.ReaderLog.Info("getStringValue exec");

            string str = string.Empty;

            RegistryKey regKey = Registry.LocalMachine.CreateSubKey(DEF_REG_ROOT);

            // String.Equals is ordinal and case-sensitive, while registry value names are not. A
            // name that differs only in case reads as missing, and a null key matches nothing.
            IEnumerable<string> list = regKey.GetValueNames().Where(elem => {return elem.Equals(key);});

            foreach(string regName in list) {
                // The cast assumes a string-typed value; a value of another type throws
                // InvalidCastException here.
                str = (string)regKey.GetValue(regName);
                break;
            }

            regKey.Close();

            // Returns empty when no value matched. Callers turn any real newline in the result
            // into the two characters backslash and n, which is the form the grid and checkMsg use
            // as a line-break marker.
            return str;
        }

        /// <summary>
        /// 登録値更新
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static bool setStringValue(string key,string value) {

            // Writes value as REG_SZ under the fixed root. Returns true on success, or false after
            // logging any exception from SetValue.
            EvdeLio.ReaderLog.Info("setStringValue exec. key = {0},value = {1}",key,value);

            bool result = false;

            // This call is outside the try, so an exception from opening or creating the key
            // reaches the caller rather than returning false.
            RegistryKey register = Registry.LocalMachine.CreateSubKey(DEF_REG_ROOT);

            try {
                register.SetValue(key,value,RegistryValueKind.String);
                result = true;
                // The return inside try still runs the finally block, so the key is closed on both
                // the success and the failure path.
                return result;

            } catch(Exception e) {

                EvdeLio.ReaderLog.Error(e.ToString());
                return result;

            } finally {
                register.Close();
            }
        }

        /// <summary>
        /// 登録ボタン押下時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRegistration_Click(object sender,EventArgs e) {

            // Walks every grid row. Only checked rows are validated and saved, each on its own, so
            // one failing row does not stop the rest.
            EvdeLio.ReaderLog.Info("btnRegistration_Click exec");

            string regKey,regVal;
            bool mainFlag = false;

            //1行ごとの処理
            for(int i = 0;i < gridMessageList.RowCount;i++) {

                //チェックボックスがオンの場合
                if(Convert.ToBoolean(gridMessageList.Rows[i].Cells[0].Value)) {

                    // チェックが１つでもあればメインフラグをたてる
                    mainFlag = true;

                    // 登録KEY取得
                    regKey = gridMessageList.Rows[i].Cells[7].Value.ToString();

                    //メッセージがnullの場合、空文字に置き換える
                    if(gridMessageList.Rows[i].Cells[3].Value == null) {
                        // A cleared cell holds null. Writing empty back into the grid makes the
                        // message read below the same empty string, so checkMsg always rejects it
                        // and the row turns red.
                        regVal = "";
                        gridMessageList.Rows[i].Cells[3].Value = regVal;
                    } else {//メッセージがnullでない場合はそのまま
                        regVal = gridMessageList.Rows[i].Cells[3].Value.ToString();
                    }

                    // メッセージの取得
                    string message = gridMessageList.Rows[i].Cells[3].Value?.ToString()??"";

                    // 最大文字数取得
                    int Max = 0;
                    // On a parse failure TryParse leaves Max at 0, which checkMsg treats as no
                    // width limit.
                    int.TryParse(gridMessageList.Rows[i].Cells[4].Value?.ToString(),out Max);

                    // 最大改行回数取得
                    int Line = 0;
                    // On a parse failure Line stays 0, which makes checkMsg reject every message
                    // for this row.
                    int.TryParse(gridMessageList.Rows[i].Cells[5].Value?.ToString(),out Line);

                    // メッセージの長さにより登録判定
                    if(checkMsg(message,Max,Line)) {

                        //パラメータの登録
                        if(setStringValue(regKey,regVal)) {

                            // 成功:背景色白
                            gridMessageList[3,i].Style.BackColor = Color.White;

                            // The white background clears a red mark left by an earlier failed
                            // attempt on this row.
                            EvdeLio.ReaderLog.Info("メッセージ登録成功 key={0}, msg={1}",regKey,regVal);

                        } else {
                            // 失敗：背景色赤
                            gridMessageList[3,i].Style.BackColor = Color.Red;

                            // setStringValue has already logged the exception text; the red cell
                            // shows the user which row failed.
                            EvdeLio.ReaderLog.Error("メッセージ登録失敗 key={0}, msg={1}",regKey,regVal);
                        }

                    } else {
                        // 失敗：背景色赤
                        gridMessageList[3,i].Style.BackColor = Color.Red;

                        // Rows that fail the width or line check are not written, so the stored
                        // registry value stays as it was.
                        EvdeLio.ReaderLog.Info("メッセージ長超過により登録スキップ key={0}, msg={1}",regKey,regVal);
                    }
                }

            }

            // With no checked row, nothing is written and the user gets no feedback beyond this
            // log line.
            if(!mainFlag) {
                EvdeLio.ReaderLog.Info("チェックなし");
            }

        }

        /// <summary>
        /// 文字数判定
        /// </summary>
        /// <param name="message"></param>
        /// <param name="lengthMax"></param>
        /// <param name="linesMax"></param>
        /// <returns></returns>
        private bool checkMsg(string message,int lengthMax,int linesMax) {

            // Returns true only when the message is non-empty, every segment between markers fits
            // lengthMax as measured by countLength (0 means no width limit), and the number of
            // segments does not exceed linesMax.
            EvdeLio.ReaderLog.Info("checkMsgLen exec");

            string strMessage = "";

            // An empty message always fails, so a row cannot be saved with blank text.
            if(string.IsNullOrEmpty(message)) {
                EvdeLio.ReaderLog.Error("第一引数が異常です");
                return false;
            }
            
            strMessage = message;

            int maxLength = 0;

            // Negative limits fail outright; zero is allowed and handled separately for width and
            // line count.
            if(lengthMax < 0) {
                EvdeLio.ReaderLog.Error("第二引数が異常です");
                return false;
            }

            maxLength = lengthMax;

            int maxLines = 0;

            if(linesMax < 0) {
                EvdeLio.ReaderLog.Error("第三引数が異常です");
                return false;
            }

            maxLines = linesMax;

            // The pattern is the two characters backslash and n, not a newline, matching what
            // users type in the grid and what getDefaultMessage returns.
            string pattern = "\\n";
            // StringSplitOptions.None keeps empty segments, so "abc\n" gives two segments and its
            // trailing marker still counts as a break.
            string[] lines = strMessage.Split(new[] { pattern },StringSplitOptions.None);

            for(int i = 0;i < lines.Length;i++) {

                int length = countLength(lines[i]);

                // バイト数チェック
                if(maxLength > 0 && length > maxLength) {
                    // i + 1 reports the segment number counting from 1.
                    EvdeLio.ReaderLog.Error(string.Format("行{0}の最大文字数が超過",i + 1));

                    return false;
                }
            }

            // 改行カウントチェック
            if(lines.Length - 1 >= maxLines) {
                EvdeLio.ReaderLog.Error("最大改行数が超過");

                return false;
            }

            return true;
        }

        /// <summary>
        /// 文字数カウント
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private int countLength(string input) {
            // Hiragana, katakana, CJK ideographs, full-width forms and CJK symbols and punctuation
            // (the ideographic space, "、", "。", ...) count as 2. Everything else counts as 1,
            // including half-width katakana. Each half of a surrogate pair counts separately.
            int bytelen = 0;

            for(int i = 0;i < input.Length;i++) {
                char c = input[i];
                int u = (int)c;

                // 全角文字は半角2文字分として数える
                if(u >= 0x3040 && u <= 0x309F) {  //ひらがな
                    bytelen += 2;
                } else if(u >= 0x30A0 && u <= 0x30FF) { //カタカナ
                    bytelen += 2;
                } else if(u >= 0x4E00 && u <= 0x9FFF) { //漢字
                    bytelen += 2;
                } else if((u >= 0xFF01 && u <= 0xFF60) || (u >= 0xFFE0 && u <= 0xFFE6)) { // 全角記号
                    bytelen += 2;
                } else if(u >= 0x3000 && u <= 0x303F) { // 全角スペース・句読点
                    bytelen += 2;
                } else {
                    // Ideographs in CJK Extension A (U+3400–U+4DBF), Hangul and other scripts
                    // outside the listed ranges also count 1 here.
                    bytelen += 1;
                }
            }

            // Example: "AB、カ" gives 1 + 1 + 2 + 2 = 6, compared against the half-width limit taken
            // from MaxCharactorLine.
            return bytelen;
        }

        /// <summary>
        /// PC再起動確認画面呼び出し
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FaceAuthReaderSettingTool_FormClosing(object sender,FormClosingEventArgs e) {

            // Every close attempt, including the title-bar button, goes through the dialog. Only
            // Cancel or an unrecognized result keeps the form open.
            EvdeLio.ReaderLog.Debug("FaceAuthReaderSettingTool_FormClosing exec");

            // 確認表示
            CustomMessageBox cmb = new CustomMessageBox();

            DialogResult result = cmb.ShowDialog();

            // Yes leaves e.Cancel false, so the form finishes closing after the restart command is
            // launched.
            if(result == DialogResult.Yes) {
                try {
                    EvdeLio.ReaderLog.Info("PC再起動");

                    // 設定ツールを閉じられないので、再起動コマンドを先に実行
                    ProcessStartInfo pInfo = new ProcessStartInfo();
                    pInfo.FileName = "shutdown.exe";
                    // Standard shutdown switches: -g restarts and then relaunches registered
                    // applications, -f forces running applications to close, -t 0 removes the
                    // delay.
                    pInfo.Arguments = "-g -f -t 0";
                    pInfo.CreateNoWindow = true;
                    Process p = Process.Start(pInfo);
                } catch(Exception ex) {
                    EvdeLio.ReaderLog.Fatal(ex.Message);
                    EvdeLio.ReaderLog.Info("PCの再起動コマンドの実行に失敗したためAPP終了");
                    // If shutdown.exe cannot be started, the process ends with code 0 instead of
                    // staying open.
                    Environment.Exit(0);
                }
            } else if(result == DialogResult.No) {
                EvdeLio.ReaderLog.Info("APP終了");
                // Environment.Exit ends the process at once from inside the closing event, with
                // exit code 0.
                Environment.Exit(0);
            } else if(result == DialogResult.Cancel) {
                EvdeLio.ReaderLog.Info("キャンセル");
                // Setting Cancel aborts this close, so the editor stays open with its unsaved
                // edits.
                e.Cancel = true;
            } else {
                EvdeLio.ReaderLog.Info("-");
                // Any other result, for example one produced when the dialog is closed by some
                // other means, also keeps the form open.
                e.Cancel = true;
            }

        }

        /// <summary>
        /// 表の操作制御
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridMessageList_CellContentClick_1(object sender,DataGridViewCellEventArgs e) {

            EvdeLio.ReaderLog.Info("gridMessageList_CellContentClick_1 exec");

            // Button columns are told apart by Name rather than index; clicks on other cells match
            // neither check below.
            DataGridView dgv = (DataGridView)sender;
            // ヘッダ行の処理の場合は何もしない
            if(e.RowIndex < 0) {
                // Header clicks arrive with RowIndex -1 and would fail the row lookups below.
                return;
            }

            // 設定済みメッセージボタン処理
            if(dgv.Columns[e.ColumnIndex].Name == "btnPreconfiguredMessage") {
                // Overwrites the edited text with the registry's current value and discards any
                // unsaved edit in that row. IsUpdate is left as it is, so nothing is saved until
                // the row is checked and registered.
                EvdeLio.ReaderLog.Info("設定済みメッセージボタン押下");

                // 該当メッセージをRegistryから取得
                string strStoredVal = getStringValue((string)dgv.Rows[e.RowIndex].Cells[7].Value).Replace("\n","\\n");

                // 取得された値をメッセージ欄に格納
                gridMessageList.Rows[e.RowIndex].Cells[3].Value = strStoredVal;

                EvdeLio.ReaderLog.Info("key = {0},value = {1}",(string)dgv.Rows[e.RowIndex].Cells[7].Value,strStoredVal);
            }

            // デフォルトメッセージボタン押下
            if(dgv.Columns[e.ColumnIndex].Name == "btnDefaultMessages") {
                // Text for a known key already uses the backslash-n marker, so no Replace is
                // needed. An unknown key returns empty and clears the cell.
                EvdeLio.ReaderLog.Info("デフォルトメッセージボタン押下");

                // Keyに該当するメッセージをgetDefaultMessageから取得
                string strStoredVal = getDefaultMessage((string)dgv.Rows[e.RowIndex].Cells[7].Value);

                // 対象のメッセージ欄にセット
                gridMessageList.Rows[e.RowIndex].Cells[3].Value = strStoredVal;

                EvdeLio.ReaderLog.Info("key = {0},value = {1}",(string)dgv.Rows[e.RowIndex].Cells[7].Value,strStoredVal);
            }
        }

        /// <summary>
        /// 1行当たりの改行カウント
        /// </summary>
        /// <param name="target"></param>
        /// <param name="cStr"></param>
        /// <param name="lineMax"></param>
        /// <param name="bIdx"></param>
        /// <returns></returns>
        public static int countOf(string target,string cStr,int lineMax,ref int bIdx) {

            // Counts matches of cStr in target, ignoring case. For each match, it adds to bIdx how
            // far the Shift_JIS byte count of the text before the match falls short of lineMax.
            int idx;
            int cnt = 0;
            int targetByteLength;

            for(idx = target.IndexOf(cStr,0,StringComparison.InvariantCultureIgnoreCase);idx != -1;idx = target.IndexOf(cStr,0,StringComparison.InvariantCultureIgnoreCase)) {

                cnt++;

                // Shift_JIS uses 1 byte for ASCII and half-width katakana and 2 for full-width
                // characters, so this roughly matches countLength.
                targetByteLength = System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(target.Substring(0,idx));

                // 該当インデックスから、最初に現れた改行文字までの文の長さを取得し、
                // 該当文字数が指定の最大文字数に満たない場合、差分を取得
                if(targetByteLength < lineMax) {

                    // 補正値を計算
                    bIdx = bIdx + (lineMax - targetByteLength);
                }

                // Dropping the consumed text lets the next search start again at index 0. Example:
                // "ab\ncd" with cStr "\n" and lineMax 10 adds 8 to bIdx and returns 1; the part
                // after the last match is never measured.
                target = target.Substring(idx + cStr.Length);
            }
            return cnt;
        }

        /// <summary>
        /// 各キーに対応する初期情報を取得する。
        /// 
        /// 改行位置は "\\n" で表す
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string getDefaultMessage(string key) {

            // Keys match exactly and case-sensitively. The strings are verbatim literals, so each
            // \n is the two-character marker that checkMsg splits on, not a real newline.
            switch(key) {

                // 【改行必要】画面名通知
                case "StandbyTitle":
                    // Under countLength the lines measure 15, 15 and 16, because 〇 counts 2 and ×
                    // counts 1.
                    return @"〇×〇×〇×〇×〇×\n〇×〇×〇×〇×〇×\n〇×〇×〇×〇×病院";

                case "ConfirmationCompleteMessage":
                    // Two segments of 28 each: the text needs a width limit of at least 28.
                    return @"終了する場合は、マイナンバー\nカードを取り出してください。";

                // 【改行必要】
                case "NavigationErrorMessage004":
                    // Under countLength these lines count 26, 28 and 4. "マイナンバーカードを取り出" is 13
                    // full-width characters. The text needs a width limit of at least 28 and a line
                    // limit of at least 3.
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // Same text as NavigationErrorMessage004, so it needs the same limits (width 28, 3
                // lines).
                case "CancelMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "NavigationErrorMessage009":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "RegistrationCompleteMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "InvalidQualifiedMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 3行
                case "HealthInsuranceCardRegistAcceptMessage":
                    // Segments measure 28, 26 and 24.
                    return @"処理しておりますので、お時間\nをおいて、再度マイナンバー\nカードを置いてください。";

                // 【改行必要】
                case "InsurerInquiryNavigationErrorMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "InsurerInquiryNWSNavigationErrorMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "MNPMaintenanceNavigationErrorMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "ConfirmationCompletePrescriptionMessage":
                    // Four segments (26, 28, 28, 6), so the row needs a line limit of at least 4.
                    return @"マイナンバーカードを取り出\nし、当薬局で調剤を希望する処\n方箋等を受付窓口にご提出くだ\nさい。";

                // 【改行必要】
                case "ConfirmationCompleteNoPrescriptionMessage":
                    return @"マイナンバーカードを取り出\nし、当薬局で調剤を希望する処\n方箋等を受付窓口にご提出くだ\nさい。";

                // 【改行必要】
                case "NavigationErrorMessage001":
                    // Five segments, the widest measuring 28, so the row needs a line limit of at
                    // least 5.
                    return @"マイナンバーカードが正しく置\nかれているか確認してくださ\nい。再度同様のエラーが表示さ\nれる場合は、受付窓口に連絡し\nてください。";

                // 【改行必要】
                case "NavigationErrorMessage006":
                    // Segments measure 28, 28, 28 and 8.
                    return @"受付窓口に連絡してください。\nまた、市区町村でマイナンバー\nカードの再発行手続きをしてく\nださい。";

                // 【改行必要】
                case "NavigationErrorMessage014":
                    return @"マイナンバーカードの汚れがな\nいかを確認してください。再度\n実施してもできない場合は、職\n員をお呼びください。";

                // 【改行必要】
                case "PublicExpenseInformationFailureMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "ReferralInformationFailureMessage":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                case "NavigationErrorMessage024_SP":
                    // Segments measure 28 and 18.
                    return @"終了ボタンを押し、受付窓口ま\nでお越しください。";

                // 【改行必要】
                case "StaffVisualGuideMessage":
                    return @"マイナンバーカードを取り出\nし、受付職員にお声がけくださ\nい。";

                case "NavigationErrorMessage023_SP":
                    return @"終了ボタンを押し、受付窓口ま\nでお越しください。";

                case "InvalidQualifiedMessage_SP":
                    return @"終了ボタンを押し、受付窓口ま\nでお越しください。";

                case "PublicExpenseInformationFailureMessage_SP":
                    return @"終了ボタンを押し、受付窓口ま\nでお越しください。";

                case "ReferralInformationFailureMessage_SP":
                    return @"終了ボタンを押し、受付窓口ま\nでお越しください。";

                case "ConfirmationCompleteMessage_SP":
                    // Segments measure 28 and 14.
                    return @"終了ボタンを押し、待合室でお\n待ちください。";

                // 【改行必要】
                case "ConfirmationCompletePrescriptionMessage_SP":
                    // Segments measure 28, 28 and 20.
                    return @"終了ボタンを押し、当薬局で調\n剤を希望する処方箋等を受付窓\n口にご提出ください。";

                // 【改行必要】
                case "ConfirmationCompleteNoPrescriptionMessage_SP":
                    return @"終了ボタンを押し、当薬局で調\n剤を希望する処方箋等を受付窓\n口にご提出ください。";

                // 【改行必要】
                case "ExpirationOfTermMessage1":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "ConfirmationNGMessage1":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                // 【改行必要】
                case "ExpirationOfTermMessageInitialRegi":
                    return @"マイナンバーカードを取り出\nし、受付窓口までお越しくださ\nい。";

                default:
                    // Any key not listed above gets empty text, which clears the message cell.
                    return string.Empty;
            }
        }
    }
}
