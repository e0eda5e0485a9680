/*
 * Stand-in for winscard.dll's reader list (SCardEstablishContext, SCardListReadersW,
 * SCardReleaseContext) over the card reader device of f5fr_device.h: the readers connected are
 * the names in $F5FR_READERS, separated by ';' (e.g. "Reader1;PairReader"); none when it is unset.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SCARD_E_INVALID_PARAMETER    0x80100004u
#define SCARD_E_INSUFFICIENT_BUFFER  0x80100008u
#define SCARD_E_NO_READERS_AVAILABLE 0x8010002Eu

uint32_t SCardEstablishContext(uint32_t scope, void *reserved1, void *reserved2, intptr_t *context)
{
    if (!context)
        return SCARD_E_INVALID_PARAMETER;
    *context = 1;
    return 0;
}

uint32_t SCardReleaseContext(intptr_t context)
{
    return 0;
}

/* The names as a UTF-16 multi-string: each ends with 0 and one more 0 ends the list. */
uint32_t SCardListReadersW(intptr_t context, const uint16_t *groups, uint16_t *readers, uint32_t *length)
{
    const char *names = getenv("F5FR_READERS");
    uint32_t need;
    if (!length)
        return SCARD_E_INVALID_PARAMETER;
    if (!names || !*names)
        return SCARD_E_NO_READERS_AVAILABLE;
    need = (uint32_t)strlen(names) + 2;
    if (readers && *length < need) {
        *length = need;
        return SCARD_E_INSUFFICIENT_BUFFER;
    }
    *length = need;
    if (readers) {
        for (uint32_t i = 0; i + 2 < need; i++)
            readers[i] = names[i] == ';' ? 0 : (unsigned char)names[i];
        readers[need - 2] = readers[need - 1] = 0;
    }
    return 0;
}
