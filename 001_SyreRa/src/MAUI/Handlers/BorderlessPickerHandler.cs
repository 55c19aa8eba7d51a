/*
 * Picker handler that removes the native view's background once the handler connects.
 */
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace MAUI.Handlers;

public class BorderlessPickerHandler : PickerHandler
{
	protected override void ConnectHandler(MauiPicker platformView)
	{
		base.ConnectHandler(platformView);

		platformView.Background = null;
	}
}
