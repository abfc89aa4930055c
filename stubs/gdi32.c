/*
 * libgdi32.so, gdi32 stand-in for Mono on Linux: NOT Windows GDI. It exports the five
 * gdi32 entry points ComplexFont calls (SelectObject, GetFontData,
 * DeleteObject, GetTextCharset, TranslateCharsetInfo) so those calls return
 * instead of throwing EntryPointNotFoundException (Mono maps gdi32 to
 * libgdiplus, which has none of them). Handles there are GDI+ objects, not
 * GDI fonts, so it holds no font data: GetFontData answers GDI_ERROR as GDI
 * does for a font without TrueType data, and ComplexFont falls back to GDI+
 * measuring. src/DataReports.dll.config maps gdi32 to it (the csproj copies both
 * next to DataReports.dll).
 * Build (from the repository root):
 *   gcc -shared -fPIC -O2 -o stubs/libgdi32.so stubs/gdi32.c
 */
#include <stdint.h>
#include <stddef.h>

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

/* No font data is available for any table: GDI_ERROR. */
uint32_t GetFontData(void *dc, uint32_t table, uint32_t offset, void *buffer, uint32_t size)
{
    return GDI_ERROR;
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
