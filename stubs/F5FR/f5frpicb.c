/*
 * Stand-in for F5FRPICB.dll, the PIN card signing library (entry points of 008
 * pinCard/F5frpicb.cs). Device model: f5fr_device.h; the card's PIN is $F5FR_PIN (default 1234)
 * and it allows 3 wrong entries, then blocks until the process ends.
 */
#include "f5fr_device.h"

#define F5FR_E_PIN_BLOCKED 0x04000001u
static int retry_count = 3;

static const char *card_pin(void)
{
    const char *pin = getenv("F5FR_PIN");
    return pin && *pin ? pin : "1234";
}

uint32_t FJPIC_CheckCard(void)
{
    return f5fr_card_present("default") ? F5FR_E_SUCCESS : F5FR_E_CARD_NOT_FOUND;
}

uint32_t FJPIC_GetRetryCount(const uint16_t *readerName, uint16_t *retryCount, uint32_t flags)
{
    char reader[256];
    (void)flags;
    f5fr_reader_name(readerName, reader, sizeof reader);
    if (!retryCount)
        return F5FR_E_PARAM_ERROR;
    if (!f5fr_card_present(reader))
        return F5FR_E_CARD_NOT_FOUND;
    *retryCount = (uint16_t)retry_count;
    return F5FR_E_SUCCESS;
}

/* The callers' buffers are F5FRPICAConstant's 4096 (certificate) and 1024 (signature) bytes. */
uint32_t FJPIC_Sign(const uint16_t *readerName, const unsigned char *pin, const unsigned char *data, uint32_t dataLen,
    unsigned char *certificate, intptr_t *certificateLen, unsigned char *signature, intptr_t *signatureLen, uint32_t flags)
{
    char reader[256];
    (void)flags;
    f5fr_reader_name(readerName, reader, sizeof reader);
    if (!pin || !data || !dataLen || !certificate || !certificateLen || !signature || !signatureLen)
        return F5FR_E_PARAM_ERROR;
    if (!f5fr_card_present(reader))
        return F5FR_E_CARD_NOT_FOUND;
    if (retry_count == 0)
        return F5FR_E_PIN_BLOCKED;
    if (strncmp((const char *)pin, card_pin(), 5) != 0) {
        retry_count--;
        return retry_count ? 0x04000010u + (uint32_t)retry_count : F5FR_E_PIN_BLOCKED;
    }
    retry_count = 3;
    *certificateLen = 4096;
    *signatureLen = 256;
    f5fr_sign(data, dataLen, signature, 256);
    return f5fr_copy(card_der, sizeof card_der, certificate, certificateLen) ? F5FR_E_SUCCESS : F5FR_E_PARAM_ERROR;
}
