// Stand-in for the hard-disk serial reader (a disk device, read on Windows through
// DeviceIoControl on \\.\PhysicalDriveN): HardDisk.Read, which GetSN and FistrRun call. The
// serial is the one Linux reports for the n-th whole disk: /sys/block/<disk>/serial,
// /sys/block/<disk>/device/serial or vpd_pg80, or udev's record (as in /dev/disk/by-id).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AnswerSheet
{
    /// <summary>
    /// Reads the serial number of a hard disk.
    /// </summary>
    public static class HardDisk
    {
        private const string strBlockFolder = "/sys/block";  //块设备目录
        private const string strUdevFolder = "/run/udev/data";  //udev的设备记录

        /// <summary>
        /// The serial number that the system reports for a disk.
        /// </summary>
        /// <param name="driveIndex">the disk's number: 0 for the first whole disk. The whole
        /// disks are the devices under /sys/block that are not virtual (no loop, zram, ram or
        /// device-mapper devices, no CD or floppy drives), in name order (sda, sdb, …, vda, …)</param>
        /// <returns>the serial number, without surrounding spaces</returns>
        /// <exception cref="InvalidOperationException">there is no such disk, or it reports no
        /// serial number</exception>
        public static string Read(int driveIndex)
        {
            List<string> alDisks = GetDisks();
            if (driveIndex < 0 || driveIndex >= alDisks.Count)
            {
                throw new InvalidOperationException("There is no disk " + driveIndex + ".");
            }

            string strDisk = alDisks[driveIndex];
            string strSerial = ReadSerialFile(Path.Combine(strBlockFolder, strDisk + "/serial"));        //virtio, nvme
            if (strSerial.Length == 0)
            {
                strSerial = ReadSerialFile(Path.Combine(strBlockFolder, strDisk + "/device/serial"));   //nvme, mmc
            }
            if (strSerial.Length == 0)
            {
                strSerial = ReadVpdSerial(Path.Combine(strBlockFolder, strDisk + "/device/vpd_pg80"));  //scsi, sata
            }
            if (strSerial.Length == 0)
            {
                strSerial = ReadUdevSerial(strDisk);
            }
            if (strSerial.Length == 0)
            {
                throw new InvalidOperationException("Disk " + strDisk + " reports no serial number.");
            }
            return strSerial;
        }

        /// <summary>
        /// The whole disks under /sys/block that are not virtual, in name order.
        /// </summary>
        private static List<string> GetDisks()
        {
            List<string> alDisks = new List<string>();
            if (!Directory.Exists(strBlockFolder))
            {
                return alDisks;
            }
            foreach (string strEntry in Directory.GetFileSystemEntries(strBlockFolder))
            {
                string strName = Path.GetFileName(strEntry);
                // Virtual block devices (loop, zram, ram, dm-) have no "device" link; CD and
                // floppy drives (sr, fd) are not hard disks.
                if (Directory.Exists(Path.Combine(strEntry, "device"))
                    && !strName.StartsWith("sr") && !strName.StartsWith("fd"))
                {
                    alDisks.Add(strName);
                }
            }
            alDisks.Sort(StringComparer.Ordinal);
            return alDisks;
        }

        /// <summary>
        /// The text of a serial file, trimmed; "" when it is missing or unreadable.
        /// </summary>
        private static string ReadSerialFile(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim().Trim('\0').Trim() : "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The serial of a SCSI "unit serial number" page (4 header bytes, then the text);
        /// "" when it is missing or unreadable.
        /// </summary>
        private static string ReadVpdSerial(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return "";
                }
                byte[] bytPage = File.ReadAllBytes(path);
                if (bytPage.Length <= 4)
                {
                    return "";
                }
                int intLength = Math.Min((bytPage[2] << 8) | bytPage[3], bytPage.Length - 4);
                return Encoding.ASCII.GetString(bytPage, 4, intLength).Trim().Trim('\0').Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The serial in udev's record of the disk (/run/udev/data/b&lt;major&gt;:&lt;minor&gt;, the
        /// source of the /dev/disk/by-id names): ID_SERIAL_SHORT, else ID_SERIAL; "" when there
        /// is none.
        /// </summary>
        private static string ReadUdevSerial(string disk)
        {
            string strDevice = ReadSerialFile(Path.Combine(strBlockFolder, disk + "/dev"));
            if (strDevice.Length == 0)
            {
                return "";
            }
            string strRecord = Path.Combine(strUdevFolder, "b" + strDevice);
            string strSerial = "";
            try
            {
                if (!File.Exists(strRecord))
                {
                    return "";
                }
                foreach (string strLine in File.ReadAllLines(strRecord))
                {
                    if (strLine.StartsWith("E:ID_SERIAL_SHORT="))
                    {
                        return strLine.Substring("E:ID_SERIAL_SHORT=".Length).Trim();
                    }
                    if (strLine.StartsWith("E:ID_SERIAL="))
                    {
                        strSerial = strLine.Substring("E:ID_SERIAL=".Length).Trim();
                    }
                }
            }
            catch (Exception)
            {
            }
            return strSerial;
        }
    }
}
