/*
 * Declares read-side contracts: IArchive exposes an archive's metadata and item collection, and
 * each IArchiveItem reports its number, name, type, attributes, offset and length and supplies a
 * Stream through GetStream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Tordadex.StreamArchive
{
    public interface IArchive
    {
        string Title { get; }
        string Author { get; }
        DateTime CreatedDateTime { get; }
        string SoftwareId { get; }
        string EngineId { get; }
        string ArchivePath { get; }
        ICollection<IArchiveItem> Items { get; }
    }

    public interface IArchiveItem
    {
        uint ItemNumber { get; }
        string ItemFileName { get; }
        
        FileTypes FileType { get; }
        ItemFileAttributes Attributes { get; }
        
        UInt64 StartOffset { get; }
        UInt64 Length { get; }

        Stream GetStream();

    }

    /// <summary>
    /// Internal extension that also exposes the stream holding the item, visible only inside this
    /// assembly.
    /// </summary>
    internal interface IArchiveItemWithParentStream : IArchiveItem
    {
        Stream ParentStream { get; }
    }

    public interface IContentPath
    {
        string FilePath { get; }
        string ItemFileName { get; }
        string ContentFullPath { get; }
    }
}
