using OnshiAuth;

namespace Common
{
    /// <summary>
    /// Return codes of OnshiAuthMainTask, under the names it uses; the values are OnshiAuthApi.ReturnCode's.
    /// </summary>
    public static class AppCode
    {
        public const uint OK = (uint)OnshiAuthApi.ReturnCode.E_SUCCESS;
        public const uint ERR_PARAMETER = (uint)OnshiAuthApi.ReturnCode.E_PARAM_ERROR;
        public const uint SRV_ERR_NO_INITIALIZE = (uint)OnshiAuthApi.ReturnCode.E_NOT_INITIALIZED;
        public const uint SRV_ERR_INITIALIZE_DUPLICATE = (uint)OnshiAuthApi.ReturnCode.E_ALREADY_IN_USE;
        public const uint SRV_ERR_INVALID_INSURANCEID = (uint)OnshiAuthApi.ReturnCode.E_INSURANCEINFO_NOT_FOUND;
    }
}
