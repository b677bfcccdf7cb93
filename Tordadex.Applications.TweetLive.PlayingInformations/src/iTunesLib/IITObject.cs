using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace iTunesLib
{
	// Generated from:
	// 9FAB0E27-70D7-4E3A-9965-B0C8B8869BB6
	[TypeIdentifier]
	[Guid("9FAB0E27-70D7-4E3A-9965-B0C8B8869BB6")]
	[ComImport]
	public interface IITObject
	{
	}
}
