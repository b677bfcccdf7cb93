// Makes a Mastodon add-on archive for the program's Addons folder.
// Usage: mono MakeMastodonAddon.exe SERVICE_NAME INSTANCE_HOST CLIENT_ID CLIENT_SECRET SERVICE_ID ICON.png OUTPUT
using System;
using System.Drawing;
using Tordadex.Applications.TweetLive.AccountSystem.MastodonAddon;
using Tordadex.StreamArchive;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 7)
        {
            Console.Error.WriteLine("usage: MakeMastodonAddon SERVICE_NAME INSTANCE_HOST CLIENT_ID CLIENT_SECRET SERVICE_ID ICON.png OUTPUT");
            return 1;
        }
        var client = new TweetLiveMastodonAddonClient(args[0], args[1], args[2], args[3], args[4], Image.FromFile(args[5]));
        var maker = new ArchiveMaker(args[6]) { Title = args[0] };
        MastodonAddonUtility.SaveToArchive(client, maker);
        maker.Save();
        Console.WriteLine("Wrote " + args[6]);
        return 0;
    }
}
