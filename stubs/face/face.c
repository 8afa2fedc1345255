/* Stand-in for the native face tracker library "face": its camera sees the faces listed in the text file that
   FACE_CAMERA_FILE names, one face a line: x y z roll yaw pitch (no file or an empty file: no face). */
#define _GNU_SOURCE
#include <locale.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_FACES 64

typedef struct { double x, y, z, roll, yaw, pitch; } FacePos;
typedef struct { int count; FacePos faces[MAX_FACES]; } Tracker;

void *FaceTracker_Create(void) { return calloc(1, sizeof(Tracker)); }

void FaceTracker_Delete(void *ft) { free(ft); }

int FaceTracker_Init(void *ft, int type, const char *database, const char *haar_file, int flags, int draw,
	int cam, int cam_w, int cam_h, int cam_rate) { return 0; }

/* Reads the camera file afresh on each call; numbers are read with a point for decimals, whatever the locale. */
int FaceTracker_GetFacesCount(void *ft)
{
	Tracker *t = ft;
	const char *name = getenv("FACE_CAMERA_FILE");
	FILE *f;
	char line[512];
	static locale_t c_numeric;
	locale_t old;
	if (!t) return 0;
	f = name ? fopen(name, "r") : NULL;
	if (!c_numeric) c_numeric = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
	old = uselocale(c_numeric);
	t->count = 0;
	while (f && t->count < MAX_FACES && fgets(line, sizeof line, f)) {
		FacePos p;
		memset(&p, 0, sizeof p);
		if (sscanf(line, "%lf %lf %lf %lf %lf %lf", &p.x, &p.y, &p.z, &p.roll, &p.yaw, &p.pitch) >= 1)
			t->faces[t->count++] = p;
	}
	if (f) fclose(f);
	uselocale(old);
	return t->count;
}

void FaceTracker_GetFace(void *ft, int idx, FacePos *pos)
{
	Tracker *t = ft;
	if (t && idx >= 0 && idx < t->count) *pos = t->faces[idx];
}
