/*
 * Stand-in for the card reader device behind the card middleware DLLs F5FRSICB.dll, F5FRPICB.dll
 * and F5FRKJNH.dll (C:\Program Files\OQS-Auth\OqsAuth\lib\), shared by the three stand-ins.
 * A card lies on every reader unless the file $F5FR_DIR/<reader>.nocard exists (F5FR_DIR defaults
 * to /tmp/F5FR; an empty reader name is "default"). The card's certificate is card_der.h, made by
 * .ci/run with openssl. Signatures are plain digests of the data, not a card's RSA signature.
 */
#ifndef F5FR_DEVICE_H
#define F5FR_DEVICE_H
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "card_der.h"

#define F5FR_E_SUCCESS        0x00000000u
#define F5FR_E_PARAM_ERROR    0x01000001u
#define F5FR_E_SEQUENCE_ERROR 0x01000002u
#define F5FR_E_MEMORY_ERROR   0x01000003u
#define F5FR_E_CARD_NOT_FOUND 0x03000002u
#define F5FR_E_PIN_WRONG_3    0x04000013u

/* UTF-16 (Mono's CharSet.Unicode) reader name to a file-name-safe ASCII name. */
static inline void f5fr_reader_name(const uint16_t *w, char *out, size_t size)
{
    size_t n = 0;
    for (; w && w[n] && n + 1 < size; n++)
        out[n] = (w[n] < 0x80 && w[n] != '/' && w[n] != '\\') ? (char)w[n] : '_';
    out[n] = 0;
    if (n == 0)
        snprintf(out, size, "default");
}

static inline int f5fr_card_present(const char *reader)
{
    const char *dir = getenv("F5FR_DIR");
    char path[1024];
    snprintf(path, sizeof path, "%s/%s.nocard", dir && *dir ? dir : "/tmp/F5FR", reader);
    return access(path, F_OK) != 0;
}

/* A deterministic 256-byte digest of data, standing in for the card's signature. */
static inline void f5fr_sign(const unsigned char *data, uint32_t len, unsigned char *sig, size_t siglen)
{
    uint64_t h = 1469598103934665603ull;
    for (uint32_t i = 0; i < len; i++)
        h = (h ^ data[i]) * 1099511628211ull;
    for (size_t i = 0; i < siglen; i++) {
        h ^= h << 13; h ^= h >> 7; h ^= h << 17;
        sig[i] = (unsigned char)h;
    }
}

static inline int f5fr_copy(const unsigned char *src, size_t len, unsigned char *dst, intptr_t *dstlen)
{
    if (!dst || !dstlen || *dstlen < (intptr_t)len)
        return 0;
    memcpy(dst, src, len);
    *dstlen = (intptr_t)len;
    return 1;
}
#endif
