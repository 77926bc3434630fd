public partial class Guid
{
	// The stored bytes are what survives serialization; an empty or missing array leaves the guid empty.
	void ReloadGuid()
	{
		if (guidArray != null && guidArray.Length == 16)
		{
			guid = new System.Guid(guidArray);
		}
	}
}
