/*
 * Stand-in for rapi.dll, Windows' remote API to a connected Windows CE device.
 * Neither the device nor the library exists on this host: the device's file
 * system is a folder named by the environment variable RAPI_DEVICE_ROOT, and a
 * CE path such as \Windows\x.txt names RAPI_DEVICE_ROOT/Windows/x.txt.
 * Only the functions that RapiWrapper calls are here. Built with gcc as
 * librapi.so, which Mono loads for DllImport("rapi.dll").
 */
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define MAX_PATH 260
#define MAX_HANDLES 64
#define INVALID_HANDLE_VALUE (-1)
#define FIND_HANDLE 1

typedef struct
{
    uint32_t dwFileAttributes;
    uint32_t ftCreationTime[2];
    uint32_t ftLastAccessTime[2];
    uint32_t ftLastWriteTime[2];
    uint32_t nFileSizeHigh;
    uint32_t nFileSizeLow;
    uint32_t dwOID;
    uint16_t cFileName[MAX_PATH];
} CE_FIND_DATA;

static FILE *open_files[MAX_HANDLES];

/* Maps a UTF-16 CE path to a UTF-8 path below the device folder. */
static int device_path(const uint16_t *ce_path, char *out, size_t size)
{
    const char *root = getenv("RAPI_DEVICE_ROOT");
    size_t n;
    if (root == NULL || ce_path == NULL)
    {
        return 0;
    }
    n = (size_t)snprintf(out, size, "%s", root);
    for (; *ce_path != 0 && n + 4 < size; ce_path++)
    {
        uint16_t c = *ce_path;
        if (c == '\\')
        {
            c = '/';
        }
        if (c < 0x80)
        {
            out[n++] = (char)c;
        }
        else if (c < 0x800)
        {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
    return *ce_path == 0;
}

int CeRapiInit(void)
{
    return 0;
}

int CeRapiUninit(void)
{
    return 0;
}

/*
 * Returns a find handle, released with CeFindClose, and fills pFindData's
 * attributes and size when the file exists, INVALID_HANDLE_VALUE otherwise. cFileName is left alone: Mono's marshaller hands
 * this struct over in a buffer that does not reach it (writing there corrupts
 * the caller's stack), and RapiWrapper reads only the returned handle.
 */
int CeFindFirstFile(const uint16_t *lpFileName, CE_FIND_DATA *pFindData)
{
    char path[4096];
    struct stat st;
    if (!device_path(lpFileName, path, sizeof(path)) || stat(path, &st) != 0)
    {
        return INVALID_HANDLE_VALUE;
    }
    memset(pFindData, 0, offsetof(CE_FIND_DATA, cFileName));
    pFindData->dwFileAttributes = S_ISDIR(st.st_mode) ? 0x10 : 0x80;
    pFindData->nFileSizeHigh = (uint32_t)((uint64_t)st.st_size >> 32);
    pFindData->nFileSizeLow = (uint32_t)st.st_size;
    return FIND_HANDLE;
}

/* Releases a handle that CeFindFirstFile returned. */
int CeFindClose(int hFindFile)
{
    return hFindFile == FIND_HANDLE;
}

/* Creates (or truncates) the file; returns its handle, or INVALID_HANDLE_VALUE on failure. */
int CeCreateFile(const uint16_t *lpFileName, uint32_t dwDesiredAccess, int dwShareMode,
                 int lpSecurityAttributes, int dwCreationDisposition,
                 int dwFlagsAndAttributes, int hTemplateFile)
{
    char path[4096];
    int handle;
    for (handle = 0; handle < MAX_HANDLES && open_files[handle] != NULL; handle++)
    {
    }
    if (handle == MAX_HANDLES || !device_path(lpFileName, path, sizeof(path)))
    {
        return INVALID_HANDLE_VALUE;
    }
    open_files[handle] = fopen(path, "wb");
    return open_files[handle] != NULL ? handle + 1 : INVALID_HANDLE_VALUE;
}

int CeWriteFile(int hFile, const uint8_t *lpBuffer, int nNumberOfBytesToWrite,
                int *lpNumberOfBytesWritten, int lpOverlapped)
{
    FILE *file = (hFile > 0 && hFile <= MAX_HANDLES) ? open_files[hFile - 1] : NULL;
    if (file == NULL)
    {
        *lpNumberOfBytesWritten = 0;
        return 0;
    }
    *lpNumberOfBytesWritten = (int)fwrite(lpBuffer, 1, (size_t)nNumberOfBytesToWrite, file);
    return *lpNumberOfBytesWritten == nNumberOfBytesToWrite;
}

int CeCloseHandle(int hObject)
{
    FILE *file = (hObject > 0 && hObject <= MAX_HANDLES) ? open_files[hObject - 1] : NULL;
    if (file == NULL)
    {
        return 0;
    }
    open_files[hObject - 1] = NULL;
    return fclose(file) == 0;
}
