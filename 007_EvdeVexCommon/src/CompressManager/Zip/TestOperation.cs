namespace EvdeVex.Common.CompressManager.Zip
{
	/// <summary>
	/// Members follow the order a test goes through; Initialising is 0 and the default.
	/// </summary>
	public enum TestOperation
	{
		// default initialisation
		Initialising,

		// Reading the header of the entry.
		EntryHeader,

		// Reading (extracting/decompressing) entry data.
		EntryData,

		// entry complete. 
		EntryComplete,

		// Extra checks after completion
		MiscellaneousTests,

		// operation complete
		Complete,
	}
}
