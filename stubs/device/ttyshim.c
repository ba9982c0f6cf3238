/*
 * Device stand-in: modem-line shim for a pseudo-terminal.
 * Mono's SerialPort.Open sets RTS/DTR with ioctls that a pseudo-terminal refuses
 * ("Inappropriate ioctl for device"). Preloaded (LD_PRELOAD), this lets TIOCMBIS, TIOCMBIC,
 * TIOCMSET and TIOCMGET succeed where the tty refuses them and passes every other call on.
 * A real serial port needs no shim.
 * Build: cc -shared -fPIC -o ttyshim.so ttyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (real_ioctl == 0)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, arg);
    if (ret < 0 && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        ret = 0;
    }
    return ret;
}
