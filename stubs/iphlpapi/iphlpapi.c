/*
 * Stand-in for Windows' iphlpapi.dll, which cannot be had here: only GetBestInterfaceEx, the one
 * member the library calls (Info.GetBestAdapterAddress through Win32ApiCalls). It asks the kernel's
 * routing table (rtnetlink RTM_GETROUTE) which interface it sends to the IPv4 address through and
 * gives that interface's index, the one NetworkInterface's IPv4 properties report as Index.
 * Returns 0 on success, an errno value otherwise. stubs/lan.sh builds it as libiphlpapi.dll.so,
 * a name .NET probes for "iphlpapi.dll", and puts it on LD_LIBRARY_PATH.
 */
#include <errno.h>
#include <linux/rtnetlink.h>
#include <netinet/in.h>
#include <stdint.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

int GetBestInterfaceEx(const struct sockaddr_in *dest, uint32_t *index)
{
    struct { struct nlmsghdr nh; struct rtmsg rt; struct rtattr rta; uint32_t addr; } req;
    char reply[8192];
    int fd, len;

    if (dest == NULL || index == NULL || dest->sin_family != AF_INET)
        return EINVAL;

    memset(&req, 0, sizeof req);
    req.nh.nlmsg_len = sizeof req;
    req.nh.nlmsg_type = RTM_GETROUTE;
    req.nh.nlmsg_flags = NLM_F_REQUEST;
    req.rt.rtm_family = AF_INET;
    req.rt.rtm_dst_len = 32;
    req.rta.rta_type = RTA_DST;
    req.rta.rta_len = RTA_LENGTH(sizeof req.addr);
    req.addr = dest->sin_addr.s_addr;

    fd = socket(AF_NETLINK, SOCK_RAW | SOCK_CLOEXEC, NETLINK_ROUTE);
    if (fd < 0)
        return errno;
    if (send(fd, &req, sizeof req, 0) < 0 || (len = recv(fd, reply, sizeof reply, 0)) < 0)
    {
        int error = errno;
        close(fd);
        return error;
    }
    close(fd);

    for (struct nlmsghdr *nh = (struct nlmsghdr *)reply; NLMSG_OK(nh, len); nh = NLMSG_NEXT(nh, len))
    {
        if (nh->nlmsg_type == NLMSG_ERROR)
            return -((struct nlmsgerr *)NLMSG_DATA(nh))->error;
        if (nh->nlmsg_type != RTM_NEWROUTE)
            continue;

        int attrlen = RTM_PAYLOAD(nh);
        for (struct rtattr *attr = RTM_RTA(NLMSG_DATA(nh)); RTA_OK(attr, attrlen); attr = RTA_NEXT(attr, attrlen))
        {
            if (attr->rta_type == RTA_OIF)
            {
                *index = *(uint32_t *)RTA_DATA(attr);
                return 0;
            }
        }
    }
    return EHOSTUNREACH;
}
