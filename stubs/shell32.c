/*
 * Stand-in for Windows' shell32.dll under Mono on Linux: SHGetSpecialFolderPath, which
 * IbisShortcuts calls for the all-users Start Menu (CSIDL_COMMON_STARTMENU). It answers
 * "$ALLUSERSPROFILE/Microsoft/Windows/Start Menu", where Windows places that folder.
 * Built into libshell32.so beside the program by Directory.Build.targets.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define CSIDL_COMMON_STARTMENU 0x16
#define MAX_PATH 260

static void make_folders(char *path)
{
    char *p;

    for (p = path + 1; *p; p++)
    {
        if (*p == '/')
        {
            *p = '\0';
            mkdir(path, 0755);
            *p = '/';
        }
    }
    mkdir(path, 0755);
}

int SHGetSpecialFolderPath(void *owner, char *path, int folder, int create)
{
    const char *allUsers = getenv("ALLUSERSPROFILE");
    (void)owner;

    path[0] = '\0';
    if (folder != CSIDL_COMMON_STARTMENU || !allUsers || !*allUsers)
        return 0;
    if (snprintf(path, MAX_PATH, "%s/Microsoft/Windows/Start Menu", allUsers) >= MAX_PATH)
    {
        path[0] = '\0';
        return 0;
    }
    if (create)
        make_folders(path);
    return 1;
}
