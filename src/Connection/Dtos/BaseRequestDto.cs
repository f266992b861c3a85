/*
 * Base for request frames, which start with the protocol ID byte.
 */
namespace DIAR_2.Connection.Dtos
{
	public abstract class BaseRequestDto
	{
		public byte StartByte { get => serial_const.USB_ProtocolID; }

		public abstract byte[] ToArray();
	}
}
