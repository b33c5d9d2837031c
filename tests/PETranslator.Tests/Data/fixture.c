#include <windows.h>

const char *greeting = "Welcome to the fixture";
const char *farewell = "Goodbye and thanks";

int WINAPI WinMain(HINSTANCE h, HINSTANCE p, LPSTR cmd, int show)
{
    MessageBoxA(NULL, greeting, farewell, MB_OK);
    return 0;
}
