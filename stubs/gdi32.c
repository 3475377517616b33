/* Stand-in for Windows' gdi32 under Mono, with the one function the launcher calls. It registers
   nothing: Mono draws text through libgdiplus, which has the font from the private collection. As
   the call's contract says, it gives back a handle and a count of one. */
#include <stdint.h>

void *AddFontMemResourceEx(void *data, uint32_t size, void *reserved, uint32_t *count)
{
    *count = 1;
    return data;
}
