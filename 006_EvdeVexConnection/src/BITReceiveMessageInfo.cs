namespace EvdeVex.Connection
{
    /// <summary>
    /// Parse state of the BIT channel, the counterpart of CardBITReceiveMessageInfo.
    /// </summary>
    internal class BITReceiveMessageInfo
    {
        public BIT bit = new BIT();
        public bool IsCanRunNext = true;
        public bool IsReadBITHeaderFinished = false;
        public byte[] AlreadyReadBytes;
        public bool IsReadBITFinished = false;
        public byte[] TempReceiveBytes;
        public byte[] OverReceiveBytes;
    }
}
