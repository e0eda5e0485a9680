using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Common;
using OnshiAuth;

namespace OqsFaceCoopApp
{
    /// <summary>
    /// Hands the qualification result of a face-authenticated patient, with the consents given, to
    /// the face reader side: written as JSON to %APPDATA%\OQS-Auth\OqsFaceResult_(deviceId).json.
    /// </summary>
    public static class OqsFaceApp
    {
        [DataContract]
        public class FaceResult
        {
            [DataMember(Order = 1)] public string deviceId;
            [DataMember(Order = 2)] public string insuranceId;
            [DataMember(Order = 3)] public bool limitConsFlg;
            [DataMember(Order = 4)] public bool diseasesConsFlg;
            [DataMember(Order = 5)] public bool healthConsFlg;
            [DataMember(Order = 6)] public bool pharmConsFlg;
            [DataMember(Order = 7)] public InsuranceJsonSerializer.InsuranceStatus insuranceStatus;
        }

        /// <returns>0, 0x01000001 for a missing or unreadable parameter, 0x82000002 when the file can't be written</returns>
        public static uint OutputResult(string insuranceStatus, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, string deviceId, string insuranceId)
        {
            var result = new FaceResult
            {
                deviceId = deviceId, insuranceId = insuranceId, limitConsFlg = limitConsFlg,
                diseasesConsFlg = diseasesConsFlg, healthConsFlg = healthConsFlg, pharmConsFlg = pharmConsFlg
            };
            try
            {
                result.insuranceStatus = InsuranceJsonSerializer.InsuranceDeserialize<InsuranceJsonSerializer.InsuranceStatus>(Encoding.UTF8.GetBytes(insuranceStatus));
            }
            catch (Exception ex)
            {
                Utility.ErrorLog("OutputResult insuranceStatus", ex);
            }
            if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(insuranceId) || result.insuranceStatus?.XmlMsg == null)
            {
                return (uint)F5frStatus.E_PARAM_ERROR;
            }
            try
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OQS-Auth");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "OqsFaceResult_" + deviceId + ".json"), JsonBase.Serialize(result));
                return Utility.SUCCESS;
            }
            catch (Exception ex)
            {
                Utility.ErrorLog((uint)OnshiAuthApi.ReturnCode.E_OUTPUT_ERROR, "OutputResult write", ex);
                return (uint)OnshiAuthApi.ReturnCode.E_OUTPUT_ERROR;
            }
        }
    }
}
