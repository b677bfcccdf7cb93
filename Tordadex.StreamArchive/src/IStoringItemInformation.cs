/*
 * Describes one item to write: its name, FileTypes value, attributes and content stream.
 */
using System.IO;

namespace Tordadex.StreamArchive
{
    public interface IStoringItemInformation
    {
        string ItemFileName { get; }
        Stream GetStream();
        
        FileTypes FileType { get; }
        ItemFileAttributes Attributes { get;} 

    }
}
