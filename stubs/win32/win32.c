/*
 * Stand-in for the parts of Windows' kernel32.dll that FMU calls, so its libraries run under
 * Mono on Linux. The dllmap in FMUDataModel.dll.config and FMUController.dll.config points
 * "kernel32.dll" at the libkernel32stub.so built from this file.
 *   GetPrivateProfileString, WritePrivateProfileString: really read and write INI files;
 *     backslashes in the file's path become slashes.
 *   GetLocaleInfoEx: LOCALE_IPAPERTYPE | LOCALE_RETURN_NUMBER only; letter (1) for the regions
 *     that use US paper sizes, A4 (9) for all others.
 *   LoadLibrary, GetProcAddress, FreeLibrary: dlopen, dlsym, dlclose; "name.dll" loads
 *     libname.so from the current directory, then from the library search path.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define EXPORT __attribute__((visibility("default")))

static void unix_path(char *out, size_t size, const char *path)
{
    snprintf(out, size, "%s", path);
    for (char *c = out; *c; c++)
        if (*c == '\\')
            *c = '/';
}

/* The whole file, null-terminated, or NULL when it can't be read. */
static char *read_file(const char *path)
{
    char name[PATH_MAX];
    unix_path(name, sizeof name, path);
    FILE *f = fopen(name, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    rewind(f);
    char *text = size >= 0 ? malloc(size + 1) : NULL;
    if (text)
        text[fread(text, 1, size, f)] = '\0';
    fclose(f);
    return text;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* The name of a "[name]" line (cut in place), or NULL for other lines. */
static char *section_name(char *line)
{
    char *close = strchr(line, ']');
    if (line[0] != '[' || !close)
        return NULL;
    *close = '\0';
    return trim(line + 1);
}

/* The value of a "key=value" line when its key is the one asked for, else NULL. */
static char *key_value(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (!eq)
        return NULL;
    *eq = '\0';
    return strcasecmp(trim(line), key) == 0 ? trim(eq + 1) : NULL;
}

/* Each section name ended by a null, then one more null; size - 2 when they do not fit. */
static uint32_t section_names(char *out, uint32_t size, const char *file)
{
    char *text = read_file(file);
    uint32_t used = 0, result = 0;
    for (char *line = text ? strtok(text, "\n") : NULL; line; line = strtok(NULL, "\n")) {
        char *name = section_name(trim(line));
        if (!name)
            continue;
        size_t len = strlen(name);
        if (used + len + 2 > size) {
            if (used < size - 2)
                memcpy(out + used, name, size - 2 - used);
            used = result = size - 2;
            break;
        }
        memcpy(out + used, name, len + 1);
        used += len + 1;
        result = used;
    }
    out[used] = '\0';
    if (used + 1 < size)
        out[used + 1] = '\0';
    free(text);
    return result;
}

/*
 * One key's value, cut to size - 1 characters, or the default when the file, the section or the
 * key is missing; a NULL section gives every section name. Returns the characters copied.
 */
EXPORT uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                                         char *out, uint32_t size, const char *file)
{
    if (size < 2) {
        if (size == 1)
            out[0] = '\0';
        return 0;
    }
    if (!section)
        return section_names(out, size, file);
    char *text = key ? read_file(file) : NULL;
    const char *value = def ? def : "";
    int inside = 0;
    for (char *line = text ? strtok(text, "\n") : NULL; line; line = strtok(NULL, "\n")) {
        char *t = trim(line), *name = section_name(t), *found;
        if (name)
            inside = strcasecmp(name, section) == 0;
        else if (inside && (found = key_value(t, key))) {
            value = found;
            break;
        }
    }
    size_t len = strlen(value);
    if (len > size - 1)
        len = size - 1;
    memmove(out, value, len);
    out[len] = '\0';
    free(text);
    return (uint32_t)len;
}

/*
 * Sets key=value in the section, creating the file, the section or the key as needed and
 * rewriting the key's line when it is there; a NULL value removes the key. Returns 1, or 0 when
 * the file can't be written.
 */
EXPORT int WritePrivateProfileStringA(const char *section, const char *key, const char *value,
                                      const char *file)
{
    if (!section || !key || !file)
        return 0;
    char name[PATH_MAX];
    unix_path(name, sizeof name, file);
    char *text = read_file(file);
    FILE *f = fopen(name, "wb");
    if (!f) {
        free(text);
        return 0;
    }
    const char *nl = text && strstr(text, "\r\n") ? "\r\n" : "\n"; /* the file's own line ends */
    int inside = 0, done = value == NULL, blanks = 0;
    for (char *line = text, *next; line; line = next) {
        next = strchr(line, '\n');
        if (next)
            *next++ = '\0';
        else if (!*line)
            break;
        char *copy = strdup(line), *t = trim(copy), *sec = section_name(t);
        if (!*t) {
            blanks++; /* held back, so a new key goes right after the section's last line */
            free(copy);
            continue;
        }
        if (sec && inside && !done) {
            fprintf(f, "%s=%s%s", key, value, nl);
            done = 1;
        }
        for (; blanks; blanks--)
            fputs(nl, f);
        int replace = !sec && inside && key_value(t, key);
        if (sec)
            inside = strcasecmp(sec, section) == 0;
        free(copy);
        if (replace) {
            if (value)
                fprintf(f, "%s=%s%s", key, value, nl);
            done = 1;
        }
        else
            fprintf(f, "%s\n", line);
    }
    if (!done) {
        if (!inside)
            fprintf(f, "[%s]%s", section, nl);
        fprintf(f, "%s=%s%s", key, value, nl);
    }
    for (; blanks; blanks--)
        fputs(nl, f);
    free(text);
    return fclose(f) == 0;
}

EXPORT uint32_t GetPrivateProfileString(const char *, const char *, const char *, char *, uint32_t,
                                        const char *) __attribute__((alias("GetPrivateProfileStringA")));
EXPORT int WritePrivateProfileString(const char *, const char *, const char *, const char *)
    __attribute__((alias("WritePrivateProfileStringA")));

#define LOCALE_IPAPERTYPE 0x100A
#define LOCALE_RETURN_NUMBER 0x20000000

/*
 * The locale's paper size as a number (1 letter, 9 A4) for a UTF-16 locale name such as "en-US";
 * the region is its last part. Returns the characters written (a DWORD is 2), 0 on failure.
 */
EXPORT int GetLocaleInfoEx(const uint16_t *locale, uint32_t type, void *data, int size)
{
    static const char *letter[] = { "US", "CA", "MX", "PR", "CL", "CO", "VE", "PH", NULL };
    char region[8] = "";
    if (type != (LOCALE_IPAPERTYPE | LOCALE_RETURN_NUMBER))
        return 0;
    if (size == 0)
        return 2;
    if (size < 2 || !data)
        return 0;
    for (size_t n = 0; locale && *locale; locale++) {
        if (*locale == '-')
            n = 0;
        else if (n < sizeof region - 1)
            region[n++] = (char)*locale;
        region[n] = '\0';
    }
    uint32_t paper = 9;
    for (int i = 0; letter[i]; i++)
        if (strcasecmp(region, letter[i]) == 0)
            paper = 1;
    memcpy(data, &paper, sizeof paper);
    return 2;
}

/* "dir\name.dll" loads dir/libname.so: relative to the current directory, then the search path. */
EXPORT void *LoadLibraryA(const char *file)
{
    char path[PATH_MAX], lib[PATH_MAX + 8], local[PATH_MAX + 16];
    if (!file)
        return NULL;
    unix_path(path, sizeof path, file);
    char *base = strrchr(path, '/');
    base = base ? base + 1 : path;
    size_t len = strlen(base);
    if (len > 4 && strcasecmp(base + len - 4, ".dll") == 0)
        base[len - 4] = '\0';
    snprintf(lib, sizeof lib, "%.*slib%s.so", (int)(base - path), path, base);
    snprintf(local, sizeof local, "%s%s", strchr(lib, '/') ? "" : "./", lib);
    void *module = dlopen(local, RTLD_NOW);
    return module ? module : dlopen(lib, RTLD_NOW);
}

EXPORT void *LoadLibrary(const char *) __attribute__((alias("LoadLibraryA")));

EXPORT void *GetProcAddress(void *module, const char *name)
{
    return module && name ? dlsym(module, name) : NULL;
}

EXPORT int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
