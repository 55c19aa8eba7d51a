/*
 * Carries a named (downloadUrl, fileName, fileType) string tuple as the message Value; the
 * constructor accepts nullable elements and passes the tuple to the base unchanged.
 */
using System.ComponentModel.Design;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages
{
    public class FilePreviewMessage : ValueChangedMessage<(string downloadUrl, string fileName, string fileType)>
    {
        public FilePreviewMessage((string? downloadUrl, string? fileName, string? fileType) value) : base(value)
        {
        }
    }
}
