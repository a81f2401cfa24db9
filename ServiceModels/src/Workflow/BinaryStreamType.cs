namespace Service.Models.Workflow
{
    /// <summary>
    /// Values are single bits, so a set of formats can be combined into one mask, for example
    /// AdobePDF | AdobePDFA gives 0xA00.
    /// </summary>
    public enum BinaryStreamType
    {
        /// <summary>Датчик потока (Theta)</summary>
        InternalFormat = 0x00000002,

        /// <summary>Датчик потока Юникод</summary>
        InternalUnicodeFormat = 0x00000020,

        /// <summary>Формат MS Word</summary>
        MSWord = 0x00000040,

        /// <summary>Формат Adobe PDF</summary>
        AdobePDF = 0x200,

        /// <summary>Формат WordprocessingML</summary>
        WordprocessingML = 0x400,

        /// <summary>Формат Adobe PDF/A</summary>
        AdobePDFA = 0x800,

        /// <summary>Формат SpreadsheetML</summary>
        SpreadsheetML = 0x1000
    }
}
