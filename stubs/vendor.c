/* Stand-in for the panel controller's vendor library (coretronic_sp_88.dll) on machines without
 * Windows. Answers for the vendor collections of the stand-in panel file (PCT_PANELS), keeps each
 * panel's tip mode, and prints every command and every calibration block it is given. Loaded by
 * Mono as libcoretronic_sp_88.so. */
#include "pct.h"
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

/* The containers C# passes by value: { void* ptr; int32 size; const char* devpathstring; } */
typedef struct { const void *ptr; int32_t size; const char *devpath; } Container;
typedef struct { double Ax, Bx, Dx, Ay, By, Dy; int32_t type; double R1, R2; } CaliParameter;
typedef struct { int32_t type; int32_t rawpoint[18]; } CoordinateValue;
_Static_assert(sizeof(Container) == 24, "container");
_Static_assert(sizeof(CaliParameter) == 72, "CaliParameter");
_Static_assert(sizeof(CoordinateValue) == 76, "CoordinateValue");

static int tipmode[PCT_MAXDEV];

/* Index of the vendor collection (usage page >= 0xFF00) with this path, or -1. */
static int vendor_dev(const char *path)
{
    pct_init();
    for (int i = 0; path && i < pct_ndev; i++)
        if (pct_devs[i].page >= 0xFF00 && !strcmp(pct_devs[i].name, path)) return i;
    return -1;
}

EXPORT int SIS_BypassCommand(const unsigned char *sent, const char *devPath, unsigned char *received)
{
    int d = vendor_dev(devPath);
    const char *p = devPath ? devPath : "(null)";
    if (!sent) { say("SIS_BypassCommand %s no command", p); return -1; }
    if (sent[1] == 1) {
        if (d >= 0) tipmode[d] = sent[4];
        say("SIS_BypassCommand %s tip mode %d%s", p, sent[4], d < 0 ? " (unknown device)" : "");
    } else if (sent[1] == 2) {
        if (d >= 0 && received) received[0] = (unsigned char)pct_adv;
        say("SIS_BypassCommand %s auto-detect version query -> %d%s", p, d >= 0 ? pct_adv : -1,
            d < 0 ? " (unknown device)" : "");
    } else {
        say("SIS_BypassCommand %s bytes %02x %02x %02x %02x %02x%s", p, sent[0], sent[1], sent[2], sent[3], sent[4],
            d < 0 ? " (unknown device)" : "");
    }
    return d >= 0 ? 0 : -1;
}

EXPORT int SIS_setCoordinateParam(Container c)
{
    int d = vendor_dev(c.devpath);
    say("SIS_setCoordinateParam %s blocks=%d%s", c.devpath ? c.devpath : "(null)", c.size, d < 0 ? " (unknown device)" : "");
    const CaliParameter *b = c.ptr;
    for (int k = 0; b && k < c.size; k++)
        say("  [%d] type=%d Ax=%.9g Bx=%.9g Dx=%.9g Ay=%.9g By=%.9g Dy=%.9g R1=%.9g R2=%.9g", k, b[k].type,
            b[k].Ax, b[k].Bx, b[k].Dx, b[k].Ay, b[k].By, b[k].Dy, b[k].R1, b[k].R2);
    return d >= 0 ? 0 : -1;
}

EXPORT int SIS_setCoordinateValue(Container c)
{
    int d = vendor_dev(c.devpath);
    say("SIS_setCoordinateValue %s values=%d%s", c.devpath ? c.devpath : "(null)", c.size, d < 0 ? " (unknown device)" : "");
    const CoordinateValue *v = c.ptr;
    for (int k = 0; v && k < c.size; k++) {
        char buf[512]; int n = 0;
        for (int i = 0; i < 18; i++) n += snprintf(buf + n, sizeof buf - n, " %d", v[k].rawpoint[i]);
        say("  [%d] type=%d%s", k, v[k].type, buf);
    }
    return d >= 0 ? 0 : -1;
}
