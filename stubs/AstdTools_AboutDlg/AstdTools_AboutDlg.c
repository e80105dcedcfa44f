/* Stand-in for the maker's native About dialog library (AstdTools_AboutDlg.dll), which is not
 * here. It shows no window: ShowAboutDlg and ShowAboutDlgEx2 write the dialog's texts (caption,
 * header, program name, version, copyright) on standard output, one a line, as UTF-8, and return
 * 1 (OK). The parent window, the LCID and the user info are not read. Built with cc beside
 * VDE.exe as libAstdTools_AboutDlg.so, where Mono finds "AstdTools_AboutDlg.dll". */
#include <stdint.h>
#include <stdio.h>

#pragma pack(push, 4)
typedef struct CAboutDlgParam
{
	void *HWNDParent;
	int32_t LCID;
	const uint16_t *Caption;
	const uint16_t *Header;
	const uint16_t *ProgName;
	const uint16_t *Version;
	const uint16_t *Copyright;
} CAboutDlgParam;
#pragma pack(pop)

/* Writes one UTF-16 string as a line of UTF-8; a lone surrogate becomes U+FFFD. */
static void PutLine(const uint16_t *text)
{
	for (; text != NULL && *text != 0; text++)
	{
		uint32_t c = *text;
		if (c >= 0xD800 && c <= 0xDBFF && text[1] >= 0xDC00 && text[1] <= 0xDFFF)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (text[1] - 0xDC00);
			text++;
		}
		else if (c >= 0xD800 && c <= 0xDFFF)
			c = 0xFFFD;

		if (c < 0x80)
			putchar((int)c);
		else if (c < 0x800)
		{
			putchar((int)(0xC0 | (c >> 6)));
			putchar((int)(0x80 | (c & 0x3F)));
		}
		else if (c < 0x10000)
		{
			putchar((int)(0xE0 | (c >> 12)));
			putchar((int)(0x80 | ((c >> 6) & 0x3F)));
			putchar((int)(0x80 | (c & 0x3F)));
		}
		else
		{
			putchar((int)(0xF0 | (c >> 18)));
			putchar((int)(0x80 | ((c >> 12) & 0x3F)));
			putchar((int)(0x80 | ((c >> 6) & 0x3F)));
			putchar((int)(0x80 | (c & 0x3F)));
		}
	}
	putchar('\n');
}

static int ShowTexts(const CAboutDlgParam *param)
{
	PutLine(param->Caption);
	PutLine(param->Header);
	PutLine(param->ProgName);
	PutLine(param->Version);
	PutLine(param->Copyright);
	fflush(stdout);
	return 1;
}

int ShowAboutDlgEx2(const CAboutDlgParam *aboutDlgParam, const void *userInfo)
{
	(void)userInfo;
	return ShowTexts(aboutDlgParam);
}

int ShowAboutDlg(const CAboutDlgParam *aboutDlgParam, const void *userInfo)
{
	(void)userInfo;
	return ShowTexts(aboutDlgParam);
}
