/*
 * Stand-in for Windows' version report. Mono takes Environment.OSVersion from the release that
 * uname gives, which on Linux names no Windows version. Preloaded with LD_PRELOAD (see
 * stubs/windows), this reports as the release the version that WINDOWS_VERSION names, by default
 * 10.0.20348 (Windows Server 2022).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>

int uname(struct utsname *buf)
{
    int (*real_uname)(struct utsname *) = (int (*)(struct utsname *)) dlsym(RTLD_NEXT, "uname");
    int result = real_uname(buf);
    const char *version = getenv("WINDOWS_VERSION");

    if (result == 0)
    {
        if (version == NULL || *version == '\0')
            version = "10.0.20348";
        strncpy(buf->release, version, sizeof(buf->release) - 1);
        buf->release[sizeof(buf->release) - 1] = '\0';
    }
    return result;
}
