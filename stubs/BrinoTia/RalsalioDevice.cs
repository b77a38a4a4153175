// Stand-in for the BrinoTia reader's native driver (MSmart.RalsalioDevice): a simulated
// fingerprint reader. The native device is a block of unmanaged memory whose first field keys
// the managed state of the reader; the fingers placed on a reader are image files (see Module1).
namespace MSmart {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Size = 0xb0)]
    internal struct RalsalioDevice {
        // Key of this device's state in Module1.
        internal int Id;
    }
}
