/*
 * Encrypts and decrypts strings with DPAPI at machine scope. The plain text is bound to this
 * machine by appending its MachineGuid registry value before protecting it and stripping that
 * value after unprotecting. Authenticate compares a plain string with the decrypted form of a
 * stored encrypted one.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace EvdeLio
{
    public class CryptUtil
    {
        public static string EncryptString(string input)
        {
            // Example: "abc" is protected as "abc" followed by the GUID text, so DecryptString can
            // only give back "abc" if it strips the same GUID.
            string plainText = input + GetMachineGuid();
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            byte[] optionalEntropy = null; // 必要に応じて補助エントロピーを使用

            // DPAPI を使用して暗号化
            byte[] protectedData = ProtectedData.Protect(
                data,
                optionalEntropy,
                DataProtectionScope.LocalMachine
            );

            // byte[]をbase64文字列に変換
            return Convert.ToBase64String(protectedData);
        }
        // Machine Guid を取得
        private static string GetMachineGuid()
        {
            // On 64-bit Windows the 64-bit registry view is opened explicitly, so the value is
            // read from the same place whether the process runs as 32-bit or 64-bit.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
            {
                return key?.GetValue("MachineGuid")?.ToString();
            }
        }

        public static string DecryptString(string input)
        {
            // base64文字列をbyte配列に変換
            byte[] data = Convert.FromBase64String(input);
            byte[] optionalEntropy = null; // 暗号化時に補助エントロピーを使用した場合は同じ値を使用

            byte[] unprotectedData = ProtectedData.Unprotect(
                data,
                optionalEntropy,
                DataProtectionScope.LocalMachine
            );
            // The GUID is removed after decoding, which reverses the append done in EncryptString.
            return Encoding.UTF8.GetString(unprotectedData).Replace(GetMachineGuid(), "");
        }

        public static bool Authenticate(string plainText, string encryptedText)
        {
            // Uses exact, case-sensitive string equality. Exceptions from Base64 decoding or
            // unprotecting are not caught and reach the caller.
            return DecryptString(encryptedText) == plainText;
        }
    }
}
