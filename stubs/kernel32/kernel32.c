/*
 * STAND-IN for the Windows profile (INI file) calls of kernel32.dll that ObneRex.IniManager
 * imports: GetPrivateProfileStringW, WritePrivateProfileStringW and GetPrivateProfileSection.
 * Built into libkernel32.so, which Mono loads in place of kernel32 when its folder is on
 * LD_LIBRARY_PATH. The W calls take UTF-16 strings and count in UTF-16 units; Mono passes the
 * CharSet.Auto import (GetPrivateProfileSection) UTF-8 strings and a byte buffer.
 * Files are read and written as UTF-8 text; section and key names match without regard to case.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **line; int count; } ini_t;

/* ---- UTF-16 <-> UTF-8 ---- */

static char *from_utf16(const uint16_t *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* Converts UTF-8 to UTF-16 units; returns the number of units written into out (no terminator). */
static int to_utf16(const char *s, uint16_t *out)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    while (*p) {
        uint32_t c = *p++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        while (extra-- > 0 && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; out[n++] = 0xD800 + (c >> 10); out[n++] = 0xDC00 + (c & 0x3FF); }
        else out[n++] = (uint16_t)c;
    }
    return n;
}

/* ---- the file as lines ---- */

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static int ini_read(const char *path, ini_t *ini)
{
    ini->line = NULL; ini->count = 0;
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    char buf[65536];
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        ini->line = realloc(ini->line, sizeof(char *) * (ini->count + 1));
        ini->line[ini->count++] = strdup(buf);
    }
    fclose(f);
    return 1;
}

static int ini_write(const char *path, ini_t *ini)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    for (int i = 0; i < ini->count; i++) fprintf(f, "%s\n", ini->line[i]);
    fclose(f);
    return 1;
}

static void ini_free(ini_t *ini)
{
    for (int i = 0; i < ini->count; i++) free(ini->line[i]);
    free(ini->line);
}

/* The section's name when the line is a section header, else NULL (into a static copy). */
static const char *section_of(const char *line)
{
    static char name[65536];
    strcpy(name, line);
    char *s = trim(name);
    if (*s != '[') return NULL;
    char *e = strchr(s, ']');
    if (!e) return NULL;
    *e = 0;
    return trim(s + 1);
}

/* Index of the section header, or -1. */
static int find_section(ini_t *ini, const char *section)
{
    for (int i = 0; i < ini->count; i++) {
        const char *name = section_of(ini->line[i]);
        if (name && strcasecmp(name, section) == 0) return i;
    }
    return -1;
}

/* Splits a "key=value" line into trimmed key and value (copies); 0 when it holds no key. */
static int split_entry(const char *line, char **key, char **value)
{
    char *copy = strdup(line);
    char *eq = strchr(copy, '=');
    char *t = trim(copy);
    if (!eq || *t == ';' || *t == '[') { free(copy); return 0; }
    *eq = 0;
    *key = strdup(trim(copy));
    *value = strdup(trim(eq + 1));
    free(copy);
    return 1;
}

/* Index of the key's line inside the section that starts at sec, or -1; *end gets the section's end. */
static int find_key(ini_t *ini, int sec, const char *key, int *end)
{
    int found = -1, i;
    for (i = sec + 1; i < ini->count && !section_of(ini->line[i]); i++) {
        char *k, *v;
        if (found < 0 && split_entry(ini->line[i], &k, &v)) {
            if (strcasecmp(k, key) == 0) found = i;
            free(k); free(v);
        }
    }
    if (end) *end = i;
    return found;
}

/* ---- filling the caller's buffer as Windows does ---- */

/* One string: truncated to size - 1 units; returns the units copied. */
static int fill_one(uint16_t *buf, int size, const char *s)
{
    if (size <= 0) return 0;
    uint16_t *tmp = malloc((strlen(s) * 2 + 1) * sizeof(uint16_t));
    int n = to_utf16(s, tmp);
    if (n > size - 1) n = size - 1;
    memcpy(buf, tmp, n * sizeof(uint16_t));
    buf[n] = 0;
    free(tmp);
    return n;
}

/* A list of strings, each ended by \0, the list by a second \0; when it does not fit the last
 * string is cut and size - 2 is returned, else the count without the final \0. */
static int fill_list(void *out, int size, char **items, int count, int wide)
{
    size_t total = 0;
    for (int i = 0; i < count; i++) total += strlen(items[i]) * 2 + 1;
    uint16_t *units = malloc((total + 1) * sizeof(uint16_t));
    int n = 0;
    for (int i = 0; i < count; i++) {
        if (wide) n += to_utf16(items[i], units + n);
        else { memcpy((char *)units + n, items[i], strlen(items[i])); n += strlen(items[i]); }
        if (wide) units[n++] = 0; else ((char *)units)[n++] = 0;
    }
    int ret;
    if (size < 2) ret = 0;
    else if (n + 1 <= size) ret = n;
    else { n = size - 2; ret = size - 2; }
    if (size >= 1) {
        if (wide) { memcpy(out, units, n * 2); ((uint16_t *)out)[n] = 0; if (n + 1 < size) ((uint16_t *)out)[n + 1] = 0; }
        else { memcpy(out, units, n); ((char *)out)[n] = 0; if (n + 1 < size) ((char *)out)[n + 1] = 0; }
    }
    free(units);
    return ret;
}

static void free_items(char **items, int count)
{
    for (int i = 0; i < count; i++) free(items[i]);
    free(items);
}

/* ---- the calls ---- */

int GetPrivateProfileStringW(const uint16_t *wsection, const uint16_t *wkey, const uint16_t *wdefault,
                             uint16_t *buf, int size, const uint16_t *wfile)
{
    char *section = from_utf16(wsection), *key = from_utf16(wkey), *file = from_utf16(wfile);
    char *def = from_utf16(wdefault);
    char **items = NULL;
    int count = 0, ret = -1;
    ini_t ini;
    ini_read(file, &ini);

    if (!section) {
        for (int i = 0; i < ini.count; i++) {
            const char *name = section_of(ini.line[i]);
            if (!name) continue;
            items = realloc(items, sizeof(char *) * (count + 1));
            items[count++] = strdup(name);
        }
        ret = fill_list(buf, size, items, count, 1);
    } else {
        int sec = find_section(&ini, section);
        if (!key) {
            for (int i = sec + 1; sec >= 0 && i < ini.count && !section_of(ini.line[i]); i++) {
                char *k, *v;
                if (!split_entry(ini.line[i], &k, &v)) continue;
                free(v);
                items = realloc(items, sizeof(char *) * (count + 1));
                items[count++] = k;
            }
            ret = fill_list(buf, size, items, count, 1);
        } else {
            int line = sec >= 0 ? find_key(&ini, sec, key, NULL) : -1;
            char *k, *v;
            if (line >= 0 && split_entry(ini.line[line], &k, &v)) {
                size_t len = strlen(v);
                /* a value in matching quotes is given without them */
                if (len >= 2 && (v[0] == '"' || v[0] == '\'') && v[len - 1] == v[0]) {
                    v[len - 1] = 0;
                    memmove(v, v + 1, len - 1);
                }
                ret = fill_one(buf, size, v);
                free(k); free(v);
            }
        }
    }
    if (ret < 0)
        ret = fill_one(buf, size, def ? trim(def) : "");

    free_items(items, count);
    ini_free(&ini);
    free(section); free(key); free(file); free(def);
    return ret;
}

int WritePrivateProfileStringW(const uint16_t *wsection, const uint16_t *wkey, const uint16_t *wvalue,
                               const uint16_t *wfile)
{
    char *section = from_utf16(wsection), *key = from_utf16(wkey), *value = from_utf16(wvalue);
    char *file = from_utf16(wfile);
    int ok = 0;
    ini_t ini;
    if (!section || !file) goto done;
    int exists = ini_read(file, &ini);
    int sec = find_section(&ini, section), end;

    if (!key || !value) {
        if (sec >= 0) {
            int from = sec, to;
            if (!key) {
                find_key(&ini, sec, "", &to);
            } else {
                from = find_key(&ini, sec, key, NULL);
                to = from + 1;
            }
            if (from >= 0) {
                for (int i = from; i < to; i++) free(ini.line[i]);
                memmove(ini.line + from, ini.line + to, sizeof(char *) * (ini.count - to));
                ini.count -= to - from;
            }
        }
        ok = exists ? ini_write(file, &ini) : 1;
    } else {
        char *entry = malloc(strlen(key) + strlen(value) + 2);
        sprintf(entry, "%s=%s", key, value);
        if (sec < 0) {
            char *header = malloc(strlen(section) + 3);
            sprintf(header, "[%s]", section);
            ini.line = realloc(ini.line, sizeof(char *) * (ini.count + 2));
            ini.line[ini.count++] = header;
            ini.line[ini.count++] = entry;
        } else {
            int line = find_key(&ini, sec, key, &end);
            if (line >= 0) {
                free(ini.line[line]);
                ini.line[line] = entry;
            } else {
                /* after the section's last non-empty line */
                while (end > sec + 1 && *trim(ini.line[end - 1]) == 0) end--;
                ini.line = realloc(ini.line, sizeof(char *) * (ini.count + 1));
                memmove(ini.line + end + 1, ini.line + end, sizeof(char *) * (ini.count - end));
                ini.line[end] = entry;
                ini.count++;
            }
        }
        ok = ini_write(file, &ini);
    }
    ini_free(&ini);
done:
    free(section); free(key); free(value); free(file);
    return ok;
}

int GetPrivateProfileSection(const char *section, char *buf, int size, const char *file)
{
    char **items = NULL;
    int count = 0;
    ini_t ini;
    ini_read(file, &ini);
    int sec = section ? find_section(&ini, section) : -1;
    for (int i = sec + 1; sec >= 0 && i < ini.count && !section_of(ini.line[i]); i++) {
        char *k, *v;
        if (!split_entry(ini.line[i], &k, &v)) continue;
        char *entry = malloc(strlen(k) + strlen(v) + 2);
        sprintf(entry, "%s=%s", k, v);
        free(k); free(v);
        items = realloc(items, sizeof(char *) * (count + 1));
        items[count++] = entry;
    }
    int ret = fill_list(buf, size, items, count, 0);
    free_items(items, count);
    ini_free(&ini);
    return ret;
}
