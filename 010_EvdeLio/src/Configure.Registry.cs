/*
 * Reads and writes values under HKEY_LOCAL_MACHINE below DEF_REG_ROOT, naming each value with a
 * relative path such as "Settings\Name" that splitName turns into a key path and a value name.
 * Every read goes through getValue and every write through setValue, and each opens and disposes
 * its key while holding the one shared static lock. The typed helpers convert on top of these:
 * strings, multi-strings as lists, and DWORDs read back as int, with unsigned values stored as the
 * same bits. A missing key or value gives null, an empty list, DEF_GETINTVALUE_FAIL or the
 * caller's default instead of an exception.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvdeLio
{
    public partial class Configure
    {
        /// <summary>
        /// 設定の保存先（HKLM 配下）。値名の前に付く Settings\ などのサブキーはこの下に作られる。
        /// </summary>
        public const string DEF_REG_ROOT = @"Software\Lorvolin\FaceAuthReader";
        /// <summary>
        /// Each prefix ends in a backslash, so prefix plus value name forms a path that splitName
        /// can split; for example REG_SETTINGS + "Name" becomes key DEF_REG_ROOT\Settings and value
        /// Name.
        /// </summary>
        private const string REG_SETTINGS = @"Settings\";
        private const string REG_SOUND = @"Sound\Ja\";
        private const string REG_MESSAGE = @"VariableMessage\ja\";

        /// <summary>
        /// getInt32Value が値を読めなかった（未登録・数値でない）ことを表す戻り値。
        /// </summary>
        public const int DEF_GETINTVALUE_FAIL = int.MinValue;

        /// <summary>
        /// 登録値の読み書きを1つずつ行うためのロック（Mono のレジストリ エミュレーションでは、
        /// 同じキーを別スレッドで閉じると開いている側の操作が失敗するため）。
        /// </summary>
        private static readonly object registryLock = new object();

        /// <summary>
        /// 値名 "サブキー\値名" を、DEF_REG_ROOT からのキーのパスと値名に分ける。
        /// </summary>
        private static string splitName(string name, out string valueName)
        {
            // Splitting at the last backslash allows nested keys: "Sound\Ja\Beep" gives key
            // DEF_REG_ROOT\Sound\Ja and value "Beep". With no backslash, pos is -1, Substring(0)
            // keeps the whole name, and the value sits directly under the root.
            int pos = name.LastIndexOf('\\');
            valueName = name.Substring(pos + 1);
            return pos < 0 ? DEF_REG_ROOT : DEF_REG_ROOT + @"\" + name.Substring(0, pos);
        }

        /// <summary>
        /// 登録値を読む。キーまたは値がなければ null。
        /// </summary>
        private static object getValue(string name)
        {
            string path = splitName(name, out string valueName);
            lock (registryLock)
            {
                // OpenSubKey opens the key read-only and returns null if the key does not exist,
                // which is why the next line uses ?. and the method returns null.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                {
                    return key?.GetValue(valueName);
                }
            }
        }

        private static void setValue(string name, object value, RegistryValueKind kind)
        {
            string path = splitName(name, out string valueName);
            lock (registryLock)
            {
                // CreateSubKey creates any missing keys along the path, or opens an existing key
                // for writing, so callers can write without creating keys first.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                {
                    key.SetValue(valueName, value, kind);
                }
            }
        }

        /// <summary>
        /// 文字列の登録値。未登録なら null。
        /// </summary>
        internal static string getStringValue(string name)
        {
            return getValue(name)?.ToString();
        }

        /// <summary>
        /// 複数行文字列の登録値。未登録なら空のリスト。
        /// </summary>
        internal static List<string> getStringsValue(string name)
        {
            // A list comes back only when the value is a multi-string. A plain string or a number
            // also gives an empty list, and each call returns a new list.
            return getValue(name) is string[] lines ? lines.ToList() : new List<string>();
        }

        internal static void setStringValue(string name, string value)
        {
            setValue(name, value, RegistryValueKind.String);
        }

        internal static void setStringValue(string name, List<string> value)
        {
            setValue(name, value.ToArray(), RegistryValueKind.MultiString);
        }

        /// <summary>
        /// 数値の登録値。未登録または数値でなければ DEF_GETINTVALUE_FAIL。
        /// </summary>
        internal static int getInt32Value(string name)
        {
            object value = getValue(name);
            // The value counts only if it is stored as a DWORD (boxed int). A QWORD or a numeric
            // string gives the fail value, and a stored int.MinValue cannot be told apart from a
            // failed read.
            return value is int i ? i : DEF_GETINTVALUE_FAIL;
        }

        internal static void setInt32Value(string name, int value)
        {
            setValue(name, value, RegistryValueKind.DWord);
        }

        internal static void setUInt32Value(string name, uint value)
        {
            // The unchecked cast keeps the bits, so 0xFFFFFFFF is stored as the DWORD -1, and
            // getRegistry turns it back into 4294967295.
            setValue(name, unchecked((int)value), RegistryValueKind.DWord);
        }

        /// <summary>
        /// 符号なし数値の登録値。未登録または数値でなければ defaultValue（書き戻しはしない）。
        /// </summary>
        internal static uint getRegistry(string name, uint defaultValue)
        {
            object value = getValue(name);
            return value is int i ? unchecked((uint)i) : defaultValue;
        }
    }
}
