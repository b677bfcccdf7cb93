using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// 9DD6680B-3EDC-40DB-A771-E6FE4832E34A
	// No TypeIdentifier: CoClass makes "new iTunesApp()" create iTunesAppClass.
	[Guid("9DD6680B-3EDC-40DB-A771-E6FE4832E34A")]
	[CoClass(typeof(iTunesAppClass))]
	[ComImport]
	public interface iTunesApp
	{
		// → IITTrack CurrentTrack { [get] }
		[DispId(1610743838)]
		IITTrack CurrentTrack
		{
			// Null when no track is current.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743838)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		// → ITPlayerState PlayerState { [get] }
		[DispId(1610743829)]
		ITPlayerState PlayerState
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743829)]
			get;
		}
		event _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlayerPlayEvent;
		event _IiTunesEvents_OnPlayerStopEventEventHandler OnPlayerStopEvent;
		event _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler OnPlayerPlayingTrackChangedEvent;
		event _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler OnAboutToPromptUserToQuitEvent;
	}
}
