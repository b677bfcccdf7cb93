/*
 * Converts between the archive's item attribute flags and System.IO.FileAttributes. Only
 * read-only, hidden and system are carried across, and every other file-system flag is dropped.
 */
namespace Tordadex.StreamArchive
{
	/// <summary>アーカイブアイテムの属性の操作を手助けするヘルパーメソッドを実装しています。</summary>
	public static class ItemFileAttributesUtility
	{
		public static ItemFileAttributes FromSystemAttribute( System.IO.FileAttributes attrib )
		{
			ItemFileAttributes result = ItemFileAttributes.NoAttribute;
			if( ( attrib & System.IO.FileAttributes.ReadOnly ) == System.IO.FileAttributes.ReadOnly ) result |= ItemFileAttributes.ReadOnly ;
			if( ( attrib & System.IO.FileAttributes.Hidden ) == System.IO.FileAttributes.Hidden ) result |= ItemFileAttributes.Hide ;
			if( ( attrib & System.IO.FileAttributes.System ) == System.IO.FileAttributes.System ) result |= ItemFileAttributes.System ;
			return result;
		}
		
		public static System.IO.FileAttributes ToSystemAttribute( ItemFileAttributes source )
		{
			System.IO.FileAttributes result = System.IO.FileAttributes.Normal;
			// NoAttribute maps to Normal. Otherwise the result starts from zero and only the
			// matching flags are added, so ReadOnly|Hide becomes ReadOnly|Hidden, and a value with
			// none of the three known flags yields 0.
			if( source != ItemFileAttributes.NoAttribute )
			{
				result = 0;
				if( ( source & ItemFileAttributes.ReadOnly ) == ItemFileAttributes.ReadOnly ) result |= System.IO.FileAttributes.ReadOnly;
				if( ( source & ItemFileAttributes.Hide    ) == ItemFileAttributes.Hide ) result |= System.IO.FileAttributes.Hidden;
				if( ( source & ItemFileAttributes.System  ) == ItemFileAttributes.System ) result |= System.IO.FileAttributes.System;
			}
			return result;
		}
		
	}
}
