/*
 * Artwork encodings reported by iTunes. The client saves JPEG, PNG and BMP with matching
 * extensions and loads no image for Unknown.
 */
using System;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// 269E36A5-1728-46E4-BF04-93032C3DD51C
	//   iTunesLib.ITArtworkFormat
	[Guid("269E36A5-1728-46E4-BF04-93032C3DD51C")]
	[TypeIdentifier("9e93c96f-cf0d-43f6-8ba8-b807a3370712", "iTunesLib.ITArtworkFormat")]
	public enum ITArtworkFormat
	{
		ITArtworkFormatUnknown = 0,
		ITArtworkFormatJPEG = 1,
		ITArtworkFormatPNG = 2,
		ITArtworkFormatBMP = 3
	}
}
