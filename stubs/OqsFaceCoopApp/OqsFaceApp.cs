using Common;

namespace OqsFaceCoopApp
{
    /// <summary>
    /// Stand-in for the face-authentication cooperation app, to which the library hands the
    /// qualification result of a face-authenticated patient with the consents given: the hand-over
    /// is logged.
    /// </summary>
    public static class OqsFaceApp
    {
        /// <returns>0, or 0x01000001 for a missing parameter</returns>
        public static uint OutputResult(string insuranceStatus, bool limitConsFlg, bool diseasesConsFlg, bool healthConsFlg, bool pharmConsFlg, string deviceId, string insuranceId)
        {
            if (string.IsNullOrEmpty(insuranceStatus) || string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(insuranceId))
            {
                return (uint)F5frStatus.E_PARAM_ERROR;
            }
            Utility.InfoLog($"OutputResult deviceId={deviceId},insuranceId={insuranceId},limitConsFlg={limitConsFlg},diseasesConsFlg={diseasesConsFlg},healthConsFlg={healthConsFlg},pharmConsFlg={pharmConsFlg}");
            return Utility.SUCCESS;
        }
    }
}
