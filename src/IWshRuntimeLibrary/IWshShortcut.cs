using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Runs as an embedded interop type, matched to the COM shortcut interface by this GUID. The
    /// DispIds must match the COM definition for the calls to bind.
    /// </summary>
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("FullName")]
    public interface IWshShortcut
    {
        string Description { [DispId(1001)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1001)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        string IconLocation { [DispId(1003)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        string TargetPath { [DispId(1005)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Nothing set on the shortcut is kept until Save is called.
        /// </summary>
        [DispId(2001)]
        void Save();
    }
}
