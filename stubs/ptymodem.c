/* Stand-in for the light controller's modem lines: a pseudo-terminal has no DTR or RTS, and refuses the
   ioctl calls that Mono's SerialPort.Open makes for them. Loaded with LD_PRELOAD, this answers TIOCMGET
   and TIOCMSET itself, keeping the line bits, when the real call fails with ENOTTY; every other call
   passes through. Build: gcc -shared -fPIC -o stubs/ptymodem.so stubs/ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result == -1 && errno == ENOTTY && request == TIOCMGET)
        *(int *)arg = lines;
    else if (result == -1 && errno == ENOTTY && request == TIOCMSET)
        lines = *(int *)arg;
    else
        return result;
    return 0;
}
