/*
 * Stands in for the Windows DLL functions the runtime calls through P/Invoke
 * (user32.dll GetSystemMetrics and SetWindowPos, Kernel32.dll WinExec, winmm.dll PlaySound).
 * Under Mono the runtime's config maps those DLLs to this library (libwinshim.so).
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/wait.h>

/* Starts argv (an absolute path) detached (double fork); returns 1 when the program was started, else 0.
   With wait set it waits for the program and returns 1 only when it exits with 0. */
static int start(char *const argv[], int wait)
{
    int st = 0;
    pid_t pid = fork();
    if (pid < 0)
        return 0;
    if (pid == 0)
    {
        if (!wait && fork() != 0)
            _exit(0);
        execv(argv[0], argv);
        _exit(127);
    }
    if (waitpid(pid, &st, 0) < 0)
        return !wait;
    return WIFEXITED(st) && WEXITSTATUS(st) == 0;
}

/* Xlib, loaded when first needed (it is there wherever Mono's Windows Forms run). */
typedef int (*xerr_t)(void *, void *);
static struct
{
    void *(*open)(const char *);
    int (*close)(void *), (*screen)(void *), (*width)(void *, int), (*height)(void *, int), (*free)(void *), (*sync)(void *, int);
    int (*tree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *);
    int (*move)(void *, unsigned long, int, int, unsigned, unsigned);
    xerr_t (*onerror)(xerr_t);
} X;

static void *display(void)
{
    static void *lib;
    if (!lib && (lib = dlopen("libX11.so.6", RTLD_LAZY)))
    {
        *(void **)&X.open = dlsym(lib, "XOpenDisplay");
        *(void **)&X.close = dlsym(lib, "XCloseDisplay");
        *(void **)&X.screen = dlsym(lib, "XDefaultScreen");
        *(void **)&X.width = dlsym(lib, "XDisplayWidth");
        *(void **)&X.height = dlsym(lib, "XDisplayHeight");
        *(void **)&X.free = dlsym(lib, "XFree");
        *(void **)&X.sync = dlsym(lib, "XSync");
        *(void **)&X.tree = dlsym(lib, "XQueryTree");
        *(void **)&X.move = dlsym(lib, "XMoveResizeWindow");
        *(void **)&X.onerror = dlsym(lib, "XSetErrorHandler");
    }
    return X.open ? X.open(NULL) : NULL;
}

static int ignore(void *d, void *e)
{
    return 0;
}

/* SM_CXSCREEN (0) and SM_CYSCREEN (1): the size of the X display's default screen. */
int GetSystemMetrics(int which)
{
    void *d = which == 0 || which == 1 ? display() : NULL;
    int r = 0;
    if (d)
    {
        r = (which ? X.height : X.width)(d, X.screen(d));
        X.close(d);
    }
    return r;
}

/* Places and sizes the window; hwnd is Mono's form handle, the client window inside the form's
   top-level window, so the top-level one is moved. An unknown window is left alone. */
void SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags)
{
    unsigned long w = (unsigned long)hwnd, root, parent, *kids = NULL;
    unsigned n;
    void *d = display();
    if (!d)
        return;
    xerr_t old = X.onerror(ignore);
    if (X.tree(d, w, &root, &parent, &kids, &n) && parent != root)
        w = parent;
    if (kids)
        X.free(kids);
    X.move(d, w, x, y, cx, cy);
    X.sync(d, 0);
    X.onerror(old);
    X.close(d);
}

/* Runs the command line through the shell; like WinExec, a value above 31 means it started. */
int WinExec(const char *cmd, int show)
{
    char *argv[] = { "/bin/sh", "-c", (char *)cmd, NULL };
    return start(argv, 0) ? 33 : 2;
}

/* Plays the sound file with the first player found on PATH; false when there is none. */
int PlaySound(const char *file, int hmod, int flags)
{
    static const char *players[] = { "aplay", "paplay", "play", NULL };
    const char *path = getenv("PATH");
    if (!file || access(file, R_OK) != 0 || !path)
        return 0;
    for (int i = 0; players[i]; i++)
    {
        char *dirs = strdup(path), *save = NULL;
        for (char *dir = strtok_r(dirs, ":", &save); dir; dir = strtok_r(NULL, ":", &save))
        {
            char exe[4096];
            snprintf(exe, sizeof exe, "%s/%s", dir, players[i]);
            if (access(exe, X_OK) == 0)
            {
                char *argv[] = { exe, (char *)file, NULL };
                free(dirs);
                return start(argv, !(flags & 1)); /* SND_ASYNC = 1 */
            }
        }
        free(dirs);
    }
    return 0;
}
