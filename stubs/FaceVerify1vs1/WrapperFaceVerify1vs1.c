/*
 * Stand-in for WrapperFaceVerify1vs1_64.dll, the vendor's native 1:1 face verification engine
 * (called by 010 EvdeLio NativeMethodsFaceVerify1vs1 / FaceVerify1vs1Caller), and for kernel32's
 * CopyMemory that FaceVerify1vs1Caller uses to hand the image over.
 * The engine is not rebuilt. The real one checks its licence file at initialisation; that check
 * stays in force and there is no licence here, so Init always refuses with -900 (licence file not
 * read), and feature extraction and scoring answer -403 (not initialised): no feature, no score.
 * Built by .ci/run: gcc -shared -fPIC -O2 -o libWrapperFaceVerify1vs1_64.so WrapperFaceVerify1vs1.c
 */
#include <string.h>

#define FEATURE_SIZE 256
#define NUM_OF_POINT 5
#define NUM_OF_QUALITY 19

/* Codes of the engine's result list (NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST). */
#define RET_NOT_INIT (-403)
#define RET_LICENSE_FILE (-900)

void CopyMemory(void *dest, const void *src, unsigned int count)
{
    memmove(dest, src, count);
}

int WrapperFaceVerify1vs1_Init(int dfDevice, int dfNumOfThread, int dfPrecision, int sdrDevice,
                               int sdrNumOfThread, int sdrPrecision, float modelThresh, float faceMargin)
{
    return RET_LICENSE_FILE;
}

void WrapperFaceVerify1vs1_Exit(void) { }
int WrapperFaceVerify1vs1_GetNUM_OF_POINT(void) { return NUM_OF_POINT; }
int WrapperFaceVerify1vs1_GetM_NUM_OF_QUALITY(void) { return NUM_OF_QUALITY; }
int WrapperFaceVerify1vs1_GetFeatureSize(void) { return FEATURE_SIZE; }

int WrapperFaceVerify1vs1_ExtractFeature(const unsigned char *img, unsigned short w, unsigned short h,
                                         signed char *feature, void *info, int qualityMode)
{
    return RET_NOT_INIT;
}

int WrapperFaceVerify1vs1_CalcScoreFromFeature(const signed char *feature, const unsigned char *img,
                                               unsigned short w, unsigned short h, int maskCorrection,
                                               int systemFlag, int faceSDR_Flag, int qualityCheck_Flag,
                                               void *info)
{
    return RET_NOT_INIT;
}
