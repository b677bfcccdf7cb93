/*
 * Defines the path pair and the per-item descriptions used when storing and reading archives.
 * ContentPath joins an archive file path and an item name with '#' into one full path and splits
 * such a string back apart. ItemInformation wraps a ContentPath with offset, length, type and
 * attributes, and can open a plain file as a stream. StoringFileInformation describes a disk file
 * to be stored, taking its type, attributes and stored name from the file when it is constructed.
 */
using System;

namespace Tordadex.StreamArchive
{
	/// <summary>パス情報等の構造を定義する構造体です。</summary>
	public struct ContentPath : IContentPath
	{
		//
		// 字段
		//
		
		private string filePath;
		private string itemFileName;
		
		//
		// プロパティ
		//
		public string FilePath { get{ return filePath ; } set{ _checkAndSetFilePath( value ) ; } }
		/// <summary>
		/// Setting the name is not checked, unlike FilePath, which rejects '#'.
		/// </summary>
		public string ItemFileName { get{ return itemFileName ; } set{ itemFileName = value ; } }
		
		public string ContentFullPath { get{ return _getContentFullPath() ; } set{ _setContentFullPath( value ); } }
		
		public bool IsItemPath { get{ return _getBooleanValueOf_isItemPath(); } }
		
		// コンストラクタ
		public ContentPath( string filePath , string itemFileName )
		{
			// This constructor writes the fields directly, so neither value goes through the '#'
			// check.
			this.filePath = filePath;
			this.itemFileName = itemFileName;
		}
		
		public ContentPath( string contentFullPath )
		{
			// 初期化を行ない…
			this.filePath = "" ;
			// Both fields are assigned first because a struct must be fully assigned before a
			// method is called on it.
			this.itemFileName = "" ;
			// Fullプロパティを設定して初期化を完了する。
			this._setContentFullPath( contentFullPath );
		}
		


		//
		// メソッド
		//
		
		private void _checkAndSetFilePath( string path )
		{
			// '#' is the separator in ContentFullPath, so a file path containing it could not be
			// split back correctly.
			if( path.Contains( @"#" ) )
				throw new StreamArchiveArgumentException( "FilePathに '#' が含まれる無効なパスが渡されました。" );
			
			this.filePath = path;
		}
		
		private void _setContentFullPath( string path )
		{
			// nullが渡されたなら例外を送出。
			if( path == null ) throw new StreamArchiveArgumentException( "パスとしてnullが指定されました。" ); 
			
			// Example: "a.sar#b.txt" gives FilePath a.sar and ItemFileName b.txt; "a.sar" gives an
			// empty name; "a#b#c" splits into three parts and is rejected.
			string[] splitedPath = path.Split( '#' );
			
			// 仕様を満たさないパスなら例外をThrowする
			if( splitedPath.Length >= 3 ) throw new StreamArchiveArgumentException( "無効なパスです。" );
			
			// Goes through the FilePath setter, but after the split on '#' this part can no longer
			// contain one.
			this.FilePath = splitedPath[ 0 ];
			// アイテム名のないパスなら、以前のアイテム名を消す。
			this.ItemFileName = ( 2 <= splitedPath.Length ) ? splitedPath[ 1 ] : "";
			
		}

		private string _getContentFullPath()
		{
			string p = this.filePath;
			// The '#' and the name are added only when the name is non-empty, so a plain file path
			// comes back unchanged.
			if( this.itemFileName != null && this.itemFileName != "" )
			{
				p += "#" + this.itemFileName;
			}
			return p;
		}
		
		private bool _getBooleanValueOf_isItemPath()
		{
			// True only when both the file path and the item name are non-empty.
			return this.filePath != null && this.filePath != "" && this.itemFileName != null && this.itemFileName != "";
		}
	}
	
	/// <summary>
	/// Describes one item by path plus start offset, length, type and attributes. Offset and length
	/// are internal and set only through __createItemInformation.
	/// </summary>
	public class ItemInformation : IContentPath, IStoringItemInformation
	{

		//
		// 字段。
		//
		
		private ContentPath contentPath;
		
		private UInt64 startOffset;
		private UInt64 length;
		
		private FileTypes fileType;
		
		private ItemFileAttributes attributes;
		
		//
		// プロパティ。
		//
		internal UInt64 StartOffset    { get{ return this.startOffset; } }
		internal UInt64 Length         { get{ return this.length; } }
		
		public ContentPath ContentPath { get{ return this.contentPath; } }
		public string FilePath         { get{ return this.contentPath.FilePath; } }
		public string ItemFileName     { get{ return this.contentPath.ItemFileName; } }
		public string ContentFullPath  { get{ return this.contentPath.ContentFullPath; } }
		public FileTypes FileType      { get{ return this.fileType; } }
		public ItemFileAttributes Attributes { get{ return this.attributes; } }
		
		//
		// コンストラクタ。
		//
		
		private ItemInformation()
		{
			// fileType and attributes keep their enum default values here; only the internal
			// factory sets them.
			this.contentPath = new ContentPath( "" , "" );
			this.startOffset = 0;
			this.length = 0;
		}
		
		public ItemInformation( ContentPath contentPath ) : this()
		{
			// 任意のパスが指定された場合
			this.contentPath = contentPath;
		}
		
		/// <summary>
		/// Changes the contentPath field in place, which works because it is a field. Through a
		/// property the change would land on a copy of the struct.
		/// </summary>
		public ItemInformation( string contentFullPath ) : this()
		{
			// 任意のパスが指定された場合
			contentPath.ContentFullPath = contentFullPath;
		}
		
		public ItemInformation( string filePath , string itemFileName ) : this()
		{
			// filePath と itemFileNameが指定された場合
			contentPath.FilePath = filePath;
			contentPath.ItemFileName = itemFileName;
		}
		
		
		//
		// メソッド
		//
		
		/// <summary>情報を注入した先がアーカイブ探索中にストリームを要求してきたら、このストリームを返します。</summary>
		public System.IO.Stream GetStream()
		{
			DebugService.Output( "ItemInformation.GetStream()が実行されました。" );
			
			// A path that names an item inside an archive is refused with
			// TordadexNotImplementedException, so only plain file paths are opened.
			if( this.contentPath.IsItemPath ) // オレオレパス基準でパスの種類を調べてアイテムパスだったら…
			{
				// まだ実装できてない機能の使用不能を通知する例外を送出。  
				throw new TordadexNotImplementedException( "アーカイブ内のサブストリームを返す機能はまだ実装されていません。" );
			}
			else // 普通のファイルなら…
			{
				if( System.IO.File.Exists( this.contentPath.FilePath ) ) // ファイルが存在しているなら…
				{
					// Opened read-only and shared for reading; closing the returned stream is up
					// to the caller.
					return new System.IO.FileStream( this.contentPath.FilePath , System.IO.FileMode.Open , System.IO.FileAccess.Read , System.IO.FileShare.Read );
				}
				else
				{
					throw new StreamArchiveFileNotFoundException( "ファイルが見つかりません。" , this.contentPath.FilePath );
				}

			}
		}
		

		/// <summary>内部で実行している非公開メソッドの代わりに実行できる特権つきメソッド</summary>
		internal static ItemInformation __createItemInformation( ContentPath path , UInt64 startOffset , UInt64 length , FileTypes fileType , ItemFileAttributes attributes )
		{
			// The object initializer runs inside the class, so it can fill private fields after
			// the private constructor.
			return new ItemInformation(){
				contentPath = path,
				startOffset = startOffset,
				length = length,
				fileType = fileType,
				attributes = attributes
			};
		}

	}
	
	/// <summary>
	/// Describes a disk file to be stored. The name it gives through IStoringItemInformation is
	/// AliasName, which starts as the file's name and can be changed.
	/// </summary>
	public class StoringFileInformation : IStoringItemInformation
	{
		
		//
		// 字段
		//
		
		private string filePath;
		
		private FileTypes fileType;
		private ItemFileAttributes attributes;
		
		private string aliasName;
		
		//
		// プロパティ
		//
		public string FilePath { get{ return this.filePath; } }
		public FileTypes FileType { get{ return this.fileType; } set{ this.fileType = value; } }
		public ItemFileAttributes Attributes { get{ return this.attributes; } set{ this.attributes = value; } }
		public string AliasName { get{ return this.aliasName; } set{ this.aliasName = value; } }

		//
		// レガシーIStoringItemInformation実装関連。
		//

		string IStoringItemInformation.ItemFileName { get{ return this.aliasName; } }
		
		//
		// コンストラクタ
		//
		
		private StoringFileInformation()
		{
			this.filePath = "";
			this.fileType = FileTypes.Unknown;
			this.attributes = ItemFileAttributes.NoAttribute;
			this.aliasName = "";
		}
		
		public StoringFileInformation( string filePath ) : this()
		{
			// Throws on an empty path or on a file that does not exist at construction time.
			_initializeFromFilePath( filePath );
		}
		
		
		//
		// メソッド
		//
		private void _initializeFromFilePath( string filePath )
		{
			// ファイルパスが空であることを除外。
			if( filePath == null || filePath == "" )
				throw new StreamArchiveArgumentException( "ファイルパスが空です。StoringFileInformationを初期化するときは、有効なファイルのパスを指定する必要があります。" );

			// ファイルパスが存在しないファイルを指していることを除外。
			if( ! System.IO.File.Exists( filePath ) )
				throw new StreamArchiveFileNotFoundException( "ファイルパスが無効です。StoringFileInformationを初期化するときは、有効なファイルのパスを指定する必要があります。" , filePath );
			
			// フィールドに情報を注入。
			this.filePath = filePath;
			// Type comes from the extension and attributes from the file system at construction
			// time; later changes to the file are not picked up.
			this.fileType = FileTypesUtility.GetFileTypeWithExtension( System.IO.Path.GetExtension( filePath ) );
			this.attributes = ItemFileAttributesUtility.FromSystemAttribute( System.IO.File.GetAttributes( filePath ) );
			this.aliasName = System.IO.Path.GetFileName( filePath );
		}
		
		
		//
		// C#.NETなIF実装。
		//

		System.IO.Stream IStoringItemInformation.GetStream()
		{
			if( this.filePath == null || this.filePath == "" )
				throw new StreamArchiveInternalException( "StoringFileInformationのfilePathが空です。" );
			
			// Existence is checked again when the stream is opened, since the file may have been
			// removed after construction. A missing file throws
			// StreamArchiveFileNotFoundException.
			if( System.IO.File.Exists( this.filePath ) )
				return new System.IO.FileStream( this.filePath , System.IO.FileMode.Open , System.IO.FileAccess.Read , System.IO.FileShare.Read );
			
			throw new StreamArchiveFileNotFoundException( "これから格納しようとしているアイテムのファイルパスが無効です。" , this.filePath );
		}
	}
}
