// Stand-in for WMI (System.Management), which these machines lack (see README.md): only the
// members that DiscEjector calls. The drives come from the text file named by the environment
// variable DISC_EJECTOR_DRIVES, one line per drive: the letter with its colon, the door ("open"
// or "closed"), then the disc's volume label if a disc is in it, for example "E: closed HOLIDAY".
// The file is read at every query; without the variable there are no drives.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// A WQL query of the form "SELECT * FROM Class [WHERE Property = Value]".
    /// </summary>
    internal class WqlObjectQuery
    {
        internal WqlObjectQuery(String woq_QueryText)
        {
            this.QueryText = woq_QueryText;
        }

        internal String QueryText { get; private set; }
    }

    /// <summary>
    /// One instance that a query returned, read by property name.
    /// </summary>
    internal class ManagementObject
    {
        private Dictionary<String, Object> _Properties;

        internal ManagementObject(Dictionary<String, Object> mo_Properties)
        {
            this._Properties = mo_Properties;
        }

        internal Object this[String mo_PropertyName]
        {
            get
            {
                return this._Properties[mo_PropertyName];
            }
        }
    }

    /// <summary>
    /// Runs a query against the drives file: CIM_CDROMDrive gives the drives, Win32_LogicalDisk
    /// their volumes.
    /// </summary>
    internal class ManagementObjectSearcher
    {
        private WqlObjectQuery _Query;

        internal ManagementObjectSearcher(WqlObjectQuery mos_Query)
        {
            this._Query = mos_Query;
        }

        internal List<ManagementObject> Get()
        {
            Match QueryParts = Regex.Match(this._Query.QueryText, @"^SELECT \* FROM (\w+)(?: WHERE (\w+) = (\S+))?$", RegexOptions.IgnoreCase);
            String sDrivesFile = Environment.GetEnvironmentVariable("DISC_EJECTOR_DRIVES");
            List<ManagementObject> Results = new List<ManagementObject>();

            if (!QueryParts.Success)
            {
                throw new ArgumentException("Unsupported query: " + this._Query.QueryText);
            }
            foreach (String sLine in sDrivesFile == null ? new String[0] : File.ReadAllLines(sDrivesFile))
            {
                String[] sFields = sLine.Split(new Char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (sFields.Length < 2)
                {
                    continue;
                }
                // The label is read only through a closed door.
                Boolean bDiscLoaded = sFields[1] == "closed" && sFields.Length == 3 && sFields[2].Trim() != String.Empty;
                String sVolumeName = bDiscLoaded ? sFields[2].Trim() : null;
                Dictionary<String, Object> Properties = new Dictionary<String, Object>();

                if (QueryParts.Groups[1].Value.Equals("CIM_CDROMDrive", StringComparison.OrdinalIgnoreCase))
                {
                    Properties["DeviceID"] = "CDROM\\" + sFields[0].TrimEnd(':');
                    Properties["Id"] = sFields[0];
                    Properties["Availability"] = (UInt16)3;
                    Properties["Manufacturer"] = "Drive stand-in";
                    Properties["MediaLoaded"] = bDiscLoaded;
                    Properties["MediaType"] = "CD-ROM";
                    Properties["Name"] = "Optical drive " + sFields[0];
                    Properties["Status"] = "OK";
                    Properties["VolumeName"] = sVolumeName;
                    // The file gives no serial number or size.
                    Properties["VolumeSerialNumber"] = null;
                    Properties["Size"] = null;
                }
                else if (QueryParts.Groups[1].Value.Equals("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase))
                {
                    Properties["DeviceID"] = sFields[0];
                    Properties["DriveType"] = (UInt32)5;
                    Properties["VolumeName"] = sVolumeName;
                }
                else
                {
                    throw new ArgumentException("Unknown class: " + QueryParts.Groups[1].Value);
                }

                if (QueryParts.Groups[2].Success && Convert.ToString(Properties[QueryParts.Groups[2].Value]) != QueryParts.Groups[3].Value)
                {
                    continue;
                }
                Results.Add(new ManagementObject(Properties));
            }
            return Results;
        }

        internal void Dispose()
        {
        }
    }
}
