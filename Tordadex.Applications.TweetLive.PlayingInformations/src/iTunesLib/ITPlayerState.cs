/*
 * Player states reported by iTunes. The client maps Stopped to Pause or NotPlaying and Playing to
 * Playing, while FastForward and Rewind keep the earlier value.
 */
using System;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// 3D502ACA-B474-4640-A2A4-C149538345EC
	//   iTunesLib.ITPlayerState
	[Guid("3D502ACA-B474-4640-A2A4-C149538345EC")]
	[TypeIdentifier("9e93c96f-cf0d-43f6-8ba8-b807a3370712", "iTunesLib.ITPlayerState")]
	public enum ITPlayerState
	{
		ITPlayerStateStopped = 0,
		ITPlayerStatePlaying = 1,
		ITPlayerStateFastForward = 2,
		ITPlayerStateRewind = 3
	}
}
