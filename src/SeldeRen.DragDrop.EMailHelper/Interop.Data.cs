/*
 * COM interface of the orgAnice application; its only member here returns the active table as a
 * DbServer Table.
 */
namespace orgAnice.Interop.Data
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using orgAnice.Interop.DbServer;

    [Guid("B8D2F4A6-0C13-4E57-A9B1-3D5F7E9C1B28"), ComImport]
    public interface Application
    {
        [DispId(0x60020008)]
        Table ActiveTable { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
