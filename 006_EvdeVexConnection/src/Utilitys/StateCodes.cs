namespace EvdeVex.Connection.Utilitys
{
    // State values as this library sets them: BIT.StateCode 200 is a successful reply;
    // RequestArgs.requestState is 2000 for a matched reply, 2001 for a timed-out request and 0
    // for a frame that answers no pending request (a notification).

    public static class BITStateCode
    {
        public const uint Command_OK = 200;
    }

    public static class ResultCode
    {
        public const uint RESULT_OK = 200;
    }

    public enum OperationState : uint
    {
        Ok = 200
    }

    public static class BITState
    {
        public const uint Notified = 0;
    }

    public static class RequestState
    {
        public const uint OK = 2000;
        public const uint REQUEST_FAILED = 2001;
    }

    public enum BITStateType : uint
    {
        标准响应 = 2000
    }
}
