/* Stand-in for the Windows shell library shell32.dll: the one entry LMBCHelper (003) calls,
 * SHGetSpecialFolderPath, for CSIDL_COMMON_PROGRAMS (the all-users Start-menu programs folder).
 * Built as libshell32.so beside the programs, where Mono finds it for "shell32.dll".
 * The folder is %ProgramData%\Microsoft\Windows\Start Menu\Programs, with ProgramData taken from
 * the environment or, when unset, Mono's CommonApplicationData (/usr/share). */
#include <stdio.h>
#include <stdlib.h>

#define CSIDL_COMMON_PROGRAMS 0x17
#define MAX_PATH 260

int SHGetSpecialFolderPath(void *hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
    const char *programData = getenv("ProgramData");
    if (nFolder != CSIDL_COMMON_PROGRAMS)
    {
        lpszPath[0] = '\0';
        return 0;
    }
    snprintf(lpszPath, MAX_PATH, "%s\\Microsoft\\Windows\\Start Menu\\Programs", programData ? programData : "/usr/share");
    return 1;
}
