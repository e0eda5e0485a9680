/*
 * Stand-in for F5FRSICB.dll, the no-PIN card authentication library (entry points of
 * 008 NoPinCard/F5Frsicb.cs). Device model: f5fr_device.h. FJSIC_CheckCard returns 0 while a card
 * lies on the reader and then watches it, calling the callback once with the reader name when the
 * card is removed.
 */
#include <pthread.h>
#include "f5fr_device.h"

typedef void (*check_card_callback)(const uint16_t *readerName);

struct watch { char reader[256]; uint16_t wreader[256]; check_card_callback cb; };

static void *watch_card(void *arg)
{
    struct watch *w = arg;
    while (f5fr_card_present(w->reader))
        usleep(200000);
    w->cb(w->wreader);
    free(w);
    return NULL;
}

uint32_t FJSIC_CheckCard(const uint16_t *readerName, check_card_callback callBack)
{
    char reader[256];
    f5fr_reader_name(readerName, reader, sizeof reader);
    if (!f5fr_card_present(reader))
        return F5FR_E_CARD_NOT_FOUND;
    if (callBack) {
        struct watch *w = calloc(1, sizeof *w);
        pthread_t t;
        strcpy(w->reader, reader);
        for (size_t i = 0; readerName && readerName[i] && i < 255; i++)
            w->wreader[i] = readerName[i];
        w->cb = callBack;
        if (pthread_create(&t, NULL, watch_card, w) == 0)
            pthread_detach(t);
        else
            free(w);
    }
    return F5FR_E_SUCCESS;
}

uint32_t FJSIC_EndCheck(const uint16_t *readerName)
{
    (void)readerName;
    return F5FR_E_SUCCESS;
}

/* A handle is the slot number + 1 of a started authentication; state 1 started, 2 verified. */
static int sessions[64];
static char session_reader[64][256];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

uint32_t FJSIC_StartAuthentication(const uint16_t *readerName, intptr_t *handle)
{
    char reader[256];
    f5fr_reader_name(readerName, reader, sizeof reader);
    *handle = 0;
    if (!f5fr_card_present(reader))
        return F5FR_E_CARD_NOT_FOUND;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < 64; i++) {
        if (!sessions[i]) {
            sessions[i] = 1;
            strcpy(session_reader[i], reader);
            *handle = i + 1;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return *handle ? F5FR_E_SUCCESS : F5FR_E_MEMORY_ERROR;
}

static int session_state(intptr_t handle)
{
    return handle >= 1 && handle <= 64 ? sessions[handle - 1] : 0;
}

uint32_t FJSIC_EndAuthentication(intptr_t handle)
{
    if (!session_state(handle))
        return F5FR_E_SEQUENCE_ERROR;
    sessions[handle - 1] = 0;
    return F5FR_E_SUCCESS;
}

uint32_t FJSIC_VerifyCertificate(intptr_t handle, const unsigned char *cert, uint32_t certLen,
    const unsigned char *sign, uint32_t signLen, unsigned char *challenge1, intptr_t *challengeLen)
{
    unsigned char challenge[32];
    if (session_state(handle) != 1)
        return F5FR_E_SEQUENCE_ERROR;
    if (!cert || !certLen || !sign || !signLen)
        return F5FR_E_PARAM_ERROR;
    if (!f5fr_card_present(session_reader[handle - 1]))
        return F5FR_E_CARD_NOT_FOUND;
    f5fr_sign(cert, certLen, challenge, sizeof challenge);
    if (!f5fr_copy(challenge, sizeof challenge, challenge1, challengeLen))
        return F5FR_E_PARAM_ERROR;
    sessions[handle - 1] = 2;
    return F5FR_E_SUCCESS;
}

uint32_t FJSIC_Authenticate(intptr_t handle, const unsigned char *signature1, uint32_t signature1Len,
    const unsigned char *challenge2, uint32_t challenge2Len, unsigned char *certificate, intptr_t *certificateLen,
    unsigned char *signature2, intptr_t *signature2Len)
{
    unsigned char sig[256];
    if (session_state(handle) != 2)
        return F5FR_E_SEQUENCE_ERROR;
    if (!signature1 || !signature1Len || !challenge2 || !challenge2Len)
        return F5FR_E_PARAM_ERROR;
    if (!f5fr_card_present(session_reader[handle - 1]))
        return F5FR_E_CARD_NOT_FOUND;
    f5fr_sign(challenge2, challenge2Len, sig, sizeof sig);
    if (!f5fr_copy(card_der, sizeof card_der, certificate, certificateLen) ||
        !f5fr_copy(sig, sizeof sig, signature2, signature2Len))
        return F5FR_E_PARAM_ERROR;
    return F5FR_E_SUCCESS;
}

uint32_t FJSIC_GetUserCertificate(const uint16_t *readerName, unsigned char *certificate, intptr_t *certificateLen)
{
    char reader[256];
    f5fr_reader_name(readerName, reader, sizeof reader);
    if (!f5fr_card_present(reader))
        return F5FR_E_CARD_NOT_FOUND;
    return f5fr_copy(card_der, sizeof card_der, certificate, certificateLen) ? F5FR_E_SUCCESS : F5FR_E_PARAM_ERROR;
}
