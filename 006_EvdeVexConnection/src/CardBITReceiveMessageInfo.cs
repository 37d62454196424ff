/*
 * Parse state shared by CardBITNetworkClient.ReadComplete and CardBITParseResponse: the frame
 * being built, the phase flags, and the incoming, leftover and partial-body buffers.
 */
namespace EvdeVex.Connection
{
    internal class CardBITReceiveMessageInfo
    {
        public CardBIT bit = new CardBIT();
        public bool IsCanRunNext = true;

        public bool IsReadBITHeaderFinished = false;

        public byte[] AlreadyReadBytes;

        public bool IsReadBITFinished = false;

        public byte[] TempReceiveBytes;

        public byte[] OverReceiveBytes;
    }

}
