/*
 * Declares the COM collection of a track's artwork images, exposing a count and an enumerator.
 * GetEnumerator maps to the standard DispId -4 member. A custom marshaler wraps the COM
 * IEnumVARIANT as a .NET IEnumerator, which is what lets the client walk the collection with
 * foreach and take the first item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// BF2742D7-418C-4858-9AF9-2981B062D23E
	[TypeIdentifier]
	[Guid("BF2742D7-418C-4858-9AF9-2981B062D23E")]
	[DefaultMember("Item")]
	[ComImport]
	public interface IITArtworkCollection : IEnumerable
	{
		// → Int32 Count { [get] }
		[DispId(1610743808)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610743808)]
			get;
		}
		// IEnumVARIANT _NewEnum { [get] }
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
}
