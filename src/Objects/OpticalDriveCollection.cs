using System;
using System.Collections.Generic;

namespace DiscEjector.Objects
{
    /// <summary>
    /// The OpticalDriveCollection class contains a collection of OpticalDrive objects - static class.
    /// </summary>
    static class OpticalDriveCollection
    {
        /// <summary>
        /// Keyed by a string, but the lookups below match on each drive's DriveLetter property by
        /// scanning the values rather than by key.
        /// </summary>
        private static Dictionary<String, OpticalDrive> _Drives = new Dictionary<string, OpticalDrive>();

        /// <summary>
        /// Retrieves a collection of optical drives on the system.
        /// </summary>
        internal static Dictionary<String, OpticalDrive> Drives
        {
            get
            {
                return OpticalDriveCollection._Drives;
            }
        }
        /// <summary>
        /// Validates that at least one optical drive has a disc loaded.
        /// </summary>
        /// <returns>Whether or not at least one optical drive has a disc loaded.</returns>
        internal static Boolean AnyDiscsLoaded()
        {
            // Returns false for an empty collection. Only the DiscLoaded state counts, so
            // undetermined and open-tray drives are ignored.
            foreach (OpticalDrive SingleDrive in OpticalDriveCollection._Drives.Values)
            {
                if (SingleDrive.DiscOrTrayStatus == DiscOrTrayState.DiscLoaded)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Validates that an optical drive with a given drive letter exists.
        /// </summary>
        /// <param name="cdl_DriveLetter">The drive letter for which to verify as existing.</param>
        /// <returns>Whether or not the optical drive with the given drive letter exists.</returns>
        internal static Boolean ContainsDriveLetter(String cdl_DriveLetter)
        {
            foreach (OpticalDrive SingleDrive in OpticalDriveCollection._Drives.Values)
            {
                // The comparison is ordinal and case-sensitive, so the letter must be formatted
                // exactly as the drive stores it. An absent drive defaults to "N/A".
                if (SingleDrive.DriveLetter == cdl_DriveLetter)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Retrieves an optical drive that has a specified drive letter.
        /// </summary>
        /// <param name="gdl_DriveLetter">The drive letter of the optical drive to retrieve</param>
        /// <returns>The optical drive with the matching drive letter</returns>
        internal static OpticalDrive GetOpticalDriveWithDriveLetter(String gdl_DriveLetter)
        {
            // Returns the first match or null. Callers must check for null before use.
            foreach (OpticalDrive SingleDrive in OpticalDriveCollection._Drives.Values)
            {
                if (SingleDrive.DriveLetter == gdl_DriveLetter)
                {
                    return SingleDrive;
                }
            }
            return null;
        }
    }
}
