using System.IO;

namespace Syncfusion.CompoundFile.Presentation
{
    /// <summary>
    /// A stream inside a compound file, opened through ICompoundStorage.OpenStream.
    /// </summary>
    internal abstract class CompoundStream : Stream
    {
    }
}
