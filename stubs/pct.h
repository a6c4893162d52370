/* Part of the stand-ins for Windows' user32 and the panel controller's vendor library on machines
 * without Windows (see user32.c, vendor.c): reading the stand-in panel file and the print helper.
 * Included by each library, so each has its own copy and its own state. */
#ifndef PCT_H
#define PCT_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdarg.h>
#include <pthread.h>

#define PCT_MAXDEV 64
struct pct_dev { unsigned long handle; unsigned page, usage; char name[512]; };
static struct pct_dev pct_devs[PCT_MAXDEV];
static int pct_ndev;
static char pct_fwid[256];
static int pct_adv;
static pthread_once_t pct_once = PTHREAD_ONCE_INIT;
static pthread_mutex_t pct_logmx = PTHREAD_MUTEX_INITIALIZER;

/* One printed line: appended to $PCT_LOG (flushed at once) if set, else to stdout. */
static void say(const char *fmt, ...)
{
    static FILE *log; static int opened;
    char line[2048]; va_list ap;
    va_start(ap, fmt); vsnprintf(line, sizeof line, fmt, ap); va_end(ap);
    pthread_mutex_lock(&pct_logmx);
    if (!opened) { const char *p = getenv("PCT_LOG"); if (p && *p) log = fopen(p, "a"); opened = 1; }
    FILE *f = log ? log : stdout;
    fputs(line, f); fputc('\n', f); fflush(f);
    pthread_mutex_unlock(&pct_logmx);
}

static void pct_trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n-1] == '\n' || s[n-1] == '\r' || s[n-1] == ' ' || s[n-1] == '\t')) s[--n] = 0;
}

static void pct_load(void)
{
    const char *path = getenv("PCT_PANELS");
    if (!path || !*path) path = "panels.txt";
    FILE *f = fopen(path, "r");
    if (!f) { say("stand-in: cannot read panel file %s", path); return; }
    char line[1024];
    while (fgets(line, sizeof line, f)) {
        pct_trim(line);
        char *p = line, *e;
        while (*p == ' ' || *p == '\t') p++;
        if (!*p || *p == '#') continue;
        if (!strncmp(p, "device ", 7) && pct_ndev < PCT_MAXDEV) {
            struct pct_dev *d = &pct_devs[pct_ndev];
            p += 7;
            d->handle = strtoul(p, &e, 0); if (e == p) goto bad; p = e;
            d->page = strtoul(p, &e, 0);   if (e == p) goto bad; p = e;
            d->usage = strtoul(p, &e, 0);  if (e == p) goto bad; p = e;
            while (*p == ' ' || *p == '\t') p++;
            if (!*p) goto bad;
            snprintf(d->name, sizeof d->name, "%s", p);
            pct_ndev++;
        } else if (!strncmp(p, "fwid ", 5)) {
            snprintf(pct_fwid, sizeof pct_fwid, "%s", p + 5);
        } else if (!strncmp(p, "adv ", 4)) {
            pct_adv = (int)strtol(p + 4, NULL, 0);
        } else {
        bad:
            say("stand-in: %s: line not understood: %s", path, line);
        }
    }
    fclose(f);
}

static void pct_init(void) { pthread_once(&pct_once, pct_load); }

static __attribute__((unused)) struct pct_dev *pct_find(unsigned long handle)
{
    pct_init();
    for (int i = 0; i < pct_ndev; i++) if (pct_devs[i].handle == handle) return &pct_devs[i];
    return NULL;
}
#endif
