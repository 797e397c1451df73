/* Stand-in for a serial port's modem lines and line settings on a pseudo-terminal, loaded with
 * LD_PRELOAD. Mono's SerialPort opens COMn as a file, here a pty slave, and fails on it twice:
 * the modem-line ioctls (TIOCMGET, TIOCMBIS, TIOCMBIC) answer ENOTTY, and glibc's tcsetattr
 * answers EINVAL when the pty keeps 8 data bits without parity instead of the 7 bits with even
 * parity asked for. On a pty slave those calls succeed (TIOCMGET reports no line set); every
 * other call goes to the real function. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

static int is_pty(int fd)
{
    struct stat st;
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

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
    if (result < 0 && (request == TIOCMGET || request == TIOCMBIS || request == TIOCMBIC) && is_pty(fd)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}

int tcsetattr(int fd, int actions, const struct termios *termios_p)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    int result;

    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    result = real_tcsetattr(fd, actions, termios_p);
    if (result < 0 && errno == EINVAL && is_pty(fd)) {
        errno = 0;
        return 0;
    }
    return result;
}
