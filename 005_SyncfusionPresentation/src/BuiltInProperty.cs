namespace Syncfusion.Presentation
{
    /// <summary>
    /// No member is 0, so a default value matches no property. Ids 2 to 19 and ids from 1000 up
    /// form two separate blocks, and declaration order does not follow numeric order.
    /// </summary>
    public enum BuiltInProperty
    {
        //Standard Properties according to OLE specifications       

        //String properties
        Title = 2,                 // IDSI_TITLE
        Subject = 3,               // IDSI_SUBJECT
        Author = 4,                // IDSI_AUTHOR
        Keywords = 5,              // IDSI_KEYWORDS
        Comments = 6,              // IDSI_COMMENTS
        Template = 7,
        LastAuthor = 8,            // IDSI_LASTAUTHOR
        RevisionNumber = 9,        // IDSI_REV_NUMBER

        //TimeSpan
        EditTime = 10,             // IDSI_EDITTIME // PID_EDITTIME in case of PowerPoint

        //DateTime properties
        LastPrinted = 11,          // IDSI_LASTPRINTED
        CreationDate = 12,         // IDSI_CREATE_DTM (VT_FILETIME)
        LastSaveDate = 13,         // IDSI_LASTSAVE_DTM (VT_FILETIME)         

        //Integer properties
        PageCount = 14,            // IDSI_PAGECOUNT  PID_COUNT in case of PowerPoint With Microsoft Security
        WordCount = 15,            // IDSI_WORDCOUNT
        CharCount = 16,            // IDSI_CHARCOUNT

        //VT_UI4 bitfield
        Security = 19,


        Category = 1000,           // Category
        PresentationTarget = 1001, // Presentation Target
        ByteCount = 1002,          // Bytes
        LineCount = 1003,          // Lines
        ParagraphCount = 1004,     // Paragraphs
        SlideCount = 1005,         // Slides

        NoteCount = 1006,          // NoteCount
        HiddenCount = 1007,        // Hidden Slide count
        MultimediaClipCount = 1008,// MMClip count
        ScaleCrop = 1009,          // Scale
        HeadingPair = 1010,        // Heading Pairs
        DocParts = 1011,           // Document Parts
        Manager = 1012,            // Manager
        Company = 1013,            // Company
        LinksDirty = 1014,         // LinksDirty - Out

        /// <summary>
        /// Listed last but numbered 17 and 18, which places them between CharCount and Security.
        /// </summary>
        Thumbnail = 17,            // Thumbnail
        ApplicationName = 18       // IDSI_APPNAME
    }
}
