/*
 * Stand-in for the kernel32.dll calls of 008 Common.WindowsApi under Mono (mapped by
 * Common.dll.config): GetStdHandle, ReadFile, WriteFile, FlushFileBuffers on the standard handles,
 * and GetPrivateProfileStringW / WritePrivateProfileStringW, which really read and write the INI
 * file (UTF-8, "\" in Windows paths taken as "/"; sections and keys match without case).
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

intptr_t GetStdHandle(int32_t handle)
{
    return handle == -10 ? 0 : handle == -11 ? 1 : handle == -12 ? 2 : -1;
}

int32_t ReadFile(intptr_t file, unsigned char *buffer, uint32_t toRead, uint32_t *read_, int32_t overlapped)
{
    uint32_t total = 0;
    (void)overlapped;
    while (total < toRead) {
        ssize_t n = read((int)file, buffer + total, toRead - total);
        if (n < 0) { *read_ = total; return 0; }
        if (n == 0) break;
        total += (uint32_t)n;
    }
    *read_ = total;
    return 1;
}

int32_t WriteFile(intptr_t file, const unsigned char *buffer, uint32_t toWrite, uint32_t *written, int32_t overlapped)
{
    uint32_t total = 0;
    (void)overlapped;
    while (total < toWrite) {
        ssize_t n = write((int)file, buffer + total, toWrite - total);
        if (n <= 0) { *written = total; return 0; }
        total += (uint32_t)n;
    }
    *written = total;
    return 1;
}

int32_t FlushFileBuffers(intptr_t file)
{
    (void)file;
    return 1;
}

/* UTF-16 to UTF-8 (BMP only); NULL stays NULL. */
static char *to_utf8(const uint16_t *w, int path)
{
    size_t n = 0, o = 0;
    char *s;
    if (!w) return NULL;
    while (w[n]) n++;
    s = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint16_t c = w[i];
        if (path && c == '\\') c = '/';
        if (c < 0x80) s[o++] = (char)c;
        else if (c < 0x800) { s[o++] = (char)(0xC0 | (c >> 6)); s[o++] = (char)(0x80 | (c & 0x3F)); }
        else { s[o++] = (char)(0xE0 | (c >> 12)); s[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); s[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    s[o] = 0;
    return s;
}

/* UTF-8 to UTF-16 into out (size units, always terminated); returns the units written. */
static uint32_t to_utf16(const char *s, uint16_t *out, uint32_t size)
{
    uint32_t o = 0;
    const unsigned char *p = (const unsigned char *)s;
    if (!size) return 0;
    while (*p && o + 1 < size) {
        uint16_t c;
        if (*p < 0x80) c = *p++;
        else if ((*p & 0xE0) == 0xC0 && p[1]) { c = (uint16_t)(((p[0] & 0x1F) << 6) | (p[1] & 0x3F)); p += 2; }
        else if ((*p & 0xF0) == 0xE0 && p[1] && p[2]) { c = (uint16_t)(((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F)); p += 3; }
        else { c = '?'; p++; }
        out[o++] = c;
    }
    out[o] = 0;
    return o;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *s;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    s = calloc(1, (size_t)n + 2);
    if (fread(s, 1, (size_t)n, f) != (size_t)n) n = 0;
    s[n] = 0;
    fclose(f);
    if (!strncmp(s, "\xEF\xBB\xBF", 3)) memmove(s, s + 3, (size_t)n - 2);
    return s;
}

/* Section of a line "[name]" (trimmed in place), or NULL. */
static char *section_of(char *line)
{
    char *t = trim(line), *e;
    if (*t != '[' || !(e = strchr(t, ']'))) return NULL;
    *e = 0;
    return trim(t + 1);
}

uint32_t GetPrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *def,
    uint16_t *ret, uint32_t size, const uint16_t *file)
{
    char *sapp = to_utf8(app, 0), *skey = to_utf8(key, 0), *sdef = to_utf8(def, 0), *path = to_utf8(file, 1);
    char *text = path ? read_all(path) : NULL, *value = NULL, *line, *save = NULL;
    int in = 0;
    uint32_t n;
    for (line = text ? strtok_r(text, "\r\n", &save) : NULL; line && sapp && skey; line = strtok_r(NULL, "\r\n", &save)) {
        char *sec = section_of(line), *eq;
        if (sec) { in = !strcasecmp(sec, sapp); continue; }
        if (in && (eq = strchr(line, '='))) {
            *eq = 0;
            if (!strcasecmp(trim(line), skey)) { value = trim(eq + 1); break; }
        }
    }
    n = to_utf16(value ? value : sdef ? trim(sdef) : "", ret, size);
    free(sapp); free(skey); free(sdef); free(path); free(text);
    return n;
}

/* Writes key=value into [app], adding the key (and the section) where it is missing. */
uint32_t WritePrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    char *sapp = to_utf8(app, 0), *skey = to_utf8(key, 0), *sval = to_utf8(value, 0), *path = to_utf8(file, 1);
    char *text = path ? read_all(path) : NULL, *line, *next;
    FILE *f = (path && sapp && skey && sval) ? fopen(path, "wb") : NULL;
    int in = 0, found = 0, ok = f != NULL;
    for (line = text; f && line && *line; line = next) {
        char copy[4096], *sec, *eq;
        next = strchr(line, '\n');
        next = next ? next + 1 : line + strlen(line);
        snprintf(copy, sizeof copy, "%.*s", (int)(next - line), line);
        if ((sec = section_of(copy))) {
            if (in && !found) { fprintf(f, "%s=%s\n", skey, sval); found = 1; }
            in = !strcasecmp(sec, sapp);
        } else if (in && !found && (eq = strchr(copy, '=')) && (*eq = 0, !strcasecmp(trim(copy), skey))) {
            fprintf(f, "%s=%s\n", skey, sval);
            found = 1;
            continue;
        }
        fwrite(line, 1, (size_t)(next - line), f);
        if (next[-1] != '\n') fputc('\n', f);
    }
    if (f && !found) {
        if (!in) fprintf(f, "[%s]\n", sapp);
        fprintf(f, "%s=%s\n", skey, sval);
    }
    if (f) fclose(f);
    free(sapp); free(skey); free(sval); free(path); free(text);
    return ok ? 1 : 0;
}
