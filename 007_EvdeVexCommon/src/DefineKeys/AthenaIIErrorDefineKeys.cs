namespace EvdeVex.Common.DefineKeys
{
    /// <summary>
    /// Text for the state codes the controller and the connection layer report.
    /// </summary>
    public static class AthenaIIErrorDefineKeys
    {
        public static string GetErrorMessage(uint stateCode)
        {
            switch (stateCode)
            {
                case 401: return "Unauthorized";
                case 601: return "License time out";
                case 602: return "License destroyed";
                case 2001: return "Request timed out";
                default: return "Error code " + stateCode;
            }
        }
    }
}
