/*
 * Stand-in for Windows' User32.dll GetForegroundWindow, for running rF2ReplayOffice under Mono
 * on X11 (there is no User32.dll). LapAnalyzerForm.ApplicationIsActivated() compares it with the
 * Form's Handle, which Mono makes the child of the Form's top-level X window. So this takes the
 * window with the input focus or, when focus follows the pointer (no window manager), the one
 * under the pointer, climbs to its top-level window and answers that window's first child.
 * 0 when nothing fits.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 (mapped in App.config).
 */
#include <X11/Xlib.h>
#include <stdint.h>

static Display *dpy;

/* Parent (or, with first_child set, first child) of w; None when there is none. */
static Window relative(Window w, int first_child)
{
    Window root, parent = None, *kids = NULL, found;
    unsigned int n = 0;
    if (!XQueryTree(dpy, w, &root, &parent, &kids, &n))
        return None;
    found = first_child ? (n > 0 ? kids[0] : None) : parent;
    if (kids)
        XFree(kids);
    return found;
}

void *GetForegroundWindow(void)
{
    Window root, w = None, r, p;
    int revert, rx, ry, wx, wy;
    unsigned int mask;

    if (!dpy && !(dpy = XOpenDisplay(NULL)))
        return 0;
    root = DefaultRootWindow(dpy);
    XGetInputFocus(dpy, &w, &revert);
    if ((w == None || w == PointerRoot || w == root)
        && !XQueryPointer(dpy, root, &r, &w, &rx, &ry, &wx, &wy, &mask))
        return 0;
    while (w != None && (p = relative(w, 0)) != root)
        w = p;
    return w == None ? 0 : (void *)(uintptr_t)relative(w, 1);
}
