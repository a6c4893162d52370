/* Stand-in for Windows' Gdi32 (Gdi32.dll) on machines without Windows: CreateRoundRectRgn and
 * DeleteObject. Under Mono, Region.FromHrgn takes a libgdiplus region, so the "HRGN" handed out
 * here is a libgdiplus GpRegion (libgdiplus copies it in FromHrgn, so DeleteObject may free it).
 * Loaded by Mono as libGdi32.so. */
#include <stdio.h>
#include <stdint.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

/* libgdiplus (flat GDI+ API) */
typedef struct { uint32_t version; void *debugcb; int suppressThread, suppressCodecs; } GdiplusStartupInput;
int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *in, void *out);
int GdipCreatePath(int fillMode, void **path);
int GdipAddPathArcI(void *path, int x, int y, int w, int h, float start, float sweep);
int GdipAddPathRectangleI(void *path, int x, int y, int w, int h);
int GdipClosePathFigure(void *path);
int GdipDeletePath(void *path);
int GdipCreateRegionPath(void *path, void **region);
int GdipDeleteRegion(void *region);
#define GdiplusNotInitialized 18

#define MAXRGN 256
static void *regions[MAXRGN];
static int nregions;
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;

EXPORT void *CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h)
{
    void *path = NULL, *region = NULL;
    if (x1 > x2) { int t = x1; x1 = x2; x2 = t; }
    if (y1 > y2) { int t = y1; y1 = y2; y2 = t; }
    if (w > x2 - x1) w = x2 - x1;
    if (h > y2 - y1) h = y2 - y1;
    int st = GdipCreatePath(0, &path);
    if (st == GdiplusNotInitialized) { /* nothing in this process started GDI+ yet */
        uintptr_t token; GdiplusStartupInput in = {1, NULL, 0, 0};
        GdiplusStartup(&token, &in, NULL);
        st = GdipCreatePath(0, &path);
    }
    if (st != 0) return NULL;
    if (w <= 0 || h <= 0) {
        GdipAddPathRectangleI(path, x1, y1, x2 - x1, y2 - y1);
    } else {
        GdipAddPathArcI(path, x1, y1, w, h, 180, 90);
        GdipAddPathArcI(path, x2 - w, y1, w, h, 270, 90);
        GdipAddPathArcI(path, x2 - w, y2 - h, w, h, 0, 90);
        GdipAddPathArcI(path, x1, y2 - h, w, h, 90, 90);
        GdipClosePathFigure(path);
    }
    st = GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    if (st != 0) return NULL;
    pthread_mutex_lock(&mx);
    if (nregions < MAXRGN) regions[nregions++] = region;
    pthread_mutex_unlock(&mx);
    return region;
}

/* Frees a region made by CreateRoundRectRgn (1); anything else is not ours (0). */
EXPORT int DeleteObject(void *h)
{
    int found = 0;
    pthread_mutex_lock(&mx);
    for (int i = 0; h && i < nregions; i++)
        if (regions[i] == h) { regions[i] = regions[--nregions]; found = 1; break; }
    pthread_mutex_unlock(&mx);
    if (found) GdipDeleteRegion(h);
    return found;
}
