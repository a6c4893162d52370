/* Stand-in for Windows' user32 (user32.dll / User32.dll) on machines without Windows.
 * Raw input from the stand-in panels (panel file PCT_PANELS, touch reports from the FIFO
 * PCT_FIFO, delivered as WM_INPUT to the Mono Windows Forms window), touch injection (printed),
 * and the few window calls the program makes. Loaded by Mono as libuser32.so / libUser32.so. */
#include "pct.h"
#include <stdint.h>
#include <errno.h>
#include <fcntl.h>
#include <unistd.h>
#include <time.h>
#include <sys/stat.h>
#include <X11/Xlib.h>

#define EXPORT __attribute__((visibility("default")))
#define FAIL ((unsigned int)-1)

/* ---------- device list and device info ---------- */

EXPORT unsigned int GetRawInputDeviceList(void *pList, unsigned int *count, unsigned int cbSize)
{
    pct_init();
    if (!count || cbSize != 16) return FAIL;
    if (!pList) { *count = pct_ndev; return 0; }
    if (*count < (unsigned)pct_ndev) { *count = pct_ndev; return FAIL; }
    unsigned char *p = pList;
    for (int i = 0; i < pct_ndev; i++, p += 16) {
        void *h = (void *)pct_devs[i].handle;
        uint32_t type = 2; /* RIM_TYPEHID */
        memset(p, 0, 16);
        memcpy(p, &h, 8);
        memcpy(p + 8, &type, 4);
    }
    return pct_ndev;
}

static unsigned hexafter(const char *name, const char *key)
{
    const char *p = strstr(name, key);
    return p ? (unsigned)strtoul(p + strlen(key), NULL, 16) : 0;
}

EXPORT unsigned int GetRawInputDeviceInfo(void *hDevice, unsigned int command, void *pData, unsigned int *size)
{
    struct pct_dev *d = pct_find((unsigned long)hDevice);
    if (!d || !size) return FAIL;
    if (command == 0x20000007) { /* RIDI_DEVICENAME, in chars incl. NUL */
        unsigned need = strlen(d->name) + 1;
        if (!pData) { *size = need; return 0; }
        if (*size < need) { *size = need; return FAIL; }
        memcpy(pData, d->name, need);
        return need;
    }
    if (command == 0x2000000b) { /* RIDI_DEVICEINFO */
        unsigned char info[32] = {0};
        int32_t cb = 32, type = 2;
        uint32_t vid = hexafter(d->name, "VID_"), pid = hexafter(d->name, "PID_"), ver = 0;
        uint16_t page = d->page, usage = d->usage;
        memcpy(info, &cb, 4); memcpy(info + 4, &type, 4);
        memcpy(info + 8, &vid, 4); memcpy(info + 12, &pid, 4); memcpy(info + 16, &ver, 4);
        memcpy(info + 20, &page, 2); memcpy(info + 22, &usage, 2);
        if (!pData) { *size = 32; return 0; }
        if (*size < 32) { *size = 32; return FAIL; }
        memcpy(pData, info, 32);
        return 32;
    }
    say("GetRawInputDeviceInfo: command 0x%x not supported", command);
    return FAIL;
}

/* ---------- registration, FIFO reader, reports ---------- */

struct reg { unsigned page, usage; unsigned long hwnd; };
static struct reg regs[32];
static int nreg;

#define RING 1024
#define REPORT 60
struct rep { unsigned long id; unsigned long hdev; unsigned char data[REPORT]; };
static struct rep ring[RING];
static unsigned long nextid = 1;
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;
static struct timespec t0;

/* X errors: slot 0 is the FIFO reader's connection, slot 1 GetClientRect's. */
static int (*xerr_prev)(Display *, XErrorEvent *);
static Display *xerr_dpys[2];
static volatile int xerr_seen[2];

static int xerr(Display *d, XErrorEvent *e)
{
    for (int i = 0; i < 2; i++)
        if (d && d == xerr_dpys[i]) { xerr_seen[i] = e->error_code; return 0; }
    return xerr_prev ? xerr_prev(d, e) : 0;
}

/* Opens a connection of our own; X errors on it are noted, not fatal. */
static Display *xopen(int slot)
{
    Display *d = XOpenDisplay(NULL);
    if (!d) { say("user32 stand-in: cannot open X display"); return NULL; }
    pthread_mutex_lock(&mx);
    xerr_dpys[slot] = d;
    int (*old)(Display *, XErrorEvent *) = XSetErrorHandler(xerr);
    if (old != xerr) xerr_prev = old;
    pthread_mutex_unlock(&mx);
    return d;
}

static unsigned long hwnd_for(struct pct_dev *d)
{
    unsigned long h = 0;
    pthread_mutex_lock(&mx);
    for (int i = 0; i < nreg; i++)
        if (regs[i].page == d->page && regs[i].usage == d->usage) h = regs[i].hwnd;
    pthread_mutex_unlock(&mx);
    return h;
}

static void post_input(Display *dpy, Atom atom, unsigned long hwnd, unsigned long hraw)
{
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.display = dpy;
    ev.xclient.window = hwnd;
    ev.xclient.message_type = atom;
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = hwnd;
    ev.xclient.data.l[1] = 0x00FF; /* WM_INPUT */
    ev.xclient.data.l[2] = 0;      /* RIM_INPUT */
    ev.xclient.data.l[3] = hraw;
    xerr_seen[0] = 0;
    XSendEvent(dpy, hwnd, False, NoEventMask, &ev);
    XSync(dpy, False);
    if (xerr_seen[0]) say("user32 stand-in: WM_INPUT to window 0x%lx failed (X error %d)", hwnd, xerr_seen[0]);
}

/* One FIFO line: HANDLE STATUS ID X Y [STATUS ID X Y ...] -> a stored report; 0 if not usable. */
static unsigned long parse_line(char *line, unsigned long *hwnd)
{
    char *p = line, *e;
    unsigned long h = strtoul(p, &e, 0);
    if (e == p) { say("user32 stand-in: FIFO line not understood: %s", line); return 0; }
    struct pct_dev *d = pct_find(h);
    if (!d) { say("user32 stand-in: FIFO line names unknown device 0x%lx", h); return 0; }
    *hwnd = hwnd_for(d);
    if (!*hwnd) { say("user32 stand-in: device 0x%lx (0x%x/0x%x) not registered, report dropped", h, d->page, d->usage); return 0; }

    unsigned char r[REPORT] = {0};
    int n = 0;
    r[0] = 1; /* report id */
    for (p = e;;) {
        unsigned long v[4]; int k;
        for (k = 0; k < 4; k++) { v[k] = strtoul(p, &e, 0); if (e == p) break; p = e; }
        if (k == 0) { while (*p == ' ' || *p == '\t') p++; if (!*p) break; k = -1; }
        if (k != 4) { say("user32 stand-in: FIFO line not understood: %s", line); return 0; }
        if (n == 7) { say("user32 stand-in: more than 7 contacts, line ignored: %s", line); return 0; }
        unsigned char *c = r + 1 + 8 * n++;
        uint16_t x = v[2], y = v[3];
        c[0] = v[0]; c[1] = v[1];
        memcpy(c + 2, &x, 2); memcpy(c + 4, &y, 2);
    }
    if (!n) { say("user32 stand-in: FIFO line has no contacts: %s", line); return 0; }
    struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t);
    uint16_t scan = (uint16_t)((t.tv_sec - t0.tv_sec) * 1000 + (t.tv_nsec - t0.tv_nsec) / 1000000);
    r[57] = n;
    memcpy(r + 58, &scan, 2);

    pthread_mutex_lock(&mx);
    unsigned long id = nextid++;
    if (nextid > 0x7fffffff) nextid = 1; /* the id travels as a 32-bit X value */
    struct rep *s = &ring[id % RING];
    s->id = id; s->hdev = h; memcpy(s->data, r, REPORT);
    pthread_mutex_unlock(&mx);
    return id;
}

static const char *fifo_path(void)
{
    const char *p = getenv("PCT_FIFO");
    return p && *p ? p : "touch.fifo";
}

static void *reader(void *arg)
{
    (void)arg;
    const char *path = fifo_path();
    int fd = open(path, O_RDWR);
    if (fd < 0) { say("user32 stand-in: cannot open FIFO %s: %s", path, strerror(errno)); return NULL; }
    FILE *f = fdopen(fd, "r");
    Display *dpy = xopen(0);
    if (!dpy) return NULL;
    Atom atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    char line[1024];
    while (fgets(line, sizeof line, f)) {
        pct_trim(line);
        if (!line[0]) continue;
        unsigned long hwnd = 0, id = parse_line(line, &hwnd);
        if (id) post_input(dpy, atom, hwnd, id);
    }
    return NULL;
}

EXPORT int RegisterRawInputDevices(const void *devices, unsigned int count, unsigned int cbSize)
{
    static int started;
    if (cbSize != 16 || !devices || !count) return 0;
    pct_init();
    const unsigned char *p = devices;
    pthread_mutex_lock(&mx);
    for (unsigned i = 0; i < count; i++, p += 16) {
        uint16_t page, usage; uint32_t flags; unsigned long hwnd;
        memcpy(&page, p, 2); memcpy(&usage, p + 2, 2); memcpy(&flags, p + 4, 4); memcpy(&hwnd, p + 8, 8);
        int k;
        for (k = 0; k < nreg; k++) if (regs[k].page == page && regs[k].usage == usage) break;
        if (k == nreg && nreg < 32) nreg++;
        if (k < 32) { regs[k].page = page; regs[k].usage = usage; regs[k].hwnd = hwnd; }
        say("RegisterRawInputDevices page=0x%x usage=0x%x flags=0x%x hwnd=0x%lx", page, usage, flags, hwnd);
    }
    int start = !started;
    started = 1;
    pthread_mutex_unlock(&mx);
    if (start) {
        const char *path = fifo_path();
        struct stat st;
        if (stat(path, &st) != 0 && mkfifo(path, 0666) != 0)
            say("user32 stand-in: cannot make FIFO %s: %s", path, strerror(errno));
        clock_gettime(CLOCK_MONOTONIC, &t0);
        pthread_t t;
        pthread_attr_t a; pthread_attr_init(&a); pthread_attr_setdetachstate(&a, PTHREAD_CREATE_DETACHED);
        if (pthread_create(&t, &a, reader, NULL) != 0) say("user32 stand-in: cannot start FIFO reader");
        pthread_attr_destroy(&a);
    }
    return 1;
}

EXPORT int GetRawInputData(void *hRawInput, unsigned int command, void *pData, int *size, int cbSizeHeader)
{
    if (cbSizeHeader != 24 || !size) return -1;
    int need;
    if (command == 0x10000003) need = 24 + 8 + REPORT;
    else if (command == 0x10000005) need = 24;
    else return -1;
    unsigned long id = (unsigned long)hRawInput;
    unsigned char out[24 + 8 + REPORT] = {0};
    pthread_mutex_lock(&mx);
    struct rep *s = &ring[id % RING];
    int ok = id && s->id == id;
    if (ok) {
        uint32_t type = 2, dwSize = 24 + 8 + REPORT, sizeHid = REPORT, cnt = 1;
        memcpy(out, &type, 4); memcpy(out + 4, &dwSize, 4); memcpy(out + 8, &s->hdev, 8); /* wParam 0 */
        memcpy(out + 24, &sizeHid, 4); memcpy(out + 28, &cnt, 4); memcpy(out + 32, s->data, REPORT);
    }
    pthread_mutex_unlock(&mx);
    if (!ok) return -1;
    if (!pData) { *size = need; return 0; }
    if (*size < need) return -1;
    memcpy(pData, out, need);
    return need;
}

/* ---------- touch injection ---------- */

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;
typedef struct {
    uint32_t pointerType, pointerId, frameId, pointerFlags;
    void *sourceDevice, *hwndTarget;
    POINT ptPixelLocation, ptHimetricLocation, ptPixelLocationRaw, ptHimetricLocationRaw;
    uint32_t dwTime, historyCount;
    int32_t InputData;
    uint32_t dwKeyStates;
    uint64_t PerformanceCount;
    uint32_t ButtonChangeType;
} POINTER_INFO;
typedef struct {
    POINTER_INFO pointerInfo;
    uint32_t touchFlags, touchMask;
    RECT rcContact, rcContactRaw;
    uint32_t orientation, pressure;
} POINTER_TOUCH_INFO;
_Static_assert(sizeof(POINTER_INFO) == 96, "POINTER_INFO must be 96 bytes");
_Static_assert(sizeof(POINTER_TOUCH_INFO) == 144, "POINTER_TOUCH_INFO must be 144 bytes");

#define PF_DOWN 0x10000
#define PF_UPDATE 0x20000
#define PF_UP 0x40000
#define MAXDOWN 256
static unsigned injmax;
static uint32_t down[MAXDOWN];
static int ndown;

static int isdown(uint32_t id)
{
    for (int i = 0; i < ndown; i++) if (down[i] == id) return i;
    return -1;
}

EXPORT int InitializeTouchInjection(unsigned int maxCount, unsigned int dwMode)
{
    if (maxCount < 1 || maxCount > 256) { say("InitializeTouchInjection: maxCount %u out of range", maxCount); return 0; }
    pthread_mutex_lock(&mx);
    injmax = maxCount;
    ndown = 0;
    pthread_mutex_unlock(&mx);
    say("InitializeTouchInjection maxCount=%u mode=%u", maxCount, dwMode);
    return 1;
}

static int inject_check(unsigned int count, const POINTER_TOUCH_INFO *c)
{
    if (!injmax) { say("InjectTouchInput failed: not initialized"); return 0; }
    if (!count || count > injmax || !c) { say("InjectTouchInput failed: count %u (max %u)", count, injmax); return 0; }
    for (unsigned i = 0; i < count; i++) {
        uint32_t f = c[i].pointerInfo.pointerFlags, id = c[i].pointerInfo.pointerId;
        int kinds = !!(f & PF_DOWN) + !!(f & PF_UPDATE) + !!(f & PF_UP);
        if (kinds != 1) { say("InjectTouchInput failed: id=%u flags 0x%x need exactly one of DOWN/UPDATE/UP", id, f); return 0; }
        for (unsigned j = 0; j < i; j++)
            if (c[j].pointerInfo.pointerId == id) { say("InjectTouchInput failed: id=%u given twice", id); return 0; }
        if ((f & PF_DOWN) && isdown(id) >= 0) { say("InjectTouchInput failed: DOWN for id=%u already down", id); return 0; }
        if (!(f & PF_DOWN) && isdown(id) < 0) { say("InjectTouchInput failed: %s for id=%u not down", f & PF_UP ? "UP" : "UPDATE", id); return 0; }
    }
    return 1;
}

EXPORT int InjectTouchInput(unsigned int count, const POINTER_TOUCH_INFO *c)
{
    pthread_mutex_lock(&mx);
    int ok = inject_check(count, c);
    for (unsigned i = 0; ok && i < count; i++) {
        const POINTER_INFO *p = &c[i].pointerInfo;
        uint32_t f = p->pointerFlags;
        int k = isdown(p->pointerId);
        if ((f & PF_DOWN) && ndown < MAXDOWN) down[ndown++] = p->pointerId;
        if ((f & PF_UP) && k >= 0) down[k] = down[--ndown];
        say("InjectTouchInput id=%u x=%d y=%d flags=%s (0x%x)", p->pointerId, p->ptPixelLocation.x, p->ptPixelLocation.y,
            f & PF_DOWN ? "down" : f & PF_UPDATE ? "update" : "up", f);
    }
    pthread_mutex_unlock(&mx);
    return ok;
}

/* ---------- window calls ---------- */

struct wl { unsigned long hwnd; int index, value; };
static struct wl wls[128];
static int nwl;

static struct wl *wl_find(void *hwnd, int index, int add)
{
    for (int i = 0; i < nwl; i++) if (wls[i].hwnd == (unsigned long)hwnd && wls[i].index == index) return &wls[i];
    if (!add) return NULL;
    struct wl *w = &wls[nwl < 128 ? nwl++ : 127]; /* full: the last slot is reused */
    w->hwnd = (unsigned long)hwnd; w->index = index; w->value = 0;
    return w;
}

EXPORT int GetWindowLong(void *hwnd, int index)
{
    pthread_mutex_lock(&mx);
    struct wl *w = wl_find(hwnd, index, 0);
    int v = w ? w->value : 0;
    pthread_mutex_unlock(&mx);
    return v;
}

EXPORT int SetWindowLong(void *hwnd, int index, int value)
{
    pthread_mutex_lock(&mx);
    struct wl *w = wl_find(hwnd, index, 1);
    int old = w->value;
    w->value = value;
    pthread_mutex_unlock(&mx);
    say("SetWindowLong hwnd=0x%lx index=%d value=0x%x (was 0x%x)", (unsigned long)hwnd, index, value, old);
    return old;
}


/* No shell windows (taskbar, tray) on these machines. */
EXPORT void *FindWindow(const char *cls, const char *name) { (void)cls; (void)name; return NULL; }
EXPORT void *FindWindowEx(void *parent, void *after, const char *cls, const char *name)
{
    (void)parent; (void)after; (void)cls; (void)name; return NULL;
}

EXPORT int GetClientRect(void *hwnd, RECT *r)
{
    static Display *dpy;
    static pthread_mutex_t xmx = PTHREAD_MUTEX_INITIALIZER;
    if (!r) return 0;
    memset(r, 0, sizeof *r);
    if (!hwnd) return 0;
    pthread_mutex_lock(&xmx);
    if (!dpy) dpy = xopen(1);
    int ok = 0;
    if (dpy) {
        XWindowAttributes a;
        xerr_seen[1] = 0;
        if (XGetWindowAttributes(dpy, (Window)hwnd, &a) && !xerr_seen[1]) {
            r->right = a.width; r->bottom = a.height; ok = 1;
        }
    }
    pthread_mutex_unlock(&xmx);
    return ok;
}

/* Nothing here listens to messages sent this way. */
EXPORT void *SendMessage(void *hwnd, unsigned int msg, int wParam, int lParam)
{
    (void)hwnd; (void)msg; (void)wParam; (void)lParam; return NULL;
}
