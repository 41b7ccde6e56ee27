/*
 * Stand-in for Windows' kernel32.dll on a machine without Windows (part of libwin32stub.so,
 * mapped with <dllmap> in the program's config). It does the real work of the calls the program
 * declares in BelroFen.Win32:
 *   GetPrivateProfileStringW / WritePrivateProfileStringW: read and write INI files as Windows
 *     does (sections and keys matched without regard to case, default value, buffer size and
 *     truncation, lists of sections or keys, deleting keys and sections, creating the file).
 *     Paths may come with backslashes (the program writes Windows paths); they are read as '/'.
 *   GetTimeZoneInformation: the machine's time zone from the C library (tzset, localtime):
 *     bias, names and the yearly transition rules found by probing the current year.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#include "win32stub.h"

/* ------------------------------------------------------------------------------------------ */
/* UTF-16 <-> UTF-8                                                                            */
/* ------------------------------------------------------------------------------------------ */

/* Returns a malloc'ed UTF-8 copy of a null-terminated UTF-16 string, or NULL for NULL. */
static char *utf16_to_utf8(const WCHAR *s)
{
    size_t n = 0, i, o = 0;
    char *r;

    if (s == NULL)
        return NULL;
    while (s[n])
        n++;
    r = malloc(n * 3 + 1);
    if (r == NULL)
        return NULL;
    for (i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] <= 0xDFFF)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80)
            r[o++] = (char)c;
        else if (c < 0x800)
        {
            r[o++] = (char)(0xC0 | (c >> 6));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            r[o++] = (char)(0xE0 | (c >> 12));
            r[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            r[o++] = (char)(0xF0 | (c >> 18));
            r[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            r[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    r[o] = 0;
    return r;
}

/* Decodes len bytes of UTF-8 into out (room for at least len units); returns the unit count. */
static size_t utf8_to_utf16(const char *s, size_t len, WCHAR *out)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t i = 0, o = 0;

    while (i < len)
    {
        uint32_t c = p[i];
        int extra = 0;
        if (c >= 0xF0 && c < 0xF8)
        {
            c &= 0x07;
            extra = 3;
        }
        else if (c >= 0xE0)
        {
            c &= 0x0F;
            extra = 2;
        }
        else if (c >= 0xC0)
        {
            c &= 0x1F;
            extra = 1;
        }
        i++;
        while (extra > 0 && i < len && (p[i] & 0xC0) == 0x80)
        {
            c = (c << 6) | (p[i] & 0x3F);
            i++;
            extra--;
        }
        if (c >= 0x10000)
        {
            c -= 0x10000;
            out[o++] = (WCHAR)(0xD800 + (c >> 10));
            out[o++] = (WCHAR)(0xDC00 + (c & 0x3FF));
        }
        else
            out[o++] = (WCHAR)c;
    }
    return o;
}

/* ------------------------------------------------------------------------------------------ */
/* INI files                                                                                   */
/* ------------------------------------------------------------------------------------------ */

/* Windows serialises profile access; so does this stand-in. */
static pthread_mutex_t profile_lock = PTHREAD_MUTEX_INITIALIZER;

typedef struct
{
    const char *start; /* line text, without the line break */
    size_t len;
} Line;

typedef struct
{
    char *data;
    size_t size;
    Line *lines;
    size_t count;
} IniText;

/* The program's paths are Windows paths: backslashes become '/'. */
static char *ini_path(const WCHAR *fileName)
{
    char *path = utf16_to_utf8(fileName);
    char *p;

    if (path == NULL)
        return NULL;
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    return path;
}

/* Reads the file into lines; a missing file gives no lines. */
static void ini_load(const char *path, IniText *ini)
{
    FILE *f = fopen(path, "rb");
    size_t i, lineStart;

    memset(ini, 0, sizeof(*ini));
    if (f != NULL)
    {
        long size;
        fseek(f, 0, SEEK_END);
        size = ftell(f);
        fseek(f, 0, SEEK_SET);
        if (size > 0)
        {
            ini->data = malloc((size_t)size);
            ini->size = fread(ini->data, 1, (size_t)size, f);
        }
        fclose(f);
    }
    lineStart = 0;
    /* A UTF-8 byte order mark is not part of the first line. */
    if (ini->size >= 3 && memcmp(ini->data, "\xEF\xBB\xBF", 3) == 0)
        lineStart = 3;
    ini->lines = malloc(sizeof(Line) * (ini->size / 1 + 1));
    for (i = lineStart; i <= ini->size; i++)
    {
        if (i == ini->size || ini->data[i] == '\n')
        {
            size_t end = i;
            if (i == ini->size && lineStart == i)
                break;
            if (end > lineStart && ini->data[end - 1] == '\r')
                end--;
            ini->lines[ini->count].start = ini->data + lineStart;
            ini->lines[ini->count].len = end - lineStart;
            ini->count++;
            lineStart = i + 1;
        }
    }
}

static void ini_free(IniText *ini)
{
    free(ini->data);
    free(ini->lines);
}

/* Trims blanks at both ends of [*s, *s + *len). */
static void trim(const char **s, size_t *len)
{
    while (*len > 0 && isspace((unsigned char)(*s)[0]))
    {
        (*s)++;
        (*len)--;
    }
    while (*len > 0 && isspace((unsigned char)(*s)[*len - 1]))
        (*len)--;
}

static int same_name(const char *a, size_t alen, const char *b)
{
    return strlen(b) == alen && strncasecmp(a, b, alen) == 0;
}

/* If the line is "[name]", sets the trimmed name and returns 1. */
static int section_of(const Line *line, const char **name, size_t *len)
{
    const char *s = line->start;
    size_t n = line->len;
    const char *close;

    trim(&s, &n);
    if (n == 0 || s[0] != '[')
        return 0;
    close = memchr(s, ']', n);
    if (close == NULL)
        return 0;
    *name = s + 1;
    *len = (size_t)(close - s - 1);
    trim(name, len);
    return 1;
}

/* Splits "key = value" into trimmed parts; a line without '=' is a key with no value. Blank
   lines are no key. */
static int key_of(const Line *line, const char **key, size_t *keyLen, const char **value, size_t *valueLen)
{
    const char *s = line->start;
    size_t n = line->len;
    const char *eq;

    trim(&s, &n);
    if (n == 0)
        return 0;
    eq = memchr(s, '=', n);
    if (eq == NULL)
    {
        *key = s;
        *keyLen = n;
        *value = s + n;
        *valueLen = 0;
        return 1;
    }
    *key = s;
    *keyLen = (size_t)(eq - s);
    trim(key, keyLen);
    *value = eq + 1;
    *valueLen = n - (size_t)(eq + 1 - s);
    trim(value, valueLen);
    return 1;
}

/* Finds the section: index of its header line, and the end (index of the next header or the
   line count). Returns 0 when the section is not there. */
static int find_section(const IniText *ini, const char *section, size_t *header, size_t *end)
{
    size_t i;
    const char *name;
    size_t len;

    for (i = 0; i < ini->count; i++)
    {
        if (section_of(&ini->lines[i], &name, &len) && same_name(name, len, section))
        {
            *header = i;
            for (i = i + 1; i < ini->count; i++)
                if (section_of(&ini->lines[i], &name, &len))
                    break;
            *end = i;
            return 1;
        }
    }
    return 0;
}

/* Copies UTF-8 text into the UTF-16 buffer of size units, truncating to size - 1 units and
   always adding the terminating null. Returns the number of units copied. */
static DWORD copy_string(const char *text, size_t len, WCHAR *buffer, DWORD size)
{
    WCHAR *wide = malloc(sizeof(WCHAR) * (len + 1));
    size_t n = utf8_to_utf16(text, len, wide);

    if (n > size - 1)
        n = size - 1;
    memcpy(buffer, wide, n * sizeof(WCHAR));
    buffer[n] = 0;
    free(wide);
    return (DWORD)n;
}

/* Appends one name to a double-null-terminated list in the buffer. Returns 0 once full. */
static int add_name(const char *text, size_t len, WCHAR *buffer, DWORD size, DWORD *used)
{
    WCHAR *wide = malloc(sizeof(WCHAR) * (len + 1));
    size_t n = utf8_to_utf16(text, len, wide);
    int fits = 1;

    /* Room is needed for the name, its null and the final null. */
    if (*used + n + 2 > size)
    {
        n = size - 2 - *used;
        fits = 0;
    }
    memcpy(buffer + *used, wide, n * sizeof(WCHAR));
    *used += (DWORD)n;
    buffer[(*used)++] = 0;
    free(wide);
    return fits;
}

/*
 * GetPrivateProfileStringW: the value of key in section, surrounding quotes removed, or the
 * default (trailing blanks removed) when it is missing. With a null section it lists the section
 * names, with a null key the key names of the section, each ending in a null, the list ending
 * in two. Returns the number of characters copied, not counting the null; size - 1 when the
 * value was truncated, size - 2 when a list was.
 */
EXPORT DWORD GetPrivateProfileStringW(const WCHAR *appName, const WCHAR *keyName, const WCHAR *defaultValue,
                                      WCHAR *returnedString, DWORD size, const WCHAR *fileName)
{
    char *path, *section, *key;
    IniText ini;
    DWORD result = 0;
    size_t i;

    if (returnedString == NULL || size == 0)
        return 0;
    path = ini_path(fileName);
    if (path == NULL)
    {
        returnedString[0] = 0;
        return 0;
    }
    section = utf16_to_utf8(appName);
    key = utf16_to_utf8(keyName);

    pthread_mutex_lock(&profile_lock);
    ini_load(path, &ini);
    pthread_mutex_unlock(&profile_lock);

    if (section == NULL || key == NULL)
    {
        /* A list of section names or of key names. */
        DWORD used = 0;
        int fits = 1;
        size_t from = 0, to = ini.count;

        if (size < 2)
        {
            returnedString[0] = 0;
            result = 0;
        }
        else
        {
            if (section != NULL && !find_section(&ini, section, &from, &to))
                to = from = 0;
            else if (section != NULL)
                from++;
            for (i = from; i < to && fits; i++)
            {
                const char *name, *value;
                size_t len, valueLen;
                if (section == NULL)
                {
                    if (section_of(&ini.lines[i], &name, &len))
                        fits = add_name(name, len, returnedString, size, &used);
                }
                else if (key_of(&ini.lines[i], &name, &len, &value, &valueLen))
                    fits = add_name(name, len, returnedString, size, &used);
            }
            if (used == 0)
                returnedString[used++] = 0;
            returnedString[used] = 0;
            result = fits ? used : size - 2;
        }
    }
    else
    {
        size_t header, end;
        int found = 0;

        if (find_section(&ini, section, &header, &end))
        {
            for (i = header + 1; i < end; i++)
            {
                const char *name, *value;
                size_t len, valueLen;
                if (key_of(&ini.lines[i], &name, &len, &value, &valueLen) && same_name(name, len, key))
                {
                    /* Matching quotes around the whole value are removed. */
                    if (valueLen >= 2 && (value[0] == '"' || value[0] == '\'') && value[valueLen - 1] == value[0])
                    {
                        value++;
                        valueLen -= 2;
                    }
                    result = copy_string(value, valueLen, returnedString, size);
                    found = 1;
                    break;
                }
            }
        }
        if (!found)
        {
            char *def = utf16_to_utf8(defaultValue);
            size_t len = def == NULL ? 0 : strlen(def);
            while (len > 0 && def[len - 1] == ' ')
                len--;
            result = copy_string(def == NULL ? "" : def, len, returnedString, size);
            free(def);
        }
    }

    ini_free(&ini);
    free(path);
    free(section);
    free(key);
    return result;
}

/* Writes len bytes, failing the whole write on error. */
static int put(FILE *f, const char *s, size_t len)
{
    return fwrite(s, 1, len, f) == len;
}

static int put_line(FILE *f, const char *s, size_t len)
{
    return put(f, s, len) && put(f, "\r\n", 2);
}

static int put_key(FILE *f, const char *key, const char *value)
{
    return put(f, key, strlen(key)) && put(f, "=", 1) && put_line(f, value, strlen(value));
}

/*
 * WritePrivateProfileStringW: sets key in section to the string, adding the section (at the end)
 * and the key (after the section's last entry) when they are missing. A null string deletes the
 * key, a null key deletes the whole section. The file is created when missing (its folder must
 * exist). Returns nonzero on success.
 */
EXPORT BOOL WritePrivateProfileStringW(const WCHAR *appName, const WCHAR *keyName, const WCHAR *string,
                                       const WCHAR *fileName)
{
    char *path, *section, *key, *value;
    IniText ini;
    FILE *f;
    size_t header = 0, end = 0, i, keyLine = (size_t)-1, insertAt;
    int hasSection, addKey, ok = 1;

    if (appName == NULL || fileName == NULL)
        return 0;
    path = ini_path(fileName);
    section = utf16_to_utf8(appName);
    key = utf16_to_utf8(keyName);
    value = utf16_to_utf8(string);

    pthread_mutex_lock(&profile_lock);
    ini_load(path, &ini);
    hasSection = find_section(&ini, section, &header, &end);

    /* Nothing to delete: the file stays as it is. */
    if (!hasSection && (key == NULL || value == NULL))
        goto done;

    if (hasSection && key != NULL)
    {
        for (i = header + 1; i < end; i++)
        {
            const char *name, *v;
            size_t len, vlen;
            if (key_of(&ini.lines[i], &name, &len, &v, &vlen) && same_name(name, len, key))
            {
                keyLine = i;
                break;
            }
        }
        if (keyLine == (size_t)-1 && value == NULL)
            goto done;
    }

    /* A new key goes after the last non-blank line of its section. */
    addKey = hasSection && key != NULL && value != NULL && keyLine == (size_t)-1;
    insertAt = end;
    if (hasSection)
        while (insertAt > header + 1 && ini.lines[insertAt - 1].len == 0)
            insertAt--;

    f = fopen(path, "wb");
    if (f == NULL)
    {
        ok = 0;
        goto done;
    }
    for (i = 0; i < ini.count && ok; i++)
    {
        if (hasSection && key == NULL && i >= header && i < end)
            continue; /* the deleted section */
        if (i == keyLine)
        {
            if (value != NULL)
                ok = put_key(f, key, value);
            continue;
        }
        if (addKey && i == insertAt)
            ok = put_key(f, key, value);
        if (ok)
            ok = put_line(f, ini.lines[i].start, ini.lines[i].len);
    }
    if (ok && addKey && insertAt == ini.count)
        ok = put_key(f, key, value);
    if (ok && !hasSection)
        ok = put(f, "[", 1) && put(f, section, strlen(section)) && put_line(f, "]", 1) && put_key(f, key, value);
    if (fclose(f) != 0)
        ok = 0;

done:
    pthread_mutex_unlock(&profile_lock);
    ini_free(&ini);
    free(path);
    free(section);
    free(key);
    free(value);
    return ok;
}

/* ------------------------------------------------------------------------------------------ */
/* Time zone                                                                                   */
/* ------------------------------------------------------------------------------------------ */

typedef struct
{
    WORD wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

typedef struct
{
    LONG Bias;
    WCHAR StandardName[32];
    SYSTEMTIME StandardDate;
    LONG StandardBias;
    WCHAR DaylightName[32];
    SYSTEMTIME DaylightDate;
    LONG DaylightBias;
} TIME_ZONE_INFORMATION;

#define TIME_ZONE_ID_UNKNOWN 0
#define TIME_ZONE_ID_STANDARD 1
#define TIME_ZONE_ID_DAYLIGHT 2

static void copy_name(WCHAR *dst, const char *src)
{
    size_t n = src == NULL ? 0 : strlen(src);
    if (n > 31)
        n = 31;
    n = utf8_to_utf16(src == NULL ? "" : src, n, dst);
    dst[n] = 0;
}

static int days_in_month(int year, int month)
{
    static const int days[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
    if (month == 2 && ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0))
        return 29;
    return days[month - 1];
}

/* The transition at instant t, as Windows writes it: the wall-clock time in the offset that was
   in force before it, on the n-th weekday of the month (5 when it is the last one). */
static void transition_rule(time_t t, long offsetBefore, SYSTEMTIME *st)
{
    time_t wall = t + offsetBefore;
    struct tm tm;

    gmtime_r(&wall, &tm);
    memset(st, 0, sizeof(*st));
    st->wMonth = (WORD)(tm.tm_mon + 1);
    st->wDayOfWeek = (WORD)tm.tm_wday;
    st->wDay = (WORD)((tm.tm_mday - 1) / 7 + 1);
    if (tm.tm_mday + 7 > days_in_month(tm.tm_year + 1900, tm.tm_mon + 1))
        st->wDay = 5;
    st->wHour = (WORD)tm.tm_hour;
    st->wMinute = (WORD)tm.tm_min;
    st->wSecond = (WORD)tm.tm_sec;
}

/*
 * GetTimeZoneInformation: the machine's zone (TZ, else /etc/localtime). The current year is
 * probed hour by hour for daylight-saving changes; each change is then found to the second.
 */
EXPORT DWORD GetTimeZoneInformation(TIME_ZONE_INFORMATION *tzi)
{
    time_t now = time(NULL), t, start, stop;
    struct tm tm, prev;
    long stdOffset, dstOffset = 0;
    int haveStart = 0, haveEnd = 0;

    if (tzi == NULL)
        return (DWORD)-1;
    tzset();
    memset(tzi, 0, sizeof(*tzi));
    localtime_r(&now, &tm);
    stdOffset = tm.tm_gmtoff;

    /* From a day before this year to a day after it, in UTC. */
    memset(&prev, 0, sizeof(prev));
    prev.tm_year = tm.tm_year;
    prev.tm_mon = 0;
    prev.tm_mday = 1;
    start = timegm(&prev) - 86400;
    prev.tm_year = tm.tm_year + 1;
    stop = timegm(&prev) + 86400;

    localtime_r(&start, &prev);
    for (t = start + 3600; t <= stop && !(haveStart && haveEnd); t += 3600)
    {
        struct tm cur;
        localtime_r(&t, &cur);
        if ((cur.tm_isdst > 0) != (prev.tm_isdst > 0))
        {
            /* The change lies in (t - 3600, t]: find its first second. */
            time_t lo = t - 3600, hi = t;
            while (hi - lo > 1)
            {
                time_t mid = lo + (hi - lo) / 2;
                struct tm m;
                localtime_r(&mid, &m);
                if ((m.tm_isdst > 0) == (prev.tm_isdst > 0))
                    lo = mid;
                else
                    hi = mid;
            }
            if (cur.tm_isdst > 0 && !haveStart)
            {
                transition_rule(hi, prev.tm_gmtoff, &tzi->DaylightDate);
                stdOffset = prev.tm_gmtoff;
                dstOffset = cur.tm_gmtoff;
                haveStart = 1;
            }
            else if (cur.tm_isdst <= 0 && !haveEnd)
            {
                transition_rule(hi, prev.tm_gmtoff, &tzi->StandardDate);
                stdOffset = cur.tm_gmtoff;
                dstOffset = prev.tm_gmtoff;
                haveEnd = 1;
            }
        }
        prev = cur;
    }

    copy_name(tzi->StandardName, tzname[0]);
    copy_name(tzi->DaylightName, tzname[1]);
    tzi->Bias = (LONG)(-stdOffset / 60);
    tzi->StandardBias = 0;
    if (!(haveStart && haveEnd))
    {
        /* No daylight saving this year. */
        memset(&tzi->StandardDate, 0, sizeof(SYSTEMTIME));
        memset(&tzi->DaylightDate, 0, sizeof(SYSTEMTIME));
        tzi->Bias = (LONG)(-tm.tm_gmtoff / 60);
        tzi->DaylightBias = 0;
        return TIME_ZONE_ID_UNKNOWN;
    }
    tzi->DaylightBias = (LONG)(-(dstOffset - stdOffset) / 60);
    return tm.tm_isdst > 0 ? TIME_ZONE_ID_DAYLIGHT : TIME_ZONE_ID_STANDARD;
}
