/*
 * Describes one item found in a loaded archive: its sequence number, the archive file and item
 * name, its type and attribute flags, and where its bytes lie in the archive stream. ArchiveReader
 * builds these while reading the metadata records. Every item it builds shares that reader's
 * single open stream. GetStream returns a window of Length bytes, starting at the stored offset,
 * over that shared stream.
 */
using System.IO;

namespace Tordadex.StreamArchive
{
	/// <summary>
	/// アーカイブから取り出したアイテムの情報を管理するクラスです。
	/// </summary>
	public class ArchiveItem : IContentPath , IArchiveItemWithParentStream , IArchiveItem
	{
		private uint itemNumber = 0 ;
		
		private ContentPath contentPath ;
		
		private Stream parentStream = null ;
		
		private ulong startOffset = 0 ;
		private ulong length = 0 ;
		
		private FileTypes fileType = FileTypes.Unknown ;
		
		private ItemFileAttributes attributes = ItemFileAttributes.NoAttribute ;
		
		// プロパティ

		public uint ItemNumber	  { get{ return itemNumber ; } }

		public ContentPath ContentPath { get{ return contentPath ; } }
		public string FilePath			{ get{ return contentPath.FilePath ; } }
		public string ItemFileName		  { get{ return contentPath.ItemFileName ; } }
		public string ContentFullPath	  { get{ return contentPath.ContentFullPath ; } }

		public ulong Length	  { get{ return length ; } }
		
		public FileTypes FileType	 { get{ return fileType ; } }
		
		public ItemFileAttributes Attributes { get{ return attributes ; } }


		#region "IArchiveItemWithParentStreamからの明示的な実装"
		
		/// <summary>
		/// Exposed only through the interface, so ordinary callers see the item and not the archive
		/// stream it reads from.
		/// </summary>
		Stream IArchiveItemWithParentStream.ParentStream { get{ return parentStream ; } }
		
		#endregion

		#region "IArchiveItemからの明示的な実装"
		
		ulong IArchiveItem.StartOffset { get{ return startOffset ; } }
		
		#endregion
		
		// - コンストラクタ
		
		internal ArchiveItem( Stream parentStream , uint itemNumber , ulong startOffset , ulong length , ContentPath contentPath , FileTypes fileType , ItemFileAttributes attributes )
		{
			// この初期化子はアーカイブのロード時に実行される。
			this.parentStream = parentStream ;
			this.itemNumber = itemNumber ;
			this.startOffset = startOffset ;
			this.length = length ;
			this.contentPath = contentPath ;
			this.fileType = fileType ;
			this.attributes = attributes ;
		}
		
		public Stream GetStream()
		{
			DebugService.Output( string.Format( "GetStream: S={0:000,000} / L={1:000,000}" , startOffset , length ) );
			// Each call makes a new SubStream over the same parent stream. The unsigned offset and
			// length are cast to long for it.
			return new Tordadex.IO.SubStream( parentStream , ( long )startOffset , ( long )length );
		}
	}
}
