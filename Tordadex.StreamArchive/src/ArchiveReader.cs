/*
 * Opens an archive file and reads its layout into memory. The constructor checks the fixed file
 * header, follows the offset session to the header strings and the stream list, and builds one
 * ArchiveItem per metadata record. The steps must run in this order because each one seeks using
 * offsets read by the step before it. The file stays open afterwards and is shared by every item
 * until Close or Dispose. Header properties index into the strings in the order ArchiveMaker.Save
 * writes them, and extraction builds one copy job per item into a target directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Text;

namespace Tordadex.StreamArchive
{
	public class ArchiveReader : IArchive , IDisposable
	{

		///////////////////////////////////////////////////////////////////////
		//
		// - 字段
		//

		private string		archivePath;
		/// <summary>
		/// The single read-only FileStream opened by the constructor. Every ArchiveItem keeps a
		/// reference to it.
		/// </summary>
		private Stream		stream;

		private ArchiveItemList items;

		private string[]	headers;
		
		/// <summary>
		/// Filled by _checkArchive and _loadBasicInformations; these values drive every later seek.
		/// </summary>
		private ulong	offsetSessionOffset;		// オフセットセッションのオフセット値
		private ulong	headerSessionOffset;		// ヘッダセッションのオフセット値
		private ulong	streamListSessionOffset;	// ストリーム一覧セッションのオフセット値
		private ulong	streamSessionOffset;		// ストリームデータセッションのオフセット値

		private bool	closed;
		
		
		///////////////////////////////////////////////////////////////////////
		//
		// - プロパティ
		//
		
		//
		// - 基本プロパティ。
		//

		public string ArchivePath
		{
			get{ return archivePath; }
		}

		public ArchiveItemList Items
		{
			get{ return items; }
		}
		
		
		//
		// - ヘッダプロパティ。
		//
		
		public string[] Headers
		{
			get{ return headers; }
		}
		
		public string Title
		{
			// Index 0 to 4 hold the basic headers that Save puts first. An archive with fewer
			// header strings makes these getters throw IndexOutOfRangeException.
			get{ return headers[ 0] ; }
		}
		
		public string Author
		{
			get{ return headers[ 1] ; }
		}
		
		public string SoftwareId
		{
			get{ return headers[ 2] ; }
		}
		
		public string EngineId
		{
			get{ return headers[ 3] ; }
		}
		
		public DateTime CreatedDateTime
		{
			// Parsed again from the header string at index 4 on every access and not cached.
			get{ return _getCreatedDateTimeAsDateTime() ; }
		}

		//
		// - インスタンスステートプロパティ。
		//

		public bool Closed
		{
			get{ return closed ; }
		}


		#region "IArchiveからの明示的な実装"

		/// <summary>
		/// IArchive sees the same list object that Items returns.
		/// </summary>
		ICollection< IArchiveItem > IArchive.Items
		{
			get{ return items; }
		}

		#endregion
		
		
		///////////////////////////////////////////////////////////////////////
		//
		// - 初期化
		//
		
		private ArchiveReader()
		{
			DebugService.Output( "新しいArchiveReaderを初期化します。") ;
			
			archivePath = null;
			stream = null;

			closed = false;
		}
		
		
		public ArchiveReader( string archivePath )
		{
			this.archivePath = archivePath ;
			
			try
			{
				// On any failure the opened file is closed before the exception continues.
				_loadArchive();
			}
			catch
			{
				// 開いたファイルを閉じてから例外を送出する。
				if( stream != null ) stream.Close();
				throw;
			}
			
			closed = false;
		}
		

		
		
		///////////////////////////////////////////////////////////////////////
		//
		// - メソッド
		//
	
		//
		// 解析処理
		//
		
		private void _loadArchive()
		{
			DebugService.Output( "アーカイブの基礎情報をロードします。" );
			
			// The order is open, check, offsets and headers, then items, because the later steps
			// seek using offsets the earlier ones read.
			_openArchiveFile();
			_checkArchive();
			_loadBasicInformations();
			_loadItems();
			
			DebugService.Output( "アーカイブの基礎情報のロードは終了しました。" );
		}


		private void _openArchiveFile()
		{
			// FileShare.Read lets other readers open the same archive while this one holds it.
			stream = new FileStream( archivePath, FileMode.Open, FileAccess.Read, FileShare.Read );
		}


		private void _checkArchive()
		{

			// アーカイブの種類情報をチェックする。
			DebugService.Output( "アーカイブのタイプ検査を実施します。" );


			//
			// 下処理
			//

			// テキスト情報を扱うために、Shift_Jisのエンコーダを取得しておく。
			Encoding encSJIS = System.Text.Encoding.GetEncoding( 932 );

			// バイト配列相互変換ヘルパを初期化。
			Tordadex.IO.BinaryConverter converter = new Tordadex.IO.BinaryConverter( Tordadex.IO.BinaryConverterByteOrder.LittleEndian , encSJIS );

			// ストリームのバイナリ読取ヘルパを初期化。
			BinaryReader reader = new BinaryReader( stream );

			// 念のためにストリームの位置を先頭に移動しておく。
			stream.Position = 0L ;


			//
			// マジックコード(17バイト)のチェック。
			//
			
			if( converter.GetString( reader.ReadBytes( 17 ) ) != "A32StreamArchive " )
			{
				// The magic is decoded with Shift_JIS and must match the 17-character text
				// exactly.
				throw new StreamArchiveUnSupportedException( "ヘッダのマジックコードが正しくありません。" );
			}

			DebugService.Output( "MagicCode   : OK" );



			//
			// バージョン(4バイト)のチェック。
			//
			
			uint typeVersion = converter.ToUInt32( reader.ReadBytes( 4 ) );
			
			// Only this one version value is accepted, and any other is rejected as unsupported.
			if( typeVersion == 2015091601 )
			{
				DebugService.Output( "TypeVersion : 2015091601" );

			}
			else
			{
				throw new StreamArchiveUnSupportedException( "対応してないタイプバージョンです: " + typeVersion.ToString() );
			}


			//
			// オフセットセッションのオフセット(8バイト)の取得。
			//

			try
			{
				// Reads the 8 bytes right after the version, where Save wrote the offset-session
				// position. Any failure becomes StreamArchiveUnSupportedException.
				offsetSessionOffset = converter.ToUInt64( reader.ReadBytes( 8 ) );
			}
			catch( OverflowException ex )
			{
				throw new StreamArchiveUnSupportedException( "オフセットセッションのオフセットの取得でオーバーフローしました。" , ex ); 
			}
			catch( Exception ex )
			{
				throw new StreamArchiveUnSupportedException( "オフセットセッションのオフセットの取得で原因不明のエラーが発生しました。" , ex );
			}


			// 出力
			DebugService.Output( "CheckResult : No problem." );
		
		}
		

		private void _loadBasicInformations()
		{
			DebugService.Output( "アーカイブの基本情報を読取ります。" );
			
			
			//
			// 下処理
			//

			// テキスト情報を扱うために、UTF-8のエンコーダを取得しておく。
			Encoding encUTF8 = System.Text.Encoding.UTF8;

			// バイト配列相互変換ヘルパを初期化。
			Tordadex.IO.BinaryConverter converter = new Tordadex.IO.BinaryConverter( Tordadex.IO.BinaryConverterByteOrder.LittleEndian , encUTF8 );

			// ストリームのバイナリ読取ヘルパを初期化。
			BinaryReader reader = new BinaryReader( stream );


			//
			// オフセットセッション(24バイト)のロード。
			//

			// ストリームの位置をオフセットセッションのオフセットに合わせる。
			stream.Position = ( long )offsetSessionOffset;
			
			// オフセットセッション内の情報を読み取る。
			try
			{
				// Read in the order Save writes them: header session, stream list session, stream
				// data session.
				headerSessionOffset = converter.ToUInt64( reader.ReadBytes( 8 ) );
				streamListSessionOffset = converter.ToUInt64( reader.ReadBytes( 8 ) );
				streamSessionOffset = converter.ToUInt64( reader.ReadBytes( 8 ) );

				DebugService.Output( "Offset session values;" );
				DebugService.Output( "HeaderSession : " + headerSessionOffset.ToString() );
				DebugService.Output( "StrmLsSession : " + streamListSessionOffset.ToString() );
				DebugService.Output( "StreamSession : " + streamSessionOffset.ToString() );
			}
			catch( OverflowException ex )
			{
				throw new StreamArchiveUnSupportedException( "オフセットセッション内の各種値の取得でオーバーフローしました。" , ex ); 
			}
			catch( Exception ex )
			{
				throw new StreamArchiveUnSupportedException( "オフセットセッション内の各種値の取得で原因不明のエラーが発生しました。" , ex );
			}


			//
			// ヘッダセッションのロード。
			//

			// ストリームの位置をヘッダセッションのオフセットに合わせる。
			stream.Position = ( long )headerSessionOffset;
			
			// Only NotImplementedException is wrapped here. Any other decoding error reaches the
			// constructor unchanged, which closes the file and rethrows it.
			try
			{
				// ヘッダセッションのデータサイズを計算。
				int headerSessionDataSize = ( int )( streamListSessionOffset - headerSessionOffset ) + 4 ;

				// ヘッダを読み取る。
				string[] headerSessionValues = converter.GetArrayWithUInt16LengthAndUInt32ValueLengthInfo( reader.ReadBytes( headerSessionDataSize ) );

				DebugService.Output( "Header values;" );
				for( int i = 0 ; i < headerSessionValues.Length ; i ++ )
				{
					DebugService.Output( string.Format( "{0:000} = {1}" , i , headerSessionValues[ i ] ) );
				}

				this.headers = headerSessionValues;
			}
			catch( NotImplementedException ex )
			{
				throw new StreamArchiveUnSupportedException( "ヘッダセッションのロードでエラーが発生しました。" , ex ); 
			}

			
		}
		
		private void _loadItems()
		{
			DebugService.Output( "アイテム一覧を読取ります。" );
			

			//
			// 下処理
			//

			// テキスト情報を扱うために、UTF-8のエンコーダを取得しておく。
			Encoding encUTF8 = System.Text.Encoding.UTF8;

			// バイト配列相互変換ヘルパを初期化。
			Tordadex.IO.BinaryConverter converter = new Tordadex.IO.BinaryConverter( Tordadex.IO.BinaryConverterByteOrder.LittleEndian , encUTF8 );

			// ストリームのバイナリ読取ヘルパを初期化。
			BinaryReader reader = new BinaryReader( stream );


			//
			// ストリームリスト(8+x*8バイト)のロード。
			//

			// ストリームの位置をストリーム数の位置に合わせる。
			stream.Position = ( long )streamListSessionOffset;

			
			// ストリームの数を求める。
			ulong[] streamOffsets = new ulong[ ( int )converter.ToUInt64( reader.ReadBytes( 8 ) ) ];
			// The count comes first as 8 bytes and is cast to int for the array size. Each
			// following 8-byte value is the absolute position of one metadata record.
			for( int i = 0 ; i < streamOffsets.Length ; i ++ )
			{
				streamOffsets[ i ] = converter.ToUInt64( reader.ReadBytes( 8 ) );
			}
			
			
			// 出力
			DebugService.Output( "Stream list values;" );
			
			
			//
			// アイテム一覧をロードする。
			//
			
			// 初期化
			items = new ArchiveItemList();
			
			// Each record is reached by seeking to its own offset, so filler or gaps between
			// records have no effect.
			for( int i = 0 ; i < streamOffsets.Length ; i ++ )
			{

				//
				// アイテム情報個別リストをロードする。
				//

				stream.Position = ( long ) streamOffsets[ i ]; // アイテム情報個別リストの始まり位置へストリームの位置を移動する。

				
				// アイテム情報個別リストを読み取る。
				
				uint fileNumber                      = converter.ToUInt32( reader.ReadBytes( 4 ) );           // ファイル通し番号(4バイト)の取得
				// Fields are read in the order and widths _createMetaData writes them: 4+8+8+4+2
				// bytes, then a 32-bit name length and that many UTF-8 bytes.
				ulong startOffset                    = converter.ToUInt64( reader.ReadBytes( 8 ) );           // 開始オフセット(8バイト)の取得
				ulong dataLength                     = converter.ToUInt64( reader.ReadBytes( 8 ) );           // データ長(8バイト)の取得
				// A type or attribute value the enum does not define is kept as its raw number,
				// since a cast to an enum does not check it.
				FileTypes fileType                   = ( FileTypes        ) converter.ToUInt32( reader.ReadBytes( 4 ) );  // ファイルの種類を示す値(4バイト)の取得
				ItemFileAttributes fileAttributes    = ( ItemFileAttributes ) converter.ToUInt16( reader.ReadBytes( 2 ) ); // ファイル属性(2バイト)の取得
				uint fileNameByteLength              = converter.ToUInt32( reader.ReadBytes( 4 ) );           // 文字列バイト数(4バイト)の取得
				string fileName                      = converter.GetString( reader.ReadBytes( ( int ) fileNameByteLength ) );             // 文字列(指定されたバイト数のバイト配列)の取得


				// プロパティを編集して情報を纏める。
				ContentPath contentPath = new ContentPath( archivePath , fileName );

				// 個別ファイル情報を出力。
				DebugService.Output( string.Format( "M:{0:000,000}/S:{1:000,000}/L:{2:000,000}, A:\"{3}\"" , streamOffsets[ i ] , startOffset , dataLength , 25 < fileName.Length ? fileName.Substring( 0 , 22 ) + "..." : fileName ) );

				// アイテム追加
				ArchiveItem item = new ArchiveItem( stream , fileNumber , startOffset , dataLength , contentPath , fileType , fileAttributes );
				// The item only records the shared stream, its start and its length. Its data is
				// read later through ArchiveItem.GetStream.
				items.Add( item );
			}
			
		}

		/// <summary>
		/// Cuts the 16-character date string into a 2-character prefix, which is ignored, and six
		/// number fields. It then builds the time and converts it to local time.
		/// </summary>
		private DateTime _getCreatedDateTimeAsDateTime()
		{
			DebugService.Output( "作成日時コードをローカルタイムのDateTimeへ変換します。" );
			
			//
			// 文字列を切り出し。
			//

			string createdDateTimeString = headers[ 4 ] ;

			string[] splitedCreatedDate = new String[ 0 ];
			
			try
			{
				// A string shorter than 16 characters makes Substring throw, which is rethrown as
				// an unsupported-archive error.
				splitedCreatedDate = new String[]{
					createdDateTimeString.Substring( 0 ,  2 ) ,	// 書式コード(2バイト)
					createdDateTimeString.Substring( 2 ,	4 ) ,	// 西暦(4バイト)
					createdDateTimeString.Substring( 6 ,	2 ) ,	// 月(2バイト)
					createdDateTimeString.Substring( 8 ,	2 ) ,	// 日(2バイト)
					createdDateTimeString.Substring( 10 , 2 ) ,	// 時(2バイト)
					createdDateTimeString.Substring( 12 , 2 ) ,	// 分(2バイト)
					createdDateTimeString.Substring( 14 , 2 ) 	// 秒(2バイト)

				};

				DebugService.Output( "Created DateTime values;" );
				DebugService.Output( string.Format( "ALL = {0}" , createdDateTimeString ) );
				for( int i = 0 ; i < splitedCreatedDate.Length ; i ++ )
				{
					DebugService.Output( string.Format( "{0:000} = {1}" , i , splitedCreatedDate[ i ] ) );
				}
			}
			catch( Exception ex )
			{
				throw new StreamArchiveUnSupportedException( "作成日時コードの分析に失敗しました。" , ex );
			}

			
			//
			// 切り出した情報を、作成日時変数に登録する。
			//
			int year = 0;
			int month = 0;
			int day = 0;
			int hour = 0;
			int minute = 0;
			int second = 0;

			// This value is always replaced before use, or an exception is thrown first.
			DateTime created = DateTime.UtcNow ; // UTCタイムの作成日時。
			
			try
			{
				year   = int.Parse( splitedCreatedDate[ 1 ] );
				month  = int.Parse( splitedCreatedDate[ 2 ] );
				day    = int.Parse( splitedCreatedDate[ 3 ] );
				hour   = int.Parse( splitedCreatedDate[ 4 ] );
				minute = int.Parse( splitedCreatedDate[ 5 ] );
				second = int.Parse( splitedCreatedDate[ 6 ] );

				// Non-digit text or an impossible date such as month 13 makes Parse or the
				// DateTime constructor throw, which is rethrown below.
				created = new DateTime( year , month , day , hour , minute , second ) ;
			}
			catch( Exception ex )
			{
				throw new StreamArchiveUnSupportedException( "作成日時コードの変換に失敗しました。" , ex );
			}
			
			
			// The parsed value has Unspecified kind, and ToLocalTime treats Unspecified as UTC,
			// which is how Save stored it.
			DateTime createdToLocal = created.ToLocalTime();
			
			DebugService.Output( "UTC Time   : " + created.ToString() );
			DebugService.Output( "Local Time : " + createdToLocal.ToString() );


			return createdToLocal ;
		}


		//
		// ストリームコピーヘルパを返す系統
		//
		
		// GetStreamCopierForAllExtract
		
		public Tordadex.IO.StreamCopier GetStreamCopierForAllExtract( string dir , bool overWrite )
		{
			// もし指定された展開先のディレクトリが存在しないなら
			if( ! Directory.Exists( dir ) )
			{
				// 例外を送出する。
				throw new StreamArchiveDirectoryNotFoundException( "展開先に指定されているディレクトリパスが無効です。" , dir );
			}
			
			// もし、指定されたディレクトリ名の末尾に、区切り文字が存在しないなら
			if( dir[ dir.Length-1 ] != Path.DirectorySeparatorChar )
			{
				// 足しておく。
				dir = dir + Path.DirectorySeparatorChar;
			}


			//
			// もし、上書きを禁止するのに、展開先にファイルが存在しているなら、例外を送出する。
			//

			// ストリームコピージョブを、アイテムの一覧と展開先にしたがって、copyJobへ構築していく。
			Tordadex.IO.StreamCopier copyJob = new Tordadex.IO.StreamCopier();
			
			// 展開先ディレクトリの絶対パス。
			string baseFullPath = Path.GetFullPath( dir );
			
			// 全てのアイテムを確かめてから、展開先のファイルを作る。
			List<KeyValuePair<IArchiveItem, string>> outputs = new List<KeyValuePair<IArchiveItem, string>>();
			// Every item is checked before any output file is created. A name that points outside
			// the directory, or an existing file when overWrite is false, aborts with nothing
			// written.
			foreach( IArchiveItem fi in items )
			{
				// dir already ends in a separator, so the name is appended directly.
				string output = dir + fi.ItemFileName ;
				
				// 展開先のディレクトリの外を指すアイテム名なら、例外を送出する。
				string outputFullPath = Path.GetFullPath( output );
				// The full path must start with the directory's full path, compared ignoring case,
				// and be longer than it. This rejects a name that resolves to the directory itself
				// or climbs out through .. segments. Example: with base C:\out\ the name ..\x
				// resolves to C:\x and fails.
				if( ! outputFullPath.StartsWith( baseFullPath , StringComparison.OrdinalIgnoreCase ) || outputFullPath.Length <= baseFullPath.Length )
				{
					throw new StreamArchiveIOException( "アイテム名が展開先のディレクトリの外を指しています。\n" + fi.ItemFileName );
				}
				// The resolved full path is the one checked for existence and later opened.
				output = outputFullPath;
				
				if( File.Exists( output ) && ! overWrite )
				{
					throw new StreamArchiveIOException( "展開先のファイルがすでに存在しています。\n" + output );
				}
				
				outputs.Add( new KeyValuePair<IArchiveItem, string>( fi , output ) );
			}
			
			foreach( KeyValuePair<IArchiveItem, string> o in outputs )
			{
				// Each job pairs the item's SubStream with a newly created destination file, so
				// the files are created here, before the returned copier is used.
				copyJob.Jobs.Add(
					o.Key.GetStream() ,
					new FileStream( o.Value , FileMode.Create , FileAccess.Write , FileShare.None )
				);
			}
			
			return copyJob;
		}

		
		//
		// 破棄系統
		//
		
		public void Close()
		{
			// This closes the stream that every ArchiveItem of this reader reads from.
			stream.Close();

			closed = true;
		}
		
		public void Dispose()
		{
			// The closed flag makes a second Dispose, or Dispose after Close, do nothing.
			if( ! closed ) Close();
		}
	}
}
