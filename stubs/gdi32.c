/*
 * libgdi32.so, gdi32 stand-in for Mono on Linux: NOT Windows GDI. It exports the five
 * gdi32 entry points ComplexFont calls (SelectObject, GetFontData,
 * DeleteObject, GetTextCharset, TranslateCharsetInfo), which Mono would map to
 * libgdiplus, where none of them exists. The "font" selected into a DC is what
 * Font.ToHfont() gives under Mono, libgdiplus's GpFont: GetFontData takes its
 * family name and style from libgdiplus, asks fontconfig for the matching font
 * file and answers from that file's bytes: the whole file, the whole
 * collection for 'ttcf', or one table found through the table directory (of
 * the face at FC_INDEX in a collection), as GDI does for a TrueType font.
 * src/DataReports.dll.config maps gdi32 to it (the csproj copies both next to
 * DataReports.dll).
 * Build (from the repository root):
 *   gcc -shared -fPIC -O2 -o stubs/libgdi32.so stubs/gdi32.c -lfontconfig -l:libgdiplus.so.0
 */
#include <stdint.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fontconfig/fontconfig.h>

#define GDI_ERROR 0xFFFFFFFFu
#define DEFAULT_CHARSET 1
#define TCI_SRCCHARSET 1
#define SLOTS 16

typedef struct {
    uint32_t fsUsb[4];
    uint32_t fsCsb[2];
} FONTSIGNATURE;

typedef struct {
    uint32_t ciCharset;
    uint32_t ciACP;
    FONTSIGNATURE fs;
} CHARSETINFO;

/* Object last selected into each device context, by a hash of the DC handle;
   a DC whose slot another DC took since reads as having nothing selected. */
static void *slot_dc[SLOTS];
static void *slot_obj[SLOTS];

/* Selects obj into dc and returns the object selected there before (NULL if none known). */
void *SelectObject(void *dc, void *obj)
{
    size_t slot;
    void *previous;
    if (dc == NULL || obj == NULL)
        return NULL;
    slot = ((uintptr_t)dc >> 4) % SLOTS;
    previous = slot_dc[slot] == dc ? slot_obj[slot] : NULL;
    slot_dc[slot] = dc;
    slot_obj[slot] = obj;
    return previous;
}

/* libgdiplus (Mono's gdiplus): a GpFont's family and style; WCHAR is 16-bit there. */
int GdipGetFamily(void *font, void **family);
int GdipGetFamilyName(const void *family, uint16_t name[32], uint16_t language);
int GdipGetFontStyle(void *font, int *style);
int GdipDeleteFontFamily(void *family);

/* The last font file read, kept for the next call (ComplexFont asks three times). */
static char *file_path;
static unsigned char *file_data;
static uint32_t file_size;

static uint32_t be32(const unsigned char *p)
{
    return (uint32_t)p[0] << 24 | (uint32_t)p[1] << 16 | (uint32_t)p[2] << 8 | p[3];
}

/* Loads the whole file at path into file_data unless it is there already; 0 on failure. */
static int load(const char *path)
{
    FILE *f;
    long size = 0;

    if (file_path != NULL && strcmp(file_path, path) == 0)
        return 1;
    free(file_path);
    free(file_data);
    file_path = NULL;
    file_data = NULL;
    f = fopen(path, "rb");
    if (f == NULL)
        return 0;
    if (fseek(f, 0, SEEK_END) == 0 && (size = ftell(f)) >= 12 && size < 0x7FFFFFFF
        && fseek(f, 0, SEEK_SET) == 0 && (file_data = malloc(size)) != NULL
        && fread(file_data, 1, size, f) == (size_t)size) {
        file_path = strdup(path);
        file_size = (uint32_t)size;
    }
    fclose(f);
    return file_path != NULL;
}

/* Loads the file fontconfig matches to the GpFont's family and style and gives the face index
   in it; 0 on failure. */
static int load_font(void *font, int *face)
{
    void *family;
    uint16_t wide[32];
    char name[97], *n = name;
    int i, style, ok;
    FcPattern *pattern, *match;
    FcResult result;
    FcChar8 *path;

    if (font == NULL || GdipGetFamily(font, &family) != 0)
        return 0;
    ok = GdipGetFamilyName(family, wide, 0) == 0 && GdipGetFontStyle(font, &style) == 0;
    GdipDeleteFontFamily(family); /* GdipGetFamily hands back a clone */
    if (!ok)
        return 0;
    for (i = 0; i < 32 && wide[i] != 0; i++) /* UTF-16 to UTF-8, for the BMP */
        n += FcUcs4ToUtf8(wide[i], (FcChar8 *)n);
    *n = 0;

    pattern = FcPatternCreate();
    FcPatternAddString(pattern, FC_FAMILY, (const FcChar8 *)name);
    FcPatternAddInteger(pattern, FC_WEIGHT, style & 1 ? FC_WEIGHT_BOLD : FC_WEIGHT_REGULAR);
    FcPatternAddInteger(pattern, FC_SLANT, style & 2 ? FC_SLANT_ITALIC : FC_SLANT_ROMAN);
    FcConfigSubstitute(NULL, pattern, FcMatchPattern);
    FcDefaultSubstitute(pattern);
    match = FcFontMatch(NULL, pattern, &result);
    FcPatternDestroy(pattern);
    if (match == NULL)
        return 0;
    if (FcPatternGetInteger(match, FC_INDEX, 0, face) != FcResultMatch)
        *face = 0;
    *face &= 0xFFFF; /* the upper bits name an instance of a variable font */
    ok = FcPatternGetString(match, FC_FILE, 0, &path) == FcResultMatch && load((const char *)path);
    FcPatternDestroy(match);
    return ok;
}

/* Data of the font last selected into dc: table 0 is the whole file, 'ttcf' the whole file of
   a collection, any other tag (first character in the low byte) that table of the face. Copies
   from offset at most size bytes into buffer and returns the count; with buffer NULL, returns
   the bytes there are from offset. */
uint32_t GetFontData(void *dc, uint32_t table, uint32_t offset, void *buffer, uint32_t size)
{
    size_t slot = ((uintptr_t)dc >> 4) % SLOTS;
    uint32_t start = 0, length, at = 0, tables, i, count;
    const unsigned char *entry;
    int face;

    if (dc == NULL || slot_dc[slot] != dc || !load_font(slot_obj[slot], &face))
        return GDI_ERROR;
    length = file_size;
    if (table == ('t' | 't' << 8 | 'c' << 16 | (uint32_t)'f' << 24)) {
        if (memcmp(file_data, "ttcf", 4) != 0)
            return GDI_ERROR;
    } else if (table != 0) {
        /* A collection lists its faces' offsets at 12; a face's table directory starts with
           the table count at 4 and holds 16-byte entries from 12: tag, sum, offset, length. */
        if (memcmp(file_data, "ttcf", 4) == 0) {
            if ((uint32_t)face >= be32(file_data + 8) || 16 + 4 * (uint32_t)face > file_size)
                return GDI_ERROR;
            at = be32(file_data + 12 + 4 * face);
        }
        if (at > file_size - 12)
            return GDI_ERROR;
        tables = file_data[at + 4] << 8 | file_data[at + 5];
        for (i = 0; i < tables && at + 28 + 16 * i <= file_size; i++) {
            entry = file_data + at + 12 + 16 * i;
            if ((entry[0] | entry[1] << 8 | entry[2] << 16 | (uint32_t)entry[3] << 24) == table)
                break;
        }
        if (i == tables || at + 28 + 16 * i > file_size)
            return GDI_ERROR;
        start = be32(entry + 8);
        length = be32(entry + 12);
        if (start > file_size || length > file_size - start)
            return GDI_ERROR;
    }
    if (offset > length)
        return GDI_ERROR;
    count = length - offset;
    if (buffer == NULL)
        return count;
    if (count > size)
        count = size;
    memcpy(buffer, file_data + start + offset, count);
    return count;
}

/* The objects are owned by GDI+ and freed there: nonzero for a handle, zero for NULL. */
int DeleteObject(void *obj)
{
    return obj != NULL;
}

/* The selected font's character set is unknown: DEFAULT_CHARSET, GDI's answer on failure. */
int GetTextCharset(void *dc)
{
    return DEFAULT_CHARSET;
}

/* Windows character sets, their ANSI code pages and code page bits of fsCsb[0]. */
static const uint32_t charsets[][3] = {
    {0, 1252, 0}, {238, 1250, 1}, {204, 1251, 2}, {161, 1253, 3}, {162, 1254, 4},
    {177, 1255, 5}, {178, 1256, 6}, {186, 1257, 7}, {163, 1258, 8}, {222, 874, 16},
    {128, 932, 17}, {134, 936, 18}, {129, 949, 19}, {136, 950, 20}, {130, 1361, 21},
};

/* For TCI_SRCCHARSET fills cs from the character set src (fsUsb left empty); FALSE for other
   flags or an unknown set. */
int TranslateCharsetInfo(uint32_t src, CHARSETINFO *cs, uint32_t flags)
{
    size_t i;
    if (flags != TCI_SRCCHARSET || cs == NULL)
        return 0;
    for (i = 0; i < sizeof(charsets) / sizeof(charsets[0]); i++) {
        if (charsets[i][0] == src) {
            cs->ciCharset = src;
            cs->ciACP = charsets[i][1];
            cs->fs.fsUsb[0] = cs->fs.fsUsb[1] = cs->fs.fsUsb[2] = cs->fs.fsUsb[3] = 0;
            cs->fs.fsCsb[0] = 1u << charsets[i][2];
            cs->fs.fsCsb[1] = 0;
            return 1;
        }
    }
    return 0;
}
