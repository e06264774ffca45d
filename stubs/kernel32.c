/*
 * Stand-in for Windows' kernel32.dll under Mono on Linux: the two profile (ini file) functions
 * that SimpleIniFile calls, GetPrivateProfileString and WritePrivateProfileString, doing the
 * real reading and writing of the file as Windows does it for a given section and key.
 * Built into libkernel32.so beside the program by Directory.Build.targets.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* A null file name means win.ini; a name without a folder lies in the Windows folder,
   taken from WINDIR, else the current folder. */
static void resolve_file_name(const char *fileName, char *out, size_t outSize)
{
    const char *name = fileName ? fileName : "win.ini";
    const char *windir = getenv("WINDIR");

    if (strchr(name, '/'))
        snprintf(out, outSize, "%s", name);
    else
        snprintf(out, outSize, "%s/%s", windir && *windir ? windir : ".", name);
}

static char *read_file(const char *path, size_t *length)
{
    FILE *f = fopen(path, "rb");
    char *text;

    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    *length = (size_t)ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(*length + 1);
    if (text)
        text[fread(text, 1, *length, f)] = '\0';
    fclose(f);
    return text;
}

/* The line from start to end (end not included), without its line break. */
static const char *line_end(const char *start)
{
    return start + strcspn(start, "\r\n");
}

static const char *next_line(const char *start)
{
    const char *end = line_end(start);
    if (*end == '\r') end++;
    if (*end == '\n') end++;
    return end;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start)) (*start)++;
    while (*end > *start && isspace((unsigned char)(*end)[-1])) (*end)--;
}

/* Does the line hold "[section]"? Sets *isSection when it is a section line at all. */
static int is_section(const char *start, const char *end, const char *section, int *isSection)
{
    const char *close;

    trim(&start, &end);
    *isSection = (start < end && *start == '[');
    if (!*isSection)
        return 0;
    close = memchr(start, ']', (size_t)(end - start));
    if (!close)
        close = end;
    start++;
    trim(&start, &close);
    return (size_t)(close - start) == strlen(section) && strncasecmp(start, section, (size_t)(close - start)) == 0;
}

/* Does the line hold "key=..."? Sets *value to the text after the first '='. */
static int is_key(const char *start, const char *end, const char *key, const char **value)
{
    const char *equals = memchr(start, '=', (size_t)(end - start));
    const char *keyEnd = equals;

    if (!equals)
        return 0;
    trim(&start, &keyEnd);
    *value = equals + 1;
    return (size_t)(keyEnd - start) == strlen(key) && strncasecmp(start, key, (size_t)(keyEnd - start)) == 0;
}

static int copy_out(const char *start, const char *end, char *buffer, int size)
{
    int length = (int)(end - start);

    if (size <= 0)
        return 0;
    if (length > size - 1)
        length = size - 1;
    memcpy(buffer, start, (size_t)length);
    buffer[length] = '\0';
    return length;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *buffer, int size, const char *fileName)
{
    char path[4096];
    size_t length;
    char *text;
    const char *line;
    const char *def = defaultValue ? defaultValue : "";
    int inSection = 0, isSection, result = -1;

    resolve_file_name(fileName, path, sizeof path);
    text = read_file(path, &length);
    if (text && section && key)
    {
        for (line = text; *line && result < 0; line = next_line(line))
        {
            const char *end = line_end(line), *value;
            int match = is_section(line, end, section, &isSection);

            if (isSection)
                inSection = match;
            else if (inSection && is_key(line, end, key, &value))
            {
                trim(&value, &end);
                result = copy_out(value, end, buffer, size);
            }
        }
    }
    free(text);
    if (result < 0)
        result = copy_out(def, def + strlen(def), buffer, size);
    return result;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *fileName)
{
    char path[4096];
    size_t length = 0;
    char *text;
    const char *line, *insertAt = NULL, *replaceEnd = NULL, *newline;
    int inSection = 0, isSection, found = 0;
    FILE *f;

    if (!section || !key)
        return 0;
    resolve_file_name(fileName, path, sizeof path);
    text = read_file(path, &length);
    if (!text)
    {
        text = calloc(1, 1);
        length = 0;
    }
    newline = strstr(text, "\r\n") || !strchr(text, '\n') ? "\r\n" : "\n";

    for (line = text; *line; line = next_line(line))
    {
        const char *end = line_end(line), *current;
        int match = is_section(line, end, section, &isSection);

        if (isSection)
        {
            if (inSection)
                break;
            inSection = match;
            if (match)
                insertAt = next_line(line);
        }
        else if (inSection && is_key(line, end, key, &current))
        {
            insertAt = line;
            replaceEnd = next_line(line);
            found = 1;
            break;
        }
        else if (inSection && line < end)
        {
            const char *s = line, *e = end;
            trim(&s, &e);
            if (s < e)
                insertAt = next_line(line);   /* after the section's last line that is not blank */
        }
    }

    f = fopen(path, "wb");
    if (!f)
    {
        free(text);
        return 0;
    }
    if (insertAt)
    {
        fwrite(text, 1, (size_t)(insertAt - text), f);
        if (insertAt > text && insertAt[-1] != '\n')
            fputs(newline, f);
        if (value)
            fprintf(f, "%s=%s%s", key, value, newline);
        line = found ? replaceEnd : insertAt;
        fwrite(line, 1, length - (size_t)(line - text), f);
    }
    else
    {
        fwrite(text, 1, length, f);
        if (length > 0 && text[length - 1] != '\n')
            fputs(newline, f);
        if (value)
            fprintf(f, "[%s]%s%s=%s%s", section, newline, key, value, newline);
    }
    free(text);
    return fclose(f) == 0;
}
