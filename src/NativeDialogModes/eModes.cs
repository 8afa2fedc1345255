/*
 * Declares two enum values that name the native dialog modes.
 */
namespace NativeDialogModes
{
	public enum eModes 
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
