namespace SyreRa.UI.Entities.Platform
{
    /// <summary>
    /// A file the user picked: where it is, its name and extension, and its bytes, read from the
    /// file the first time they are asked for.
    /// </summary>
    public class FileData
    {
        private readonly Func<Stream> _getStream;
        private byte[] _dataArray;

        public FileData(string filePath, string fileName, string fileExtension, Func<Stream> getStream)
        {
            FilePath = filePath;
            FileName = fileName;
            FileExtension = fileExtension;
            _getStream = getStream;
        }

        public string FilePath { get; }

        public string FileName { get; }

        public string FileExtension { get; set; }

        public byte[] DataArray
        {
            get
            {
                if (_dataArray != null || _getStream == null)
                    return _dataArray;

                using var stream = _getStream();
                using var memory = new MemoryStream();
                stream.CopyTo(memory);
                _dataArray = memory.ToArray();
                return _dataArray;
            }
        }
    }
}
