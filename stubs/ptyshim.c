/*
 * Stand-in for the modem-control lines of a serial port, for the serial-line stand-in: a
 * pseudo-terminal has no DTR or RTS, and the kernel refuses TIOCMGET, TIOCMSET, TIOCMBIS and
 * TIOCMBIC on it, which Mono's SerialPort.Open always calls. Loaded with LD_PRELOAD by
 * serial-line.sh, it makes those calls succeed where the kernel refuses them and passes every
 * other call through.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
