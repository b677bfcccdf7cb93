using System;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// メディアの情報を扱うメソッドを公開します。
    /// </summary>
    public class MediaInformation : IDisposable
    {
        private string albumArtist;

        private string albumTitle;

        /// <summary>
        /// This instance owns the image: Dispose releases it, so a caller that keeps the artwork
        /// beyond the owner's lifetime must clone it first.
        /// </summary>
        private Image albumArtwork;

        private string artist;

        private string title;

        private string genre;

        private string url;

        /// <summary>
        /// メディアを含むアルバムのアーティスト名を取得します。
        /// </summary>
        public string AlbumArtist { get { return albumArtist; } }

        /// <summary>
        /// メディアを含むアルバムの名前を取得します。
        /// </summary>
        public string AlbumTitle { get { return albumTitle; } }

        /// <summary>
        /// アルバムを持っている場合は、アルバムのアートワーク画像を表す <see cref="Image"/> を取得します。
        /// </summary>
        public Image AlbumArtwork { get { return albumArtwork; } }

        /// <summary>
        /// メディアのアーティスト名を取得します。
        /// </summary>
        public string Artist { get { return artist; } }

        /// <summary>
        /// メディアの名前を取得します。
        /// </summary>
        public string Title { get { return title; } }

        /// <summary>
        /// メディアのジャンル名を取得します。
        /// </summary>
        public string Genre { get { return genre; } }

        /// <summary>
        /// メディアのホームページのアドレスを取得します。
        /// </summary>
        public string Url { get { return url; } }

        /// <summary>
        /// <see cref="MediaInformation"/> オブジェクトの新しいインスタンスを初期化します。
        /// </summary>
        public MediaInformation()
        {
            // Every field starts as null, so a default instance carries no information and
            // compares equal only to another instance whose compared fields are also null.
            albumArtist = null;
            albumTitle = null;
            albumArtwork = null;
            artist = null;
            title = null;
            genre = null;
            url = null;
        }

        /// <summary>
        /// <see cref="MediaInformation"/> オブジェクトの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="albumArtist">メディアを含むアルバムのアーティスト名。</param>
        /// <param name="albumTitle">メディアを含むアルバムの名前。</param>
        /// <param name="albumArtwork">アルバムのアートワーク画像。</param>
        /// <param name="artist">メディアのアーティスト名。</param>
        /// <param name="title">メディアの名前。</param>
        /// <param name="genre">メディアのジャンル名。</param>
        /// <param name="url">メディアのホームページのアドレス。</param>
        public MediaInformation(string albumArtist, string albumTitle, Image albumArtwork, string artist, string title, string genre, string url)
            : this()
        {
            // Values are stored as they are passed, with no null checks; the image reference
            // itself is kept, not copied.
            this.albumArtist = albumArtist;
            this.albumTitle = albumTitle;
            this.albumArtwork = albumArtwork;
            this.artist = artist;
            this.title = title;
            this.genre = genre;
            this.url = url;
        }

        /// <summary>
        /// 現在の <see cref="MediaInformation"/> クラスのデータ メンバ (アンマネージ リソース) を破棄します。
        /// </summary>
        public void Dispose()
        {
            // Null artwork is normal for tracks without a cover, so only an existing image is
            // disposed.
            if (albumArtwork != null)
            {
                albumArtwork.Dispose();
            }
        }

        /// <summary>
        /// 指定された <see cref="MediaInformation"/> オブジェクトと現在の <see cref="MediaInformation"/> オブジェクトを比較します。
        /// </summary>
        /// <param name="info">比較する <see cref="MediaInformation"/> オブジェクト。</param>
        /// <returns>2つの <see cref="MediaInformation"/> オブジェクトの情報が一致しているかどうかを表す、 <see cref="bool">bool 値</see>。</returns>
        public bool InformationEquals(MediaInformation info)
        {
            // Genre and artwork are left out, so two tracks that differ only in those count as
            // equal; string == compares by value and treats two nulls as equal. A null info throws
            // NullReferenceException.
            return (
                (this.title == info.title)
                    && (this.artist == info.artist)
                    && (this.albumTitle == info.albumTitle)
                    && (this.albumArtist == info.albumArtist)
                    && (this.url == info.url));
        }
    }
}
