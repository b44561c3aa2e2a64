using Common;
using Sunny.UI;

namespace DataSave
{
    /// <summary>Finds the gauge on a serial port.</summary>
    public static class Search
    {
        /// <summary>True once a gauge has answered.</summary>
        public static bool search;
        /// <summary>The port on which the gauge answered.</summary>
        public static string PortName;

        /// <summary>
        /// Opens the port at the gauge's settings and reads the record total; a valid reply finds
        /// the gauge.
        /// </summary>
        public static bool Find(string portName)
        {
            if (ModBus.port.IsOpen == true)
                ModBus.port.Close();
            ModBus.name = portName;
            ModBus.initport();
            search = ModBus.Data_send(new byte[] { 0x01, 0x04, 0x00, 0x9B, 0x00, 0x01 }, 7, 500) != null;
            if (search)
            {
                PortName = portName;
                UIMessageBox.ShowSuccess(Language.Language_return("连接成功"));
            }
            else
            {
                UIMessageBox.ShowWarning(Language.Language_return("未找到设备"));
            }
            return search;
        }
    }
}
