/*
 * Declares the part of the COM track interface the iTunes client reads: name, album, artist and
 * genre as string properties, plus the artwork collection. Each string property has a getter and a
 * setter, and BStr marshaling converts between COM BSTR and .NET strings in both directions.
 * Artwork is read-only and comes back as a COM interface pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// 4CB0915D-1E54-4727-BAF3-CE6CC9A225A1
	[TypeIdentifier]
	[Guid("4CB0915D-1E54-4727-BAF3-CE6CC9A225A1")]
	[ComImport]
	public interface IITTrack : IITObject
	{
		// BSTR Name { [get] [set] }
		[DispId(1610743809)]
		string Name
		{
			// The getter supplies the track title that the client places in MediaInformation as
			// the title.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743809)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743809)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		// BSTR Album { [get] [set] }
		[DispId(1610809349)]
		string Album
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809349)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809349)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		// BSTR Artist { [get] [set] }
		[DispId(1610809351)]
		string Artist
		{
			// The client reads Artist twice, once as album artist and once as artist, and each
			// read is a separate COM call.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809351)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809351)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		// BSTR Genre { [get] [set] }
		[DispId(1610809374)]
		string Genre
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809374)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809374)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		// → IITArtworkCollection Artwork { [get] }
		[DispId(1610809400)]
		IITArtworkCollection Artwork
		{
			// The client checks the returned collection for null and for a Count of at least one
			// before enumerating it.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809400)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
