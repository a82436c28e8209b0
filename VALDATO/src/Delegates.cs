/*
 * Delegate types for parameterless and single-object callbacks, device-found notifications
 * carrying a DevicePacket, and byte-array handoffs.
 */
using VALDATO.Class;

namespace VALDATO
{
    internal delegate void CallMethod0();
    internal delegate void CallMethod1(object data);
    public delegate void PIDelegate(object data);
    public delegate void DelegateDeviceFound(object sender, DevicePacket devicePacket);
    public delegate void MainThreadInvoke(byte[] p);
}
