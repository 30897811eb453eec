/*
 * Enums for configuring a clock control: its mode (clock, stopwatch, countdown, freeze, clear),
 * twelve- or twenty-four-hour format, colon shape, digit colour, text style and left or right
 * side.
 */
using System;

namespace Framework.Controls
{
	#region ClockType
	public enum ClockType
	{
		DigitalClock = 0,
		StopWatch=1,
		CountDown=2,
		Freeze=3,
		Clear=4,
	}
	#endregion

	#region ClockFormat
	public enum ClockFormat
	{
		TwentyFourHourFormat=0,
		TwelveHourFormat=1
	}
	#endregion

	#region ColonType
	public enum ColonType
	{
		Circular = 0, 
		Rectangular = 1
	}
	#endregion

	#region DigitalColor
	public enum DigitalColor
	{
		RedColor = 0, 
		BlueColor = 1,
		GreenColor = 2
	}
	#endregion

	#region TextStyle
	[Flags]
	public enum TextStyle
	{
		/// <summary>
		/// Text3D is zero, so it is the value when Shadow is not set.
		/// </summary>
		Text3D = 0, 
		Shadow = 1
	}
	#endregion

	#region LeftRight
	/// <summary>
	/// Values start at 1, so default(LeftRight) is 0, which is neither member.
	/// </summary>
	public enum LeftRight
	{
		Left = 1, 
		Right = 2
	}
	#endregion

} // End namespace
