/*
 * Stand-in for the Windows desktop (user32.dll's SystemParametersInfo), for running
 * TVWallpaper under Mono on Linux. Build: gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c
 * and put stubs/ on LD_LIBRARY_PATH, where Mono's DllImport("user32.dll") finds libuser32.so.
 *
 * SPI_SETDESKWALLPAPER records the wallpaper's path: prints "SPI_SETDESKWALLPAPER <path>" on
 * stdout and keeps the path in the file named by USER32_WALLPAPER_FILE (default
 * /tmp/user32-wallpaper.txt). SPI_GETDESKWALLPAPER hands the recorded path back ("" when none).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SPI_SETDESKWALLPAPER 0x0014
#define SPI_GETDESKWALLPAPER 0x0073

static const char *record_file(void)
{
    const char *file = getenv("USER32_WALLPAPER_FILE");
    return file && *file ? file : "/tmp/user32-wallpaper.txt";
}

int SystemParametersInfo(unsigned int action, unsigned int param, void *pv, unsigned int winIni)
{
    FILE *f;

    if (action == SPI_SETDESKWALLPAPER) {
        const char *path = pv ? (const char *)pv : "";
        printf("SPI_SETDESKWALLPAPER %s\n", path);
        fflush(stdout);
        f = fopen(record_file(), "w");
        if (!f)
            return 0;
        fputs(path, f);
        fclose(f);
        return 1;
    }
    if (action == SPI_GETDESKWALLPAPER) {
        char *buf = (char *)pv;
        size_t n = 0;
        if (!buf || param == 0)
            return 0;
        f = fopen(record_file(), "r");
        if (f) {
            n = fread(buf, 1, param - 1, f);
            fclose(f);
        }
        buf[n] = '\0';
        return 1;
    }
    return 0;
}
