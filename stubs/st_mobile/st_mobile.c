/* Stand-in for the native face tracker st_mobile: finds light faces with dark eyes and mouth in the frame it is given. */
#include <math.h>
#include <stdlib.h>
#include <unistd.h>

#define CV_OK 0
#define CV_E_INVALIDARG -1
#define CV_E_HANDLE -2
#define CV_E_OUTOFMEMORY -3
#define CV_E_FILE_NOT_FOUND -10

typedef struct { float x, y; } cv_pointf_t;
typedef struct { int left, top, right, bottom; } cv_rect_t;
typedef struct {
    cv_rect_t rect;
    float score;
    cv_pointf_t points_array[106];
    int yaw, pitch, roll, eye_dist, ID;
} st_mobile_106_t;

typedef struct { int face_limit, detect_interval; } tracker_t;

/* Where the template puts the eye line, from the face's top (0) to its bottom (1), and how many degrees of pitch
   and yaw a shift of the whole face height or width gives. */
#define EYE_V 0.33f
#define PITCH_SCALE 150
#define YAW_SCALE 100
#define BRIGHT 128
#define DARK 64

int st_mobile_tracker_106_create(const char *model_path, unsigned int config, void **handle)
{
    if (!model_path || !handle)
        return CV_E_INVALIDARG;
    if (access(model_path, F_OK) != 0)
        return CV_E_FILE_NOT_FOUND;
    tracker_t *t = calloc(1, sizeof(tracker_t));
    if (!t)
        return CV_E_OUTOFMEMORY;
    t->face_limit = 32;
    *handle = t;
    return CV_OK;
}

int st_mobile_tracker_106_set_facelimit(void *handle, int max_facecount)
{
    if (!handle)
        return CV_E_HANDLE;
    ((tracker_t *)handle)->face_limit = max_facecount;
    return CV_OK;
}

int st_mobile_tracker_106_set_detect_interval(void *handle, int val)
{
    if (!handle)
        return CV_E_HANDLE;
    ((tracker_t *)handle)->detect_interval = val;
    return CV_OK;
}

/* Nothing is carried from frame to frame, so there is nothing to start again. */
int st_mobile_tracker_106_reset(void *handle)
{
    return handle ? CV_OK : CV_E_HANDLE;
}

void st_mobile_tracker_106_release_result(st_mobile_106_t *faces_array, int faces_count)
{
    free(faces_array);
}

void st_mobile_tracker_106_destroy(void *handle)
{
    free(handle);
}

/* BGRA and RGBA give the same brightness. */
static int brightness(const unsigned char *image, int stride, int x, int y)
{
    const unsigned char *p = image + (long)y * stride + x * 4;
    return (p[0] + p[1] + p[2]) / 3;
}

/* The centre (in u, v: 0 to 1 across the face, v from its top) and box of the dark pixels inside the face in one part of it. */
typedef struct { int count; float u, v, u0, v0, u1, v1; } spot_t;

static spot_t find_spot(const unsigned char *image, int stride, cv_rect_t r, float u0, float u1, float v0, float v1)
{
    spot_t s = {0, 0, 0, 1, 1, 0, 0};
    float w = r.right - r.left, h = r.bottom - r.top;
    for (int y = r.top; y < r.bottom; y++) {
        /* Rows come bottom-up, as Unity hands them, so the face's top is its last row. */
        float v = (r.bottom - 1 - y) / h;
        if (v < v0 || v >= v1)
            continue;
        int first = r.right, last = r.left - 1;
        for (int x = r.left; x < r.right; x++)
            if (brightness(image, stride, x, y) > BRIGHT) {
                if (first > x)
                    first = x;
                last = x;
            }
        for (int x = first + 1; x < last; x++) {
            float u = (x - r.left) / w;
            if (u < u0 || u >= u1 || brightness(image, stride, x, y) >= DARK)
                continue;
            s.count++;
            s.u += u;
            s.v += v;
            s.u0 = fminf(s.u0, u);
            s.u1 = fmaxf(s.u1, u);
            s.v0 = fminf(s.v0, v);
            s.v1 = fmaxf(s.v1, v);
        }
    }
    if (s.count > 0) {
        s.u /= s.count;
        s.v /= s.count;
    }
    return s;
}

/* The 106 points: a fixed face template laid on the rect, with the eyes, brows, nose and mouth put where they were found. */
static void lay_points(st_mobile_106_t *f, spot_t left, spot_t right, spot_t mouth)
{
    float pu[106], pv[106];
    float ew = 0.09f, eh = 0.03f;
    float eye_v = (left.v + right.v) / 2;
    for (int i = 0; i <= 32; i++) {                 /* contour, 16 the chin */
        float a = (float)M_PI * (1 - i / 32.0f);
        pu[i] = 0.5f + 0.5f * cosf(a);
        pv[i] = EYE_V + (1 - EYE_V) * sinf(a);
    }
    for (int i = 0; i < 5; i++) {                   /* brows, 37 and 38 their inner ends */
        pu[33 + i] = left.u - ew * 1.5f + i * ew * 0.75f;
        pu[38 + i] = right.u - ew * 1.5f + i * ew * 0.75f;
        pv[33 + i] = left.v - 0.1f;
        pv[38 + i] = right.v - 0.1f;
    }
    pu[37] = left.u + ew * 1.5f;
    pu[38] = right.u - ew * 1.5f;
    for (int i = 0; i < 4; i++) {                   /* nose bridge down to 46 */
        pu[43 + i] = (left.u + right.u) / 2;
        pv[43 + i] = eye_v + i * 0.065f;
    }
    for (int i = 0; i < 5; i++) {                   /* nose bottom, 49 its middle */
        pu[47 + i] = pu[43] + (i - 2) * 0.04f;
        pv[47 + i] = eye_v + 0.22f;
    }
    spot_t eyes[2] = {left, right};
    for (int e = 0; e < 2; e++) {                   /* 52 to 57 and 58 to 63: corners, then lids */
        int b = 52 + e * 6;
        float cu = eyes[e].u, cv = eyes[e].v;
        float du[6] = {-ew, -ew / 3, ew / 3, ew, ew / 3, -ew / 3}, dv[6] = {0, -eh, -eh, 0, eh, eh};
        for (int i = 0; i < 6; i++) {
            pu[b + i] = cu + du[i];
            pv[b + i] = cv + dv[i];
        }
    }
    for (int i = 0; i < 8; i++) {                   /* under the brows */
        pu[64 + i] = pu[33 + i % 5 + (i / 4) * 5];
        pv[64 + i] = pv[33] + 0.02f;
    }
    for (int i = 72; i < 84; i++) {                 /* around the eyes and the nose; 78 and 79 over the eyes */
        pu[i] = i < 78 ? pu[43] + (i % 2 ? 0.06f : -0.06f) : (i % 2 ? right.u : left.u);
        pv[i] = i < 78 ? eye_v + 0.1f : (i % 2 ? right.v : left.v) - eh;
    }
    float mu0 = mouth.u0, mu1 = mouth.u1, mv0 = mouth.v0, mv1 = mouth.v1, mv = (mv0 + mv1) / 2;
    for (int i = 0; i < 20; i++) {                  /* mouth: corners 84 and 90, lips 86, 87 (top) and 93, 94 (bottom) */
        int outer = i < 12, k = outer ? i : i - 12, n = outer ? 12 : 8;
        float a = 2 * (float)M_PI * k / n;
        pu[84 + i] = (mu0 + mu1) / 2 - (mu1 - mu0) / 2 * cosf(a) * (outer ? 1 : 0.8f);
        pv[84 + i] = sinf(a) > 0.01f ? mv0 : (sinf(a) < -0.01f ? mv1 : mv);
    }
    pu[104] = left.u;                               /* pupils */
    pv[104] = left.v;
    pu[105] = right.u;
    pv[105] = right.v;

    float w = f->rect.right - f->rect.left, h = f->rect.bottom - f->rect.top;
    for (int i = 0; i < 106; i++) {
        f->points_array[i].x = f->rect.left + pu[i] * w;
        f->points_array[i].y = f->rect.bottom - 1 - pv[i] * h;
    }
}

/* A face is a run of columns that hold bright pixels, left to right; its eyes and mouth are the dark pixels inside it. */
int st_mobile_tracker_106_track(void *handle, const unsigned char *image, int pixel_format, int image_width, int image_height,
                                int image_stride, int orientation, st_mobile_106_t **p_faces_array, int *p_faces_count)
{
    if (!handle)
        return CV_E_HANDLE;
    if (!image || !p_faces_array || !p_faces_count || image_stride < image_width * 4)
        return CV_E_INVALIDARG;
    tracker_t *t = handle;
    st_mobile_106_t *faces = calloc(t->face_limit > 0 ? t->face_limit : 1, sizeof(st_mobile_106_t));
    if (!faces)
        return CV_E_OUTOFMEMORY;
    int count = 0;
    for (int x = 0; x < image_width && count < t->face_limit;) {
        int top = image_height, bottom = -1;
        for (int y = 0; y < image_height; y++)
            if (brightness(image, image_stride, x, y) > BRIGHT) {
                if (top > y)
                    top = y;
                bottom = y;
            }
        if (bottom < 0) {
            x++;
            continue;
        }
        st_mobile_106_t *f = &faces[count];
        f->rect.left = x;
        f->rect.top = top;
        f->rect.bottom = bottom + 1;
        for (x++; x < image_width; x++) {
            int bright = 0;
            for (int y = 0; y < image_height && !bright; y++)
                bright = brightness(image, image_stride, x, y) > BRIGHT;
            if (!bright)
                break;
            for (int y = 0; y < image_height; y++)
                if (brightness(image, image_stride, x, y) > BRIGHT) {
                    if (f->rect.top > y)
                        f->rect.top = y;
                    if (f->rect.bottom <= y)
                        f->rect.bottom = y + 1;
                }
        }
        f->rect.right = x;

        spot_t left = find_spot(image, image_stride, f->rect, 0, 0.5f, 0, 0.5f);
        spot_t right = find_spot(image, image_stride, f->rect, 0.5f, 1, 0, 0.5f);
        spot_t mouth = find_spot(image, image_stride, f->rect, 0, 1, 0.5f, 1);
        if (!left.count)
            left = (spot_t){1, 0.32f, EYE_V};
        if (!right.count)
            right = (spot_t){1, 0.68f, EYE_V};
        if (!mouth.count)
            mouth = (spot_t){1, 0.5f, 0.75f, 0.35f, 0.74f, 0.65f, 0.76f};
        lay_points(f, left, right, mouth);

        float w = f->rect.right - f->rect.left, h = f->rect.bottom - f->rect.top;
        float dx = (right.u - left.u) * w, dy = (right.v - left.v) * h;
        f->score = 1;
        f->ID = count;
        f->eye_dist = (int)lroundf(sqrtf(dx * dx + dy * dy));
        f->yaw = (int)lroundf(((left.u + right.u) / 2 - 0.5f) * YAW_SCALE);
        f->pitch = (int)lroundf(((left.v + right.v) / 2 - EYE_V) * PITCH_SCALE);
        f->roll = 90 + (int)lroundf(atan2f(-dy, dx) * 180 / (float)M_PI);
        count++;
    }
    if (count == 0) {
        free(faces);
        faces = NULL;
    }
    *p_faces_array = faces;
    *p_faces_count = count;
    return CV_OK;
}
