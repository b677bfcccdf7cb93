using System.Collections.Generic;
using System.IO;
using Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon;
using Tordadex.AssemblyInformationUtility;
using Tordadex.StreamArchive;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    public static class TweetLiveAccountUtility
    {
        /// <summary>
        /// プログラムと同じフォルダの Addons にあるアドオンアーカイブごとに、クライアントを作成して返します。
        /// </summary>
        public static List<ITweetLiveClient> GetClients()
        {
            var clients = new List<ITweetLiveClient>();
            var addonDirectory = Path.Combine(EntryAssemblyInformation.Dir, "Addons");
            if (!Directory.Exists(addonDirectory))
            {
                return clients;
            }
            // Every file in the folder is loaded as an add-on archive, and an exception from any
            // of them ends the whole call.
            var archives = Directory.GetFiles(addonDirectory);
            // GetFiles does not guarantee an order, so sorting by path keeps the service list in a
            // stable order.
            System.Array.Sort(archives);
            foreach (var archive in archives)
            {
                // The reader stays open: the icon image reads from the archive's stream.
                clients.Add(MastodonAddonUtility.LoadFromArchive(new ArchiveReader(archive)));
            }
            return clients;
        }
    }
}
