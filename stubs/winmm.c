/*
 * Stand-in for winmm.dll's mciSendString, which these machines lack (see README.md).
 * It serves the door commands of the drives in the text file named by the environment
 * variable DISC_EJECTOR_DRIVES (one line per drive: "E: closed HOLIDAY"):
 *   open E: type CDAudio alias DriveE
 *   set DriveE door open wait  /  set DriveE door closed wait
 *   close DriveE wait
 * A door command rewrites that drive's door in the file. It returns 0 on success.
 */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <stdlib.h>

#define MAX_ALIASES 26

static char aliases[MAX_ALIASES][16];
static char devices[MAX_ALIASES][16];

/* The slot of an open alias; an empty alias finds a free slot. */
static int find_alias(const char *alias)
{
    int i;
    for (i = 0; i < MAX_ALIASES; i++)
    {
        if (strcasecmp(aliases[i], alias) == 0)
        {
            return i;
        }
    }
    return -1;
}

/* Rewrites the door of the drive's line; the rest of each line stays as it was. */
static int set_door(const char *drive, const char *door)
{
    const char *path = getenv("DISC_EJECTOR_DRIVES");
    char temp[4096], line[1024], letter[16], state[16];
    FILE *in, *out;
    int found = 0, rest;

    if (path == NULL || (in = fopen(path, "r")) == NULL)
    {
        return 1;
    }
    snprintf(temp, sizeof temp, "%s.tmp", path);
    if ((out = fopen(temp, "w")) == NULL)
    {
        fclose(in);
        return 1;
    }
    while (fgets(line, sizeof line, in) != NULL)
    {
        if (sscanf(line, "%15s %15s%n", letter, state, &rest) == 2 && strcasecmp(letter, drive) == 0)
        {
            fprintf(out, "%s %s%s", letter, door, line + rest);
            found = 1;
        }
        else
        {
            fputs(line, out);
        }
    }
    fclose(in);
    fclose(out);
    /* The file is replaced whole, so a reader never sees it half written. */
    if (!found || rename(temp, path) != 0)
    {
        remove(temp);
        return 1;
    }
    return 0;
}

int mciSendString(const char *command, char *buffer, int buffer_size, void *callback)
{
    char word[6][16];
    int count, slot;

    (void)buffer;
    (void)buffer_size;
    (void)callback;
    count = sscanf(command, "%15s %15s %15s %15s %15s %15s", word[0], word[1], word[2], word[3], word[4], word[5]);

    if (count == 6 && strcasecmp(word[0], "open") == 0 && strcasecmp(word[4], "alias") == 0)
    {
        slot = find_alias(word[5]);
        if (slot < 0)
        {
            slot = find_alias("");
        }
        if (slot < 0)
        {
            return 1;
        }
        strcpy(aliases[slot], word[5]);
        strcpy(devices[slot], word[1]);
        return 0;
    }
    if (count >= 4 && strcasecmp(word[0], "set") == 0 && strcasecmp(word[2], "door") == 0)
    {
        slot = find_alias(word[1]);
        if (slot < 0 || (strcasecmp(word[3], "open") != 0 && strcasecmp(word[3], "closed") != 0))
        {
            return 1;
        }
        return set_door(devices[slot], word[3]);
    }
    if (count >= 2 && strcasecmp(word[0], "close") == 0)
    {
        slot = find_alias(word[1]);
        if (slot < 0)
        {
            return 1;
        }
        aliases[slot][0] = '\0';
        return 0;
    }
    return 1;
}
