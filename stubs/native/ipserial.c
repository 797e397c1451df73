/* Stand-in for the network serial server's driver library IPSerial.dll, built as libIPSerial.so
 * and loaded by Mono for DllImport("IPSerial.dll"). It holds only the functions that the
 * IPSerial class calls. Each port is a plain TCP connection to the server.
 *
 * Port rule: nsio_open(server_ip, port_index, timeout) connects to server_ip at TCP port
 * IPSERIAL_BASE_PORT + port_index, where IPSERIAL_BASE_PORT is an environment variable
 * (default 4000). Serial settings (ioctl, baud, DTR) are checked and kept, not sent.
 * Failures return the negative codes that IPSerial.CheckErr knows. */
#include <arpa/inet.h>
#include <errno.h>
#include <fcntl.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define MAX_PORTS 32
#define ERR_NO_PORT (-1)
#define ERR_BAD_PARAM (-2)
#define ERR_CONNECT (-200)
#define ERR_SOCKET (-201)
#define ERR_COMM (-202)

static int sockets[MAX_PORTS + 1];
static int bauds[MAX_PORTS + 1];
static int modes[MAX_PORTS + 1];

static int valid(int port_id)
{
    return port_id >= 1 && port_id <= MAX_PORTS && sockets[port_id] > 0;
}

int nsio_init(void)
{
    return 0;
}

int nsio_end(void)
{
    int i;
    for (i = 1; i <= MAX_PORTS; i++)
        if (sockets[i] > 0) {
            close(sockets[i]);
            sockets[i] = 0;
        }
    return 0;
}

int nsio_open(const char *server_ip, int port_index, int timeout)
{
    const char *base = getenv("IPSERIAL_BASE_PORT");
    struct sockaddr_in addr;
    struct pollfd pfd;
    int id, fd, err = 0;
    socklen_t len = sizeof err;

    if (port_index < 1 || port_index > 65535)
        return ERR_BAD_PARAM;
    for (id = 1; id <= MAX_PORTS && sockets[id] > 0; id++)
        ;
    if (id > MAX_PORTS)
        return ERR_SOCKET;
    memset(&addr, 0, sizeof addr);
    addr.sin_family = AF_INET;
    addr.sin_port = htons((base ? atoi(base) : 4000) + port_index);
    if (inet_pton(AF_INET, server_ip, &addr.sin_addr) != 1)
        return ERR_BAD_PARAM;
    fd = socket(AF_INET, SOCK_STREAM, 0);
    if (fd < 0)
        return ERR_SOCKET;
    fcntl(fd, F_SETFL, O_NONBLOCK);
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) < 0 && errno != EINPROGRESS) {
        close(fd);
        return ERR_CONNECT;
    }
    pfd.fd = fd;
    pfd.events = POLLOUT;
    if (poll(&pfd, 1, timeout) != 1 || getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &len) < 0 || err) {
        close(fd);
        return ERR_CONNECT;
    }
    sockets[id] = fd;
    return id;
}

int nsio_close(int port_id)
{
    if (!valid(port_id))
        return ERR_NO_PORT;
    close(sockets[port_id]);
    sockets[port_id] = 0;
    return 0;
}

int nsio_ioctl(int port_id, int baud, int mode)
{
    if (!valid(port_id))
        return ERR_NO_PORT;
    if (mode < 0 || mode > 63)
        return ERR_BAD_PARAM;
    bauds[port_id] = baud;
    modes[port_id] = mode;
    return 0;
}

int nsio_baud(int port_id, int speed)
{
    if (!valid(port_id))
        return ERR_NO_PORT;
    if (speed <= 0)
        return ERR_BAD_PARAM;
    bauds[port_id] = speed;
    return 0;
}

int nsio_DTR(int port_id, int mode)
{
    if (!valid(port_id))
        return ERR_NO_PORT;
    return (mode == 0 || mode == 1) ? 0 : ERR_BAD_PARAM;
}

int nsio_write(int port_id, const char *buf, int len)
{
    int sent = 0, n;
    if (!valid(port_id))
        return ERR_NO_PORT;
    while (sent < len) {
        n = send(sockets[port_id], buf + sent, len - sent, MSG_NOSIGNAL);
        if (n < 0 && (errno == EAGAIN || errno == EWOULDBLOCK)) {
            struct pollfd pfd = { sockets[port_id], POLLOUT, 0 };
            poll(&pfd, 1, 100);
            continue;
        }
        if (n <= 0)
            return ERR_COMM;
        sent += n;
    }
    return sent;
}

int nsio_read(int port_id, char *buf, int len)
{
    int n;
    if (!valid(port_id))
        return ERR_NO_PORT;
    n = recv(sockets[port_id], buf, len, MSG_DONTWAIT);
    if (n < 0)
        return (errno == EAGAIN || errno == EWOULDBLOCK) ? 0 : ERR_COMM;
    return n;
}
