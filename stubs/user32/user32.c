/*
 * Stand-in for Windows' user32.dll (the clipboard-viewer calls of frmMain).
 *
 * Built into the output folder as libuser32.so:
 *     gcc -shared -fPIC -I/usr/include/mono-2.0 -o libuser32.so user32.c -lX11 -lXfixes -lpthread
 * and mapped by App.config:
 *     <dllmap dll="i:user32.dll" target="libuser32.so" os="!windows"/>
 *
 * Messages are delivered through Mono's own Windows Forms message dispatch:
 * System.Windows.Forms.XplatUI.SendMessage(IntPtr, Msg, IntPtr, IntPtr), which
 * calls the window's WndProc, and XplatUI.PostMessage with the same arguments,
 * which queues the message for the window's own thread. The mono_* functions
 * are not linked in: the library is only ever loaded into a running mono
 * process, and they resolve from that process (the mono executable exports them).
 *
 * The clipboard-viewer chain is kept here. Its first viewer, the one that
 * registered last, is sent WM_DRAWCLIPBOARD when it registers and then each
 * time the X clipboard (the CLIPBOARD selection, which Mono's Clipboard uses)
 * gets a new owner, until it leaves the chain; each viewer passes the message
 * on to the next one itself. The changes are watched by a thread with its own
 * X connection (XFixes selection-owner notifications on the display named by
 * DISPLAY), which posts the message to the window.
 *
 * Only the functions the project calls are exported. frmMain declares
 * SendMessage and ChangeClipboardChain with CharSet.Auto; on Linux Mono looks
 * such an entry point up by its plain name, then with an "A" suffix, so the
 * plain names are exported.
 */

#include <stdint.h>
#include <stdio.h>
#include <pthread.h>
#include <X11/Xlib.h>
#include <X11/extensions/Xfixes.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/image.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

/* WM_DRAWCLIPBOARD: sent to a clipboard viewer when the clipboard changes. */
#define WM_DRAWCLIPBOARD 0x0308
/* WM_CHANGECBCHAIN: sent to the first viewer when another one leaves the chain. */
#define WM_CHANGECBCHAIN 0x030D

/* XplatUI.SendMessage and XplatUI.PostMessage (IntPtr hwnd, Msg msg, IntPtr wParam, IntPtr lParam), found once. */
static MonoMethod *xplatui_send_message = NULL;
static MonoMethod *xplatui_post_message = NULL;

/* The first viewer in the chain (0: none), and the application domain it registered from. */
static void *first_viewer = NULL;
static MonoDomain *viewer_domain = NULL;
static pthread_once_t watcher_started = PTHREAD_ONCE_INIT;

/*
 * Finds System.Windows.Forms.XplatUI.<name> with 4 arguments in the loaded
 * System.Windows.Forms assembly, once. Returns NULL when Windows Forms is not loaded.
 */
static MonoMethod *
find_method (const char *name, MonoMethod **found)
{
	MonoImage *image;
	MonoClass *klass;

	if (*found != NULL)
		return *found;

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
	*found = mono_class_get_method_from_name (klass, name, 4);
	if (*found == NULL)
		fprintf (stderr, "user32 stand-in: XplatUI.%s(4 arguments) not found\n", name);
	return *found;
}

/*
 * Delivers a message to a window through Mono's Windows Forms and returns the
 * window procedure's result (SendMessage), or queues it for the window's
 * thread and returns 1 when it was queued (PostMessage). Window 0 receives
 * nothing and the result is 0. An exception that leaves the method is written
 * to standard error and gives 0.
 */
static intptr_t
deliver_by (const char *name, MonoMethod **found, void *hwnd, int msg, void *wParam, void *lParam)
{
	MonoMethod *method;
	MonoObject *exc = NULL;
	MonoObject *result;
	void *args[4];

	if (hwnd == NULL)
		return 0;

	method = find_method (name, found);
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
		fprintf (stderr, "user32 stand-in: %s(0x%x) failed: %s\n", name, msg, utf8 != NULL ? utf8 : "(exception)");
		if (utf8 != NULL)
			mono_free (utf8);
		return 0;
	}
	if (result == NULL)
		return 0;
	if (method == xplatui_post_message)
		return *(MonoBoolean *) mono_object_unbox (result);
	return *(intptr_t *) mono_object_unbox (result);
}

static intptr_t
deliver (void *hwnd, int msg, void *wParam, void *lParam)
{
	return deliver_by ("SendMessage", &xplatui_send_message, hwnd, msg, wParam, lParam);
}

/*
 * The watcher thread: waits for the CLIPBOARD selection to get a new owner and
 * each time posts WM_DRAWCLIPBOARD to the first viewer, if there is one. The
 * thread joins the Mono runtime only while it posts.
 */
static void *
watch_clipboard (void *unused)
{
	Display *display = XOpenDisplay (NULL);
	int event_base, error_base;
	XEvent event;
	void *viewer;
	MonoThread *thread;

	(void) unused;
	if (display == NULL || !XFixesQueryExtension (display, &event_base, &error_base)) {
		fprintf (stderr, "user32 stand-in: clipboard changes are not watched (no X display with XFIXES)\n");
		return NULL;
	}
	XFixesSelectSelectionInput (display, DefaultRootWindow (display),
		XInternAtom (display, "CLIPBOARD", False), XFixesSetSelectionOwnerNotifyMask);
	for (;;) {
		XNextEvent (display, &event);
		viewer = __atomic_load_n (&first_viewer, __ATOMIC_SEQ_CST);
		if (event.type != event_base + XFixesSelectionNotify || viewer == NULL)
			continue;
		thread = mono_thread_attach (viewer_domain);
		deliver_by ("PostMessage", &xplatui_post_message, viewer, WM_DRAWCLIPBOARD, NULL, NULL);
		mono_thread_detach (thread);
	}
	return NULL;
}

static void
start_watcher (void)
{
	pthread_t thread;

	if (pthread_create (&thread, NULL, watch_clipboard, NULL) == 0)
		pthread_detach (thread);
}

/*
 * SetClipboardViewer: puts the window first in the clipboard-viewer chain and
 * returns the viewer that was first before it (0: none), the next one the
 * window passes messages on to. As on Windows, the new viewer is sent
 * WM_DRAWCLIPBOARD at once; from then on clipboard changes are watched.
 */
int
SetClipboardViewer (int hWndNewViewer)
{
	void *next = __atomic_exchange_n (&first_viewer, (void *) (intptr_t) hWndNewViewer, __ATOMIC_SEQ_CST);

	viewer_domain = mono_domain_get ();
	deliver ((void *) (intptr_t) hWndNewViewer, WM_DRAWCLIPBOARD, NULL, NULL);
	pthread_once (&watcher_started, start_watcher);
	return (int) (intptr_t) next;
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
 * ChangeClipboardChain: removes a window from the clipboard-viewer chain,
 * hWndNewNext being the viewer after it. When it is first, the next one becomes
 * first; otherwise, as on Windows, the first viewer is sent WM_CHANGECBCHAIN so
 * that the chain is mended where the window stood. The result is 1 (TRUE).
 */
int
ChangeClipboardChain (void *hWndRemove, void *hWndNewNext)
{
	void *first = hWndRemove;

	if (!__atomic_compare_exchange_n (&first_viewer, &first, hWndNewNext, 0, __ATOMIC_SEQ_CST, __ATOMIC_SEQ_CST))
		deliver (first, WM_CHANGECBCHAIN, hWndRemove, hWndNewNext);
	return 1;
}
