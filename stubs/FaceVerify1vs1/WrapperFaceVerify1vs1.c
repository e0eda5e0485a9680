/*
 * Stand-in for WrapperFaceVerify1vs1_64.dll, the vendor's native 1:1 face verification engine
 * (called by 010 EvdeLio NativeMethodsFaceVerify1vs1 / FaceVerify1vs1Caller), and for kernel32's
 * CopyMemory that FaceVerify1vs1Caller uses to hand the image over.
 * The engine is not rebuilt: this plain stand-in takes a 16 x 16 grid of mean brightness as the
 * "feature" and scores a picture by its correlation with it (-1000 .. 1000, 1000 for the same
 * picture). It finds no face in a picture without contrast, detects no spoofing and rates every
 * quality item 0. Images are 24-bit BGR rows, the row width rounded up to 4 pixels.
 * Built by .ci/run: gcc -shared -fPIC -O2 -o libWrapperFaceVerify1vs1_64.so WrapperFaceVerify1vs1.c -lm
 */
#include <math.h>
#include <string.h>

#define GRID 16
#define FEATURE_SIZE (GRID * GRID)
#define NUM_OF_POINT 5
#define NUM_OF_QUALITY 19

/* Codes of the engine's result list (NativeMethodsFaceVerify1vs1.FACE_VERIFY_RESULT_CD_LIST). */
#define RET_OK 0
#define RET_NULL (-2)
#define RET_NO_FACE (-32)
#define RET_BAD_SIZE (-200)
#define RET_ALREADY_INIT (-400)
#define RET_NOT_INIT (-403)

#pragma pack(push, 1)
typedef struct { int x, y, w, h; float score; } sFace;
typedef struct { float x, y; } sPoint;
typedef struct {
    sFace face;
    float scoreSpoofing;
    sPoint point[NUM_OF_POINT];
    float quality[NUM_OF_QUALITY];
    short scoreVerify;
} sFaceDataInfo;
#pragma pack(pop)

static int initialized = 0;

void CopyMemory(void *dest, const void *src, unsigned int count)
{
    memmove(dest, src, count);
}

int WrapperFaceVerify1vs1_Init(int dfDevice, int dfNumOfThread, int dfPrecision, int sdrDevice,
                               int sdrNumOfThread, int sdrPrecision, float modelThresh, float faceMargin)
{
    if (initialized) return RET_ALREADY_INIT;
    initialized = 1;
    return RET_OK;
}

void WrapperFaceVerify1vs1_Exit(void) { initialized = 0; }
int WrapperFaceVerify1vs1_GetNUM_OF_POINT(void) { return NUM_OF_POINT; }
int WrapperFaceVerify1vs1_GetM_NUM_OF_QUALITY(void) { return NUM_OF_QUALITY; }
int WrapperFaceVerify1vs1_GetFeatureSize(void) { return FEATURE_SIZE; }

/* Grid of mean brightness, centred and scaled to unit spread, as signed bytes. */
static int feature_of(const unsigned char *img, int w, int h, signed char *feature)
{
    double cell[FEATURE_SIZE], mean = 0, var = 0;
    int stride = ((w + 3) / 4 * 4) * 3;
    for (int gy = 0; gy < GRID; gy++)
        for (int gx = 0; gx < GRID; gx++) {
            int x0 = gx * w / GRID, x1 = (gx + 1) * w / GRID, y0 = gy * h / GRID, y1 = (gy + 1) * h / GRID;
            double sum = 0;
            for (int y = y0; y < y1; y++)
                for (int x = x0; x < x1; x++) {
                    const unsigned char *p = img + (long)y * stride + x * 3;
                    sum += 0.114 * p[0] + 0.587 * p[1] + 0.299 * p[2];
                }
            cell[gy * GRID + gx] = sum / ((x1 - x0) * (y1 - y0));
            mean += cell[gy * GRID + gx];
        }
    mean /= FEATURE_SIZE;
    for (int i = 0; i < FEATURE_SIZE; i++) var += (cell[i] - mean) * (cell[i] - mean);
    double sd = sqrt(var / FEATURE_SIZE);
    if (sd < 1.0) return RET_NO_FACE;
    for (int i = 0; i < FEATURE_SIZE; i++) {
        double v = (cell[i] - mean) / sd * 32.0;
        feature[i] = (signed char)(v > 127 ? 127 : v < -127 ? -127 : v);
    }
    return RET_OK;
}

static int check_args(const void *img, int w, int h, const void *info)
{
    if (!initialized) return RET_NOT_INIT;
    if (img == NULL || info == NULL) return RET_NULL;
    if (w < GRID || h < GRID) return RET_BAD_SIZE;
    return RET_OK;
}

int WrapperFaceVerify1vs1_ExtractFeature(const unsigned char *img, unsigned short w, unsigned short h,
                                         signed char *feature, sFaceDataInfo *info, int qualityMode)
{
    int ret = check_args(img, w, h, info);
    if (ret != RET_OK || feature == NULL) return ret != RET_OK ? ret : RET_NULL;
    memset(info, 0, sizeof(*info));
    ret = feature_of(img, w, h, feature);
    if (ret != RET_OK) return ret;
    info->face.w = w;
    info->face.h = h;
    return RET_OK;
}

int WrapperFaceVerify1vs1_CalcScoreFromFeature(const signed char *feature, const unsigned char *img,
                                               unsigned short w, unsigned short h, int maskCorrection,
                                               int systemFlag, int faceSDR_Flag, int qualityCheck_Flag,
                                               sFaceDataInfo *info)
{
    signed char probe[FEATURE_SIZE];
    double ab = 0, aa = 0, bb = 0;
    int ret = check_args(img, w, h, info);
    if (ret != RET_OK || feature == NULL) return ret != RET_OK ? ret : RET_NULL;
    memset(info, 0, sizeof(*info));
    ret = feature_of(img, w, h, probe);
    if (ret != RET_OK) return ret;
    for (int i = 0; i < FEATURE_SIZE; i++) {
        ab += feature[i] * probe[i];
        aa += feature[i] * feature[i];
        bb += probe[i] * probe[i];
    }
    info->face.w = w;
    info->face.h = h;
    info->scoreVerify = (short)lround(1000.0 * ab / sqrt(aa * bb));
    return RET_OK;
}
