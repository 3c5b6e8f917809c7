/* Stand-in for Windows' winmm.dll, which this machine doesn't have: Mono loads it for "winmm.dll" as
 * libwinmm.so. mciSendString plays no sound; it appends each command it is given, one a line, to the
 * file that WINMM_LOG names (winmm.log in the working folder by default), and answers 0. */
#include <stdio.h>
#include <stdlib.h>

unsigned int mciSendString(const char *command, char *returnString, unsigned int returnLength, unsigned int callback)
{
    const char *path = getenv("WINMM_LOG");
    FILE *log = fopen(path ? path : "winmm.log", "a");
    if (log)
    {
        fprintf(log, "%s\n", command);
        fclose(log);
    }
    return 0;
}
