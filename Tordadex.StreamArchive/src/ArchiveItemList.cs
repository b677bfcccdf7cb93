/*
 * Holds the items of a loaded archive in file order and adds lookup by item name, comparing names
 * with exact, case-sensitive string equality.
 */
using System.Collections.Generic;


namespace Tordadex.StreamArchive
{
	/// <summary>
	/// A32StreamArchiveのアーカイブ内のアイテムを管理するリストのクラスです。System.Collections.Generic.List(Of IArchiveItem)クラスから継承して、アイテム名による検索機能を追加したクラスです。
	/// </summary>
	public class ArchiveItemList : List< IArchiveItem >
	{

		/// <summary>
		/// Returns the first item whose name matches, so when names repeat the later ones are never
		/// returned. Throws StreamArchiveFileNotFoundException when nothing matches.
		/// </summary>
		public IArchiveItem GetItem( string itemFileName )
		{
			lock( this )
			{
				foreach( IArchiveItem i in this )
				{
					if( i.ItemFileName == itemFileName ) return i ;
				}
			}
			
			throw new StreamArchiveFileNotFoundException( "指定されたアイテムは見つかりません。アイテム名: " + itemFileName );
		}

		
		/// <summary>指定された名前のアイテムが存在するかを確認するメソッドです。</summary>
		/// <param name="name">アイテム名。</param>
		/// <returns>見つかったならTrue, 見つからなかったらFalseを返します。</returns>
		public bool Contains( string name )
		{
			foreach( IArchiveItem i in this )
			{
				if( i.ItemFileName == name )
				{
					return true;
				}
			}
			return false;
		}

	}
}
