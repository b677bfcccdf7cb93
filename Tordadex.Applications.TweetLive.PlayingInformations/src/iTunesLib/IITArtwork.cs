/*
 * Declares the COM artwork interface used to learn an image's encoding and write it to a file
 * path. Each member is dispatched by its DispId, and the type is matched to the iTunes library
 * interface by its GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// D0A6C1F8-BF3D-4CD8-AC47-FE32BDD17257
	[TypeIdentifier]
	[Guid("D0A6C1F8-BF3D-4CD8-AC47-FE32BDD17257")]
	[ComImport]
	public interface IITArtwork
	{
		// Void SaveArtworkToFile(BSTR)
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1610743810)]
		void SaveArtworkToFile([In] [MarshalAs(UnmanagedType.BStr)] string filePath);
		// → ITArtworkFormat Format { [get] }
		[DispId(1610743811)]
		ITArtworkFormat Format
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743811)]
			get;
		}
	}
}
