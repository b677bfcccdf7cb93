/*
 * Holds a stream, or a slice of one, as an item to store; the shorter constructors derive the type
 * from the file name and default the attributes.
 */
using Tordadex.IO;

using System.IO;

namespace Tordadex.StreamArchive
{
    public class StoringStreamItem : IStoringItemInformation
    {
        private string itemFileName;
        private FileTypes fileType;
        private ItemFileAttributes attributes;
        
        private Stream itemStream;

        public string ItemFileName
        {
            get { return this.itemFileName; }
            set { this.itemFileName = value; }
        }


        public FileTypes FileType
        {
            get { return fileType; }
            set { this.fileType = value; }
        }


        public ItemFileAttributes Attributes
        {
            get { return attributes; }
            set { this.attributes = value; }
        }
        

        public Stream ItemStream
        {
            get { return this.itemStream; }
        }


        public StoringStreamItem(string itemFileName, FileTypes fileType, ItemFileAttributes attributes, Stream itemStream, long start, long length)
        {
            this.itemFileName = itemFileName;
            this.fileType = fileType;
            this.attributes = attributes;

            // Seeking is required because GetStream rewinds to 0; a null stream fails on CanRead
            // before this check is reached.
            if (!itemStream.CanRead || !itemStream.CanSeek)
            {
                throw new TordadexArgumentException("StoringStreamItemを初期化出来ません。ItemStreamは読み込み、シークに対応している必要があります。");
            }

            // Start 0 with length -1 is the whole-stream marker that the shorter constructors
            // pass; any other pair, even start 0 with a real length, goes through SubStream.
            if (start == 0 && length == -1)
            {
                this.itemStream = itemStream;
            }
            else
            {
                this.itemStream = new SubStream(itemStream, start, length);
            }
        }

        public StoringStreamItem(string itemFileName, FileTypes fileType, ItemFileAttributes attributes, Stream itemStream)
            : this(itemFileName, fileType, attributes, itemStream, 0, -1)
        {
        }

        /// <summary>
        /// Path.GetExtension keeps the dot, so "a.PNG" yields ".PNG" and then Png, and a name
        /// without an extension yields "" and then Unknown.
        /// </summary>
        public StoringStreamItem(string itemFileName, ItemFileAttributes attributes, Stream itemStream)
            : this(itemFileName, FileTypesUtility.GetFileTypeWithExtension(System.IO.Path.GetExtension(itemFileName)), attributes, itemStream)
        {
        }

        public StoringStreamItem(string itemFileName, Stream itemStream)
            : this(itemFileName, ItemFileAttributes.NoAttribute, itemStream)
        {
        }

        /// <summary>
        /// Returns the same instance on every call, rewound first, so each caller starts at
        /// position 0 but also resets any reader still holding it.
        /// </summary>
        public Stream GetStream()
        {
            itemStream.Seek(0, SeekOrigin.Begin);
            return itemStream;
        }


    }
}
