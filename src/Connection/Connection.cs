/*
 * Holds the serial protocol constants and USB device identifiers, the connection kinds, the
 * command set exchanged with the device, and the device parameters that can be read or written.
 */
namespace DIAR_2.Connection
{
    public static class serial_const
    {
        public const byte USB_ProtocolID = 0xAA; //Стартовый байт
        public const int VID = 1155; //VendorID
        public const int PID = 1024; //ProductID
    }

    public enum connectionType
    {
        NULL_TYPE,
        USB_Type,
        BT_Type,
        DEMO_Type
    }

    //Перечень команд обмена между ПК и РЭ
    public enum USB_Comands
    {
        /// <summary>
        /// Each member's position is its command code, since request DTOs cast it to byte, so
        /// inserting or reordering members changes what is sent.
        /// </summary>
        usbReqDevName,
        usbReqDevVersion,
        usbReqProtocolVersion,
        usbReqCharactSel,
        usbReqCharactRates,
        WriteCharactRates,
        usbWriteCharactSel,
        usbWriteCharactRates,
        usbReqArchiveRes,
        usbReqArchiveItem,
        ReqDeviceParam,
        WriteDeviceParam,
        CmdReadTFTRow,
        ReqTFTPixel,
        ReqDeviceTime,
        WriteDeviceTime
    };

    //Параметры которые можно прочитать/записать в прибор
    public enum DeviceParam
    {
        BacklightOffFlag,
        BacklightBright,
        BacklightTime,
        PowerOffFlag,
        PowerTime,
        KBBuzzerFlag,
        MBuzzerFlag
    }

    public enum ConnectStatus
    {
        Connected,
        Disconnected,
    }
}
