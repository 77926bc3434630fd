/*
 * Plain value structs for a Steam Cloud file entry and the storage quota in bytes.
 */
namespace ManagedSteam
{
	public struct SteamCloudFileInfo {
		public string FileName;
		public int FileSize;
	}
	public struct SteamCloudQuota {
		public int TotalBytes;
		public int AvailableBytes;
	}
}
