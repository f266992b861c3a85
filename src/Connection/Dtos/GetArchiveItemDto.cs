/*
 * Builds the four-byte request for one archive item: the start byte, the archive-item command
 * code, then the 16-bit item number.
 */
using System;

namespace DIAR_2.Connection.Dtos
{
    public class GetArchiveItemDto : BaseRequestDto
    {
        private readonly USB_Comands comand = USB_Comands.usbReqArchiveItem;
        private readonly Int16 number;

        public GetArchiveItemDto(Int16 number)
        {
            this.number = number;
        }

        public override byte[] ToArray()
        {
            var result = new byte[]
            {
                StartByte,
                (byte)comand,
                0,
                0
            };

            // BitConverter follows the machine byte order; on a little-endian host 300 (0x012C)
            // gives 0x2C then 0x01, so the low byte lands in slot 2.
            var numBytes = BitConverter.GetBytes(number);
            result[2] = numBytes[0];
            result[3] = numBytes[1];

            return result;
        }
    }
}
