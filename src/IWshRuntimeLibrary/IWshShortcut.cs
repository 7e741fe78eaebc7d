using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Runs as an embedded interop type, matched to the COM shortcut interface by this GUID. The
    /// calls bind by vtable slot, so each _VtblGap placeholder stands for the slots of the members
    /// that are not used here, in the COM definition's order.
    /// </summary>
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("FullName")]
    public interface IWshShortcut
    {
        void _VtblGap1_3();

        string Description { [DispId(1001)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1001)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap2_2();

        string IconLocation { [DispId(1003)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap3_1();

        string TargetPath { [DispId(1005)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        void _VtblGap4_5();

        /// <summary>
        /// Nothing set on the shortcut is kept until Save is called.
        /// </summary>
        [DispId(2001)]
        void Save();
    }
}
