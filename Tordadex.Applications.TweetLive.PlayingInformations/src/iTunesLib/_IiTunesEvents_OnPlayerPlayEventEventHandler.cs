using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// iTunesLib._IiTunesEvents_OnPlayerPlayEventEventHandler
	[TypeIdentifier("9e93c96f-cf0d-43f6-8ba8-b807a3370712", "iTunesLib._IiTunesEvents_OnPlayerPlayEventEventHandler")]
	public delegate void _IiTunesEvents_OnPlayerPlayEventEventHandler([In] [MarshalAs(UnmanagedType.Struct)] object iTrack);
}
