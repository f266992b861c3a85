/*
 * Builds a two-byte request, the start byte followed by the command code, for commands that take
 * no arguments.
 */
namespace DIAR_2.Connection.Dtos
{
    public class GetRequestDto : BaseRequestDto
    {
        public USB_Comands Comand;

        public GetRequestDto(USB_Comands comand)
        {
            Comand = comand;
        }

        public override byte[] ToArray()
        {
            return new byte[]
            {
                StartByte,
                (byte)Comand
            };
        }
    }
}
