/*
 * Reads, writes and exports machine-wide registry values under one fixed subtree of the 64-bit
 * HKEY_LOCAL_MACHINE view, and decides from version numbers whether an install step is still
 * needed. HasVersion compares a stored version, read by TryGetCurrentVersion, with a dword found
 * by a plain line scan of a .reg file. RegistByRegFile applies a UTF-16 .reg file in file order
 * after ParseRegFile joins continuation lines and decodes each entry. ExportRegFile walks a key
 * tree depth first and writes the same text forms that the parser accepts for dword, string and
 * hex(2) values. Each method opens and disposes its own keys, so only the path constants are
 * shared.
 */
using EvdeLio;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace Setup
{
    public static class RegistryEdit
    {
        /// <summary>
        /// Each member's ToString() text is used as the registry value name under REGISTRY_PATH, so
        /// renaming a member changes which value is read or written.
        /// </summary>
        public enum VersionKey
        {
            // NOTE: 悪意あるツールの影響を避けるため、基本的に数字を探して更新するのではなく、このkey管理
            AppsVersion,
            ModelVersion,
            FaceAuthLibVersion,
            UpdaterVersion,
            /// <summary>
            /// The obsolete attribute is set with error true, so any reference to this member fails
            /// to compile, while the member itself stays in the enum.
            /// </summary>
            [Obsolete("未使用", true)] DriversVersion,
            MonitorVersion,
            CardreaderDriverVersion,
            TenkeyVersion,
            KibanVersion,
            AudioFilesVersion,
            LatestVersion,
            HardwareVersion,
            Monitor_FirmwareVersion,
            Cardreader_FirmwareVersion,
            Tenkey_FirmwareVersion,
            Kiban_FirmwareVersion,
            FaceCamera_FirmwareVersion,
            OcrCamera_FirmwareVersion,
            AudioCodec_FirmwareVersion,
            DriverPackageVersion,
            // インストーラがエラー時に0に戻す設定値 (同名のレジストリ値)
            T3_CURRENT_VER,
            T3_LATEST_VER,
            T3_CHANGE_IMG_VER,
            T3_DRIVER_VER,
            T3_DELAY,
            T3_DELAY_HOUR,
            T3_PLACEMENT,
            T3_UPDATE,
            T3_REBOOT,
        }

        /// <summary>
        /// .reg ファイルから解析した登録エントリ
        /// </summary>
        private struct RegEntry
        {
            /// <summary>
            /// Path relative to HKEY_LOCAL_MACHINE, because the parser has already removed that
            /// prefix.
            /// </summary>
            public string SubKeyPath;
            /// <summary>
            /// Null marks an entry that only declares a key from a bracket header, and an empty
            /// string marks the default value written as @.
            /// </summary>
            public string? ValueName;
            public RegistryValueKind Kind;
            /// <summary>
            /// Holds a boxed int for DWord, a string for String and ExpandString, and null for
            /// key-only entries.
            /// </summary>
            public object? Value;
        }


        /// <summary>
        /// 顔認証付きカードリーダアプリ認証設定ツールで既に登録されているレジストリより
        /// 初回起動有無、テスト有無、カラーコード、連携アプリ1、
        /// "連携アプリ1実行ファイル名"、連携アプリ1実行パス、
        /// "連携アプリ1Delayed","連携アプリ1Forcably"、連携アプリ2をそれぞれ取得（同名の項目が存在）
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object GetValue(string key)
        {
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、FirsttimeFlag、BoolType
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、TestModeFlag、BoolType
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、LEDSetting、LONG
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ1、String
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ1実行ファイル名、String
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ1実行パス、String
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ1Delayed、DWORD(32ビット)
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ1Forcably、DWORD(32ビット)
            //SOFTWARE\Lorvolin\FaceAuthReader\FixedMessage\Ja、連携アプリ2、String

            using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using RegistryKey regkey = baseKey.CreateSubKey(FIXED_PATH_AUTHENTICATESETTINGTOOL);

            // Returns null when the named value is absent; CreateSubKey above opens the key and
            // creates it if it is missing.
            return regkey.GetValue(key.ToString());
        }
        /// <summary>
        /// アプデ用 .reg（単一DWORD想定）から指定名（例: "AppsVersion"）の値を解析して取得する。
        /// 見つからなければ最初の DWORD を返す。取得失敗時は false。
        /// </summary>
        private static bool TryReadDwordFromRegFile(string registryFile, string? targetValueNameOrNull, out uint regValue)
        {
            // Set first so that every false return leaves the out value at 0.
            regValue = 0;

            if (!File.Exists(registryFile))
            {
                Logger.WriteLog("レジストリファイルが存在しません。[" + registryFile + "]", nameof(HasVersion));
                return false;
            }

            // Lines are read with byte order mark detection, so a UTF-16 .reg file that has a BOM
            // is decoded correctly.
            foreach (var raw in File.ReadAllLines(registryFile))
            {
                // With a name given, any line that does not contain the quoted name
                // (case-insensitive) is skipped; with null or empty, the first line holding a
                // usable dword wins.
                if (!string.IsNullOrEmpty(targetValueNameOrNull) &&
                    raw.IndexOf("\"" + targetValueNameOrNull + "\"", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                // Example: "AppsVersion"=dword:0000012c gives the tail 0000012c, which parses to
                // 300.
                int dwordIndex = raw.IndexOf("dword:", StringComparison.OrdinalIgnoreCase);
                if (dwordIndex < 0) continue;

                // dword:XXXXXXXX の 16進部分だけ抜く
                string tail = raw.Substring(dwordIndex + "dword:".Length).Trim();
                // Counts leading hex digits so that anything after them, such as a trailing
                // comment or space, is cut off before parsing.
                int endIndex = 0;
                while (endIndex < tail.Length)
                {
                    char c = tail[endIndex];
                    bool isHex =
                        (c >= '0' && c <= '9') ||
                        ('a' <= c && c <= 'f') ||
                        ('A' <= c && c <= 'F');
                    if (!isHex) break;
                    endIndex++;
                }
                // Nothing usable follows "dword:", so the scan moves on to the next line.
                if (endIndex == 0) continue;

                tail = tail.Substring(0, endIndex);

                // A digit run whose value does not fit in 32 bits fails here, and the scan goes on
                // to later lines instead of returning.
                if (uint.TryParse(tail, System.Globalization.NumberStyles.HexNumber, null, out regValue))
                {
                    Logger.WriteLog($"レジストリファイルのバージョン情報を取得しました. File=[{registryFile}] ValueName=[{targetValueNameOrNull ?? "(first dword)"}] Value=[{regValue}]", nameof(HasVersion));
                    return true;
                }
            }

            Logger.WriteLog("レジストリファイルからバージョン情報(dword)を取得できませんでした. File=[" + registryFile + "] ValueName=[" + (targetValueNameOrNull ?? "(first dword)") + "]", nameof(HasVersion));
            return false;
        }


        /// <summary>
        /// Returns true only when a non-zero installed version is at least the file's version.
        /// Example: a stored value of 300 against dword:0000012c (300) gives true, while against
        /// 0000012d (301) it gives false. A missing or unparsable stored value, or an unreadable
        /// file, also gives false.
        /// </summary>
        public static bool HasVersion(VersionKey key, string RegistryFile)
        {
            if (TryGetCurrentVersion(key, out uint CurrentVersion))
            {
                // appsインストーラのapps_setting.regから AppsVersion を引っ張る
                string? valueName = null;
                // Only AppsVersion paired with a file named apps_setting.reg searches for a named
                // value; every other case takes the first dword in the file.
                if (key == VersionKey.AppsVersion &&
                    string.Equals(Path.GetFileName(RegistryFile), "apps_setting.reg", StringComparison.OrdinalIgnoreCase))
                {
                    valueName = "AppsVersion";
                }

                if (!TryReadDwordFromRegFile(RegistryFile, valueName, out uint regValue))
                {
                    // reg読めない時点で安全側：False扱い（更新とみなす）にしておく
                    return false;
                }

                // 〇.〇.〇 or 〇.〇.〇.〇 実際に運用されてないバージョン番号が侵入した場合、等しいイコールよりもそれより大きいかどうかという点で弾く
                // Falseの時のみアップデートをすればよくて不都合はない
                return CurrentVersion != 0 && CurrentVersion >= regValue;
            }

            // No readable installed version, which is the same result as an outdated one.
            return false;
        }

        public static bool TryGetCurrentVersion(VersionKey key, out uint version)
        {
            using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using RegistryKey regkey = baseKey.CreateSubKey(REGISTRY_PATH)!;

            // The lookup uses the enum member name, for example "AppsVersion".
            object? v = regkey.GetValue(key.ToString());

            if (v is null)
            {
                version = 0;
                Logger.WriteLog($"レジストリキー[{key}] は存在しませんでした.", nameof(TryGetCurrentVersion));
                return false;
            }

            uint parsedVersion;

            switch (v)
            {
                // A registry DWORD comes back as int; in the default unchecked context, -1 becomes
                // 4294967295.
                case int i:
                    parsedVersion = (uint)i;
                    break;

                case uint u:
                    parsedVersion = u;
                    break;

                // The decimal parse runs first, so "10" reads as 10, not 16; only strings such as
                // "1a" fall through to the hex parse.
                case string s:
                    // 10進数・16進数 両対応
                    if (!uint.TryParse(s, out parsedVersion) && !uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out parsedVersion))
                    {
                        Logger.WriteLog($"レジストリキー[{key}] の値[{s}]を数値に変換できませんでした。", nameof(TryGetCurrentVersion));
                        version = 0;
                        return false;
                    }
                    break;

                // QWORD, binary and multi-string values end up here and count as not found.
                default:
                    Logger.WriteLog($"レジストリキー[{key}] の型[{v.GetType().FullName}]は想定外です。", nameof(TryGetCurrentVersion));
                    version = 0;
                    return false;
            }
            version = parsedVersion;
            Logger.WriteLog($"レジストリキー[{key}] から 値を取得しました. Value [{version}]", nameof(TryGetCurrentVersion));
            return true;
        }

        /// <summary>
        /// RegistryKey.SetValue infers the kind from the value: an int is stored as a DWORD and a
        /// string as a string. A uint is stored as its decimal string, for example "300", which
        /// TryGetCurrentVersion later reads back through the decimal parse.
        /// </summary>
        public static void RegistVersion(VersionKey key, object value)
        {
            if (value is not (int or uint or string))
                throw new ArgumentException("RegistVersion には int/uint/string のみ指定可能です。", nameof(value));
            using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using RegistryKey regkey = baseKey.CreateSubKey(REGISTRY_PATH)!;
            Logger.WriteLog($"[レジストリキー:{REGISTRY_PATH}\\{key}, 値:{value}] を登録します", nameof(RegistVersion));
            regkey.SetValue(key.ToString(), value);
        }


        /// <summary>
        /// 引数の配列情報から、レジストリ登録を行う.
        /// 配列物の仕様は、DataModelクラスにて行う.
        /// </summary>
        /// <param name="dataList"></param>
        public static void Regist(List<Data> dataList)
        {
            //レジストリ更新
            Logger.WriteLog("情報をレジストリに登録します.", nameof(Regist));
            using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using RegistryKey regkey = baseKey.CreateSubKey(REGISTRY_PATH)!;


            #region 内部メソッド

            // The local function captures regkey, so one open key serves the whole list and is
            // disposed only after ForEach returns.
            void subAction(Data d)
            {
                Logger.WriteLog($"登録情報:{d.Key}={d.Value}", nameof(Regist));
                // A value that is absent is always written. A value that exists is replaced only
                // when IsOverwrite is true.
                if (regkey.GetValue(d.Key) == null)
                {
                    //存在しなかったら登録.
                    regkey.SetValue(d.Key, d.Value);

                }
                else
                {
                    //存在する場合、IsOverwriteがtrueだったら書き込む.
                    if (d.IsOverwrite == true) regkey.SetValue(d.Key, d.Value);
                }
            }

            #endregion

            // Items apply in list order. When a key appears twice, the later item replaces the
            // earlier one only if the later item has IsOverwrite set.
            dataList.ForEach(subAction);

        }

        /// <summary>
        /// .reg ファイルを解析し、登録エントリのリストを返す。
        /// </summary>
        private static List<RegEntry> ParseRegFile(string regFilepath)
        {
            var entries = new List<RegEntry>();
            // The file is decoded as UTF-16, matching what ExportRegFile writes. Continuation
            // lines are joined before parsing, so a hex(2) list spread over several lines arrives
            // as one line.
            var lines = JoinContinuationLines(File.ReadAllLines(regFilepath, Encoding.Unicode));

            string? currentSubKey = null;

            foreach (var rawLine in lines)
            {
                string line = rawLine.Trim();
                // Blank lines, ';' comments and the "Windows Registry Editor" or "REGEDIT4" header
                // line carry no entries.
                if (string.IsNullOrEmpty(line) ||
                    line.StartsWith(";") ||
                    line.StartsWith("Windows Registry Editor", StringComparison.OrdinalIgnoreCase) ||
                    line.StartsWith("REGEDIT4", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A bracket header switches the current key. A header outside HKEY_LOCAL_MACHINE,
                // including a "[-...]" deletion header, sets the current key to null, so its
                // values are skipped until the next valid header.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string bracketed = line.Substring(1, line.Length - 2);
                    const string hklmPrefix = @"HKEY_LOCAL_MACHINE\";
                    if (!bracketed.StartsWith(hklmPrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        currentSubKey = null;
                        Logger.WriteLog("ParseRegFile: HKEY_LOCAL_MACHINE 以外のキーはスキップします。[" + bracketed + "]", nameof(ParseRegFile));
                        continue;
                    }
                    // Example: [HKEY_LOCAL_MACHINE\Software\X] gives the current key Software\X.
                    currentSubKey = bracketed.Substring(hklmPrefix.Length);
                    // A key-only entry is added for every header, so keys that hold no values are
                    // still created when the file is applied.
                    entries.Add(new RegEntry
                    {
                        SubKeyPath = currentSubKey,
                        ValueName = null,
                        Kind = RegistryValueKind.None,
                        Value = null,
                    });
                    continue;
                }

                if (currentSubKey is null)
                {
                    continue;
                }

                // The line is split at the first '=', which separates the value name from the
                // data.
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }

                string namePart = line.Substring(0, eq).Trim();
                string valuePart = line.Substring(eq + 1).Trim();

                string? valueName;
                if (namePart == "@")
                {
                    // @ stands for the key's default value, which the registry API addresses with
                    // an empty name.
                    valueName = string.Empty;
                }
                else if (namePart.StartsWith("\"") && namePart.EndsWith("\"") && namePart.Length >= 2)
                {
                    // Undoes the escaping that EscapeRegString applies: \\ becomes \ and \"
                    // becomes ".
                    valueName = namePart.Substring(1, namePart.Length - 2).Replace("\\\\", "\\").Replace("\\\"", "\"");
                }
                else
                {
                    Logger.WriteLog("ParseRegFile: 値名の形式が不正のためスキップします。[" + namePart + "]", nameof(ParseRegFile));
                    continue;
                }

                RegEntry entry;
                if (valuePart.StartsWith("dword:", StringComparison.OrdinalIgnoreCase))
                {
                    string hex = valuePart.Substring("dword:".Length).Trim();
                    // Example: dword:ffffffff parses to 4294967295 and is stored as the int -1,
                    // which is how a DWORD is held as Int32.
                    if (!uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint dwordValue))
                    {
                        Logger.WriteLog("ParseRegFile: DWORD 値の解析に失敗したためスキップします。[" + valueName + "]=[" + valuePart + "]", nameof(ParseRegFile));
                        continue;
                    }
                    entry = new RegEntry
                    {
                        SubKeyPath = currentSubKey,
                        ValueName = valueName,
                        Kind = RegistryValueKind.DWord,
                        Value = (int)dwordValue,
                    };
                }
                else if (valuePart.StartsWith("\"") && valuePart.EndsWith("\"") && valuePart.Length >= 2)
                {
                    // The surrounding quotes are removed and the same two escapes are undone as
                    // for value names.
                    string escaped = valuePart.Substring(1, valuePart.Length - 2);
                    string unescaped = escaped.Replace("\\\\", "\\").Replace("\\\"", "\"");
                    entry = new RegEntry
                    {
                        SubKeyPath = currentSubKey,
                        ValueName = valueName,
                        Kind = RegistryValueKind.String,
                        Value = unescaped,
                    };
                }
                else if (valuePart.StartsWith("hex(2):", StringComparison.OrdinalIgnoreCase))
                {
                    string hexBody = valuePart.Substring("hex(2):".Length).Trim();
                    // Any backslash left at the end is removed before the comma-separated bytes
                    // are decoded.
                    string? decoded = DecodeHexToUtf16String(hexBody.TrimEnd('\\').Trim());
                    if (decoded is null)
                    {
                        Logger.WriteLog("ParseRegFile: EXPAND_SZ 値のデコードに失敗したためスキップします。[" + valueName + "]", nameof(ParseRegFile));
                        continue;
                    }
                    entry = new RegEntry
                    {
                        SubKeyPath = currentSubKey,
                        ValueName = valueName,
                        Kind = RegistryValueKind.ExpandString,
                        Value = decoded,
                    };
                }
                else
                {
                    // hex:, hex(7):, hex(b): and "-" deletion lines all land here and are skipped.
                    Logger.WriteLog("ParseRegFile: 未対応の値型のためスキップします。[" + valueName + "]=[" + valuePart + "]", nameof(ParseRegFile));
                    continue;
                }

                entries.Add(entry);
            }

            Logger.WriteLog($"ParseRegFile: 解析完了。エントリ数=[{entries.Count}] File=[{regFilepath}]", nameof(ParseRegFile));
            return entries;
        }

        /// <summary>
        /// 末尾が '\' の行を次の行と連結する。
        /// </summary>
        private static string[] JoinContinuationLines(string[] lines)
        {
            // Example: the lines "A"=hex(2):41,00,\ and 00,00 join into "A"=hex(2):41,00,00,00.
            // Each line is trimmed first, and the trailing backslash is removed before joining.
            var result = new List<string>();
            var sb = new StringBuilder();
            foreach (var l in lines)
            {
                string t = l.Trim();
                if (t.EndsWith("\\"))
                {
                    sb.Append(t.Substring(0, t.Length - 1).Trim());
                    continue;
                }
                sb.Append(t);
                result.Add(sb.ToString());
                sb.Clear();
            }
            // Flushes a file whose last line still ends in a backslash, so its text is kept rather
            // than dropped.
            if (sb.Length > 0) result.Add(sb.ToString());
            return result.ToArray();
        }

        private static string? DecodeHexToUtf16String(string hexBody)
        {
            try
            {
                // Example: 41,00,42,00,00,00 gives six bytes that decode as UTF-16 to "AB"
                // followed by a null, and the null is trimmed.
                var hexParts = hexBody.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var bytes = new byte[hexParts.Length];
                for (int i = 0; i < hexParts.Length; i++)
                {
                    // A part that is not valid hex throws, and the catch turns that into a null
                    // return so the caller skips the value.
                    bytes[i] = Convert.ToByte(hexParts[i].Trim(), 16);
                }
                return Encoding.Unicode.GetString(bytes).TrimEnd('\0');
            }
            catch (Exception ex)
            {
                Logger.WriteLog("DecodeHexToUtf16String: デコードに失敗しました。[" + ex.Message + "]", nameof(ParseRegFile));
                return null;
            }
        }

        public static void RegistByRegFile(string regFilepath)
        {
            Logger.WriteLog("RegistByRegFile(Start): [" + regFilepath + "]", nameof(RegistByRegFile));

            // A missing file stops the call before any key is touched, whereas bad lines inside an
            // existing file are only logged and skipped.
            if (!File.Exists(regFilepath))
            {
                throw new FileNotFoundException("レジストリの登録ができませんでした。[" + regFilepath + "]");
            }

            foreach (var entry in ParseRegFile(regFilepath))
            {
                // Header entries come before their values in the list, so each key is created
                // before anything is written into it.
                if (entry.ValueName is null)
                {
                    // 値なしエントリ（キーの存在のみ宣言）
                    using var baseKeyOnly = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    // CreateSubKey opens the key when it already exists, so applying the same file
                    // twice causes no error.
                    using var subKeyOnly = baseKeyOnly.CreateSubKey(entry.SubKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree)!;
                    Logger.WriteLog("RegistByRegFile: サブキーを作成しました。[" + entry.SubKeyPath + "]", nameof(RegistByRegFile));
                    continue;
                }

                using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                using var subKey = baseKey.CreateSubKey(entry.SubKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree)!;
                // The kind is passed explicitly, so a parsed DWORD is stored as a DWORD rather
                // than being inferred from the boxed value.
                subKey.SetValue(entry.ValueName, entry.Value!, entry.Kind);

                Logger.WriteLog($"RegistByRegFile: [{entry.SubKeyPath}] \"{entry.ValueName}\"=[{entry.Value}] ({entry.Kind})", nameof(RegistByRegFile));
            }

            Logger.WriteLog("RegistByRegFile(End): [" + regFilepath + "]", nameof(RegistByRegFile));
        }

        /// <summary>
        /// 指定したレジストリキー配下を書き出し、.reg形式のファイルを出力する。
        /// NOTE: サブキーパスは HKEY_LOCAL_MACHINE からの相対パスで指定すること。
        /// </summary>
        public static void ExportRegFile(string subKeyPath, string exportFilePath)
        {
            Logger.WriteLog("ExportRegFile(Start): SubKey=[" + subKeyPath + "] File=[" + exportFilePath + "]", nameof(ExportRegFile));

            if (string.IsNullOrEmpty(subKeyPath))
            {
                throw new ArgumentException("サブキーパスが指定されていません。", nameof(subKeyPath));
            }

            var sb = new StringBuilder();
            // The same header line that ParseRegFile skips when it reads a file back.
            sb.AppendLine("Windows Registry Editor Version 5.00");
            sb.AppendLine();

            using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            // Opened read-only; the call returns null when the key does not exist, and that case
            // is turned into an exception.
            using var targetKey = baseKey.OpenSubKey(subKeyPath);
            if (targetKey is null)
            {
                Logger.WriteLog("ExportRegFile: 指定されたキーが存在しません。[" + subKeyPath + "]", nameof(ExportRegFile));
                throw new ArgumentException($@"レジストリキーが存在しません。[HKEY_LOCAL_MACHINE\{subKeyPath}]");
            }

            ExportSubKey(targetKey, @"HKEY_LOCAL_MACHINE\" + subKeyPath, sb);

            // A missing parent directory is created. A bare file name has no directory part, so
            // the file goes to the current directory.
            string? dir = Path.GetDirectoryName(exportFilePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Written as UTF-16 with a byte order mark, which is the encoding ParseRegFile reads.
            File.WriteAllText(exportFilePath, sb.ToString(), Encoding.Unicode);
            Logger.WriteLog("ExportRegFile(End): [" + exportFilePath + "]", nameof(ExportRegFile));
        }

        /// <summary>
        /// アプリのルートキー配下を書き出し、.reg形式のファイルを出力する。
        /// </summary>
        public static void ExportRegFile(string exportFilePath)
        {
            // Exports the whole application root, so the Settings, Sound and FixedMessage keys are
            // included.
            ExportRegFile(@"Software\Lorvolin\FaceAuthReader", exportFilePath);
        }

        /// <summary>
        /// Writes the key's header and its values, then a blank line, then recurses into the
        /// subkeys, so every parent appears before its children, as in a regedit export.
        /// </summary>
        private static void ExportSubKey(RegistryKey key, string fullPath, StringBuilder sb)
        {
            sb.AppendLine("[" + fullPath + "]");

            foreach (var valueName in key.GetValueNames())
            {
                var kind = key.GetValueKind(valueName);
                // DoNotExpandEnvironmentNames keeps %VAR% placeholders in expandable strings, so
                // they are written out unexpanded.
                var rawValue = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                // An empty value name is the default value and is written as @, which the parser
                // maps back to an empty name.
                string namePart = string.IsNullOrEmpty(valueName) ? "@" : "\"" + EscapeRegString(valueName) + "\"";

                switch (kind)
                {
                    case RegistryValueKind.DWord:
                        // Example: the int -1 becomes ffffffff, and 300 becomes 0000012c because
                        // x8 pads to eight hex digits.
                        uint dw = unchecked((uint)(int)rawValue!);
                        sb.AppendLine($"{namePart}=dword:{dw:x8}");
                        break;
                    case RegistryValueKind.String:
                        sb.AppendLine(namePart + "=\"" + EscapeRegString((string)rawValue!) + "\"");
                        break;
                    case RegistryValueKind.ExpandString:
                        // A null terminator is appended, so "A" is written as 41,00,00,00.
                        var expBytes = Encoding.Unicode.GetBytes((string)rawValue! + "\0");
                        sb.AppendLine(namePart + "=hex(2):" + FormatHexBytes(expBytes));
                        break;
                    case RegistryValueKind.QWord:
                        // The eight bytes come out in the machine's byte order.
                        var qwBytes = BitConverter.GetBytes((long)rawValue!);
                        sb.AppendLine(namePart + "=hex(b):" + FormatHexBytes(qwBytes));
                        break;
                    case RegistryValueKind.Binary:
                        sb.AppendLine(namePart + "=hex:" + FormatHexBytes((byte[])rawValue!));
                        break;
                    case RegistryValueKind.MultiString:
                        var multiParts = (string[])rawValue!;
                        // Each string ends in a null, and one more null ends the list.
                        string joined = string.Join("\0", multiParts) + "\0\0";
                        var multiBytes = Encoding.Unicode.GetBytes(joined);
                        sb.AppendLine(namePart + "=hex(7):" + FormatHexBytes(multiBytes));
                        break;
                    default:
                        Logger.WriteLog($"ExportSubKey: 未対応の値型のためスキップします。[{valueName}] Kind=[{kind}]", nameof(ExportRegFile));
                        break;
                }
            }

            sb.AppendLine();

            foreach (var subName in key.GetSubKeyNames())
            {
                using var sub = key.OpenSubKey(subName);
                if (sub is not null)
                {
                    // Child paths are built by appending "\name" to the parent's full path.
                    ExportSubKey(sub, fullPath + @"\" + subName, sb);
                }
            }
        }

        private static string EscapeRegString(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again. Example: a"b\c becomes a\"b\\c.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        private static string FormatHexBytes(byte[] bytes)
        {
            var parts = new string[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Lowercase two-digit hex with no line wrapping, so each value fits on one line.
                parts[i] = bytes[i].ToString("x2");
            }
            return string.Join(",", parts);
        }


        /// <summary>
        /// 一般ユーザに対してもレジストリに対しての読み込み書き込み権限を付与
        /// </summary>
        public static void GrantFullControl()
        {
            var rules = new RegistrySecurity();
            // The rule allows read and write access for BUILTIN\Users, including creating subkeys,
            // and it is inherited by the subkeys below each key.
            var rule = new RegistryAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),   // ← これで "Users" を列挙
                RegistryRights.ReadKey | RegistryRights.WriteKey,   // 値の読取り/設定、サブキーの作成
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow
            );
            rules.AddAccessRule(rule);


            // ルートキー
            string defaultPath = @"SOFTWARE\Lorvolin\FaceAuthReader";
            // ルートキー取得
            using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            // The security passed at creation applies only to a newly created key;
            // SetAccessControl below applies the rule to a key that already existed as well.
            using var regkey1 = baseKey.CreateSubKey(defaultPath, RegistryKeyPermissionCheck.ReadWriteSubTree, rules);
            if (regkey1 is not null)
            {
                regkey1.SetAccessControl(rules);
            }


            // Audio Files
            using var regkey2 = baseKey.CreateSubKey(REGISTRY_PATH_SOUND, RegistryKeyPermissionCheck.ReadWriteSubTree, rules);
            if (regkey2 is not null)
            {
                regkey2.SetAccessControl(rules);
                // Audio Files/Ja
                using var subregkey2 = regkey2.CreateSubKey(@"Ja", RegistryKeyPermissionCheck.ReadWriteSubTree, rules);
                if (subregkey2 is not null)
                {
                    subregkey2.SetAccessControl(rules);
                }
            }
        }

        /// <summary>
        /// The key used by TryGetCurrentVersion, RegistVersion and Regist.
        /// </summary>
        public const string REGISTRY_PATH = @"Software\Lorvolin\FaceAuthReader\Settings";
        public const string REGISTRY_PATH_VERSION = @"Software\Lorvolin\FaceAuthReader\Settings";//4.0.9.9025以前
        public const string REGISTRY_PATH_SOUND = @"Software\Lorvolin\FaceAuthReader\Sound";
        /// <summary>
        /// The key read by GetValue.
        /// </summary>
        public const string FIXED_PATH_AUTHENTICATESETTINGTOOL = @"Software\Lorvolin\FaceAuthReader\FixedMessage\Ja";
    }
}
