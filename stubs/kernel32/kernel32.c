/*
 * Stand-in for the two kernel32.dll calls that ralbelio.Config.INIConfig makes,
 * GetPrivateProfileString and WritePrivateProfileString, for Mono on Linux, where
 * there is no kernel32. Built by gcc into libkernel32.so; ralbelio.dll.config beside
 * it maps kernel32.dll to it. On Windows the system's own calls are used.
 * Sections and keys are matched without regard to case; spaces around names and
 * values are ignored.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    char **lines;
    int count;
} ini_file;

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static void read_lines(const char *path, ini_file *ini)
{
    char buffer[4096];
    FILE *f = fopen(path, "r");
    ini->lines = NULL;
    ini->count = 0;
    if (f == NULL)
        return;
    while (fgets(buffer, sizeof buffer, f) != NULL)
    {
        buffer[strcspn(buffer, "\r\n")] = '\0';
        ini->lines = realloc(ini->lines, (ini->count + 1) * sizeof(char *));
        ini->lines[ini->count++] = strdup(buffer);
    }
    fclose(f);
}

static void free_lines(ini_file *ini)
{
    for (int i = 0; i < ini->count; i++)
        free(ini->lines[i]);
    free(ini->lines);
}

/* 1 when the line is the header [section] */
static int is_section(const char *line, const char *section)
{
    char copy[4096];
    char *name, *close;
    snprintf(copy, sizeof copy, "%s", line);
    name = trim(copy);
    if (*name != '[' || (close = strchr(name, ']')) == NULL)
        return 0;
    *close = '\0';
    return section == NULL || strcasecmp(trim(name + 1), section) == 0;
}

/* the value when the line is key=value, else NULL; copy receives the line */
static char *key_value(const char *line, const char *key, char *copy, size_t size)
{
    char *equals;
    snprintf(copy, size, "%s", line);
    if ((equals = strchr(copy, '=')) == NULL)
        return NULL;
    *equals = '\0';
    return strcasecmp(trim(copy), key) == 0 ? trim(equals + 1) : NULL;
}

/* finds the section's header and the line after its last line; -1 where it is missing */
static int find_section(ini_file *ini, const char *section, int *end)
{
    int start = -1;
    for (int i = 0; i < ini->count && start < 0; i++)
        if (is_section(ini->lines[i], section))
            start = i;
    *end = ini->count;
    for (int i = start + 1; start >= 0 && i < ini->count; i++)
        if (is_section(ini->lines[i], NULL))
        {
            *end = i;
            break;
        }
    return start;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *retVal, int size, const char *filePath)
{
    char copy[4096];
    const char *value = def != NULL ? def : "";
    ini_file ini;
    int end, start, length;

    read_lines(filePath, &ini);
    start = find_section(&ini, section, &end);
    for (int i = start + 1; start >= 0 && i < end; i++)
    {
        char *found = key_value(ini.lines[i], key, copy, sizeof copy);
        if (found != NULL)
        {
            value = found;
            break;
        }
    }
    length = 0;
    if (size > 0)
    {
        length = (int)strlen(value);
        if (length > size - 1)
            length = size - 1;
        memmove(retVal, value, length);
        retVal[length] = '\0';
    }
    free_lines(&ini);
    return length;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val,
                               const char *filePath)
{
    char copy[4096];
    ini_file ini;
    int end, start, replace = -1, insert;
    FILE *f;

    read_lines(filePath, &ini);
    start = find_section(&ini, section, &end);
    insert = end;
    for (int i = start + 1; start >= 0 && i < end && replace < 0; i++)
        if (key_value(ini.lines[i], key, copy, sizeof copy) != NULL)
            replace = i;
    /* a new key goes after the section's last line that is not blank */
    while (start >= 0 && insert - 1 > start && ini.lines[insert - 1][strspn(ini.lines[insert - 1], " \t")] == '\0')
        insert--;

    f = fopen(filePath, "w");
    if (f == NULL)
    {
        free_lines(&ini);
        return 0;
    }
    for (int i = 0; i < ini.count; i++)
    {
        if (i == replace)
            fprintf(f, "%s=%s\n", key, val);
        else
            fprintf(f, "%s\n", ini.lines[i]);
        if (start >= 0 && replace < 0 && i == insert - 1)
            fprintf(f, "%s=%s\n", key, val);
    }
    if (start < 0)
        fprintf(f, "[%s]\n%s=%s\n", section, key, val);
    fclose(f);
    free_lines(&ini);
    return 1;
}
