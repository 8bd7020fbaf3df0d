/* Stand-in for a serial port's modem lines on a pseudo-terminal (LD_PRELOAD library).
   Mono's SerialPort.Open sets DTR/RTS, which a pty refuses (ENOTTY); on a /dev/pts port this
   answers TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC from a kept line state and passes every other call on.
   A pty's output flush (DiscardOutBuffer) drops what the far end has not read yet, which a real
   line has long sent, so on a /dev/pts port tcflush leaves the output queue alone.
   Build: gcc -shared -fPIC -o ptymodem.so ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <sys/ioctl.h>
#include <termios.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;

static int is_pts(int fd)
{
    char link[32], path[64] = "";
    snprintf(link, sizeof link, "/proc/self/fd/%d", fd);
    return readlink(link, path, sizeof path - 1) >= 0 && strncmp(path, "/dev/pts/", 9) == 0;
}

int tcflush(int fd, int queue)
{
    static int (*real)(int, int);
    if (!real)
        real = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
    if (queue != TCIFLUSH && is_pts(fd))
    {
        if (queue == TCOFLUSH)
            return 0;
        queue = TCIFLUSH;
    }
    return real(fd, queue);
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC))
    {
        if (!is_pts(fd))
            return r;
        int *v = arg;
        if (req == TIOCMGET) *v = lines;
        else if (req == TIOCMSET) lines = *v;
        else if (req == TIOCMBIS) lines |= *v;
        else lines &= ~*v;
        errno = 0;
        return 0;
    }
    return r;
}
