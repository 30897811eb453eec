using System.Resources;

namespace TORNEVAN
{
	/// <summary>
	/// The explicit values matter wherever this value is stored or sent as a number.
	/// </summary>
	public enum ActivationType
	{
		Chime = 0,
		Relay = 1,
	}

	public enum SortOnField
	{
		StartTime,
		EndTime,
	}

	internal enum PtnGrd
	{
		Name,
		Comment,
		EditLink
	}

	/// <summary>
	/// The member order fixes the column index used by the pattern editor grid.
	/// </summary>
	public enum PtnEditGrd
	{
		stepNo,			// No.
		startTime,		// Start Time
		endTime,		// Finish Time
		activation,		// Activation
		replayCount,	// Time to Replay
		volume,			// Volume
		storeEndTime,
		arrObjectRef,
		overlap
	}
}
