/*
 * Wraps cloud file operations in steamwrap. Every method fetches the remote storage interface
 * pointer again through ThisPtr and passes it as the first native argument. It offers whole-file
 * read and write helpers, a file count with per-index name and size lookup, and a quota query.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedSteam
{
    public class SteamCloud
    {
		private const string STEAMREMOTESTORAGE_INTERFACE_VERSION = "STEAMREMOTESTORAGE_INTERFACE_VERSION002";
		
		[DllImport("steamwrap")]
		private static extern bool SteamWrap_RemoteStorage_FileWrite(IntPtr thisPtr, [MarshalAs(UnmanagedType.LPStr)] string pchFile, byte[] pvData, int cubData);
		
		[DllImport("steamwrap")]
		private static extern int SteamWrap_RemoteStorage_GetFileSize(IntPtr thisPtr, [MarshalAs(UnmanagedType.LPStr)] string pchFile);
		
		[DllImport("steamwrap")]
		private static extern int SteamWrap_RemoteStorage_FileRead(IntPtr thisPtr, [MarshalAs(UnmanagedType.LPStr)] string pchFile, byte[] pvData, int cubDataToRead);
		
		[DllImport("steamwrap")]
		private static extern bool SteamWrap_RemoteStorage_FileExists(IntPtr thisPtr, [MarshalAs(UnmanagedType.LPStr)] string pchFile);

		[DllImport("steamwrap")]
		private static extern int SteamWrap_RemoteStorage_GetFileCount(IntPtr thisPtr);

		[DllImport("steamwrap")]
		private static extern IntPtr SteamWrap_RemoteStorage_GetFileNameAndSize(IntPtr thisPtr, int iFile, ref int pnFileSizeInBytes);

        [DllImport("steamwrap")]
		private static extern bool SteamWrap_RemoteStorage_GetQuota(IntPtr thisPtr, ref int pnTotalBytes, ref int puAvailableBytes);

        /// <summary>
        /// The pointer is not cached, so each operation uses whatever pointer SteamAPI returns at
        /// that moment.
        /// </summary>
        public IntPtr ThisPtr()
        {
            return SteamAPI.SteamRemoteStorage();
        }

        public bool FileWrite(string file, byte[] data)
        {
            // Writes the whole array. A null array throws at data.Length before any native call.
            return FileWrite(file, data, data.Length);
        }
		
		/// <summary>
		/// bytesToWrite lets callers write a prefix; for example, a 10-byte array with 3 writes
		/// only its first three bytes.
		/// </summary>
		public bool FileWrite(string file, byte[] data, int bytesToWrite)
		{
			return SteamWrap_RemoteStorage_FileWrite(ThisPtr(), file, data, bytesToWrite);
		}

        /// <summary>
        /// Returns null when the file does not exist. Otherwise the buffer is sized from a separate
        /// size query made before the read, and a read that fills less of it throws.
        /// </summary>
        public byte[] ReadAllBytes(String file)
        {
            if (this.FileExists(file))
            {
                // A zero-size file yields an empty array, and a read that returns 0 matches that
                // size, so it succeeds.
                int size = this.FileSize(file);
                byte[] data = new byte[size];
                if (SteamWrap_RemoteStorage_FileRead(ThisPtr(), file, data, size) != size)
                    throw new System.IO.IOException("Steam cloud read failed: " + file);
                return data;
            }
            return null;
        }

        public bool WriteAllBytes(String file, byte[] bytes)
        {
            return SteamWrap_RemoteStorage_FileWrite(ThisPtr(), file, bytes, bytes.Length);
        }

        /// <summary>
        /// Returns the byte count the native read reports. The caller sizes the buffer, and
        /// bytesToRead should not exceed its length.
        /// </summary>
        public int FileRead(string file, byte[] data, int bytesToRead)
        {
            return SteamWrap_RemoteStorage_FileRead(ThisPtr(), file, data, bytesToRead);
        }
		
		public bool FileExists(string file)
		{
			return SteamWrap_RemoteStorage_FileExists(ThisPtr(), file);
		}

        public Int32 FileSize(string file)
        {
            return SteamWrap_RemoteStorage_GetFileSize(ThisPtr(), file);
        }

        public Int32 GetFileCount()
        {
            return SteamWrap_RemoteStorage_GetFileCount(ThisPtr());
        }

        public SteamCloudFileInfo GetFileInfo(Int32 index)
        {
            int size = 0;
            // The name belongs to Steam: it is copied, never freed here.
            string name = Marshal.PtrToStringAnsi(SteamWrap_RemoteStorage_GetFileNameAndSize(ThisPtr(), index, ref size));
            // The struct is filled from the copied name and the size that the native call wrote
            // through the reference.
            SteamCloudFileInfo info = new SteamCloudFileInfo();
            info.FileName = name;
            info.FileSize = size;
            return info;
        }

        public SteamCloudQuota GetQuota()
        {
            // Both values start at -1, so if the native call leaves them untouched the caller sees
            // -1.
            int totalBytes = -1;
            int availableBytes = -1;

            // totalBytes is the maximum the user can save in the cloud
            // availableBytes is the remaining quota the user has 
            bool succeeded = SteamWrap_RemoteStorage_GetQuota(ThisPtr(), ref totalBytes, ref availableBytes);
            // The success flag goes only to the console. The returned quota holds only the two
            // byte counts.
            Console.WriteLine(succeeded);
            SteamCloudQuota quota = new SteamCloudQuota();
            quota.AvailableBytes = availableBytes;
            quota.TotalBytes = totalBytes;
            return quota;
        }
    }
}
