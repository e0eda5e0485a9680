/*
 * Stand-in for F5FRKJNH.dll, which reads the face portrait from the card with the collation
 * number (entry point of 016 InstallerTool/WrapperAPI/F5FRKJNH.cs, called by 013). Device model:
 * f5fr_device.h; the card's collation number is $F5FR_COLLATION (default 123456), and only that
 * number reads the portrait, a 32x40 8-bit grey PGM image drawn here. The card allows 10 wrong
 * numbers: a wrong one answers 0x04000010 + the tries left (0x04000019 .. 0x04000011), the 10th
 * blocks the number (0x04000010) until the process ends; the right number restores the 10 tries.
 */
#include "f5fr_device.h"

#define F5FR_E_COLLATION_BLOCKED 0x04000010u
static int collation_tries = 10;

static const char *card_collation(void)
{
    const char *number = getenv("F5FR_COLLATION");
    return number && *number ? number : "123456";
}

int32_t FJKJNH_GetPortraitR(const uint16_t *readerName, const unsigned char *pin, uint32_t pinLen,
    unsigned char *portrait, uint32_t *portraitSize)
{
    char reader[256], header[32];
    unsigned char image[32 + 32 * 40];
    int w = 32, h = 40, n;
    f5fr_reader_name(readerName, reader, sizeof reader);
    if (!pin || !pinLen || !portrait || !portraitSize)
        return (int32_t)F5FR_E_PARAM_ERROR;
    if (!f5fr_card_present(reader))
        return (int32_t)F5FR_E_CARD_NOT_FOUND;
    if (collation_tries == 0)
        return (int32_t)F5FR_E_COLLATION_BLOCKED;
    if (pinLen != strlen(card_collation()) || memcmp(pin, card_collation(), pinLen) != 0)
        return (int32_t)(F5FR_E_COLLATION_BLOCKED + (uint32_t)--collation_tries);
    collation_tries = 10;
    n = snprintf(header, sizeof header, "P5\n%d %d\n255\n", w, h);
    memcpy(image, header, (size_t)n);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            image[n + y * w + x] = (unsigned char)((x * 255) / (w - 1) / 2 + (y * 255) / (h - 1) / 2);
    if (*portraitSize < (uint32_t)(n + w * h))
        return (int32_t)F5FR_E_PARAM_ERROR;
    memcpy(portrait, image, (size_t)(n + w * h));
    *portraitSize = (uint32_t)(n + w * h);
    return (int32_t)F5FR_E_SUCCESS;
}
