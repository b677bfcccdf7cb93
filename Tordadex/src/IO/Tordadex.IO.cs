/*
 * Converts numbers and strings to and from byte arrays in a chosen byte order and encoding, and
 * builds on that to store string arrays and string-to-string dictionaries in streams or files
 * behind a text header that names the byte order and encoding. BinaryConverter does its numeric
 * conversions by writing and reading through one shared scratch MemoryStream, locked per call.
 * EventDefinedStream wraps another stream and raises events around Read and Write.
 * StringEventStream uses one over a memory buffer to turn every Write into a Wrote event carrying
 * decoded text. IOUtility maps extensions to MIME types, converts paths and expands %name%
 * placeholders, and TordadexIOException reports malformed stored data.
 */
namespace Tordadex.IO{using System;using System.Collections.Generic;using System.Windows.Forms;using System.Drawing;using System.Text;using System.Text.RegularExpressions;using System.IO;using System.Collections.Specialized;using System.Net;using System.Linq;using System.Runtime.InteropServices;using Tordadex;using Tordadex.ExElements;
public sealed class BinaryConverter{
/// <summary>
/// Both fields feed the header text, so data must be read back with the same ByteOrder and Encoding
/// it was written with.
/// </summary>
BinaryConverterByteOrder byteOrder;Encoding encoding;
/// <summary>
/// The header is compared as decoded text on read, so a different byteOrder name or encoding
/// WebName makes ReadDictionary reject the data.
/// </summary>
private string _StringStringDictMagicCode{get{return " [type redefDict], key=string, value=string, version=0, byteorder="+byteOrder+", encoding="+Encoding.WebName+" ";}}
private string _StringArrayMagicCode{get{return " [type redefArray], basetype=string, version=0, byteorder="+byteOrder+", encoding="+Encoding.WebName+" ";}}
public BinaryConverterByteOrder ByteOrder{get{return byteOrder;}set{byteOrder=value;}}
public Encoding Encoding{get{return encoding;}set{encoding=value;}}
/// <summary>
/// One scratch stream with its writer and reader serves every numeric conversion; each conversion
/// locks it and rewinds to position 0 before use, and bytes past the current write may remain from
/// older, wider writes.
/// </summary>
MemoryStream _memoryStream;BinaryWriter _writer;BinaryReader _reader;
public BinaryConverter(BinaryConverterByteOrder byteOrder,Encoding encoding){this.byteOrder=byteOrder;this.encoding=encoding;_memoryStream=new MemoryStream();_writer=new BinaryWriter(_memoryStream);_reader=new BinaryReader(_memoryStream);}
public BinaryConverter():this(BinaryConverterByteOrder.LittleEndian,Encoding.UTF8){}
/// <summary>
/// Clones first so the caller's array is left unreversed.
/// </summary>
byte[] _reverseEndian(byte[] source){byte[] result=(byte[])source.Clone();Array.Reverse(result);return result;}
/// <summary>
/// BinaryWriter and BinaryReader work little-endian, so any other byteOrder reverses the bytes; for
/// example 1 becomes 01 00 00 00 in LittleEndian and 00 00 00 01 otherwise.
/// </summary>
byte[] _applyByteOrder(byte[] source){if(byteOrder==BinaryConverterByteOrder.LittleEndian){return source;}return _reverseEndian(source);}
byte[] _getSubBytes(byte[] source,int start,int length){byte[] result=new byte[length];Array.Copy(source,start,result,0,length);return result;}
/// <summary>
/// Joins the arrays in argument order; arrays of 2 and 5 bytes give a 7-byte result with the second
/// starting at index 2.
/// </summary>
byte[] _getSumByteArray(params byte[][] sources){int totalLength=0;foreach(var i in sources){totalLength+=i.Length;}byte[] result=new byte[totalLength];int cur=0;foreach(var i in sources){Array.Copy(i,0,result,cur,i.Length);cur+=i.Length;}return result;}
/// <summary>
/// The length check needs a seekable stream; on a non-seekable stream ReadBytes is called directly
/// and may return fewer bytes than size. For example, size 100 with 40 bytes left throws.
/// </summary>
byte[] _readSizedBlock(BinaryReader reader,Stream stream,uint size){if(stream.CanSeek&&size>stream.Length-stream.Position){throw new TordadexIOException("バイトデータの読み取りに失敗しました。サイズ情報がデータの長さを超えています。");}return reader.ReadBytes((int)size);}
public byte[] GetBytes(string str){return encoding.GetBytes(str);}
/// <summary>
/// Only the first 4 bytes of the scratch stream are taken, since ToArray can include leftover bytes
/// from an earlier 8-byte write.
/// </summary>
public byte[] GetBytes(int num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,4));}}
public byte[] GetBytes(uint num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,4));}}
public byte[] GetBytes(short num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,2));}}
public byte[] GetBytes(ushort num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,2));}}
public byte[] GetBytes(long num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,8));}}
public byte[] GetBytes(ulong num){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(num);return _applyByteOrder(_getSubBytes(this._memoryStream.ToArray(),0,8));}}
/// <summary>
/// The prefix counts encoded bytes, not characters; "abc" in UTF-8 little-endian gives 03 00 61 62
/// 63.
/// </summary>
public byte[] GetBytesWithUInt16LengthInfo(string str){byte[] buff=GetBytes(str);byte[] buffL=GetBytes((ushort)buff.Length);return _getSumByteArray(buffL,buff);}
public byte[] GetBytesWithUInt32LengthInfo(string str){byte[] buff=GetBytes(str);byte[] buffL=GetBytes((uint)buff.Length);return _getSumByteArray(buffL,buff);}
public byte[] GetBytesWithUInt64LengthInfo(string str){byte[] buff=GetBytes(str);byte[] buffL=GetBytes((ulong)buff.Length);return _getSumByteArray(buffL,buff);}
/// <summary>
/// Layout is a 2-byte count, then every 4-byte length, then all string bytes back to back with no
/// separators; ["a","bc"] in UTF-8 little-endian gives 02 00, 01 00 00 00, 02 00 00 00, 61 62 63,
/// 13 bytes in all.
/// </summary>
public byte[] GetBytesWithUInt16LengthAndUInt32ValueLengthInfo(string[] source){MemoryStream ms=new MemoryStream();BinaryWriter w=new BinaryWriter(ms);w.Write(GetBytes((ushort)source.Length));byte[][] datas=new byte[source.Length][];for(int i=0;i<source.Length;i++){datas[i]=GetBytes(source[i]);}for(int i=0;i<source.Length;i++){w.Write(GetBytes((uint)datas[i].Length));}for(int i=0;i<source.Length;i++){w.Write(datas[i]);}w.Flush();return ms.ToArray();}
public string GetString(byte[] source,int offset,int length){return Encoding.GetString(source,offset,length);}
public string GetString(byte[] source){return GetString(source,0,source.Length);}
/// <summary>
/// The input is put into little-endian order first so the reader's little-endian read yields the
/// value; the reader reads 4 bytes from position 0.
/// </summary>
public int ToInt32(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadInt32();}}
public uint ToUInt32(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadUInt32();}}
public short ToInt16(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadInt16();}}
public ushort ToUInt16(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadUInt16();}}
public long ToInt64(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadInt64();}}
public ulong ToUInt64(byte[] source){lock(_memoryStream){this._memoryStream.Position=0;_writer.Write(_applyByteOrder(source));this._memoryStream.Position=0;return _reader.ReadUInt64();}}
/// <summary>
/// Reads the 4-byte length at start and decodes that many bytes right after it, the reverse of
/// GetBytesWithUInt32LengthInfo.
/// </summary>
public string GetStringWithUInt32LengthInfo(byte[] buf,int start){int headSize=4;byte[] headbuf=_getSubBytes(buf,start,headSize);return GetString(buf,start+headSize,(int)ToUInt32(headbuf));}
public string GetStringWithUInt32LengthInfo(byte[] buf){return GetStringWithUInt32LengthInfo(buf,0);}
public string GetStringWithUInt16LengthInfo(byte[] buf,int start){int headSize=2;byte[] headbuf=_getSubBytes(buf,start,headSize);return GetString(buf,start+headSize,ToUInt16(headbuf));}
public string GetStringWithUInt16LengthInfo(byte[] buf){return GetStringWithUInt16LengthInfo(buf,0);}
public string GetStringWithUInt64LengthInfo(byte[] buf,int start){int headSize=8;byte[] headbuf=_getSubBytes(buf,start,headSize);return GetString(buf,start+headSize,(int)ToUInt64(headbuf));}
public string GetStringWithUInt64LengthInfo(byte[] buf){return GetStringWithUInt64LengthInfo(buf,0);}
/// <summary>
/// Reads the layout written by GetBytesWithUInt16LengthAndUInt32ValueLengthInfo: the count, then
/// all lengths, then each string in turn.
/// </summary>
public string[] GetArrayWithUInt16LengthAndUInt32ValueLengthInfo(byte[] buf){BinaryReader reader=new BinaryReader(new MemoryStream(buf));ushort strCount=ToUInt16(reader.ReadBytes(2));uint[] valueLength=new uint[strCount];for(int i=0;i<valueLength.Length;i++){valueLength[i]=ToUInt32(reader.ReadBytes(4));}string[] result=new string[strCount];for(int i=0;i<result.Length;i++){var read=reader.ReadBytes((int)valueLength[i]);result[i]=GetString(read);}return result;}
/// <summary>
/// Layout is a 4-byte count, every string's 8-byte length, then each string preceded by a zero
/// byte, and one final zero byte; ["ab"] in UTF-8 little-endian gives 4+8+1+2+1 = 16 bytes.
/// </summary>
public byte[] ConvertStringArrayToBytes(string[] array){System.IO.MemoryStream ms=new System.IO.MemoryStream();System.IO.BinaryWriter writer=new System.IO.BinaryWriter(ms);uint arrayLength=(uint)array.Length;writer.Write(GetBytes(arrayLength));var stringBytes=new List<byte[]>(array.Length);for(int i=0;i<array.Length;i++){stringBytes.Add(GetBytes(array[i]));}foreach(var i in stringBytes){var stringLength=(ulong)i.Length;writer.Write(GetBytes(stringLength));}foreach(var i in stringBytes){writer.Write((byte)(0));writer.Write(i);}writer.Write((byte)(0));writer.Flush();return ms.ToArray();}
/// <summary>
/// Each element needs at least its 8 length bytes, so the count may not exceed (buffer.Length-4)/8;
/// a 16-byte buffer allows at most 1. Every string must then follow a zero byte and fit in the
/// remaining bytes, and the data must end with a zero byte.
/// </summary>
public string[] ConvertBytesToStringArray(byte[] buffer){System.IO.BinaryReader reader=new System.IO.BinaryReader(new System.IO.MemoryStream(buffer));uint arrayLength=ToUInt32(reader.ReadBytes(4));if(arrayLength>(ulong)Math.Max(0,buffer.Length-4)/8){throw new TordadexIOException("バイトデータからの配列の取得に失敗しました。構造が破損しています。");}ulong[] stringLength=new ulong[arrayLength];for(int i=0;i<arrayLength;i++){stringLength[i]=ToUInt64(reader.ReadBytes(8));}string[] arrayResult=new string[arrayLength];for(int i=0;i<arrayLength;i++){if(reader.ReadByte()!=0){throw new TordadexIOException("バイトデータからの配列の取得に失敗しました。構造が破損しています。");}if(stringLength[i]>(ulong)(buffer.Length-reader.BaseStream.Position)){throw new TordadexIOException("バイトデータからの配列の取得に失敗しました。構造が破損しています。");}arrayResult[i]=GetString(reader.ReadBytes((int)stringLength[i]));}if(reader.ReadByte()!=0){throw new TordadexIOException("バイトデータからの配列の取得に失敗しました。終端バイトが不正です。");}return arrayResult;}
/// <summary>
/// Writes header, then a 4-byte block size, then the ConvertStringArrayToBytes block. Seeking
/// happens only when offset and origin differ from (0, Current), so the short overloads also work
/// on non-seekable streams. The writer is only flushed, which leaves the caller's stream open.
/// </summary>
public void WriteArray(string[] array,Stream stream,long offset,SeekOrigin origin){if(!stream.CanWrite){throw new TordadexArgumentException("指定されたストリームは、書き込みが許可されていません。");}lock(stream){if(offset!=0||origin!=SeekOrigin.Current)stream.Seek(offset,origin);BinaryWriter writer=new BinaryWriter(stream);writer.Write(GetBytes(_StringArrayMagicCode));byte[] buff=ConvertStringArrayToBytes(array);writer.Write(GetBytes((uint)(buff.Length)));writer.Write(buff);writer.Flush();}}
public void WriteArray(string[] array,Stream stream){WriteArray(array,stream,0L,SeekOrigin.Current);}
/// <summary>
/// FileMode.Create replaces any existing file content.
/// </summary>
public void WriteArray(string[] array,string path){FileStream fs=new FileStream(path,FileMode.Create,FileAccess.Write,FileShare.None);try{WriteArray(array,fs);}finally{fs.Close();}}
/// <summary>
/// Reads exactly as many bytes as the header takes in the current encoding and compares the decoded
/// text. The block size that follows is checked against the remaining length by _readSizedBlock
/// before decoding.
/// </summary>
public string[] ReadArray(Stream stream,long offset,SeekOrigin origin){if(!stream.CanRead){throw new TordadexArgumentException("指定されたストリームは読み取り操作が許可されていません。");}string[] result=null;lock(stream){if(offset!=0||origin!=SeekOrigin.Current)stream.Seek(offset,origin);BinaryReader reader=new BinaryReader(stream);int storeTypeLength=GetBytes(_StringArrayMagicCode).Length;string type=GetString(reader.ReadBytes(storeTypeLength));if(type!=_StringArrayMagicCode){throw new TordadexIOException("有効な配列を読み取れません。ヘッダの値が不正かまたは書き込み時とByteOrder, Encodingが異なっています。");}uint size=ToUInt32(reader.ReadBytes(4));result=ConvertBytesToStringArray(_readSizedBlock(reader,stream,size));}return result;}
public string[] ReadArray(Stream stream){return ReadArray(stream,0L,SeekOrigin.Current);}
public string[] ReadArray(string path){FileStream fs=new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read);string[] result;try{result=ReadArray(fs);}finally{fs.Close();}return result;}
/// <summary>
/// Keys and values go into two separate blocks, each prefixed by its 4-byte size; pairing on read
/// depends on dict.Keys and dict.Values listing entries in the same order.
/// </summary>
public void WriteDictionary(IDictionary<string,string> dict,Stream stream,long offset,SeekOrigin origin){if(!stream.CanWrite){throw new TordadexArgumentException("指定されたストリームは、書き込みが許可されていません。");}lock(stream){if(offset!=0||origin!=SeekOrigin.Current)stream.Seek(offset,origin);BinaryWriter writer=new BinaryWriter(stream);writer.Write(GetBytes(_StringStringDictMagicCode));string[] keys=new string[dict.Count];dict.Keys.CopyTo(keys,0);byte[] keysBuf=ConvertStringArrayToBytes(keys);writer.Write(GetBytes((uint)(keysBuf.Length)));writer.Write(keysBuf);string[] values=new string[dict.Count];dict.Values.CopyTo(values,0);byte[] valuesBuf=ConvertStringArrayToBytes(values);writer.Write(GetBytes((uint)(valuesBuf.Length)));writer.Write(valuesBuf);writer.Flush();}}
public void WriteDictionary(IDictionary<string,string> dict,Stream stream){WriteDictionary(dict,stream,0L,SeekOrigin.Current);}
public void WriteDictionary(IDictionary<string,string> dict,string path){FileStream fs=new FileStream(path,FileMode.Create,FileAccess.Write,FileShare.None);try{WriteDictionary(dict,fs);}finally{fs.Close();}}
/// <summary>
/// Entries are added to the caller's dictionary, not a new one; for a
/// Dictionary&lt;string,string&gt;, Add throws on a key already present, and pairs added before
/// that point stay.
/// </summary>
public void ReadDictionary(IDictionary<string,string> dict,Stream stream,long offset,SeekOrigin origin){if(!stream.CanRead){throw new TordadexArgumentException("指定されたストリームは読み取り操作が許可されていません。");}lock(stream){if(offset!=0||origin!=SeekOrigin.Current)stream.Seek(offset,origin);BinaryReader reader=new BinaryReader(stream);int storeTypeLength=GetBytes(_StringStringDictMagicCode).Length;string type=GetString(reader.ReadBytes(storeTypeLength));if(type!=_StringStringDictMagicCode){throw new TordadexIOException("有効な辞書を読み取れません。ヘッダの値が不正かまたは書き込み時とByteOrder, Encodingが異なっています。");}uint keysSize=ToUInt32(reader.ReadBytes(4));string[] keys=ConvertBytesToStringArray(_readSizedBlock(reader,stream,keysSize));uint valuesSize=ToUInt32(reader.ReadBytes(4));string[] values=ConvertBytesToStringArray(_readSizedBlock(reader,stream,valuesSize));if(keys.Length!=values.Length){throw new TordadexIOException("有効な辞書を読み取れません。キーの数と値の数が一致しませんでした。");}for(int i=0;i<keys.Length;i++){dict.Add(keys[i],values[i]);}}}
public void ReadDictionary(IDictionary<string,string> dict,Stream stream){ReadDictionary(dict,stream,0L,SeekOrigin.Current);}
public void ReadDictionary(IDictionary<string,string> dict,string path){FileStream fs=new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read);try{ReadDictionary(dict,fs);}finally{fs.Close();}}
}
/// <summary>
/// Wraps another stream and passes all members straight to it, raising BeforeRead/AfterRead and
/// BeforeWrite/AfterWrite around Read and Write so handlers can observe or change the buffer,
/// offset and count.
/// </summary>
[Guid("159B0A71-6D00-4DE2-8682-38E80BEBFFAA")]
public class EventDefinedStream:Stream,IDisposable{
Stream ownerStream;
public Stream OwnerStream{get{return ownerStream;}}
public event ReadWriteEventHandler BeforeRead;
public event ReadWriteEventHandler AfterRead;
public event ReadWriteEventHandler BeforeWrite;
public event ReadWriteEventHandler AfterWrite;
public event FlushEventHandler BeforeFlush;
public event FlushEventHandler AfterFlush;
public override bool CanWrite{get{return ownerStream.CanWrite;}}
public override bool CanSeek{get{return ownerStream.CanSeek;}}
public override long Position{get{return ownerStream.Position;}set{ownerStream.Position=value;}}
public override long Length{get{return ownerStream.Length;}}
public override bool CanRead{get{return ownerStream.CanRead;}}
/// <summary>
/// Each event gets an empty handler so it is never null and can be invoked without a null check;
/// removing these would make Read or Write throw when nobody has subscribed.
/// </summary>
public EventDefinedStream(Stream ownerStream){this.ownerStream=ownerStream;this.BeforeRead+=delegate(EventDefinedStream sender,ReadWriteEventArgs e){};this.AfterRead+=delegate(EventDefinedStream sender,ReadWriteEventArgs e){};this.BeforeWrite+=delegate(EventDefinedStream sender,ReadWriteEventArgs e){};this.AfterWrite+=delegate(EventDefinedStream sender,ReadWriteEventArgs e){};this.BeforeFlush+=delegate(EventDefinedStream sender,FlushEventArgs e){};this.AfterFlush+=delegate(EventDefinedStream sender,FlushEventArgs e){};}
/// <summary>
/// BeforeRead handlers may replace buffer, offset and count before the underlying read. AfterRead
/// receives the requested count, not the number of bytes actually read, which is what gets
/// returned.
/// </summary>
public override int Read(byte[] buffer,int offset,int count){ReadWriteEventArgs beforeEvent=new ReadWriteEventArgs(buffer,offset,count);BeforeRead(this,beforeEvent);buffer=beforeEvent.Buffer;offset=beforeEvent.Offset;count=beforeEvent.Count;int result=ownerStream.Read(buffer,offset,count);ReadWriteEventArgs afterEvent=new ReadWriteEventArgs(buffer,offset,count);AfterRead(this,afterEvent);buffer=afterEvent.Buffer;offset=afterEvent.Offset;count=afterEvent.Count;return result;}
public override void SetLength(long value){ownerStream.SetLength(value);}
public override long Seek(long offset,SeekOrigin origin){return ownerStream.Seek(offset,origin);}
/// <summary>
/// BeforeWrite handlers may replace buffer, offset and count, and the underlying write uses the
/// replaced values, which AfterWrite also receives.
/// </summary>
public override void Write(byte[] buffer,int offset,int count){ReadWriteEventArgs beforeEvent=new ReadWriteEventArgs(buffer,offset,count);BeforeWrite(this,beforeEvent);buffer=beforeEvent.Buffer;offset=beforeEvent.Offset;count=beforeEvent.Count;ownerStream.Write(buffer,offset,count);ReadWriteEventArgs afterEvent=new ReadWriteEventArgs(buffer,offset,count);AfterWrite(this,afterEvent);}public class ReadWriteEventArgs:EventArgs{
/// <summary>
/// Fields are settable so Before handlers can redirect the operation.
/// </summary>
byte[] buffer;int offset;int count;
public byte[] Buffer{get{return buffer;}set{buffer=value;}}
public int Offset{get{return offset;}set{offset=value;}}
public int Count{get{return count;}set{count=value;}}
public ReadWriteEventArgs(byte[] buffer,int offset,int count){this.buffer=buffer;this.offset=offset;this.count=count;}
}public class FlushEventArgs:EventArgs{}
public delegate void ReadWriteEventHandler(EventDefinedStream sender,ReadWriteEventArgs e);
public delegate void FlushEventHandler(EventDefinedStream sender,FlushEventArgs e);
/// <summary>
/// Flush goes straight to the wrapped stream.
/// </summary>
public override void Flush(){ownerStream.Flush();}
public override void Close(){ownerStream.Close();}
}
/// <summary>
/// Write-only stream that decodes every Write into text: bytes go through an EventDefinedStream
/// into an internal MemoryStream, whose AfterWrite handler decodes all buffered bytes, raises Wrote
/// and empties the buffer. Read, Seek, SetLength and Length throw, and Position always reports 0.
/// </summary>
[Guid("A2C8DF42-6137-485A-99AD-5AD75305FA55")]
public class StringEventStream:Stream{
MemoryStream memoryStream;EventDefinedStream eventDefinedStream;Encoding encoding;
public Encoding Encoding{get{return encoding;}set{encoding=value;}}
public event WroteEventHandler Wrote;
public override bool CanRead{get{return false;}}
public override bool CanWrite{get{return true;}}
public override bool CanSeek{get{return false;}}
public override long Length{get{throw new TordadexNotImplementedException("StringEventStreamではLengthをサポートしていません。");}}
public override long Position{get{return 0L;}set{throw new TordadexNotImplementedException("StringEventStreamではPosition.setをサポートしていません。");}}
/// <summary>
/// Serializes writes so one write's bytes are decoded and cleared before another's are appended.
/// </summary>
object streamLocker;
/// <summary>
/// sr is created once with the constructor's encoding and reused, so decoding keeps that encoding
/// even if Encoding is set later; only WroteEventArgs.Encoding reflects the new value. The handler
/// rewinds before ReadToEnd, then rewinds and sets length 0 so the next write starts from an empty
/// buffer.
/// </summary>
public StringEventStream(Encoding encoding){this.memoryStream=new MemoryStream();this.eventDefinedStream=new EventDefinedStream(memoryStream);this.encoding=encoding;this.streamLocker=new object();this.Wrote+=delegate(StringEventStream sender,WroteEventArgs e){};StreamReader sr=new StreamReader(memoryStream,this.encoding);this.eventDefinedStream.AfterWrite+=delegate(EventDefinedStream sender,EventDefinedStream.ReadWriteEventArgs e){memoryStream.Position=0L;this.Wrote(this,new WroteEventArgs(this.encoding,sr.ReadToEnd()));memoryStream.Position=0L;memoryStream.SetLength(0L);};}
public class WroteEventArgs:EventArgs{Encoding encoding;string text;
public Encoding Encoding{get{return encoding;}}
public string Text{get{return text;}}
public WroteEventArgs(Encoding encoding,string text){this.encoding=encoding;this.text=text;}
}
public delegate void WroteEventHandler(StringEventStream sender,WroteEventArgs e);
public override int Read(byte[] buffer,int offset,int count){throw new TordadexNotImplementedException("このストリームではReadをサポートしていません。");}
public override void SetLength(long value){throw new TordadexNotImplementedException("このストリームではSetLengthをサポートしていません。");}
public override void Flush(){memoryStream.Flush();}
public override long Seek(long offset,SeekOrigin origin){throw new TordadexNotImplementedException("このストリームではSeekをサポートしていません。");}
public override void Write(byte[] buffer,int offset,int count){lock(streamLocker){eventDefinedStream.Write(buffer,offset,count);}}
/// <summary>
/// Closing the wrapper closes the internal memory stream before the base Stream close.
/// </summary>
public override void Close(){eventDefinedStream.Close();base.Close();}
/// <summary>
/// StreamWriter buffers characters, so Wrote fires when the writer flushes, such as on Flush, on
/// Close or when its buffer fills, not on every Write call.
/// </summary>
public static StreamWriter CreateStreamWriter(Encoding encoding){return new StreamWriter(new StringEventStream(encoding),encoding);}
public static StreamWriter CreateStreamWriter(){return CreateStreamWriter(Encoding.UTF8);}
}
/// <summary>
/// The static constructor sets Unknown so the property has a defined value before any lookup.
/// </summary>
public static class IOUtility{static IOUtility(){LastGetMimeTypeByExtensionSourceInformation=GetMimeTypeByExtensionSource.Unknown;}
public static GetMimeTypeByExtensionSource LastGetMimeTypeByExtensionSourceInformation{get;internal set;}
/// <summary>
/// The extension is a subkey name under HKEY_CLASSES_ROOT and the table keys include the dot, so
/// ".png" is expected. A missing key returns application/octet-stream without using the table, so
/// ".png" absent from the registry yields octet-stream, not image/png. The built-in table is used
/// only when the key exists without "Content Type", and LastGetMimeTypeByExtensionSourceInformation
/// records which of these paths gave the result.
/// </summary>
public static string GetMimeTypeByExtension(string extension){LastGetMimeTypeByExtensionSourceInformation=GetMimeTypeByExtensionSource.DefaultValue;Microsoft.Win32.RegistryKey key=Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension);if(key==null){return "application/octet-stream";}object contentType=key.GetValue("Content Type");key.Close();if(contentType==null){LastGetMimeTypeByExtensionSourceInformation=GetMimeTypeByExtensionSource.LibraryValue;switch(extension.ToLower()){case ".txt":return "text/plain";case ".log":return "text/plain";case ".htm":case ".html":return "text/html";case ".xml":return "text/xml";case ".js":return "text/javascript";case ".vbs":return "text/vbscript";case ".gif":return "image/gif";case ".jpg":return "image/jpeg";case ".jpeg":return "image/jpeg";case ".png":return "image/png";case ".pdf":return "application/pdf";case ".rtf":return "application/rtf";case ".swf":return "application/x-shockwave-flash";default:LastGetMimeTypeByExtensionSourceInformation=GetMimeTypeByExtensionSource.DefaultValue;return "application/octet-stream";}}LastGetMimeTypeByExtensionSourceInformation=GetMimeTypeByExtensionSource.SystemRegistry;return (string)contentType;}
/// <summary>
/// The trailing backslash makes MakeRelativeUri treat dir as a folder rather than dropping its last
/// segment. Literal % is escaped as %25 so UnescapeDataString does not decode it; for example C:\a
/// and C:\a\b\c.txt give b\c.txt.
/// </summary>
public static string GetRelativePath(string dir,string fullPath){Uri dirUri=new Uri((dir+"\\").Replace("%","%25"));Uri fileUri=new Uri(fullPath.Replace("%","%25"));return Uri.UnescapeDataString(dirUri.MakeRelativeUri(fileUri).ToString().Replace('/','\\')).Replace("%25","%");}
/// <summary>
/// Path.Combine returns relativePath unchanged when it is rooted, and FullName resolves ".."
/// segments; C:\a with ..\b.txt gives C:\b.txt.
/// </summary>
public static string GetFullPath(string dir,string relativePath){return new FileInfo(Path.Combine(dir,relativePath)).FullName;}
/// <summary>
/// Resolves relativePath against the folder that contains filePath, not against filePath itself.
/// </summary>
public static string GetFullPathFromFile(string filePath,string relativePath){return GetFullPath(Path.GetDirectoryName(filePath),relativePath);}
/// <summary>
/// Replaces %mod_dir%, %mod_path%, %mod_filename%, %mod_name% and %lib_path% with entry assembly
/// and library information, matching case-sensitively. Environment variables are expanded
/// afterwards when env is true, so these five names take precedence over same-named environment
/// variables.
/// </summary>
public static string ReplaceTordadexSystemVariables(string source,bool env){Dictionary<string,string> dict=new Dictionary<string,string>();dict.Add("mod_dir",AssemblyInformationUtility.EntryAssemblyInformation.Dir);dict.Add("mod_path",AssemblyInformationUtility.EntryAssemblyInformation.Path);dict.Add("mod_filename",AssemblyInformationUtility.EntryAssemblyInformation.FullName);dict.Add("mod_name",AssemblyInformationUtility.EntryAssemblyInformation.Name);dict.Add("lib_path",AssemblyInformationUtility.LibraryInformation.Path);foreach(KeyValuePair<string,string> i in dict){source=source.Replace("%"+i.Key+"%",i.Value);}if(env){source=Environment.ExpandEnvironmentVariables(source);}return source;}}
/// <summary>
/// Exception used for malformed or mismatched stored data, such as a wrong header, bad lengths or a
/// bad terminator.
/// </summary>
[Serializable]
[Guid("4364FCF8-1B05-4F13-919C-EAF59E4497DD")]
public class TordadexIOException:Exception,ITordadexIOException,ITordadexException{
/// <summary>
/// Serialization constructor, used when a serialized exception is restored.
/// </summary>
protected TordadexIOException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context):base(info,context){}
public TordadexIOException():base(){}
public TordadexIOException(string message):base(message){}
public TordadexIOException(string message,Exception innerException):base(message,innerException){}
}
}
