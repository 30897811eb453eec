/*
 * Declares plain value types that carry connection, log-count, result, status, system and time
 * data as public fields, with no methods or shared state. C# gives structs sequential layout by
 * default, so the declared field order is also the in-memory order, and reordering fields changes
 * the layout.
 */
using System.Windows.Forms;

using FileManager;

namespace TORNEVAN
{
	/*****************************************************************************
	**	[TORNEVAN_UI_T_CONNECT_DATA]
	*****************************************************************************/
	public	 struct	JCCPConnectData	{
		public byte						byPermission;
	};

	/******************************************************************************
	**	[TORNEVAN_UI_T_LOG_COUNT]
	*******************************************************************************/
	public	struct	JCCPLogCount {
		public byte			byLogCount0;
		public byte			byLogCount1;
	};

	/// <summary>
	/// Sixteen separate byte fields instead of an array keep the struct a fixed 16 bytes with no
	/// managed reference inside.
	/// </summary>
	public	struct	JCCPLogInfo {
		public byte			byLogCount0;
		public byte			byLogCount1;
		public byte			byLogCount2;
		public byte			byLogCount3;
		public byte			byLogCount4;
		public byte			byLogCount5;
		public byte			byLogCount6;
		public byte			byLogCount7;
		public byte			byLogCount8;
		public byte			byLogCount9;
		public byte			byLogCount10;
		public byte			byLogCount11;
		public byte			byLogCount12;
		public byte			byLogCount13;
		public byte			byLogCount14;
		public byte			byLogCount15;
	};

	/*****************************************************************************
	**	[TORNEVAN_UI_T_RESULT]
	*****************************************************************************/
	public	 struct	JCCPResultHeader	{
		/// <summary>
		/// Three uints make this header 12 bytes; JCCPResult embeds it by value as its first field.
		/// </summary>
		public uint						ulRequestID;
		public uint						ulServiceID;
		public uint						ulCommandID;
	};
	public	 struct	JCCPResult	{
		public JCCPResultHeader			resultHeader;
		public uint						ulResult;
		public uint						ulBufferSize;
		/// <summary>
		/// An unmanaged pointer, so JCCPResult is usable only in unsafe contexts and the project
		/// must allow unsafe code. The struct has no methods, so it never allocates or frees what
		/// this points to.
		/// </summary>
		public unsafe void *			lpBuffer;
	};

	/*****************************************************************************
	**	[TORNEVAN_UI_T_STATUS_INFO]
	*****************************************************************************/
	public	 struct	JCCPStatusInfo	{
		public byte						byOPStatus;
		public byte						byCtrlStatus;
		public byte						byChimeCMBusy;
		public byte						bybgmBusy;
	};

	/*****************************************************************************
	**	[TORNEVAN_UI_T_SYSTEM_INFO]
	*****************************************************************************/
	public	 struct	JCCPSystemInfo	{
		public byte						byModel;
		public byte						byPLNo0;
		public byte						byPLNo1;
		public byte						byVerNo0;
		public byte						byVerNo1;
	};

	/*****************************************************************************
	**	[TORNEVAN_UI_T_TIME_INFO]
	*****************************************************************************/
	public	 struct	JCCPTimeInfo	{
		/// <summary>
		/// No field here is range-checked, so each can hold any value from 0 to 255.
		/// </summary>
		public byte						byYear0;
		public byte						byYear1;
		public byte						byMonth;
		public byte						byDay;
		public byte						byHour;
		public byte						byMinute;
		public byte						bySec;
	};
}
