namespace SyreRa.Components.DataEntry;

/// <summary>
/// Message editor that grows with its text.
/// </summary>
public class ChatEditor : Editor
{
    public ChatEditor()
    {
        AutoSize = EditorAutoSizeOption.TextChanges;
    }
}
