/*
 * Builds an archive file from a list of items to store. Basic fields, extra header strings and a
 * creation time are collected on the instance, and Save writes everything in one pass. Save first
 * works out every offset in memory, because each section records where later sections start. The
 * order is: a fixed file header, a 24-byte block of three section offsets, the header strings, a
 * stream list of per-item metadata offsets, the metadata records, random filler, and then the raw
 * bytes of each item back to back, followed by more filler and trailing text. Item lengths are
 * read from their streams before any data is copied.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tordadex.StreamArchive
{

	/// <summary>アーカイブをディスクに作成したり、格納したりするためのクラスです。</summary>
	public class ArchiveMaker
	{


		///////////////////////////////////////////////////////////////////////
		//
		// - 字段
		//

		
		private StoringItemList itemList;
		
		/// <summary>
		/// Destination file. An empty value makes Save throw before any file is created.
		/// </summary>
		private string savePath;
		
		//
		// 基本ヘッダ
		//
		
		private AdditionalHeaderList additionalHeaders;

		/// <summary>
		/// Title, author and the two ids become the first four header strings in this order, and
		/// ArchiveReader reads them back by index 0 to 3.
		/// </summary>
		private string title; // ヘッダで「タイトル」
		private string author; // ヘッダで「作者」
		private string softwareId;
		private string engineId;

		/// <summary>
		/// Stored as UTC. The parameterless constructor leaves it at DateTime's default value,
		/// while the path constructor fills it from the current local time.
		/// </summary>
		private DateTime createdUtcDateTime; // ヘッダで「作成日時」

		// この作成中に使用するバッファサイズ。
		private int bufferSize;

		// ロック用オブジェクト
		private object lockThis;


		///////////////////////////////////////////////////////////////////////
		//
		// - プロパティ
		//
		
		/// <summary>格納するファイルの一覧。</summary>
		public StoringItemList ItemList
		{
			get { return itemList; }
		}
		
		/// <summary>ヘッダ情報のカスタム。</summary>
		public AdditionalHeaderList AdditionalHeaders
		{
			get{ return additionalHeaders ; }
		}
		
		/// <summary>タイトル</summary>
		public string Title
		{
			get{ return title ; }
			set{ title = value ; }
		}
		
		/// <summary>著者</summary>
		public string Author
		{
			get{ return author ; }
			set{ author = value ; }
		}

		public DateTime CreatedUtcDateTime
		{
			get{ return createdUtcDateTime; }
			set{ createdUtcDateTime = value; }
		}
		
		/// <summary>
		/// Converts to and from local time on each access, so CreatedUtcDateTime stays the only
		/// stored value.
		/// </summary>
		public DateTime CreatedDateTime
		{
			get{ return _getCreatedUtcDateTimeAsLocalDateTime() ; }
			set{ _setCreatedUtcDateTimeFromLocalDateTime( value ); }
		}

		/// <summary>
		/// Size of the copy buffer Save allocates and the most bytes it requests per Read when
		/// moving each item's data into the archive.
		/// </summary>
		public int BufferSize
		{
			get{ return bufferSize; }
			set{ bufferSize = value; }
		}
		
		///////////////////////////////////////////////////////////////////////
		//
		// - 初期化
		//
		
		public ArchiveMaker()
		{
			itemList = new StoringItemList();
			savePath = "";
			
			// 基本ヘッダ
			additionalHeaders = new AdditionalHeaderList();
			
			title = "";
			author = "";
			softwareId = "GENERAL";
			engineId = "TordadexLibrary";

			createdUtcDateTime = new DateTime();
			
			// バッファとロックオブジェクト
			this.bufferSize = 2048; // デフォルトは2048で。
			// Guards Save only, so two Save calls on one instance run one after the other. The
			// item list and the header setters are not covered by it.
			lockThis = new object();
			
			DebugService.Output( "新しいArchiveMakerを初期化しています。" );
		}
		
		public ArchiveMaker( string savePath ) : this()
		{
			this.savePath = savePath;
			_setCreatedUtcDateTimeFromLocalDateTime( DateTime.Now );
		}



		///////////////////////////////////////////////////////////////////////
		//
		// - メソッド
		//

		//
		// 作成日時コードの変換系統
		//
		
		/// <summary>ローカルの日時からUTCの日時を作成します。</summary>
		/// <param name="local">ローカルの日時</param>
		private void _setCreatedUtcDateTimeFromLocalDateTime( DateTime local )
		{
			// ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
			// value unchanged.
			createdUtcDateTime = local.ToUniversalTime();
		}
		
		/// <summary>設定されているUTCの日時からローカルの日時を返します。</summary>
		/// <returns>ローカルの日時</returns>
		private DateTime _getCreatedUtcDateTimeAsLocalDateTime()
		{
			return createdUtcDateTime.ToLocalTime();
		}
		
		
		/// <summary>設定されているUTCの日時をA32SAR用の規格に従った文字列へ変換して返します。</summary>
		/// <returns>規格に従った文字列</returns>
		private string _getCreatedUtcDateTimeAsString()
		{
			DateTime cTime = createdUtcDateTime ;
			// Produces 16 characters: the literal prefix 10, a four-digit year, then two digits
			// each for month, day, hour, minute and second. ArchiveReader cuts the string at these
			// same widths and ignores the prefix.
			return string.Format( "10{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}" , cTime.Year , cTime.Month , cTime.Day , cTime.Hour ,  cTime.Minute , cTime.Second );
		}
		

		//
		// ヘッダなどを作る系統。
		//
		
		/// <summary>基本ヘッダと追加ヘッダを並べた生のヘッダを生成して返します。</summary>
		private string[] _createRawHeader()
		{
			// The five basic values always come first in this fixed order and the custom headers
			// follow, so a reader can find the basic ones at index 0 to 4.
			AdditionalHeaderList rawHeaders = new AdditionalHeaderList(){ title , author , softwareId , engineId , _getCreatedUtcDateTimeAsString() };
			rawHeaders.AddRange( additionalHeaders );
			
			string[] result = new string[ rawHeaders.Count ];
			rawHeaders.CopyTo( result );
			
			return result;
		}
		
		
		/// <summary>メタデータを生成して返します。</summary>
		private byte[] _createMetaData( uint fileNumber , ulong startOffset , ulong length , uint fileType , ushort attributes , string name )
		{
			
			// The record is built in memory so Save can learn its byte size. Every field except
			// the name has a fixed width of 4+8+8+4+2 bytes. The name follows as a 32-bit length
			// and its UTF-8 bytes, the same layout ArchiveReader._loadItems reads back.
			MemoryStream memory = new MemoryStream();
			BinaryWriter  writer = new BinaryWriter( memory );
			
			Encoding enc = Encoding.UTF8; // 文字エンコーダ指定。
			Tordadex.IO.BinaryConverter converter = new Tordadex.IO.BinaryConverter( Tordadex.IO.BinaryConverterByteOrder.LittleEndian , enc );
			
			
			//
			// メタデータを作る。
			//
			
			writer.Write( converter.GetBytes( fileNumber            ) ); // 通し番号
			writer.Write( converter.GetBytes( startOffset           ) ); // ストリーム先頭バイトのオフセット。
			writer.Write( converter.GetBytes( length                ) ); // 実際のデータ量。
			writer.Write( converter.GetBytes( fileType          ) ); // ファイルの種類。
			writer.Write( converter.GetBytes( attributes            ) ); // 属性。
			writer.Write( converter.GetBytesWithUInt32LengthInfo( name ) ); // ファイル名。
			
			writer.Flush();
			

			
			// Example: a five-byte ASCII name gives 4+8+8+4+2+4+5 = 35 bytes.
			return memory.ToArray();
		}
		
		
		//
		// 保存系統
		//
		
		public ArchiveMakerSaveResult Save()
		{
		
			DebugService.Output( "ArchiveMaker.Save()を実行します。" );
			DebugService.Output( "FileName   : " + System.IO.Path.GetFileName( savePath ) );
			DebugService.Output( "ItemCount  : " + this.ItemList.Count );
			DebugService.Output( "SoftwareId : " + softwareId );
			DebugService.Output( "EngineId   : " + engineId );
			DebugService.Output( "CrDateTime : " + this._getCreatedUtcDateTimeAsLocalDateTime().ToString() );
			
			lock( lockThis ) // ロック開始（格納は排他）
			{

				
				//
				// 下処理
				//


				// 保存先ファイル名が未設定なら例外を送出。
				if( ( savePath == null) || ( savePath == "" ) )
				{
					// Checked inside the lock and before the file is opened, so an empty path
					// leaves the disk untouched.
					throw new StreamArchiveMakerException( "アーカイブの作成処理に失敗しました。パスが空です。" );
				}
				

				// アーカイブのファイルを作成する。
				FileStream archiveFile = null;
				
				try
				{
					// FileMode.Create replaces any existing file, and FileShare.None keeps other
					// openers out until the writer is closed at the end. Any failure is rethrown
					// as StreamArchiveMakerException with the original as the inner exception.
					archiveFile = new FileStream( savePath , FileMode.Create , FileAccess.Write , FileShare.None );
				}
				catch( System.Exception ex )
				{
					throw new StreamArchiveMakerException( "保存先のアーカイブファイルの作成に失敗しました。" , ex );
				}
				
				
				// 文字エンコーダを用意。
				Encoding sjis = System.Text.Encoding.GetEncoding( 932 );
				
				
				// バイナリライターとコンバーターの用意。
				BinaryWriter writer = new BinaryWriter( archiveFile );
				// The converter writes every number little-endian, as the reader expects. The
				// Shift_JIS encoding (code page 932) above is used only for the fixed text blocks.
				Tordadex.IO.BinaryConverter converter = new Tordadex.IO.BinaryConverter( Tordadex.IO.BinaryConverterByteOrder.LittleEndian , System.Text.Encoding.UTF8 );
				
				//
				// オフセットセッション以前の、基本情報とデータ量(オフセットセッションのオフセットの値)を作成する。
				//

				DebugService.Output( "アーカイブの基本情報を生成中します。" );
				
				// 各種ファイル情報を作る。
				
				// マジックコードを作る。(17 Bytes)
				byte[] typeId = sjis.GetBytes( "A32StreamArchive " ); // Shift_Jis割り当てでマジックコード（17バイト）。
				
				// ファイルの規格のバージョンコードを作る。(4 Bytes)
				byte[] typeVer = converter.GetBytes( ( uint ) 2015091601 ); // 2015年09月16日。
				
				// オフセットセッションのオフセットの容器を作る。まだ値は未確定。(8 Bytes)
				byte[] offsetSessionOffset = converter.GetBytes( ( ulong ) 0 );

				// ファイルの備考を作る。
				byte[] comment = sjis.GetBytes(
					"This is an A32StreamArchiveFile. You can open this file with dedicated software. "
					+ "このファイルは、A32StreamArchiveファイルです。専用のアプリケーションで開いてください。 "
					+ "Copyright (C) 2007-2015 Sample Author All Rights Reserved. http://www.sample-author.example/ Powerd by Sample Developers / Sample Author. "
				);

				//
				// オフセットセッションのオフセットの値を確定。
				//
				
				ulong fileHeaderLength =
					( ulong ) typeId.Length + // マジックコード
					( ulong ) typeVer.Length + // 規格バージョン
					( ulong ) offsetSessionOffset.Length + // オフセットセッションのオフセット
					( ulong ) comment.Length; // ファイルの備考

				// The file header is magic (17 bytes) + version (4) + this offset (8) + comment,
				// so the offset session starts right after the comment. With a comment of C bytes
				// it starts at 29 + C. The zero value above existed only so its 8-byte length
				// could be counted.
				offsetSessionOffset = converter.GetBytes( fileHeaderLength );


				//
				// オフセットセッションを伴う、メタデータ群を作る。
				//


				// 各種オフセットの容器を初期化。0はダミー値。

				
				// ヘッダセッションのオフセットの容器を作る。まだ値は未確定。(8 Bytes)
				byte[] offsetHeaderOffset = converter.GetBytes( ( ulong ) 0 );

				// ストリーム一覧セッションのオフセットの容器を作る。まだ値は未確定。(8 Bytes)
				byte[] offsetStreamListOffset = converter.GetBytes( ( ulong ) 0 );

				// ストリームデータセッションのオフセットの容器を作る。まだ値は未確定。(8 Bytes)
				byte[] offsetStreamOffset = converter.GetBytes( ( ulong ) 0 );


				//
				// 基礎情報より後のメタデータ部分のサイズを計算し、基礎情報のオフセット値を確定する。
				//
				
				// オフセットセッション(24バイト)
				ulong offsetSession = fileHeaderLength + 
					( ulong ) offsetHeaderOffset.Length + 
					( ulong ) offsetStreamListOffset.Length + 
					( ulong ) offsetStreamOffset.Length;
				
				// offsetSession holds the position just past the 24-byte offset session, which is
				// where the header session begins: 29 + C + 24 = 53 + C.
				offsetHeaderOffset = converter.GetBytes( offsetSession );
				
				
				//
				// ヘッダ生成
				//
				
				// ヘッダ
				// = 生のヘッダから、ヘッダセッションの内容(2 + 4n + xn)バイト。nは要素数。
				byte[] headerSession = converter.GetBytesWithUInt16LengthAndUInt32ValueLengthInfo( this._createRawHeader() );

				
				//
				// ストリーム一覧セッションのオフセット値の確定。
				//
				
				ulong streamListOffset = offsetSession +
					( ulong ) headerSession.Length;

				// The stream list session follows the header strings directly.
				offsetStreamListOffset = converter.GetBytes( streamListOffset );
				
				
				//
				// メタデータのサイズを計算する。
				//
				
				ulong[] metaDataSizes = new ulong[ itemList.Count ];
				
				
				// A record's size depends only on its name, because the numeric fields have fixed
				// widths. Zeros are therefore passed for them here.
				for( int i = 0 ; i < metaDataSizes.Length ; i ++ )
				{
					// ダミー値でメタデータを生成して、サイズを計算しておく。
					// ファイル通し番号(4バイト)
					// ストリーム開始オフセット(8バイト)
					// ストリームの長さ(8バイト)
					// ストリーム種別(4バイト)
					// ストリーム属性(2バイト)
					// 文字列の長さ(4バイト)
					metaDataSizes[ i ] += ( ulong )( _createMetaData( 0, 0, 0, 0, 0, itemList[ i ].ItemFileName ).Length );
				}

				
				//
				// ダミーバイト配列を生成。
				//

				Random rand = new Random( Environment.TickCount );

				// The filler length is random from 1024 to 2047, since Next's upper bound is
				// exclusive. The first loop fills exactly 1024 bytes with values below 0x80 and
				// the second fills the rest with 40 to 199. The reader never reads filler, because
				// it reaches every section through stored offsets.
				byte[] dummy = new byte[ rand.Next( 1024 , 2048 ) ];

				for( int i = 0 ; i < 1024 ; i ++ )
				{
					dummy[ i ] = ( byte ) rand.Next( 0 , 0x80 );
				}
				for( int z = 1024 ; z < dummy.Length ; z ++ )
				{
					dummy[ z ] = ( byte ) rand.Next( 40 , 200 );
				}

				
				//
				// メタデータ群の生成準備を行う。
				//
				

				// ストリーム数
				UInt64 streamCounter = ( UInt64 ) itemList.Count;
				
				
				// メタデータのオフセット算出

				// 本ファイルが使う　UInt64　配列[ item数 ]・・・各メタデータへオフセット
				UInt64[] streamMetaDataOffsets = new UInt64[ itemList.Count ];
				
				// 始めのメタデータの開始位置は 
				// ストリーム一覧セッションのオフセット
				// + ストリーム数のバイナリサイズ
				// + 各メタデータへのオフセットの合計サイズ
				if( streamMetaDataOffsets.Length > 0 )
				{
					// With n items the list session holds an 8-byte count and n 8-byte offsets, so
					// the first record starts at streamListOffset + 8 + 8n; for n = 2 that is
					// streamListOffset + 24. Each later record follows the one before it:
					// offset[i] = offset[i-1] + size[i-1]. With no items, nothing is computed.
					streamMetaDataOffsets[ 0 ] = streamListOffset + 
						( UInt64 ) ( converter.GetBytes( streamCounter ).Length ) +
						( UInt64 ) ( converter.GetBytes( ( UInt64 ) 0 ).Length * itemList.Count );
				}
					
				// 配列の二要素目以降
				for( int i = 1 ; i< streamMetaDataOffsets.Length; i ++ )
				{
					// ターゲットの一つ前の要素を参照。
					streamMetaDataOffsets[ i ] += streamMetaDataOffsets[ i - 1 ] + metaDataSizes[ i - 1 ];
				}
				
				
				// 書き込むべきバイナリのストリーム配列。各ファイルの生データ。
				Stream[] dataStreams = new Stream[ itemList.Count ] ;
				
				
				// ストリーム開始バイト数格納配列
				UInt64[] startOffsets = new UInt64[ itemList.Count ];
				
				//ファイルの内容を順番に追加するのに、配列全体の先頭オフセット値を繰り返し使う。
				for( int i = 0 ; i < dataStreams.Length ; i ++ )
				{
					// Each source stream is opened here and read later by the copy loop. Its
					// Length is read now to lay out the offsets, so every source must report its
					// length before any data is written.
					dataStreams[ i ] = itemList[ i ].GetStream() ;

					if( i == 0 )//一番最初の要素なら
					{
						// Item data begins after the last metadata record and the filler. Only the
						// first item sets the stream-data offset in the offset session, so with no
						// items that offset stays 0.
						startOffsets[ i ] = streamMetaDataOffsets[ dataStreams.Length - 1 ] + metaDataSizes[ dataStreams.Length - 1 ] + ( ulong ) dummy.Length;
						offsetStreamOffset = converter.GetBytes( startOffsets[ i ] );
					}
					else
					{
						// Later items are packed end to end: start[i] = start[i-1] + length of
						// item i-1. Example: with the first start at S and lengths 100 and 50, the
						// starts are S, S+100 and S+150.
						startOffsets[ i ] = startOffsets[ i - 1 ] + ( ulong ) ( dataStreams[ i - 1 ].Length );
					}
				}

				
				// strListSession生成のための前準備。
				MemoryStream strListSession = new MemoryStream();
				// The count, offsets, records and filler are assembled in memory so they can be
				// written in one call after the header session.
				BinaryWriter  strListSessionWriter = new BinaryWriter( strListSession );

				
				// ストリーム一覧セッション(8+8n)。
				strListSessionWriter.Write( converter.GetBytes( streamCounter ) ); // ストリーム数(8バイト)
				
				// Offsets are written in item order, the same order as the records written next,
				// so offset i points at record i.
				foreach( ulong val in streamMetaDataOffsets ) // 各ストリーム情報リストのオフセット(8n)バイト。
				{
					strListSessionWriter.Write( converter.GetBytes( val ) );
				}
				
				// ストリームメタデータセッション

				// 個別ファイル情報リスト
				for( int i = 0 ; i < itemList.Count ; i ++ )
				{
					// The sequence number written is the item's index in the list, and the length
					// comes from the opened stream, not from the item.
					strListSessionWriter.Write( this._createMetaData(
						( UInt32 ) i , // 個別ファイル情報[ファイル通し番号] 32bit
						startOffsets[ i ] , // 個別ファイル情報[ストリームの位置] 64bit
						(ulong)dataStreams[ i ].Length  , // 個別ファイル情報[ストリームの長さ] 64bit
						( uint ) itemList[ i ].FileType , // 個別ファイル情報[ファイルタイプ] 32bit
						( ushort ) itemList[ i ].Attributes , // 個別ファイル情報[ファイル属性] 16bit
						itemList[ i ].ItemFileName // 個別ファイル情報[ファイル名] UTF8
					) );
					
					
					//
					// デバッグメッセージ出力。
					//
					
					string itemName = itemList[ i ].ItemFileName;
					// Names longer than eight characters are cut to their first five plus an
					// ellipsis, for the debug line only.
					if( itemName.Length > 8 )
					{
						itemName = itemName.Substring( 0 , 5 ) + "...";
					}

					DebugService.Output( "メタデータ生成; " + string.Format( "M:{0:000,000}/S:{1:000,000}/L:{2:000,000}, A:\"{3}\"" , streamMetaDataOffsets[ i ] , startOffsets[ i ] , dataStreams[ i ].Length , itemName ) );


				}
				
				// ダミーデータ
				strListSessionWriter.Write( dummy );
				// Flush pushes the BinaryWriter's data into the MemoryStream before ToArray reads
				// it below.
				strListSessionWriter.Flush();
				
				// メタデータ群の生成が完了。

				
				//
				// メモリ上で作成したデータ群を、アーカイブのストリームへ書き出す。
				//
				

				DebugService.Output( "アーカイブを保存します。" );
				

				// 基本情報とオフセットセッションをストリームに書き出す。
				writer.Write( typeId ); 
				writer.Write( typeVer ); 
				writer.Write( offsetSessionOffset ); 
				writer.Write( comment );

				// The three offsets go right after the comment, at the position computed as
				// offsetSessionOffset.
				writer.Write( offsetHeaderOffset ); 
				writer.Write( offsetStreamListOffset ); 
				writer.Write( offsetStreamOffset ); 
				
				// A32SAR形式の基本情報のすぐ次の位置（q）は、ヘッダデータ。
				writer.Write( headerSession ); 
				writer.Write( strListSession.ToArray() ); // ストリーム一覧セッションとメタデータ群 q + headerSession.Length
				
				
				// ファイルデータを書き込むためのバッファ用バイト配列を作る。
				byte[] data = new byte[ bufferSize ];
				
				
				// 各ストリームの全バイトをアーカイブに書き込む。
				foreach( Stream s in dataStreams )
				{

					DebugService.Output( "格納しています..." );
					
					// ストリームに書き込む。
					// - すなわち、データ情報セッションを書きこんだ後に、ファイル本体がストリームに書き込まれることになる。
					int bufferLength ; // 格納予定のストリームからの読込バイト数。
					// Copies each source in chunks of at most bufferSize bytes until Read returns
					// 0. Items are written in list order, so each one lands at its computed start
					// offset.
					while( ( bufferLength = s.Read( data , 0 , this.bufferSize ) ) > 0 ) // 格納予定のストリームから、読み込む情報量がゼロバイトになるまで...
					{
						writer.Write( data , 0 , bufferLength ); // 読み込んだ分を書き込む。
					}
				}
				
				// 念のためのダミー再設定
				
				dummy = new byte[ rand.Next( 1024 , 2048 ) ];
				// These bytes and everything after them lie outside every recorded offset and
				// length, so the reader never reaches them.
				for( int i = 0 ; i < dummy.Length ; i ++ )
				{
					dummy[ i ] = ( byte ) rand.Next( 40 , 160 );
				}
				
				// 書き込み
				writer.Write( dummy );
				
				// Shift_Jis用付加文字列。
				converter.Encoding = sjis;
				// From here on the converter encodes text, first as Shift_JIS and then, after the
				// next switch, as UTF-32. The UTF-32 setting also applies to the final EOF marker.
				writer.Write( converter.GetBytes( " This archive has been Unauthorized modification.  不正な改変を検出しました。  Tordadex.dll  Sample Developers " ) );
				
				// UTF-32用付加文字列。
				converter.Encoding = System.Text.Encoding.UTF32;
				writer.Write( converter.GetBytes( " This archive has been Unauthorized modification.  Tordadex.dll  Sample Developers  " ) );

				// 末尾のダミー。
				dummy = new byte[ rand.Next( 512 , 1024 ) ];
				for( int i = 0 ; i < dummy.Length ; i ++ )
				{
					dummy[ i ] = ( byte ) rand.Next( 80 , 220 );
				}


				// End of File...
				writer.Write( dummy );
				writer.Write( converter.GetBytes( " EOF" ) );

				
				writer.Flush(); // ストリームの大きさが確定するので実行。
				// Closing the BinaryWriter also closes the archive FileStream it wraps.
				writer.Close(); // ストリームをクローズ。
			
			} // ロック終了（格納は排他）

			
			// Every path through Save that does not throw returns Done.
			return ArchiveMakerSaveResult.Done;
		}

	}
}
