/* gdi32 の代わり（スタブ）: Windows の gdi32.dll が持つフォント登録の二つの関数だけを置き換える。
   This is a plain stand-in for the two font calls of Windows' gdi32.dll that Gerden.Main makes.
   AddFontResourceW answers 1 when the font file exists and 0 when it does not;
   RemoveFontResourceW answers 1. No font is installed anywhere. */
#include <stdint.h>
#include <stdio.h>

/* UTF-16 のファイル名を UTF-8 に直す */
static void to_utf8(const uint16_t *w, char *out, size_t size)
{
    size_t n = 0;
    for (; w && *w && n + 4 < size; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c <= 0xDBFF && w[1] >= 0xDC00 && w[1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[1] - 0xDC00);
            w++;
        }
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | (c >> 18));
            out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = '\0';
}

int AddFontResourceW(const uint16_t *lpFileName)
{
    char path[4096];
    FILE *f;
    to_utf8(lpFileName, path, sizeof path);
    f = fopen(path, "rb");
    if (f == NULL) {
        return 0;
    }
    fclose(f);
    return 1;
}

int RemoveFontResourceW(const uint16_t *lpFileName)
{
    (void)lpFileName;
    return 1;
}
