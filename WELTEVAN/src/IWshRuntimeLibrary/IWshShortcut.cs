/*
 * Declares the COM interface of a Windows Script Host shortcut object, exposing only its read-only
 * full path and its readable and writable target path, each marshalled as a BSTR under a fixed
 * dispatch ID.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier marks this as an embedded interop type, so the runtime matches it to the COM
    /// interface by this Guid rather than by a referenced interop assembly.
    /// </summary>
    [ComImport, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1005)]
        string TargetPath
        {
            [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
