/*
 * Stand-in for converter.dll, the font vendor's native font converter, which FMUController
 * binds through LoadLibrary("converter.dll") (libconverter.so here) and GetProcAddress.
 * A plain replacement with the five exports ConverterUtil declares, cdecl, ANSI (char *)
 * strings, int results:
 *   GetFontTypeName   name, PostScript name and type/subtype of a TrueType, Type 1 (PFA/PFB),
 *                     Type 42 or PCL soft font file
 *   PfbToPFA          PFB segments to a PFA (binary segments as hex lines)
 *   TtfToPFA          TrueType wrapped as a Type 42 PFA
 *   TtfToPCL          TrueType as a PCL TrueType soft font: format 16 with the whole font, or
 *                     format 15 with the global tables and each glyph as a character
 *   ConvertPrnToMacro a .prn job wrapped as a permanent PCL macro
 * Backslashes in paths are read as slashes.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

enum
{
    CNVT_SUCCESS = 0, CNVT_INVALID_FONT_FILE = 1, CNVT_INVALID_PS_FILE = 2, CNVT_INVALID_PCL_FILE = 3,
    CNVT_INVALID_TTF_FILE = 4, CNVT_INVALID_OTF_FILE = 5, CNVT_UNSUPPORTED_TTF_FILE = 6,
    CNVT_UNSUPPORTED_OTF_FILE = 7, CNVT_FILE_NOTFOUND = 8, CNVT_FILE_EMPTY = 9,
    CNVT_FILE_CANTWRITE = 10, CNVT_DISK_FULL = 11, CNVT_ERROR = 12
};

/* ConverterUtil.PrintingFontType: three 16-bit fields. */
typedef struct
{
    uint16_t Type;
    uint16_t Subtype;
    uint16_t VendorCode;
} PrintingFontType;

#define NAME_MAX_BYTES 255   /* the callers' StringBuilder(256) */

/* Opens a path given in Windows form. */
static FILE *open_path(const char *path, const char *mode)
{
    char buf[4096];
    size_t i;
    if (path == NULL)
        return NULL;
    for (i = 0; path[i] && i < sizeof buf - 1; i++)
        buf[i] = path[i] == '\\' ? '/' : path[i];
    buf[i] = 0;
    return fopen(buf, mode);
}

/* Reads a whole file; returns a CNVT_ code. */
static int read_file(const char *path, unsigned char **data, size_t *len)
{
    FILE *f = open_path(path, "rb");
    long n;
    if (f == NULL)
        return CNVT_FILE_NOTFOUND;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (n <= 0)
    {
        fclose(f);
        return CNVT_FILE_EMPTY;
    }
    *data = malloc((size_t)n + 1);
    *len = fread(*data, 1, (size_t)n, f);
    (*data)[*len] = 0;
    fclose(f);
    return CNVT_SUCCESS;
}

static unsigned be16(const unsigned char *p) { return (unsigned)p[0] << 8 | p[1]; }
static uint32_t be32(const unsigned char *p) { return (uint32_t)be16(p) << 16 | be16(p + 2); }

static void copy_name(char *dst, const char *src, size_t n)
{
    if (dst == NULL)
        return;
    if (n > NAME_MAX_BYTES)
        n = NAME_MAX_BYTES;
    memcpy(dst, src, n);
    dst[n] = 0;
}

/* ---- TrueType ---- */

typedef struct
{
    const unsigned char *data;
    size_t len;
    unsigned numTables;
} Sfnt;

/* Checks the sfnt header and table directory; returns a CNVT_ code. */
static int sfnt_open(Sfnt *s, const unsigned char *data, size_t len)
{
    uint32_t version;
    unsigned i;
    if (len < 12)
        return CNVT_INVALID_FONT_FILE;
    version = be32(data);
    if (version == 0x4F54544F)   /* 'OTTO': CFF outlines */
        return CNVT_UNSUPPORTED_OTF_FILE;
    if (version == 0x74746366)   /* 'ttcf': collection */
        return CNVT_UNSUPPORTED_TTF_FILE;
    if (version != 0x00010000 && version != 0x74727565)   /* 1.0 or 'true' */
        return CNVT_INVALID_FONT_FILE;
    s->data = data;
    s->len = len;
    s->numTables = be16(data + 4);
    if (s->numTables == 0 || 12 + 16 * (size_t)s->numTables > len)
        return CNVT_INVALID_TTF_FILE;
    for (i = 0; i < s->numTables; i++)
    {
        const unsigned char *rec = data + 12 + 16 * i;
        if ((uint64_t)be32(rec + 8) + be32(rec + 12) > len)
            return CNVT_INVALID_TTF_FILE;
    }
    return CNVT_SUCCESS;
}

static const unsigned char *sfnt_table(const Sfnt *s, const char *tag, uint32_t *length)
{
    unsigned i;
    for (i = 0; i < s->numTables; i++)
    {
        const unsigned char *rec = s->data + 12 + 16 * i;
        if (memcmp(rec, tag, 4) == 0)
        {
            if (length)
                *length = be32(rec + 12);
            return s->data + be32(rec + 8);
        }
    }
    return NULL;
}

/* Writes name record nameID as UTF-8 (Windows/Unicode UTF-16BE, or Mac 8-bit); 0 if absent. */
static int sfnt_name(const Sfnt *s, unsigned nameID, char *out)
{
    uint32_t len;
    const unsigned char *name = sfnt_table(s, "name", &len);
    unsigned count, strings, i, best = 0, bestScore = 0;
    if (name == NULL || len < 6)
        return 0;
    count = be16(name + 2);
    strings = be16(name + 4);
    for (i = 0; i < count && 6 + 12 * (size_t)(i + 1) <= len; i++)
    {
        const unsigned char *r = name + 6 + 12 * i;
        unsigned platform = be16(r), lang = be16(r + 4), score;
        if (be16(r + 6) != nameID || (size_t)strings + be16(r + 10) + be16(r + 8) > len)
            continue;
        score = platform == 3 ? (lang == 0x409 ? 4 : 3) : platform == 0 ? 2 : platform == 1 ? 1 : 0;
        if (score > bestScore)
        {
            bestScore = score;
            best = i;
        }
    }
    if (bestScore == 0)
        return 0;
    {
        const unsigned char *r = name + 6 + 12 * best;
        const unsigned char *p = name + strings + be16(r + 10);
        unsigned n = be16(r + 8), k, o = 0;
        if (bestScore == 1)
        {
            for (k = 0; k < n && o < NAME_MAX_BYTES; k++)
                out[o++] = p[k] < 0x80 ? (char)p[k] : '?';
        }
        else
        {
            for (k = 0; k + 1 < n && o + 3 <= NAME_MAX_BYTES; k += 2)
            {
                unsigned c = be16(p + k);
                if (c < 0x80)
                    out[o++] = (char)c;
                else if (c < 0x800)
                {
                    out[o++] = (char)(0xC0 | c >> 6);
                    out[o++] = (char)(0x80 | (c & 0x3F));
                }
                else if (c < 0xD800 || c > 0xDFFF)
                {
                    out[o++] = (char)(0xE0 | c >> 12);
                    out[o++] = (char)(0x80 | (c >> 6 & 0x3F));
                    out[o++] = (char)(0x80 | (c & 0x3F));
                }
                else
                    out[o++] = '?';
            }
        }
        out[o] = 0;
        return o > 0;
    }
}

/* Full name (ID 4, else family ID 1) and PostScript name (ID 6, else the full name without spaces). */
static int sfnt_names(const Sfnt *s, char *full, char *ps)
{
    char *d;
    const char *c;
    if (!sfnt_name(s, 4, full) && !sfnt_name(s, 1, full))
        return 0;
    if (!sfnt_name(s, 6, ps))
    {
        for (c = full, d = ps; *c; c++)
            if (*c > ' ' && *c != '(' && *c != ')' && *c != '/' && *c < 0x7F)
                *d++ = *c;
        *d = 0;
    }
    return 1;
}

/* Loads and checks a TrueType file; the caller frees *data. */
static int load_ttf(const char *path, unsigned char **data, Sfnt *s, char *full, char *ps)
{
    size_t len;
    int rc = read_file(path, data, &len);
    if (rc != CNVT_SUCCESS)
        return rc;
    rc = sfnt_open(s, *data, len);
    if (rc == CNVT_INVALID_FONT_FILE)
        rc = CNVT_INVALID_TTF_FILE;
    if (rc == CNVT_SUCCESS && (sfnt_table(s, "head", NULL) == NULL || !sfnt_names(s, full, ps)))
        rc = CNVT_INVALID_TTF_FILE;
    if (rc != CNVT_SUCCESS)
        free(*data);
    return rc;
}

/* Glyph index for a character code through a format 4 (Windows) or format 0 cmap subtable. */
static unsigned cmap_glyph(const Sfnt *s, unsigned code)
{
    uint32_t len;
    const unsigned char *cmap = sfnt_table(s, "cmap", &len), *sub;
    unsigned n, i, seg, symbol = 0;
    const unsigned char *best = NULL;
    if (cmap == NULL || len < 4)
        return 0;
    n = be16(cmap + 2);
    for (i = 0; i < n && 4 + 8 * (size_t)(i + 1) <= len; i++)
    {
        const unsigned char *r = cmap + 4 + 8 * i;
        uint32_t off = be32(r + 4);
        if (off + 6 > len)
            continue;
        sub = cmap + off;
        if (be16(sub) == 4 && (be16(r) == 3 || be16(r) == 0))
        {
            best = sub;
            symbol = be16(r) == 3 && be16(r + 2) == 0;
            break;
        }
        if (be16(sub) == 0 && best == NULL && off + 262 <= len)
            best = sub;
    }
    if (best == NULL)
        return 0;
    if (be16(best) == 0)
        return code < 256 ? best[6 + code] : 0;
    if (symbol)
        code |= 0xF000;
    seg = be16(best + 6) / 2;
    if ((size_t)(best - cmap) + 16 + 8 * (size_t)seg > len)
        return 0;
    for (i = 0; i < seg; i++)
    {
        const unsigned char *end = best + 14, *start = end + 2 * seg + 2;
        const unsigned char *delta = start + 2 * seg, *range = delta + 2 * seg;
        if (code > be16(end + 2 * i))
            continue;
        if (code < be16(start + 2 * i))
            return 0;
        if (be16(range + 2 * i) == 0)
            return (code + be16(delta + 2 * i)) & 0xFFFF;
        {
            const unsigned char *g = range + 2 * i + be16(range + 2 * i) + 2 * (code - be16(start + 2 * i));
            unsigned gid;
            if ((size_t)(g - cmap) + 2 > len)
                return 0;
            gid = be16(g);
            return gid ? (gid + be16(delta + 2 * i)) & 0xFFFF : 0;
        }
    }
    return 0;
}

/* ---- Type 1 and Type 42 ---- */

/* Value of the entry "/Key value def" in PostScript text: a /name, a (string) or a number, as kind
   is '/', '(' or '0'; 0 if absent. */
static int ps_value(const char *text, const char *key, char kind, char *out)
{
    const char *p = text;
    size_t n = strlen(key);
    while ((p = strstr(p, key)) != NULL)
    {
        const char *v = p + n, *e;
        p = v;
        if ((*v >= 'A' && *v <= 'Z') || (*v >= 'a' && *v <= 'z'))
            continue;   /* a longer key */
        while (*v == ' ' || *v == '\t')
            v++;
        if (kind == '0' ? *v < '0' || *v > '9' : *v++ != kind)
            continue;
        for (e = v; *e && (kind == '(' ? *e != ')' : kind == '0' ? *e >= '0' && *e <= '9' : *e > ' ' && !strchr("/()[]{}<>%", *e)); e++)
            ;
        if (e == v)
            continue;
        copy_name(out, v, (size_t)(e - v));
        e += kind == '(';
        while (*e == ' ' || *e == '\t')
            e++;
        if (strncmp(e, "readonly", 8) == 0)
            for (e += 8; *e == ' ' || *e == '\t'; e++)
                ;
        if (strncmp(e, "def", 3) == 0)   /* the entry itself, not a use of the key */
            return 1;
    }
    return 0;
}

/* Reads the clear-text header of a PFA or of a PFB's first segment. */
static int type1_names(const char *text, char *fontName, char *psName, PrintingFontType *type)
{
    static const char *starts[] = { "%!PS-AdobeFont", "%!FontType1", "%!PS-TrueTypeFont", "%!PS-Adobe-3.0 Resource-Font" };
    char value[NAME_MAX_BYTES + 1];
    unsigned i;
    for (i = 0; i < sizeof starts / sizeof starts[0]; i++)
        if (strncmp(text, starts[i], strlen(starts[i])) == 0)
            break;
    if (i == sizeof starts / sizeof starts[0] || !ps_value(text, "/FontType", '0', value))
        return CNVT_INVALID_PS_FILE;
    type->Subtype = (uint16_t)atoi(value);
    if (type->Subtype != 1 && type->Subtype != 3 && type->Subtype != 42)
        return CNVT_INVALID_PS_FILE;
    if (!ps_value(text, "/FontName", '/', value) && !ps_value(text, "/FullName", '(', value))
        return CNVT_INVALID_PS_FILE;
    copy_name(fontName, value, strlen(value));
    copy_name(psName, value, strlen(value));
    type->Type = 3;
    return CNVT_SUCCESS;
}

/* ---- PCL ---- */

/* Skips the PCL escapes before "ESC )s#W" and returns the descriptor, or NULL. */
static const unsigned char *pcl_descriptor(const unsigned char *p, size_t len, size_t *size)
{
    const unsigned char *end = p + len;
    while (p + 2 < end && p[0] == 0x1B)
    {
        int close;
        long value = 0;
        const unsigned char *q;
        if (p[1] < 0x21 || p[1] > 0x2F)   /* two-character escape, e.g. ESC E */
        {
            p += 2;
            continue;
        }
        close = p[1] == ')' && p[2] == 's';
        q = p + 3;
        for (;;)
        {
            value = 0;
            for (; q < end && (*q == '-' || *q == '+' || *q == '.' || (*q >= '0' && *q <= '9')); q++)
                if (*q >= '0' && *q <= '9' && value < 100000000)
                    value = value * 10 + (*q - '0');
            if (q >= end)
                return NULL;
            if (*q >= 0x40 && *q <= 0x5E)
                break;
            if (*q < 0x60 || *q > 0x7E)
                return NULL;
            q++;
        }
        if (close && *q == 'W')
        {
            if (q + 1 + value > end)
                return NULL;
            *size = (size_t)value;
            return q + 1;
        }
        p = q + 1;
    }
    return NULL;
}

/* ---- exports ---- */

int GetFontTypeName(const char *fileName, char *fontName, char *psFontName, PrintingFontType *fontType)
{
    unsigned char *data;
    size_t len, size;
    int rc = read_file(fileName, &data, &len);
    PrintingFontType type = { 0, 0, 0 };
    const unsigned char *desc;
    if (rc != CNVT_SUCCESS)
        return rc;
    if (len >= 12 && (be32(data) == 0x00010000 || be32(data) == 0x74727565 || be32(data) == 0x4F54544F || be32(data) == 0x74746366))
    {
        Sfnt s;
        char full[NAME_MAX_BYTES + 1], ps[NAME_MAX_BYTES + 1];
        rc = sfnt_open(&s, data, len);
        if (rc == CNVT_SUCCESS && !sfnt_names(&s, full, ps))
            rc = CNVT_INVALID_TTF_FILE;
        if (rc == CNVT_SUCCESS)
        {
            copy_name(fontName, full, strlen(full));
            copy_name(psFontName, ps, strlen(ps));
            type.Type = 1;
        }
    }
    else if (data[0] == 0x80 && len > 6 && data[1] == 1)
    {
        size_t n = data[2] | data[3] << 8 | (size_t)data[4] << 16 | (size_t)data[5] << 24;
        char *text;
        if (n > len - 6)
            n = len - 6;
        text = malloc(n + 1);
        memcpy(text, data + 6, n);
        text[n] = 0;
        rc = type1_names(text, fontName, psFontName, &type);
        type.Subtype |= 0x8000;
        free(text);
    }
    else if (data[0] == '%' && data[1] == '!')
    {
        char *eexec = strstr((char *)data, "eexec");
        if (eexec)
            *eexec = 0;
        rc = type1_names((char *)data, fontName, psFontName, &type);
    }
    else if ((desc = pcl_descriptor(data, len, &size)) != NULL && size >= 64 && be16(desc) >= 64)
    {
        size_t n = 16;
        while (n > 0 && (desc[48 + n - 1] == ' ' || desc[48 + n - 1] == 0))
            n--;
        copy_name(fontName, (const char *)desc + 48, n);
        copy_name(psFontName, (const char *)desc + 48, n);
        type.Type = 2;
        type.Subtype = desc[2];
    }
    else
        rc = CNVT_INVALID_FONT_FILE;
    free(data);
    if (rc == CNVT_SUCCESS && fontType)
        *fontType = type;
    return rc;
}

/* Hex bytes, 32 a line. */
static void put_hex(FILE *out, const unsigned char *p, size_t n)
{
    size_t i;
    for (i = 0; i < n; i++)
        fprintf(out, i % 32 == 31 ? "%02x\n" : "%02x", p[i]);
}

int PfbToPFA(const char *fileName, const char *outFile)
{
    unsigned char *data;
    size_t len, pos = 0;
    FILE *out;
    int rc = read_file(fileName, &data, &len);
    if (rc != CNVT_SUCCESS)
        return rc;
    if (len < 6 || data[0] != 0x80 || data[1] != 1)
    {
        free(data);
        return CNVT_INVALID_PS_FILE;
    }
    out = open_path(outFile, "wb");
    if (out == NULL)
    {
        free(data);
        return CNVT_FILE_CANTWRITE;
    }
    while (rc == CNVT_SUCCESS)
    {
        size_t n, i;
        if (pos + 2 > len || data[pos] != 0x80)
        {
            rc = CNVT_INVALID_PS_FILE;
            break;
        }
        if (data[pos + 1] == 3)
            break;
        if (pos + 6 > len)
        {
            rc = CNVT_INVALID_PS_FILE;
            break;
        }
        n = data[pos + 2] | data[pos + 3] << 8 | (size_t)data[pos + 4] << 16 | (size_t)data[pos + 5] << 24;
        pos += 6;
        if (n > len - pos || (data[pos - 5] != 1 && data[pos - 5] != 2))
        {
            rc = CNVT_INVALID_PS_FILE;
            break;
        }
        if (data[pos - 5] == 1)
        {
            for (i = 0; i < n; i++)   /* Mac line ends become LF */
                if (data[pos + i] != '\r')
                    fputc(data[pos + i], out);
                else if (i + 1 == n || data[pos + i + 1] != '\n')
                    fputc('\n', out);
        }
        else
        {
            put_hex(out, data + pos, n);
            if (n % 32)
                fputc('\n', out);
        }
        pos += n;
        if (pos == len)
            break;   /* no end segment */
    }
    free(data);
    if (fclose(out) != 0 && rc == CNVT_SUCCESS)
        rc = CNVT_DISK_FULL;
    return rc;
}

/* One sfnts string: the bytes, a zero pad byte, as hex. */
static void put_sfnts_string(FILE *out, const unsigned char *p, size_t n)
{
    fputs("<\n", out);
    put_hex(out, p, n);
    fputs("00\n>\n", out);
}

int TtfToPFA(const char *fileName, const char *pfaFileName)
{
    unsigned char *data, dir[12 + 16 * 64];
    char full[NAME_MAX_BYTES + 1], ps[NAME_MAX_BYTES + 1];
    Sfnt s;
    FILE *out;
    const unsigned char *head, *loca;
    unsigned i, code, upem, longLoca, numGlyphs;
    uint32_t offset, locaLen;
    int rc = load_ttf(fileName, &data, &s, full, ps);
    if (rc != CNVT_SUCCESS)
        return rc;
    if (s.numTables > 64)
    {
        free(data);
        return CNVT_UNSUPPORTED_TTF_FILE;
    }
    out = open_path(pfaFileName, "wb");
    if (out == NULL)
    {
        free(data);
        return CNVT_FILE_CANTWRITE;
    }
    head = sfnt_table(&s, "head", NULL);
    upem = be16(head + 18) ? be16(head + 18) : 1000;
    longLoca = be16(head + 50);
    fprintf(out, "%%!PS-TrueTypeFont-1.0-1.0\n%%%%Title: %s\n11 dict begin\n/FontName /%s def\n/FontType 42 def\n"
            "/PaintType 0 def\n/FontMatrix [1 0 0 1 0 0] def\n/FontBBox [%g %g %g %g] def\n"
            "/Encoding 256 array def\n0 1 255 { Encoding exch /.notdef put } for\n",
            full, ps, (int16_t)be16(head + 36) / (double)upem, (int16_t)be16(head + 38) / (double)upem,
            (int16_t)be16(head + 40) / (double)upem, (int16_t)be16(head + 42) / (double)upem);
    for (code = 32; code < 256; code++)
        if ((i = cmap_glyph(&s, code)) != 0)
            fprintf(out, "Encoding %u /g%u put\n", code, i);
    fputs("/CharStrings 256 dict dup begin\n/.notdef 0 def\n", out);
    for (code = 32; code < 256; code++)
        if ((i = cmap_glyph(&s, code)) != 0)
            fprintf(out, "/g%u %u def\n", i, i);
    fputs("end readonly def\n/sfnts [\n", out);
    /* The table directory again, with the tables laid out one after another, 4-byte aligned. */
    memcpy(dir, data, 12);
    offset = 12 + 16 * s.numTables;
    for (i = 0; i < s.numTables; i++)
    {
        unsigned char *rec = dir + 12 + 16 * i;
        uint32_t length;
        memcpy(rec, data + 12 + 16 * i, 16);
        length = be32(rec + 12);
        rec[8] = (unsigned char)(offset >> 24);
        rec[9] = (unsigned char)(offset >> 16);
        rec[10] = (unsigned char)(offset >> 8);
        rec[11] = (unsigned char)offset;
        offset += (length + 3) & ~3u;
    }
    put_sfnts_string(out, dir, 12 + 16 * s.numTables);
    loca = sfnt_table(&s, "loca", &locaLen);
    numGlyphs = loca ? locaLen / (longLoca ? 4 : 2) : 0;
    for (i = 0; i < s.numTables; i++)
    {
        const unsigned char *rec = data + 12 + 16 * i;
        const unsigned char *table = data + be32(rec + 8);
        uint32_t length = be32(rec + 12), padded = (length + 3) & ~3u, from = 0;
        unsigned char *copy = calloc(padded ? padded : 1, 1);
        memcpy(copy, table, length);
        /* A string holds at most 65534 bytes; glyf is cut only where a glyph starts. */
        while (padded - from > 65534)
        {
            uint32_t cut = from + 65532;
            if (memcmp(rec, "glyf", 4) == 0 && numGlyphs > 0)
            {
                unsigned g;
                uint32_t best = from;
                for (g = 0; g < numGlyphs; g++)
                {
                    uint32_t at = longLoca ? be32(loca + 4 * g) : 2u * be16(loca + 2 * g);
                    if (at > from && at <= from + 65534)
                        best = at;
                }
                if (best > from)
                    cut = best;
            }
            put_sfnts_string(out, copy + from, cut - from);
            from = cut;
        }
        put_sfnts_string(out, copy + from, padded - from);
        free(copy);
    }
    fputs("] def\nFontName currentdict end definefont pop\n", out);
    free(data);
    return fclose(out) == 0 ? CNVT_SUCCESS : CNVT_DISK_FULL;
}

static void put16(unsigned char *p, unsigned v) { p[0] = (unsigned char)(v >> 8); p[1] = (unsigned char)v; }
static void put32(unsigned char *p, uint32_t v) { put16(p, v >> 16); put16(p + 2, v & 0xFFFF); }

/* Glyph g's outline in glyf, through loca; 0 when loca or glyf has no such glyph. */
static int glyph_data(const Sfnt *s, unsigned g, const unsigned char **p, uint32_t *n)
{
    uint32_t locaLen, glyfLen, from, to;
    const unsigned char *loca = sfnt_table(s, "loca", &locaLen), *glyf = sfnt_table(s, "glyf", &glyfLen);
    unsigned size = be16(sfnt_table(s, "head", NULL) + 50) ? 4 : 2;
    if (loca == NULL || glyf == NULL || (g + 2) * size > locaLen)
        return 0;
    from = size == 4 ? be32(loca + 4 * g) : 2u * be16(loca + 2 * g);
    to = size == 4 ? be32(loca + 4 * g + 4) : 2u * be16(loca + 2 * g + 2);
    if (from > to || to > glyfLen)
        return 0;
    *p = glyf + from;
    *n = to - from;
    return 1;
}

/* Marks with 2 the glyphs a composite glyph g is built from, and theirs, unless marked already. */
static void mark_components(const Sfnt *s, unsigned g, unsigned char *marks, unsigned numGlyphs)
{
    const unsigned char *p;
    uint32_t n, at = 10;
    unsigned flags = 0x20;
    if (!glyph_data(s, g, &p, &n) || n < 10 || (int16_t)be16(p) >= 0)
        return;
    while ((flags & 0x20) && at + 4 <= n)   /* MORE_COMPONENTS */
    {
        unsigned c = be16(p + at + 2);
        flags = be16(p + at);
        if (c < numGlyphs && !marks[c])
        {
            marks[c] = 2;
            mark_components(s, c, marks, numGlyphs);
        }
        /* arguments (words or bytes), then a scale, an x and y scale or a 2 by 2 matrix */
        at += 4 + (flags & 1 ? 4 : 2) + (flags & 8 ? 2 : flags & 0x40 ? 4 : flags & 0x80 ? 8 : 0);
    }
}

/* A class 15 character: its code, then the descriptor, glyph ID, outline and checksum. */
static void put_character(FILE *out, const Sfnt *s, unsigned code, unsigned g)
{
    unsigned char d[8] = { 15, 0, 2, 15 };   /* format, continuation, descriptor size, class */
    const unsigned char *p;
    uint32_t n, i;
    unsigned sum = 0;
    if (!glyph_data(s, g, &p, &n))
        return;
    put16(d + 4, n + 4);                     /* character data size: itself, glyph ID, outline */
    put16(d + 6, g);
    fprintf(out, "\033*c%uE\033(s%luW", code, (unsigned long)n + 9);
    fwrite(d, 1, 8, out);
    fwrite(p, 1, n, out);
    for (i = 4; i < 8; i++)
        sum += d[i];
    for (i = 0; i < n; i++)
        sum += p[i];
    fputc((256 - sum % 256) % 256, out);
}

/* The global tables of a format 15 GT segment as an sfnt of their own, with an empty gdir in
   place of glyf and loca, whose glyphs go as characters; returns its size. */
static size_t pcl_global_tables(const Sfnt *s, unsigned char **gt)
{
    static const char tags[8][5] = { "cvt ", "fpgm", "gdir", "head", "hhea", "hmtx", "maxp", "prep" };
    const unsigned char *table[8];
    uint32_t length[8], offset, sum, j;
    unsigned i, n = 0, range = 1, selector = 0;
    size_t size = 12;
    unsigned char *rec;
    for (i = 0; i < 8; i++)
    {
        length[i] = 0;
        table[i] = i == 2 ? NULL : sfnt_table(s, tags[i], &length[i]);
        if (table[i] != NULL || i == 2)
        {
            n++;
            size += 16 + ((length[i] + 3) & ~3u);
        }
    }
    for (; range * 2 <= n; range *= 2)
        selector++;
    *gt = calloc(size, 1);
    memcpy(*gt, s->data, 4);
    put16(*gt + 4, n);
    put16(*gt + 6, 16 * range);
    put16(*gt + 8, selector);
    put16(*gt + 10, 16 * (n - range));
    offset = 12 + 16 * n;
    rec = *gt + 12;
    for (i = 0; i < 8; i++)
    {
        if (table[i] == NULL && i != 2)
            continue;
        if (length[i])
            memcpy(*gt + offset, table[i], length[i]);
        for (sum = 0, j = 0; j < length[i]; j += 4)
            sum += be32(*gt + offset + j);
        memcpy(rec, tags[i], 4);
        put32(rec + 4, sum);
        put32(rec + 8, offset);
        put32(rec + 12, length[i]);
        offset += (length[i] + 3) & ~3u;
        rec += 16;
    }
    return size;
}

int TtfToPCL(const char *fileName, const char *pclFileName, int pclFormat16Support)
{
    unsigned char *data, hdr[72], *gt, *marks = NULL;
    char full[NAME_MAX_BYTES + 1], ps[NAME_MAX_BYTES + 1];
    Sfnt s;
    FILE *out;
    const unsigned char *head, *os2, *hhea, *post, *maxp, *glyph;
    uint32_t os2Len, glyphLen;
    size_t i, n, total, gtLen;
    unsigned sum = 0, width, code, numGlyphs = 0;
    int rc = load_ttf(fileName, &data, &s, full, ps);
    if (rc != CNVT_SUCCESS)
        return rc;
    /* Format 16 carries the whole font in its GT segment; format 15 the global tables (at most
       64 KB), and each glyph its symbol set reaches, with the glyphs composites use, as a character. */
    gt = data;
    gtLen = s.len;
    if (!pclFormat16Support)
    {
        if ((maxp = sfnt_table(&s, "maxp", NULL)) == NULL || sfnt_table(&s, "hhea", NULL) == NULL ||
            sfnt_table(&s, "hmtx", NULL) == NULL || !glyph_data(&s, 0, &glyph, &glyphLen))
        {
            free(data);
            return CNVT_INVALID_TTF_FILE;
        }
        if ((gtLen = pcl_global_tables(&s, &gt)) > 65535)
        {
            free(gt);
            free(data);
            return CNVT_UNSUPPORTED_TTF_FILE;
        }
        numGlyphs = be16(maxp + 4);
        marks = calloc(numGlyphs + 1, 1);
        for (code = 32; code < 256; code++)
            if ((i = cmap_glyph(&s, code)) > 0 && i < numGlyphs)
                marks[i] = 1;
        for (i = 0; i < numGlyphs; i++)
            if (marks[i] == 1)
                mark_components(&s, (unsigned)i, marks, numGlyphs);
    }
    out = open_path(pclFileName, "wb");
    if (out == NULL)
    {
        if (gt != data)
            free(gt);
        free(marks);
        free(data);
        return CNVT_FILE_CANTWRITE;
    }
    head = sfnt_table(&s, "head", NULL);
    os2 = sfnt_table(&s, "OS/2", &os2Len);
    hhea = sfnt_table(&s, "hhea", NULL);
    post = sfnt_table(&s, "post", NULL);
    width = os2 && os2Len >= 4 ? be16(os2 + 2) : be16(head + 18) / 2;
    memset(hdr, 0, sizeof hdr);
    put16(hdr, 72);                                   /* descriptor size */
    hdr[2] = pclFormat16Support ? 16 : 15;            /* header format: TrueType */
    hdr[3] = 2;                                       /* font type: 8-bit, 0-255 */
    put16(hdr + 8, be16(head + 40) - be16(head + 36));   /* cell width, design units */
    put16(hdr + 10, be16(head + 42) - be16(head + 38));  /* cell height */
    hdr[13] = post && be32(post + 12) ? 0 : 1;        /* spacing: fixed or proportional */
    put16(hdr + 14, pclFormat16Support ? 277 : 14);   /* symbol set 8U; format 15 codes are Latin 1, 0N */
    put16(hdr + 16, width);                           /* pitch */
    if (os2 && os2Len >= 6)                           /* stroke weight from the weight class */
        hdr[24] = (unsigned char)(signed char)(((int)be16(os2 + 4) - 400) / 100);
    if (hhea)
        put16(hdr + 32, be16(hhea + 4) - be16(hhea + 6) + be16(hhea + 8));  /* text height */
    put16(hdr + 34, width);                           /* text width */
    put16(hdr + 36, 32);                              /* first code */
    put16(hdr + 38, 255);                             /* last code */
    memset(hdr + 48, ' ', 16);                        /* font name */
    n = strlen(full);
    memcpy(hdr + 48, full, n < 16 ? n : 16);
    put16(hdr + 64, be16(head + 18));                 /* scale factor: units per em */
    if (post)
    {
        put16(hdr + 66, be16(post + 8));              /* master underline position */
        put16(hdr + 68, be16(post + 10));             /* master underline thickness */
    }
    hdr[70] = 1;                                      /* scaling technology: TrueType */
    /* header, GT segment (the sfnt), null segment, reserved byte, checksum */
    total = 72 + (pclFormat16Support ? 6 : 4) * 2 + gtLen + 2;
    fprintf(out, "\033)s%luW", (unsigned long)total);
    fwrite(hdr, 1, 72, out);
    for (i = 64; i < 72; i++)
        sum += hdr[i];
    {
        unsigned char seg[12] = { 'G', 'T' }, *p = seg + 2;
        if (pclFormat16Support)
        {
            *p++ = (unsigned char)(gtLen >> 24);
            *p++ = (unsigned char)(gtLen >> 16);
        }
        put16(p, (unsigned)gtLen);
        p += 2;
        n = (size_t)(p - seg);
        for (i = 0; i < n; i++)
            sum += seg[i];
        fwrite(seg, 1, n, out);
        fwrite(gt, 1, gtLen, out);
        for (i = 0; i < gtLen; i++)
            sum += gt[i];
        memset(seg, 0, sizeof seg);
        seg[0] = seg[1] = 0xFF;                        /* null segment */
        n = pclFormat16Support ? 6 : 4;
        sum += 0x1FE;
        fwrite(seg, 1, n, out);
    }
    fputc(0, out);                                    /* reserved */
    fputc((256 - sum % 256) % 256, out);              /* bytes 64 to the checksum sum to 0 */
    if (!pclFormat16Support)
    {
        for (code = 32; code < 256; code++)
            if ((i = cmap_glyph(&s, code)) < numGlyphs && marks[i] == 1)
                put_character(out, &s, code, (unsigned)i);
        for (i = 0; i < numGlyphs; i++)
            if (marks[i] == 2)
                put_character(out, &s, 0xFFFF, (unsigned)i);   /* reached only through composites */
        free(gt);
        free(marks);
    }
    free(data);
    return fclose(out) == 0 ? CNVT_SUCCESS : CNVT_DISK_FULL;
}

int ConvertPrnToMacro(const char *fileName, const char *outFileName, int macroID, const char *deviceName)
{
    unsigned char *data;
    size_t len;
    FILE *out;
    int rc = read_file(fileName, &data, &len);
    (void)deviceName;
    if (rc != CNVT_SUCCESS)
        return rc;
    out = open_path(outFileName, "wb");
    if (out == NULL)
    {
        free(data);
        return CNVT_FILE_CANTWRITE;
    }
    /* macro ID, start definition, the job, stop definition, make permanent */
    fprintf(out, "\033&f%dY\033&f0X", macroID);
    fwrite(data, 1, len, out);
    fputs("\033&f1X\033&f10X", out);
    free(data);
    return fclose(out) == 0 ? CNVT_SUCCESS : CNVT_DISK_FULL;
}
