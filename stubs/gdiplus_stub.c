/*
 * Stand-in for what libgdiplus (Mono's GDI+) lacks; not part of the libraries.
 * Built as a shared library linked against libgdiplus, so every other Gdip* name
 * resolves through it. It defines:
 *  - GdipWidenPath, left unimplemented by libgdiplus: each edge of each flattened
 *    figure becomes one quadrilateral covering the pen's half width across the
 *    edge and the same extent along it, so that corners are covered.
 *  - GdipCreateRegionPath and GdipCombineRegionPath, since libgdiplus fills every
 *    path with the winding rule: a path in Alternate mode becomes the XOR of the
 *    regions of its figures (the even-odd rule).
 */
#include <dlfcn.h>
#include <math.h>
#include <stdlib.h>

typedef int GpStatus;
typedef struct { float X, Y; } GpPointF;
typedef void GpPath, GpPen, GpMatrix, GpRegion;

enum { Ok = 0, FillModeAlternate = 0, FillModeWinding = 1, CombineModeXor = 3 };
enum { PathPointTypeStart = 0, PathPointTypeMask = 7, PathPointTypeCloseSubpath = 0x80 };

GpStatus GdipClonePath(GpPath *path, GpPath **clone);
GpStatus GdipFlattenPath(GpPath *path, GpMatrix *matrix, float flatness);
GpStatus GdipGetPointCount(GpPath *path, int *count);
GpStatus GdipGetPathPoints(GpPath *path, GpPointF *points, int count);
GpStatus GdipGetPathTypes(GpPath *path, unsigned char *types, int count);
GpStatus GdipGetPathFillMode(GpPath *path, int *fillmode);
GpStatus GdipSetPathFillMode(GpPath *path, int fillmode);
GpStatus GdipCreatePath2(const GpPointF *points, const unsigned char *types, int count, int fillmode, GpPath **path);
GpStatus GdipResetPath(GpPath *path);
GpStatus GdipAddPathPolygon(GpPath *path, const GpPointF *points, int count);
GpStatus GdipDeletePath(GpPath *path);
GpStatus GdipGetPenWidth(GpPen *pen, float *width);
GpStatus GdipGetPenTransform(GpPen *pen, GpMatrix *matrix);
GpStatus GdipCreateMatrix(GpMatrix **matrix);
GpStatus GdipGetMatrixElements(GpMatrix *matrix, float *elements);
GpStatus GdipDeleteMatrix(GpMatrix *matrix);
GpStatus GdipCombineRegionRegion(GpRegion *region, GpRegion *region2, int mode);
GpStatus GdipDeleteRegion(GpRegion *region);

/* libgdiplus's own function of the given name */
static void *real(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    return dlsym(lib, name);
}

/* The points and types of a path; returns the point count. */
static int getPath(GpPath *path, GpPointF **pts, unsigned char **types)
{
    int n = 0;
    GdipGetPointCount(path, &n);
    *pts = malloc(sizeof(GpPointF) * (n + 1));
    *types = malloc(n + 1);
    if (n > 0) {
        GdipGetPathPoints(path, *pts, n);
        GdipGetPathTypes(path, *types, n);
    }
    return n;
}

/* Where the figure starting at i ends (exclusive). */
static int figureEnd(const unsigned char *types, int n, int i)
{
    for (i++; i < n && (types[i] & PathPointTypeMask) != PathPointTypeStart; i++)
        ;
    return i;
}

/* The reach of an ellipse with half axes hx, hy in the direction (dx, dy). */
static float reach(float hx, float hy, float dx, float dy)
{
    return sqrtf(hx * dx * hx * dx + hy * dy * hy * dy);
}

GpStatus GdipWidenPath(GpPath *path, GpPen *pen, GpMatrix *matrix, float flatness)
{
    GpPath *flat;
    GpMatrix *penMatrix;
    GpPointF *pts;
    unsigned char *types;
    float width, m[6];
    GpStatus st = GdipClonePath(path, &flat);
    if (st != Ok)
        return st;
    GdipFlattenPath(flat, matrix, flatness);
    int n = getPath(flat, &pts, &types);
    GdipDeletePath(flat);

    GdipGetPenWidth(pen, &width);
    GdipCreateMatrix(&penMatrix);
    GdipGetPenTransform(pen, penMatrix);
    GdipGetMatrixElements(penMatrix, m);
    GdipDeleteMatrix(penMatrix);
    float hx = width / 2 * sqrtf(m[0] * m[0] + m[1] * m[1]);
    float hy = width / 2 * sqrtf(m[2] * m[2] + m[3] * m[3]);

    GdipResetPath(path);
    for (int start = 0; start < n;) {
        int end = figureEnd(types, n, start);
        int closed = (types[end - 1] & PathPointTypeCloseSubpath) != 0;
        int edges = end - start - (closed ? 0 : 1);
        if (edges < 1)
            edges = 1;
        for (int e = 0; e < edges; e++) {
            GpPointF a = pts[start + e];
            GpPointF b = pts[start + (e + 1) % (end - start)];
            float len = hypotf(b.X - a.X, b.Y - a.Y);
            float dx = len > 0 ? (b.X - a.X) / len : 1, dy = len > 0 ? (b.Y - a.Y) / len : 0;
            float along = reach(hx, hy, dx, dy), across = reach(hx, hy, -dy, dx);
            GpPointF q[4] = {
                { a.X - dx * along + dy * across, a.Y - dy * along - dx * across },
                { b.X + dx * along + dy * across, b.Y + dy * along - dx * across },
                { b.X + dx * along - dy * across, b.Y + dy * along + dx * across },
                { a.X - dx * along - dy * across, a.Y - dy * along + dx * across } };
            GdipAddPathPolygon(path, q, 4);
        }
        start = end;
    }
    free(pts);
    free(types);
    return GdipSetPathFillMode(path, FillModeWinding);
}

/* Whether the path is filled by the even-odd rule and has more than one figure. */
static int evenOdd(GpPath *path)
{
    GpPointF *pts;
    unsigned char *types;
    int mode = FillModeWinding;
    GdipGetPathFillMode(path, &mode);
    int n = getPath(path, &pts, &types);
    int more = n > 0 && figureEnd(types, n, 0) < n;
    free(pts);
    free(types);
    return mode == FillModeAlternate && more;
}

GpStatus GdipCreateRegionPath(GpPath *path, GpRegion **region)
{
    GpStatus (*create)(GpPath *, GpRegion **) = real("GdipCreateRegionPath");
    if (!evenOdd(path))
        return create(path, region);
    GpPointF *pts;
    unsigned char *types;
    int n = getPath(path, &pts, &types);
    GpStatus st = Ok;
    *region = NULL;
    for (int start = 0; start < n && st == Ok;) {
        int end = figureEnd(types, n, start);
        GpPath *figure;
        GpRegion *part;
        st = GdipCreatePath2(pts + start, types + start, end - start, FillModeWinding, &figure);
        if (st != Ok)
            break;
        st = create(figure, &part);
        GdipDeletePath(figure);
        if (st == Ok && *region == NULL)
            *region = part;
        else if (st == Ok) {
            st = GdipCombineRegionRegion(*region, part, CombineModeXor);
            GdipDeleteRegion(part);
        }
        start = end;
    }
    free(pts);
    free(types);
    return st;
}

GpStatus GdipCombineRegionPath(GpRegion *region, GpPath *path, int combineMode)
{
    GpRegion *other;
    if (!evenOdd(path))
        return ((GpStatus (*)(GpRegion *, GpPath *, int))real("GdipCombineRegionPath"))(region, path, combineMode);
    GpStatus st = GdipCreateRegionPath(path, &other);
    if (st != Ok)
        return st;
    st = GdipCombineRegionRegion(region, other, combineMode);
    GdipDeleteRegion(other);
    return st;
}
