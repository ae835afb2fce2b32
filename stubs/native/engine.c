/*
 * Stand-in for the numeric engine behind Olup32.dll (predictor, olp* exports) and OLUC32.dll
 * (classifier, olc* exports). The real engine and its model-file format can't be had, so this
 * library reads a small text model format made up for it (below) and does simple but real
 * arithmetic with it: a projection on the model's loadings, a linear Y model and SIMCA-like class
 * distances. The numbers come from model and sample, but they are not the real engine's.
 *
 * build.sh compiles this file twice: as bin/libolup32.so (predictor) and, with -DCLASSIFIER, as
 * bin/liboluc32.so (classifier). kernel32.c maps "<folder>\Olup32.dll" / "<folder>\OLUC32.dll" to them and
 * invoke.c calls the exports with the wrappers' integer and pointer arguments.
 *
 * Conventions (64-bit process, as the C# wrappers call in):
 *  - every export returns int: 0 = OK, else an Olux.ErrorCode value;
 *  - handles are small numbers (slot + 1), because the wrappers keep them in a uint;
 *  - a matrix is a 12-byte header of three uint32 {NumColumns, NumRows, NumPlanes} followed
 *    directly by its floats, plane by plane, row by row, column by column (TMATRIX_OFFSET 12);
 *  - TFilter {uint FilterType; int Setting; uint NumRanges; TRange *aRanges} (aRanges at 16, null here),
 *    TOptions {uint VersionID; ushort ResultLevel, OutlierDetection, DoPretreatments} (12 bytes),
 *    TModelInfo = 12 uints;
 *  - all calls are serialised by one lock, so services on several threads can share the library.
 *
 * MODEL FILE (plain text; the extension is not looked at). One item per line: a key, then its
 * values separated by blanks; '#' starts a comment. The first item must be "TEXTMODEL 1", else
 * the file is refused with FILE_TYPE (30); a file that can't be opened or read gives FILE (31).
 * The count keys (method .. msc) come before the value lists. K = xvars, J = yvars, A = comps.
 *   method   1..5      calibration method: 1 PCA, 2 PCR, 3 PLS1, 4 PLS2, 5 MLR
 *   xvars    K         number of X variables
 *   yvars    J         number of Y variables (0 for a PCA class model)
 *   comps    A         number of components in the model
 *   compsopt 1..A      optimal number of components, used until SetCompsUsed
 *   samples  n         number of calibration samples (the 1/n term of the leverage)
 *   msc      0 or 1    1 = MSC pretreatment against the reference spectrum "mscref"
 *   xnames   K names   X variable names (no blanks inside a name)
 *   ynames   J names   Y variable names
 *   xmean    K values  X means (after pretreatment)
 *   ymean    J values  Y means
 *   p        K values  loadings of one component; A such lines, component 1 first
 *   q        J values  Y loadings of one component; A such lines
 *   tvar     A values  score variance of each component in the calibration
 *   xres     A values  calibration mean squared X residual with 1..A components
 *   yres     J values  Y residual standard deviation of the calibration
 *   mscref   K values  MSC reference spectrum (needed when msc is 1)
 *   s0       A values  class residual standard deviation S0 with 1..A components
 *   limits   6 values  critical Si/S0 at significance .1% .5% 1% 5% 10% 25% (optional,
 *                      default 2.0 1.82 1.73 1.48 1.36 1.15)
 * The predictor takes methods 2..5, which need ynames, ymean, q, xres and yres; the classifier
 * takes PCA class models (method 1, yvars 0), which need s0. Anything unknown, repeated, missing
 * or out of range gives FILE_TYPE. Examples: stubs/models/.
 *
 * ARITHMETIC for each sample x (one row of the matrix given to Predict/Classify), with A = the
 * components used and k = 1..A (all methods alike; the method number is only reported):
 *   z      = x - xmean, or with msc (x - b0) / b1 - xmean, where x ~ b0 + b1 * mscref (least
 *            squares); the MSC step is skipped when TOptions.DoPretreatments is 0
 *   t_a    = sum_j z_j * p_a,j                                   scores
 *   e_k    = z - sum_{a<=k} t_a * p_a                            X residuals with k components
 *   h_k    = 1/n + sum_{a<=k} t_a^2 / tvar_a                     leverages
 *   ypred_k = ymean + sum_{a<=k} t_a * q_a                       predicted Y
 *   ydev_k  = yres * sqrt(h_k + mean(e_k^2) / xres_k)            Y deviation
 *   Si     = sqrt(sum e_A^2 / (K - A)), S0 = s0_A; the sample is a member of the class at a
 *            significance level when Si/S0 <= the model's limit for that level
 * A sample holding MISSING (-9.973e23) or a non-finite value gets MISSING for all its results.
 *
 * RESULT MATRICES (N = samples in the last Predict/Classify, A = components used then,
 * M = number of models). "level" is the lowest TOptions.ResultLevel at which GetResultMatrix
 * hands the matrix out.
 *   predictor (levels 0..2)          level cols rows  planes
 *     86 Y-Predicted                   0    J    N     A (plane k-1 = k components)
 *     30 Scores t_a                    1    1    N*A   1 (A rows per sample)
 *     33 Leverages h_k                 1    1    N*A   1
 *     87 Y-Deviation                   2    J    N     A
 *   classifier (levels 1..4)
 *     104 Members (1 = member, 0 = not) 1   M    N     6 (.1% .5% 1% 5% 10% 25%)
 *     92 S0, 93 Si                     2    M    N     1
 *     94 Si/S0                         3    M    N     1
 *     1100+i Scores of model i+1       3    1    N*A   1 (1100 = model 1)
 *     1200+i Leverages of model i+1    4    1    N*A   1
 * GetResultMatrix gives the caller a copy; the Free export frees it, and any copies still held
 * are freed by the next Predict/Classify or Close. On error the caller gets a static empty
 * (0 x 0 x 0) matrix instead, which Free accepts and ignores.
 *
 * GetResultFilter reports every variable and sample (nothing is cut), and the components used.
 * SetMSCPath only records the path (49 for a model without msc, unless the path is empty): the
 * MSC reference spectrum comes from the model file.
 */
#define _GNU_SOURCE
#include <locale.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_HANDLES 256
#define MAX_MODELS 16
#define MAX_OUT 256		/* result copies held by a caller, per handle */
#define MAX_RES (8 + 2 * MAX_MODELS)
#define PATH_LEN 500		/* the wrappers' buffer for the model file name */
#define MISSING (-9.973e23f)
#define WS " \t\r\n"

#ifdef CLASSIFIER
#define IS_CLASSIFIER 1
#define MAX_LEVEL 4
#else
#define IS_CLASSIFIER 0
#define MAX_LEVEL 2
#endif

enum {	/* Olux.ErrorCode */
	E_OUTOFHANDLES = 2, E_OUTOFMEMORY = 3, E_OUTOFRANGE = 4, E_BADHANDLE = 10,
	E_NULL_POINTER = 11, E_INVALID_VALUE = 12, E_RESLEVEL_RANGE = 13, E_VALUE_COUNT = 14,
	E_NUM_ROWS = 16, E_NUM_PLANES = 17, E_TRUNCATED = 20, E_UNDEFINED = 21, E_NO_MODEL = 22,
	E_FILE_TYPE = 30, E_FILE = 31, E_NO_MSCMODEL = 49
};
enum {	/* Olux.MatrixID */
	MID_TAI = 30, MID_HI = 33, MID_YPREDICTED = 86, MID_YDEVIATION = 87, MID_S0 = 92, MID_SI = 93,
	MID_SI_S0 = 94, MID_MEMBERS = 104, MIDOFFSET_TAICLASS = 1100, MIDOFFSET_HICLASS = 1200
};
enum { FT_SAMPLES = 1, FT_XVARS, FT_YVARS, FT_COMPSUSED };

typedef struct { unsigned int NumColumns, NumRows, NumPlanes; } TMatrix;	/* floats follow */
typedef struct { unsigned int FilterType; int Setting; unsigned int NumRanges; void *aRanges; } TFilter;
typedef struct { unsigned int VersionID; unsigned short ResultLevel, OutlierDetection, DoPretreatments; } TOptions;
typedef struct {
	unsigned int VersionID, CalMethod, CompsUsed, CompsOpt, NumComps, NumXVars, NumYVars,
		NumUsedXVars, NumUsedYVars, NumTotalXVars, NumUsedTotalXVars, NumPretreatmentVars;
} TModelInfo;

typedef struct {
	char path[PATH_LEN];
	unsigned int method, nx, ny, ncomps, compsopt, nsamp, msc, used;
	char **xname, **yname;
	double *xmean, *ymean, *p, *q, *tvar, *xres, *yres, *mscref, *s0, limits[6];
} Model;

typedef struct {
	TOptions opt;
	unsigned int nmodels;		/* always 1 for the predictor */
	Model *model[MAX_MODELS];
	char mscpath[PATH_LEN];		/* recorded only: the MSC reference is in the model file */
	TFilter filter[4];		/* by FilterType - 1 */
	struct { unsigned int id; TMatrix *m; } res[MAX_RES];	/* results of the last call */
	int nres, nout;
	TMatrix *out[MAX_OUT];		/* copies handed out and not yet freed */
} Engine;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Engine *engines[MAX_HANDLES];
static TMatrix empty;			/* handed out on error */
static locale_t c_locale;		/* model numbers are read with a '.' whatever the locale */
static const double default_limits[6] = { 2.0, 1.82, 1.73, 1.48, 1.36, 1.15 };

/* Every export runs its worker under the lock. */
#define LOCKED(call) { int r_; pthread_mutex_lock(&lock); r_ = (call); pthread_mutex_unlock(&lock); return r_; }

/* ---- matrices ---- */

static TMatrix *new_matrix(unsigned int cols, unsigned int rows, unsigned int planes)
{
	TMatrix *m = calloc(1, sizeof(TMatrix) + sizeof(float) * cols * rows * planes);

	if (m) {
		m->NumColumns = cols;
		m->NumRows = rows;
		m->NumPlanes = planes;
	}
	return m;
}

static float *at(TMatrix *m, unsigned int plane, unsigned int row, unsigned int col)
{
	return (float *)(m + 1) + ((size_t)plane * m->NumRows + row) * m->NumColumns + col;
}

static size_t matrix_size(const TMatrix *m)
{
	return sizeof(TMatrix) + sizeof(float) * m->NumColumns * m->NumRows * m->NumPlanes;
}

/* ---- model files ---- */

enum { K_METHOD, K_XVARS, K_YVARS, K_COMPS, K_COMPSOPT, K_SAMPLES, K_MSC, K_XNAMES, K_YNAMES,
	K_XMEAN, K_YMEAN, K_P, K_Q, K_TVAR, K_XRES, K_YRES, K_MSCREF, K_S0, K_LIMITS };
static const char *const keys[] = { "method", "xvars", "yvars", "comps", "compsopt", "samples",
	"msc", "xnames", "ynames", "xmean", "ymean", "p", "q", "tvar", "xres", "yres", "mscref", "s0",
	"limits", NULL };

static void free_model(Model *m)
{
	unsigned int i;

	if (m == NULL)
		return;
	for (i = 0; m->xname && i < m->nx; i++)
		free(m->xname[i]);
	for (i = 0; m->yname && i < m->ny; i++)
		free(m->yname[i]);
	free(m->xname); free(m->yname); free(m->xmean); free(m->ymean); free(m->p); free(m->q);
	free(m->tvar); free(m->xres); free(m->yres); free(m->mscref); free(m->s0);
	free(m);
}

/* Reads exactly n numbers from the rest of the line. */
static int read_numbers(char **save, double *v, unsigned int n)
{
	char *tok, *end;
	unsigned int i;

	for (i = 0; i < n; i++) {
		if ((tok = strtok_r(NULL, WS, save)) == NULL)
			return E_FILE_TYPE;
		v[i] = strtod_l(tok, &end, c_locale);
		if (*end || !isfinite(v[i]))
			return E_FILE_TYPE;
	}
	return strtok_r(NULL, WS, save) ? E_FILE_TYPE : 0;
}

/* Reads exactly n names from the rest of the line. */
static int read_names(char **save, char **names, unsigned int n)
{
	char *tok;
	unsigned int i;

	for (i = 0; i < n; i++) {
		if ((tok = strtok_r(NULL, WS, save)) == NULL)
			return E_FILE_TYPE;
		if ((names[i] = strdup(tok)) == NULL)
			return E_OUTOFMEMORY;
	}
	return strtok_r(NULL, WS, save) ? E_FILE_TYPE : 0;
}

/* Sizes all value lists once the counts are known. */
static int alloc_lists(Model *m, unsigned int seen)
{
	size_t K = m->nx, J = m->ny, A = m->ncomps;

	if (!(seen & (1u << K_XVARS)) || !(seen & (1u << K_COMPS)) || K < 1 || K > 100000
			|| A < 1 || A > 100 || J > 1000)
		return E_FILE_TYPE;
	m->xname = calloc(K, sizeof(char *)); m->yname = calloc(J + 1, sizeof(char *));
	m->xmean = calloc(K, sizeof(double)); m->ymean = calloc(J + 1, sizeof(double));
	m->p = calloc(A * K, sizeof(double)); m->q = calloc(A * J + 1, sizeof(double));
	m->tvar = calloc(A, sizeof(double)); m->xres = calloc(A, sizeof(double));
	m->yres = calloc(J + 1, sizeof(double)); m->mscref = calloc(K, sizeof(double));
	m->s0 = calloc(A, sizeof(double));
	return m->xname && m->yname && m->xmean && m->ymean && m->p && m->q && m->tvar && m->xres
		&& m->yres && m->mscref && m->s0 ? 0 : E_OUTOFMEMORY;
}

static int all_positive(const double *v, unsigned int n)
{
	while (n-- > 0)
		if (v[n] <= 0)
			return 0;
	return 1;
}

static int parse_model(FILE *f, Model *m)
{
	unsigned int *counts[7];
	char *line = NULL, *tok, *save, *c;
	size_t cap = 0;
	unsigned int seen = 0, np = 0, nq = 0, K, J, A;
	int r = 0, magic = 0, key;
	double v;

	counts[K_METHOD] = &m->method; counts[K_XVARS] = &m->nx; counts[K_YVARS] = &m->ny;
	counts[K_COMPS] = &m->ncomps; counts[K_COMPSOPT] = &m->compsopt;
	counts[K_SAMPLES] = &m->nsamp; counts[K_MSC] = &m->msc;
	while (r == 0 && getline(&line, &cap, f) != -1) {
		if ((c = strchr(line, '#')) != NULL)
			*c = '\0';
		if ((tok = strtok_r(line, WS, &save)) == NULL)
			continue;
		if (!magic) {
			magic = 1;
			if (strcmp(tok, "TEXTMODEL") || (tok = strtok_r(NULL, WS, &save)) == NULL
					|| strcmp(tok, "1") || strtok_r(NULL, WS, &save))
				r = E_FILE_TYPE;
			continue;
		}
		for (key = 0; keys[key] && strcmp(keys[key], tok); key++)
			;
		if (keys[key] == NULL || ((seen & (1u << key)) && key != K_P && key != K_Q)) {
			r = E_FILE_TYPE;
			break;
		}
		seen |= 1u << key;
		K = m->nx; J = m->ny; A = m->ncomps;
		if (key <= K_MSC) {	/* a count: a whole number, before any list */
			if (m->xmean || read_numbers(&save, &v, 1) || v < 0 || v > 1e6 || v != floor(v))
				r = E_FILE_TYPE;
			else
				*counts[key] = (unsigned int)v;
			continue;
		}
		if (m->xmean == NULL && (r = alloc_lists(m, seen)) != 0)
			break;
		switch (key) {
		case K_XNAMES: r = read_names(&save, m->xname, K); break;
		case K_YNAMES: r = read_names(&save, m->yname, J); break;
		case K_XMEAN: r = read_numbers(&save, m->xmean, K); break;
		case K_YMEAN: r = read_numbers(&save, m->ymean, J); break;
		case K_P: r = np < A ? read_numbers(&save, m->p + np++ * K, K) : E_FILE_TYPE; break;
		case K_Q: r = nq < A ? read_numbers(&save, m->q + nq++ * J, J) : E_FILE_TYPE; break;
		case K_TVAR: r = read_numbers(&save, m->tvar, A); break;
		case K_XRES: r = read_numbers(&save, m->xres, A); break;
		case K_YRES: r = read_numbers(&save, m->yres, J); break;
		case K_MSCREF: r = read_numbers(&save, m->mscref, K); break;
		case K_S0: r = read_numbers(&save, m->s0, A); break;
		default: r = read_numbers(&save, m->limits, 6); break;
		}
	}
	free(line);
	if (r)
		return r;
	if (ferror(f))
		return E_FILE;
#define HAS(k) (seen & (1u << (k)))
	A = m->ncomps;
	if (!magic || !m->xmean || !HAS(K_METHOD) || !HAS(K_COMPSOPT) || !HAS(K_SAMPLES)
			|| !HAS(K_XNAMES) || !HAS(K_XMEAN) || np != A || !HAS(K_TVAR)
			|| m->method < 1 || m->method > 5 || m->compsopt < 1 || m->compsopt > A
			|| m->nsamp < 1 || m->msc > 1 || (m->msc && !HAS(K_MSCREF))
			|| !all_positive(m->tvar, A) || (HAS(K_XRES) && !all_positive(m->xres, A))
			|| (HAS(K_S0) && !all_positive(m->s0, A)) || !all_positive(m->limits, 6))
		return E_FILE_TYPE;
	if (m->method == 1 ? m->ny != 0 || !HAS(K_S0) : m->ny < 1 || !HAS(K_YNAMES)
			|| !HAS(K_YMEAN) || nq != A || !HAS(K_XRES) || !HAS(K_YRES))
		return E_FILE_TYPE;
#undef HAS
	return 0;
}

/* Loads a model file; the predictor refuses PCA models and the classifier all others. */
static int load_model(const char *path, Model **out)
{
	char alt[PATH_LEN], *c;
	Model *m;
	FILE *f;
	int r;

	if (path == NULL)
		return E_NULL_POINTER;
	if (strlen(path) >= PATH_LEN)
		return E_INVALID_VALUE;
	if ((f = fopen(path, "r")) == NULL && strchr(path, '\\')) {
		strcpy(alt, path);	/* the C# side builds paths with backslashes */
		for (c = alt; *c; c++)
			if (*c == '\\')
				*c = '/';
		f = fopen(alt, "r");
	}
	if (f == NULL)
		return E_FILE;
	if (c_locale == (locale_t)0)
		c_locale = newlocale(LC_ALL_MASK, "C", (locale_t)0);
	if ((m = calloc(1, sizeof(Model))) == NULL || c_locale == (locale_t)0) {
		fclose(f);
		free(m);
		return E_OUTOFMEMORY;
	}
	strcpy(m->path, path);
	memcpy(m->limits, default_limits, sizeof(m->limits));
	r = parse_model(f, m);
	fclose(f);
	if (r == 0 && (m->method == 1) != IS_CLASSIFIER)
		r = E_FILE_TYPE;
	if (r) {
		free_model(m);
		return r;
	}
	m->used = m->compsopt;
	*out = m;
	return 0;
}

static void fill_info(const Model *m, TModelInfo *mi)
{
	memset(mi, 0, sizeof(*mi));
	mi->VersionID = 1;
	mi->CalMethod = m->method;
	mi->CompsUsed = m->used;
	mi->CompsOpt = m->compsopt;
	mi->NumComps = m->ncomps;
	mi->NumXVars = mi->NumUsedXVars = mi->NumTotalXVars = mi->NumUsedTotalXVars = m->nx;
	mi->NumYVars = mi->NumUsedYVars = m->ny;
	mi->NumPretreatmentVars = m->msc ? m->nx : 0;
}

/* Copies a string into a caller's buffer of size n (> 0). */
static int copy_out(char *buf, size_t n, const char *s)
{
	size_t len = strlen(s);

	if (len >= n) {
		memcpy(buf, s, n - 1);
		buf[n - 1] = '\0';
		return E_TRUNCATED;
	}
	memcpy(buf, s, len + 1);
	return 0;
}

/* ---- handles, results, options, filters ---- */

static Engine *get(unsigned int h)
{
	return h > 0 && h <= MAX_HANDLES ? engines[h - 1] : NULL;
}

/* Drops the last call's results and every copy still handed out. */
static void clear_results(Engine *e)
{
	while (e->nres > 0)
		free(e->res[--e->nres].m);
	while (e->nout > 0)
		free(e->out[--e->nout]);
}

static int add_result(Engine *e, unsigned int id, TMatrix *m)
{
	if (m == NULL || e->nres == MAX_RES) {
		free(m);
		return E_OUTOFMEMORY;
	}
	e->res[e->nres].id = id;
	e->res[e->nres++].m = m;
	return 0;
}

static int open_engine(unsigned int *ph)
{
	Engine *e;
	int i, t;

	if (ph == NULL)
		return E_NULL_POINTER;
	*ph = 0;
	for (i = 0; i < MAX_HANDLES && engines[i]; i++)
		;
	if (i == MAX_HANDLES)
		return E_OUTOFHANDLES;
	if ((e = calloc(1, sizeof(Engine))) == NULL)
		return E_OUTOFMEMORY;
	e->opt.VersionID = 3;
	e->opt.ResultLevel = MAX_LEVEL;
	e->opt.OutlierDetection = !IS_CLASSIFIER;
	e->opt.DoPretreatments = 1;
	e->nmodels = 1;
	for (t = 0; t < 4; t++) {
		e->filter[t].FilterType = t + 1;
		e->filter[t].Setting = -1;
	}
	engines[i] = e;
	*ph = (unsigned int)i + 1;
	return 0;
}

static int close_engine(unsigned int h)
{
	Engine *e = get(h);
	unsigned int i;

	if (e == NULL)
		return E_BADHANDLE;
	clear_results(e);
	for (i = 0; i < MAX_MODELS; i++)
		free_model(e->model[i]);
	free(e);
	engines[h - 1] = NULL;
	return 0;
}

static int free_copy(unsigned int h, void *p)
{
	Engine *e = get(h);
	int i;

	if (e == NULL)
		return E_BADHANDLE;
	if (p == NULL)
		return E_NULL_POINTER;
	if (p == &empty)
		return 0;
	for (i = 0; i < e->nout && e->out[i] != p; i++)
		;
	if (i == e->nout)
		return E_INVALID_VALUE;	/* not ours, or already dropped by a later call */
	free(p);
	e->out[i] = e->out[--e->nout];
	return 0;
}

static int set_options(unsigned int h, const TOptions *o)
{
	Engine *e = get(h);

	if (e == NULL)
		return E_BADHANDLE;
	if (o == NULL)
		return E_NULL_POINTER;
	if (o->ResultLevel > MAX_LEVEL || (IS_CLASSIFIER && o->ResultLevel < 1))
		return E_RESLEVEL_RANGE;
	e->opt = *o;
	return 0;
}

/* Points *pf at the library's own filter (valid until Close). */
static int get_filter(unsigned int h, unsigned int type, TFilter **pf)
{
	Engine *e = get(h);

	if (e == NULL)
		return E_BADHANDLE;
	if (pf == NULL)
		return E_NULL_POINTER;
	if (type < FT_SAMPLES || type > FT_COMPSUSED)
		return E_INVALID_VALUE;
	if (type == FT_COMPSUSED) {
		e->filter[3].Setting = e->model[0] ? (int)e->model[0]->used : 0;
		e->filter[3].NumRanges = 0;
	}
	*pf = &e->filter[type - 1];
	return 0;
}

static int level_of(unsigned int id)
{
	switch (id) {
#ifdef CLASSIFIER
	case MID_MEMBERS: return 1;
	case MID_S0: case MID_SI: return 2;
	case MID_SI_S0: return 3;
	}
	if (id >= MIDOFFSET_TAICLASS && id < MIDOFFSET_TAICLASS + MAX_MODELS)
		return 3;
	if (id >= MIDOFFSET_HICLASS && id < MIDOFFSET_HICLASS + MAX_MODELS)
		return 4;
#else
	case MID_YPREDICTED: return 0;
	case MID_TAI: case MID_HI: return 1;
	case MID_YDEVIATION: return 2;
	}
#endif
	return -1;
}

/* Writes a copy of result matrix id to *pm (the static empty matrix on error). */
static int get_matrix(unsigned int h, unsigned int id, TMatrix **pm)
{
	Engine *e = get(h);
	TMatrix *m;
	int i, level = level_of(id);

	if (pm == NULL)
		return E_NULL_POINTER;
	*pm = &empty;
	if (e == NULL)
		return E_BADHANDLE;
	if (level < 0)
		return E_INVALID_VALUE;
	if (e->nres == 0)
		return E_UNDEFINED;	/* nothing predicted or classified yet */
	if (e->opt.ResultLevel < level)
		return E_RESLEVEL_RANGE;
	for (i = 0; i < e->nres && e->res[i].id != id; i++)
		;
	if (i == e->nres)
		return E_OUTOFRANGE;	/* a class model number beyond the models used */
	if (e->nout == MAX_OUT)
		return E_OUTOFHANDLES;
	if ((m = malloc(matrix_size(e->res[i].m))) == NULL)
		return E_OUTOFMEMORY;
	memcpy(m, e->res[i].m, matrix_size(e->res[i].m));
	e->out[e->nout++] = m;
	*pm = m;
	return 0;
}

/* ---- arithmetic ---- */

/* Checks an input matrix against the number of X variables. */
static int check_input(Engine *e, const TMatrix *x, unsigned int nx)
{
	if (e == NULL)
		return E_BADHANDLE;
	if (x == NULL)
		return E_NULL_POINTER;
	if (x->NumPlanes != 1)
		return E_NUM_PLANES;
	if (x->NumRows < 1)
		return E_NUM_ROWS;
	return x->NumColumns == nx ? 0 : E_VALUE_COUNT;
}

/* Pretreats and centres one sample into z; -1 when it can't be used (missing value, or MSC
 * impossible), which makes its results MISSING. */
static int centre(const Engine *e, const Model *m, const float *x, double *z)
{
	unsigned int j, K = m->nx;
	double b0 = 0, b1 = 1, sr = 0, sx = 0, srr = 0, srx = 0, d;

	for (j = 0; j < K; j++)
		if (x[j] == MISSING || !isfinite(x[j]))
			return -1;
	if (m->msc && e->opt.DoPretreatments) {
		for (j = 0; j < K; j++) {
			sr += m->mscref[j]; sx += x[j];
			srr += m->mscref[j] * m->mscref[j]; srx += m->mscref[j] * x[j];
		}
		d = K * srr - sr * sr;
		if (d == 0 || (b1 = (K * srx - sr * sx) / d) == 0 || !isfinite(b1))
			return -1;
		b0 = (sx - b1 * sr) / K;
	}
	for (j = 0; j < K; j++)
		z[j] = (x[j] - b0) / b1 - m->xmean[j];
	return 0;
}

/* Scores t[0..A-1], leverages h[k-1] and mean squared X residuals ms[k-1] for k = 1..A
 * components; z (centred) is turned into the residual step by step. */
static void project(const Model *m, unsigned int A, double *z, double *t, double *h, double *ms)
{
	unsigned int a, j, K = m->nx;
	double s, hk = 1.0 / m->nsamp;

	for (a = 0; a < A; a++) {
		for (s = 0, j = 0; j < K; j++)
			s += z[j] * m->p[a * K + j];
		t[a] = s;
	}
	for (a = 0; a < A; a++) {
		hk += t[a] * t[a] / m->tvar[a];
		h[a] = hk;
		for (s = 0, j = 0; j < K; j++) {
			z[j] -= t[a] * m->p[a * K + j];
			s += z[j] * z[j];
		}
		ms[a] = s / K;
	}
}

/* ---- models by number (the predictor has one) ---- */

/* The model slot for a 1-based model number; *r gets the error when there is none. */
static Model **slot(Engine *e, unsigned int n, int *r)
{
	*r = e == NULL ? E_BADHANDLE : n < 1 || n > e->nmodels ? E_OUTOFRANGE : 0;
	return *r ? NULL : &e->model[n - 1];
}

static int select_model(unsigned int h, unsigned int n, const char *path)
{
	Model **s, *m;
	int r;

	if ((s = slot(get(h), n, &r)) == NULL)
		return r;
	if ((r = load_model(path, &m)) != 0)
		return r;	/* the model selected before stays */
	clear_results(get(h));
	free_model(*s);
	*s = m;
	return 0;
}

static int model_file(unsigned int h, unsigned int n, char *buf)
{
	Model **s;
	int r;

	if (buf == NULL)
		return E_NULL_POINTER;
	buf[0] = '\0';
	if ((s = slot(get(h), n, &r)) == NULL)
		return r;
	return *s ? copy_out(buf, PATH_LEN, (*s)->path) : E_NO_MODEL;
}

/* Records an MSC path for the models that have msc 1; 49 when none has. */
static int set_msc_path(unsigned int h, const char *path)
{
	Engine *e = get(h);
	unsigned int i, any = 0, msc = 0;

	if (e == NULL)
		return E_BADHANDLE;
	if (path == NULL)
		return E_NULL_POINTER;
	for (i = 0; i < e->nmodels; i++)
		if (e->model[i]) {
			any = 1;
			msc |= e->model[i]->msc;
		}
	if (!any)
		return E_NO_MODEL;
	return msc || path[0] == '\0' ? copy_out(e->mscpath, PATH_LEN, path) : E_NO_MSCMODEL;
}

/* Sets the components used by model n: 1..NumComps, 0 = back to the optimum. */
static int set_comps_used(unsigned int h, unsigned int n, unsigned int comps)
{
	Model **s;
	int r;

	if ((s = slot(get(h), n, &r)) == NULL)
		return r;
	if (*s == NULL)
		return E_NO_MODEL;
	if (comps > (*s)->ncomps)
		return E_OUTOFRANGE;
	(*s)->used = comps ? comps : (*s)->compsopt;
	return 0;
}

static int model_info(unsigned int h, unsigned int n, TModelInfo *mi)
{
	Model **s;
	int r;

	if (mi == NULL)
		return E_NULL_POINTER;
	memset(mi, 0, sizeof(*mi));
	if ((s = slot(get(h), n, &r)) == NULL)
		return r;
	if (*s == NULL)
		return E_NO_MODEL;
	fill_info(*s, mi);
	return 0;
}

#ifndef CLASSIFIER

/* ---- predictor ---- */

static int predict(unsigned int h, const TMatrix *x)
{
	Engine *e = get(h);
	Model *m = e ? e->model[0] : NULL;
	TMatrix *yp, *yd, *tai, *hi;
	unsigned int i, j, k, K, J, A, N;
	double *w, *z, *t, *lev, *ms, y;
	const float *xi;
	int r;

	if (e && m == NULL)
		return E_NO_MODEL;
	if ((r = check_input(e, x, m ? m->nx : 0)) != 0)
		return r;
	K = m->nx; J = m->ny; A = m->used; N = x->NumRows;
	clear_results(e);
	yp = new_matrix(J, N, A); yd = new_matrix(J, N, A);
	tai = new_matrix(1, N * A, 1); hi = new_matrix(1, N * A, 1);
	w = malloc(sizeof(double) * (K + 3 * A));
	r = add_result(e, MID_YPREDICTED, yp) | add_result(e, MID_YDEVIATION, yd)
		| add_result(e, MID_TAI, tai) | add_result(e, MID_HI, hi);
	if (r || w == NULL) {
		clear_results(e);
		free(w);
		return E_OUTOFMEMORY;
	}
	z = w; t = z + K; lev = t + A; ms = lev + A;
	for (i = 0; i < N; i++) {
		xi = (const float *)(x + 1) + (size_t)i * K;
		if (centre(e, m, xi, z) != 0) {
			for (k = 0; k < A; k++) {
				for (j = 0; j < J; j++)
					*at(yp, k, i, j) = *at(yd, k, i, j) = MISSING;
				*at(tai, 0, i * A + k, 0) = *at(hi, 0, i * A + k, 0) = MISSING;
			}
			continue;
		}
		project(m, A, z, t, lev, ms);
		for (k = 0; k < A; k++) {
			for (j = 0; j < J; j++) {
				y = (k ? *at(yp, k - 1, i, j) : m->ymean[j]) + t[k] * m->q[k * J + j];
				*at(yp, k, i, j) = (float)y;
				*at(yd, k, i, j) = (float)(m->yres[j] * sqrt(lev[k] + ms[k] / m->xres[k]));
			}
			*at(tai, 0, i * A + k, 0) = (float)t[k];
			*at(hi, 0, i * A + k, 0) = (float)lev[k];
		}
	}
	free(w);
	return 0;
}

static int var_name(unsigned int h, int y, unsigned int n, char *buf, unsigned short size)
{
	Engine *e = get(h);
	Model *m = e ? e->model[0] : NULL;

	if (buf == NULL)
		return E_NULL_POINTER;
	if (size == 0)
		return E_INVALID_VALUE;
	buf[0] = '\0';
	if (e == NULL)
		return E_BADHANDLE;
	if (m == NULL)
		return E_NO_MODEL;
	if (n < 1 || n > (y ? m->ny : m->nx))
		return E_OUTOFRANGE;
	return copy_out(buf, size, (y ? m->yname : m->xname)[n - 1]);
}

/* Opens a predictor and writes its handle. */
int olpOpenPredictor2(unsigned int *ph) LOCKED(open_engine(ph))
/* Closes the predictor and frees all it holds. */
int olpClosePredictor(unsigned int h) LOCKED(close_engine(h))
/* Frees a matrix from olpGetResultMatrix. */
int olpFree(unsigned int h, void *p) LOCKED(free_copy(h, p))
/* Sets the options; ResultLevel 0..2, else 13. */
int olpSetOptions(unsigned int h, const TOptions *o) LOCKED(set_options(h, o))
/* Loads a prediction model file (30 not a model or a PCA model, 31 unreadable). */
int olpSelectModelFile(unsigned int h, const char *path) LOCKED(select_model(h, 1, path))
/* Writes the selected model's file name into a 500-byte buffer. */
int olpGetSelectedModelFile(unsigned int h, char *buf) LOCKED(model_file(h, 1, buf))
/* Sets the components used: 1..NumComps, 0 = the model's optimum. */
int olpSetCompsUsed(unsigned int h, unsigned int n) LOCKED(set_comps_used(h, 1, n))
/* Fills a TModelInfo for the selected model. */
int olpGetModelInfo(unsigned int h, TModelInfo *mi) LOCKED(model_info(h, 1, mi))
/* Writes the name of X variable n (1-based) into buf of the given size. */
int olpGetXVarName(unsigned int h, unsigned int n, char *buf, unsigned short size) LOCKED(var_name(h, 0, n, buf, size))
/* Writes the name of Y variable n (1-based) into buf of the given size. */
int olpGetYVarName(unsigned int h, unsigned int n, char *buf, unsigned short size) LOCKED(var_name(h, 1, n, buf, size))
/* Records an MSC path; 49 unless the model has msc 1. */
int olpSetMSCPath(unsigned int h, const char *path) LOCKED(set_msc_path(h, path))
/* Predicts the samples in the rows of x (NumColumns = NumXVars, else 14). */
int olpPredict(unsigned int h, const TMatrix *x) LOCKED(predict(h, x))
/* Points *pf at the library's filter of the given type. */
int olpGetResultFilter(unsigned int h, unsigned int type, TFilter **pf) LOCKED(get_filter(h, type, pf))
/* Writes a copy of a result matrix of the last olpPredict to *pm. */
int olpGetResultMatrix(unsigned int h, unsigned int id, TMatrix **pm) LOCKED(get_matrix(h, id, pm))

#else

/* ---- classifier ---- */

static int classify(unsigned int h, const TMatrix *x)
{
	Engine *e = get(h);
	Model *m;
	TMatrix *mem, *s0, *si, *ratio, *tai[MAX_MODELS], *hi[MAX_MODELS];
	unsigned int i, j, a, l, A, K = 0, M, N, maxa = 0;
	double *w, *z, *t, *lev, *ms, s;
	int r = 0;

	if (e == NULL)
		return E_BADHANDLE;
	for (i = 0, M = e->nmodels; i < M; i++) {
		if ((m = e->model[i]) == NULL)
			return E_NO_MODEL;
		if (i && m->nx != K)
			return E_VALUE_COUNT;
		K = m->nx;
		maxa = m->used > maxa ? m->used : maxa;
	}
	if ((r = check_input(e, x, K)) != 0)
		return r;
	N = x->NumRows;
	clear_results(e);
	mem = new_matrix(M, N, 6); s0 = new_matrix(M, N, 1); si = new_matrix(M, N, 1);
	ratio = new_matrix(M, N, 1);
	r = add_result(e, MID_MEMBERS, mem) | add_result(e, MID_S0, s0) | add_result(e, MID_SI, si)
		| add_result(e, MID_SI_S0, ratio);
	for (i = 0; i < M; i++) {
		tai[i] = new_matrix(1, N * e->model[i]->used, 1);
		hi[i] = new_matrix(1, N * e->model[i]->used, 1);
		r |= add_result(e, MIDOFFSET_TAICLASS + i, tai[i]) | add_result(e, MIDOFFSET_HICLASS + i, hi[i]);
	}
	w = malloc(sizeof(double) * (K + 3 * maxa));
	if (r || w == NULL) {
		clear_results(e);
		free(w);
		return E_OUTOFMEMORY;
	}
	z = w; t = z + K; lev = t + maxa; ms = lev + maxa;
	for (i = 0; i < M; i++) {
		m = e->model[i];
		A = m->used;
		for (j = 0; j < N; j++) {
			if (centre(e, m, (const float *)(x + 1) + (size_t)j * K, z) != 0) {
				for (l = 0; l < 6; l++)
					*at(mem, l, j, i) = MISSING;
				*at(s0, 0, j, i) = *at(si, 0, j, i) = *at(ratio, 0, j, i) = MISSING;
				for (a = 0; a < A; a++)
					*at(tai[i], 0, j * A + a, 0) = *at(hi[i], 0, j * A + a, 0) = MISSING;
				continue;
			}
			project(m, A, z, t, lev, ms);
			s = sqrt(ms[A - 1] * K / (K > A ? K - A : K));
			*at(s0, 0, j, i) = (float)m->s0[A - 1];
			*at(si, 0, j, i) = (float)s;
			*at(ratio, 0, j, i) = (float)(s / m->s0[A - 1]);
			for (l = 0; l < 6; l++)
				*at(mem, l, j, i) = s / m->s0[A - 1] <= m->limits[l] ? 1.0f : 0.0f;
			for (a = 0; a < A; a++) {
				*at(tai[i], 0, j * A + a, 0) = (float)t[a];
				*at(hi[i], 0, j * A + a, 0) = (float)lev[a];
			}
		}
	}
	free(w);
	return 0;
}

static int set_num_models(unsigned int h, unsigned int n)
{
	Engine *e = get(h);

	if (e == NULL)
		return E_BADHANDLE;
	if (n < 1 || n > MAX_MODELS)
		return E_OUTOFRANGE;
	clear_results(e);
	while (e->nmodels > n) {
		free_model(e->model[--e->nmodels]);
		e->model[e->nmodels] = NULL;
	}
	e->nmodels = n;
	return 0;
}

static int num_models(unsigned int h, unsigned int *n)
{
	Engine *e = get(h);

	if (n == NULL)
		return E_NULL_POINTER;
	*n = e ? e->nmodels : 0;
	return e ? 0 : E_BADHANDLE;
}

/* Opens a classifier (one model slot) and writes its handle. */
int olcOpenClassifier2(unsigned int *ph) LOCKED(open_engine(ph))
/* Closes the classifier and frees all it holds. */
int olcCloseClassifier(unsigned int h) LOCKED(close_engine(h))
/* Frees a matrix from olcGetResultMatrix (optional: the next olcClassify frees it anyway). */
int olcFree(unsigned int h, void *p) LOCKED(free_copy(h, p))
/* Sets the options; ResultLevel 1..4, else 13. */
int olcSetOptions(unsigned int h, const TOptions *o) LOCKED(set_options(h, o))
/* Loads a PCA class model into model slot n (1-based; 30 not a class model, 31 unreadable). */
int olcSelectModelFile(unsigned int h, unsigned int n, const char *path) LOCKED(select_model(h, n, path))
/* Sets the number of model slots, 1..16; slots beyond it are emptied. */
int olcSetNumModels(unsigned int h, unsigned int n) LOCKED(set_num_models(h, n))
/* Writes the number of model slots to *n. */
int olcGetNumModels(unsigned int h, unsigned int *n) LOCKED(num_models(h, n))
/* Writes model n's file name into a 500-byte buffer. */
int olcGetModelFile(unsigned int h, unsigned int n, char *buf) LOCKED(model_file(h, n, buf))
/* Records an MSC path; 49 unless a model has msc 1. */
int olcSetMSCPath(unsigned int h, const char *path) LOCKED(set_msc_path(h, path))
/* Sets the components used by model n: 1..NumComps, 0 = its optimum. */
int olcSetCompsUsed(unsigned int h, unsigned int n, unsigned int comps) LOCKED(set_comps_used(h, n, comps))
/* Fills a TModelInfo for model n. */
int olcGetModelInfo(unsigned int h, unsigned int n, TModelInfo *mi) LOCKED(model_info(h, n, mi))
/* Classifies the samples in the rows of x against every model (NumColumns = NumXVars, else 14). */
int olcClassify(unsigned int h, const TMatrix *x) LOCKED(classify(h, x))
/* Points *pf at the library's filter of the given type. */
int olcGetResultFilter(unsigned int h, unsigned int type, TFilter **pf) LOCKED(get_filter(h, type, pf))
/* Writes a copy of a result matrix of the last olcClassify to *pm. */
int olcGetResultMatrix(unsigned int h, unsigned int id, TMatrix **pm) LOCKED(get_matrix(h, id, pm))

#endif
