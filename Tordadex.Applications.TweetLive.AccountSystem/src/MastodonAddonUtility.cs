/*
 * Stores a Mastodon add-on client in an archive and rebuilds it from one. SaveToArchive adds three
 * items: "baseInfo.dict" with the connection fields and the icon's item name, "propInfo.dict" with
 * author metadata and creation time, and the icon as PNG. LoadFromArchive reads "baseInfo.dict",
 * follows its "iconFileName" entry to the icon item, and builds the client from those values. Both
 * directions share one converter, so they must agree on its dictionary format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Tordadex.IO;
using Tordadex.StreamArchive;

namespace Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon
{
    public static class MastodonAddonUtility
    {
        static MastodonAddonUtility()
        {
            // Save and load both use this little-endian, UTF-32 converter, so its settings define
            // the byte format of every dictionary item.
            binConverter = new BinaryConverter(BinaryConverterByteOrder.LittleEndian,
                Encoding.UTF32);
        }

        public static TweetLiveMastodonAddonClient LoadFromArchive(ArchiveReader archiveReader)
        {
            var baseInfoItem = archiveReader.Items.GetItem("baseInfo.dict").GetStream();
            // Rewinds the stream so the dictionary is read from its first byte, whatever position
            // the item stream was left at.
            baseInfoItem.Seek(0, SeekOrigin.Begin);
            var dictionary = new Dictionary<string, string>();
            binConverter.ReadDictionary(dictionary, baseInfoItem);
            // Indexing a missing key throws KeyNotFoundException, so an archive without any of
            // these keys fails to load.
            var iconFileName = dictionary["iconFileName"];
            var iconFileItem = archiveReader.Items.GetItem(iconFileName).GetStream();
            iconFileItem.Seek(0, SeekOrigin.Begin);
            var iconFileImage = Image.FromStream(iconFileItem);
            return new TweetLiveMastodonAddonClient(
                dictionary["serviceName"],
                dictionary["instanceHost"],
                dictionary["clientId"],
                dictionary["clientSecret"],
                dictionary["serviceId"],
                iconFileImage
                );
        }

        public static void SaveToArchive(TweetLiveMastodonAddonClient client, ArchiveMaker archiveMaker)
        {
            var createDatetime = DateTime.Now;
            // The date part zero-pads year, month and day to 4, 2 and 2 digits, so month 3 becomes
            // "03", and then the ServiceId follows.
            var iconFileName = $"ServiceIcon_{createDatetime.Year:0000}{createDatetime.Month:00}{createDatetime.Day:00}_{client.ServiceId}.png";

            var baseInfo = new Dictionary<string, string>();
            baseInfo["serviceName"] = client.ServiceName;
            baseInfo["instanceHost"] = client.InstanceHost;
            baseInfo["clientId"] = client.ConsumerKey;
            baseInfo["clientSecret"] = client.ConsumerSecret;
            baseInfo["serviceId"] = client.ServiceId;
            baseInfo["iconFileName"] = iconFileName;
            // Always "PNG", which matches the encoding used at the icon save below.
            baseInfo["iconFileType"] = "PNG";

            var baseInfoStream = new MemoryStream();
            binConverter.WriteDictionary(baseInfo, baseInfoStream);
            // Rewinds after writing so the archive item is read from the start rather than from
            // the end.
            baseInfoStream.Seek(0, SeekOrigin.Begin);

            archiveMaker.ItemList.Add(new StoringStreamItem("baseInfo.dict", baseInfoStream));

            var propInfo = new Dictionary<string, string>();
            propInfo["author"] = "unknown";
            propInfo["authorContact"] = "";
            propInfo["authorWebsite"] = "";
            // The "r" format writes RFC 1123 text labelled GMT, which the invariant culture can
            // parse back, so the local time is converted to UTC first.
            propInfo["createDatetime"] = createDatetime.ToUniversalTime().ToString("r");

            var propInfoStream = new MemoryStream();
            binConverter.WriteDictionary(propInfo, propInfoStream);
            propInfoStream.Seek(0, SeekOrigin.Begin);

            archiveMaker.ItemList.Add(new StoringStreamItem("propInfo.dict", propInfoStream));

            var fileIconStream = new MemoryStream();
            // The item name ends in ".png" and iconFileType says PNG, so the icon is re-encoded as
            // PNG whatever its source format.
            client.GetServiceIcon().Save(fileIconStream, ImageFormat.Png);
            fileIconStream.Seek(0, SeekOrigin.Begin);

            archiveMaker.ItemList.Add(new StoringStreamItem(iconFileName, fileIconStream));
        }

        /// <summary>
        /// Assigned once by the static constructor before any method runs.
        /// </summary>
        static BinaryConverter binConverter;
    }
}
