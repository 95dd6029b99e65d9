/*
 * Stand-in for Windows' user32.dll (the clipboard-viewer calls of frmMain).
 *
 * Built into the output folder as libuser32.so:
 *     gcc -shared -fPIC -I/usr/include/mono-2.0 -o libuser32.so user32.c
 * and mapped by App.config:
 *     <dllmap dll="i:user32.dll" target="libuser32.so" os="!windows"/>
 *
 * Messages are delivered through Mono's own Windows Forms message dispatch,
 * System.Windows.Forms.XplatUI.SendMessage(IntPtr, Msg, IntPtr, IntPtr), which
 * calls the window's WndProc. The mono_* functions are not linked in: the
 * library is only ever loaded into a running mono process, and they resolve
 * from that process (the mono executable exports them).
 *
 * Only the functions the project calls are exported. frmMain declares
 * SendMessage and ChangeClipboardChain with CharSet.Auto; on Linux Mono looks
 * such an entry point up by its plain name, then with an "A" suffix, so the
 * plain names are exported.
 */

#include <stdint.h>
#include <stdio.h>
#include <mono/metadata/image.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>

/* WM_DRAWCLIPBOARD: sent to a clipboard viewer when the clipboard changes. */
#define WM_DRAWCLIPBOARD 0x0308

/* XplatUI.SendMessage(IntPtr hwnd, Msg msg, IntPtr wParam, IntPtr lParam), found once. */
static MonoMethod *xplatui_send_message = NULL;

/*
 * Finds System.Windows.Forms.XplatUI.SendMessage with 4 arguments in the loaded
 * System.Windows.Forms assembly. Returns NULL when Windows Forms is not loaded.
 */
static MonoMethod *
find_send_message (void)
{
	MonoImage *image;
	MonoClass *klass;

	if (xplatui_send_message != NULL)
		return xplatui_send_message;

	image = mono_image_loaded ("System.Windows.Forms");
	if (image == NULL) {
		fprintf (stderr, "user32 stand-in: System.Windows.Forms is not loaded\n");
		return NULL;
	}
	klass = mono_class_from_name (image, "System.Windows.Forms", "XplatUI");
	if (klass == NULL) {
		fprintf (stderr, "user32 stand-in: class System.Windows.Forms.XplatUI not found\n");
		return NULL;
	}
	xplatui_send_message = mono_class_get_method_from_name (klass, "SendMessage", 4);
	if (xplatui_send_message == NULL)
		fprintf (stderr, "user32 stand-in: XplatUI.SendMessage(4 arguments) not found\n");
	return xplatui_send_message;
}

/*
 * Delivers a message to a window through Mono's Windows Forms and returns the
 * window procedure's result. Window 0 receives nothing and the result is 0.
 * An exception that leaves the window procedure is written to standard error
 * and gives 0.
 */
static intptr_t
deliver (void *hwnd, int msg, void *wParam, void *lParam)
{
	MonoMethod *method;
	MonoObject *exc = NULL;
	MonoObject *result;
	void *args[4];

	if (hwnd == NULL)
		return 0;

	method = find_send_message ();
	if (method == NULL)
		return 0;

	/* Value-type arguments are passed as pointers to their values; Msg is an int enum. */
	args[0] = &hwnd;
	args[1] = &msg;
	args[2] = &wParam;
	args[3] = &lParam;

	result = mono_runtime_invoke (method, NULL, args, &exc);
	if (exc != NULL) {
		MonoString *text = mono_object_to_string (exc, NULL);
		char *utf8 = text != NULL ? mono_string_to_utf8 (text) : NULL;
		fprintf (stderr, "user32 stand-in: SendMessage(0x%x) failed: %s\n", msg, utf8 != NULL ? utf8 : "(exception)");
		if (utf8 != NULL)
			mono_free (utf8);
		return 0;
	}
	if (result == NULL)
		return 0;
	return *(intptr_t *) mono_object_unbox (result);
}

/*
 * SetClipboardViewer: adds the window to the clipboard-viewer chain. As on
 * Windows, the new viewer is sent WM_DRAWCLIPBOARD at once. There is no earlier
 * viewer in this chain, so the result (the next viewer) is always 0.
 */
int
SetClipboardViewer (int hWndNewViewer)
{
	deliver ((void *) (intptr_t) hWndNewViewer, WM_DRAWCLIPBOARD, NULL, NULL);
	return 0;
}

/*
 * SendMessage: sends a message to a window and returns its result. Window 0
 * receives nothing and the result is 0.
 */
int
SendMessage (void *hwnd, int msg, void *wParam, void *lParam)
{
	return (int) deliver (hwnd, msg, wParam, lParam);
}

/*
 * ChangeClipboardChain: removes a window from the clipboard-viewer chain.
 * There is no chain to change; the result is 1 (TRUE).
 */
int
ChangeClipboardChain (void *hWndRemove, void *hWndNewNext)
{
	(void) hWndRemove;
	(void) hWndNewNext;
	return 1;
}
