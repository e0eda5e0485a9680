/*
 * Converts between JSON text and objects of a caller-given type using DataContractJsonSerializer
 * over UTF-8 byte streams, with shared UTF-8 helpers for both directions. Reading turns any
 * failure into a logged warning and a null result, while writing lets exceptions reach the caller.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace EvdeLio
{
    public class CommConvert
    {
        /// <summary>
        /// Both helpers use this one UTF-8 instance, so encoding and decoding always agree.
        /// </summary>
        private static readonly Encoding encoding = Encoding.UTF8;

        public static object GetObjectFromJson(string jsonString, Type tp)
        {
            object obj = null;
            try
            {
                DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
                // Dictionaries are written as plain JSON objects keyed by their keys, and type
                // hints are added only where the declared type cannot identify the value.
                settings.UseSimpleDictionaryFormat = true;
                settings.EmitTypeInformation = EmitTypeInformation.AsNeeded;

                DataContractJsonSerializer ser = new DataContractJsonSerializer(tp, settings);

                // A null or empty jsonString becomes a null array here, so the MemoryStream
                // constructor throws and the catch returns null.
                using (MemoryStream MStream = new MemoryStream(encodeString4Bytes_UTF8(jsonString)))
                {
                    obj = ser.ReadObject(MStream);
                }
            }
            catch (Exception ex)
            {
                // Malformed JSON and type mismatches both end here, so callers must check for
                // null.
                ReaderLog.Warn("Convert error.msg = {0} ", ex.Message);
                try
                {
                    obj = null;
                }
                catch (Exception ex2)
                {
                    ReaderLog.Warn("Convert error.msg = {0} ", ex2.Message);
                }
            }

            return obj;
        }


        public static string SetJsonFromString(Type tp, object obj)
        {
            DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
            settings.UseSimpleDictionaryFormat = true;
            settings.EmitTypeInformation = EmitTypeInformation.AsNeeded;

            DataContractJsonSerializer ser = new DataContractJsonSerializer(tp, settings);
            string str = "";
            using (MemoryStream MStream = new MemoryStream())
            {
                // Unlike reading, serialization errors are not caught here.
                ser.WriteObject(MStream, obj);
                str = encodeBytes4String_UTF8(MStream.ToArray());
            }


            return str;
        }

        public static byte[] encodeString4Bytes_UTF8(string s)
        {
            // An empty string gives null, not an empty array.
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            return encoding.GetBytes(s);
        }

        public static string encodeBytes4String_UTF8(byte[] b)
        {
            // Only null maps to null, and an empty array decodes to an empty string.
            if (b == null)
            {
                return null;
            }
            return encoding.GetString(b);
        }
    }
}
