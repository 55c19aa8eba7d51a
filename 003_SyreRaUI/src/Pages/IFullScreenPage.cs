/*
 * Marks a page that supplies its own background color for full-screen decoration.
 */
using Microsoft.Maui.Graphics;

namespace SyreRa.UI.Pages;

public interface IFullScreenPage
{
    Color DecorBackgroundColor { get; }
}
