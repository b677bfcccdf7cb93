namespace Tordadex.StreamArchive
{
    /// <summary>
    /// Outcome of saving an archive.
    /// </summary>
    public enum ArchiveMakerSaveResult
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown,
        /// <summary>
        /// 書き込みが完了しました。
        /// </summary>
        Done,
    }

    /// <summary>
    /// アイテムファイルの種類
    /// </summary>
    public enum FileTypes : uint
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// テキスト形式
        /// </summary>
        Text,
        /// <summary>
        /// Html Web ページ
        /// </summary>
        Html,
        /// <summary>
        /// Xml
        /// </summary>
        Xml,
        /// <summary>
        /// CSharp-Source
        /// </summary>
        CSharpSource,
        /// <summary>
        /// VisualBasic-Source
        /// </summary>
        VisualBasicSource,
        /// <summary>
        /// JavaScript
        /// </summary>
        JavaScript,
        /// <summary>
        /// Visual Basic Script
        /// </summary>
        VisualBasicScript,
        /// <summary>
        /// Csv
        /// </summary>
        Csv,
        /// <summary>
        /// Tsv
        /// </summary>
        Tsv,
        /// <summary>
        /// サポートされる画像ファイル
        /// </summary>
        SupportedImage = 20,
        /// <summary>
        /// Windows UV ビットマップ
        /// </summary>
        Bitmap,
        /// <summary>
        /// Portable Network Graphics
        /// </summary>
        Png,
        /// <summary>
        /// JPEG 形式
        /// </summary>
        Jpeg,
        /// <summary>
        /// Graphics Interchange format 形式
        /// </summary>
        Gif,
        /// <summary>
        /// サポートされる音声ファイル
        /// </summary>
        SupportedSound = 40,
        /// <summary>
        /// Waveform-audio Interleave (RIFF Waveform) Wave audio
        /// </summary>
        Wave,
        /// <summary>
        /// Windows Media Audio (WMA)
        /// </summary>
        WMAudio,
        /// <summary>
        /// MPEG-1 Audio Layer-3 (MP3)
        /// </summary>
        MP3,
        /// <summary>
        /// MPEG-1 Audio Layer-3 (MP3）
        /// </summary>
        MPEG1AudioLayer3 = MP3,
        /// <summary>
        /// Free Lossless Audio Codec
        /// </summary>
        Flac,
        /// <summary>
        /// Ogg Vorbis
        /// </summary>
        Ogg,
        /// <summary>
        /// Dolby Digital Audio - AC3
        /// </summary>
        DolbyDigitalAudio,
        /// <summary>
        /// MPEG-4 Audio（Advanced Auido Coding : AAC）
        /// </summary>
        MPEG4Audio,
        /// <summary>
        /// MPEG-4 Audio（Advanced Auido Coding : AAC）
        /// </summary>
        AdvancedAuidoCoding = MPEG4Audio,
        /// <summary>
        /// サポートされる動画ファイル
        /// </summary>
        SupportedVideo = 60,
        /// <summary>
        /// Audio Video Interleave
        /// </summary>
        AVI,
        /// <summary>
        /// Windows Media Video
        /// </summary>
        WMVideo,
        /// <summary>
        /// MPEG-1 
        /// </summary>
        MPEG,
        /// <summary>
        /// MPEG-2
        /// </summary>
        MPEG2,
        /// <summary>
        /// MPEG-2 Video
        /// </summary>
        VOB,
        /// <summary>
        /// MPEG-4
        /// </summary>
        MPEG4,
        /// <summary>
        /// Rich Text Format
        /// </summary>
        RichTextFormat = 81,
        /// <summary>
        /// Rich Text Format
        /// </summary>
        RTF = RichTextFormat,
        /// <summary>
        /// Microsoft Word 97-2003
        /// </summary>
        MicrosoftWord,
        /// <summary>
        /// Microsoft Word 97-2003
        /// </summary>
        DOC = MicrosoftWord,
        /// <summary>
        /// Microsoft Word
        /// </summary>
        MicrosoftWord2007,
        /// <summary>
        /// Microsoft Word
        /// </summary>
        DOCX = MicrosoftWord2007,
        /// <summary>
        /// Microsoft Excel 97-2003
        /// </summary>
        MicrosoftExcel,
        /// <summary>
        /// Microsoft Excel 97-2003
        /// </summary>
        XLS = MicrosoftExcel,
        /// <summary>
        /// Microsoft Excel
        /// </summary>
        MicrosoftExcel2007,
        /// <summary>
        /// Microsoft Excel
        /// </summary>
        XLSX = MicrosoftExcel2007,
        /// <summary>
        /// Microsoft PowerPoint 97-2003
        /// </summary>
        MicrosoftPowerPoint,
        /// <summary>
        /// Microsoft PowerPoint 97-2003
        /// </summary>
        PPT = MicrosoftPowerPoint,
        /// <summary>
        /// Microsoft PowerPoint
        /// </summary>
        MicrosoftPowerPoint2007,
        /// <summary>
        /// Microsoft PowerPoint
        /// </summary>
        PPTX = MicrosoftPowerPoint2007
    }
}
