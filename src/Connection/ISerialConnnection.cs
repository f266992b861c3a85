/*
 * Contract for a serial link: connect, disconnect, status check, and byte writes and reads with
 * timeouts.
 */
namespace DIAR_2.Connection
{
    public interface ISerialConnnection
    {
        void Connect();
        void Disconnect();
        ConnectStatus CheckConnection();
        void Write(byte[] TxBuff, int timeout);
        byte[] Read(int timeout);
    }
}
