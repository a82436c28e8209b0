/* Stand-in for kernel32's GetVersionEx, which OSVersion.cs calls and Mono does not provide.
 * SYBEVEL.exe.config maps Kernel32.dll!GetVersionEx here (a Mono dllmap). It answers the
 * OSVERSIONINFOEX of OSVersion.cs with the version this stand-in reports: a Windows NT 10.0
 * workstation, which none of the program's Windows 98/ME/XP/2003 branches take. */
#include <stdint.h>
#include <string.h>

struct osversioninfoex
{
	uint32_t dwOSVersionInfoSize;
	uint32_t dwMajorVersion;
	uint32_t dwMinorVersion;
	uint32_t dwBuildNumber;
	uint32_t dwPlatformId;
	char szCSDVersion[128];
	uint16_t wServicePackMajor;
	uint16_t wServicePackMinor;
	uint16_t wSuiteMask;
	uint8_t wProductType;
	uint8_t wReserved;
};

int GetVersionEx(struct osversioninfoex *info)
{
	if (info == 0 || info->dwOSVersionInfoSize < sizeof(struct osversioninfoex))
		return 0;
	memset((char *)info + sizeof(uint32_t), 0, sizeof(struct osversioninfoex) - sizeof(uint32_t));
	info->dwMajorVersion = 10;
	info->dwMinorVersion = 0;
	info->dwBuildNumber = 0;
	info->dwPlatformId = 2;		/* VER_PLATFORM_WIN32_NT */
	info->wProductType = 1;		/* VER_NT_WORKSTATION */
	return 1;
}
