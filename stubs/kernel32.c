/* Stand-in for kernel32's two Windows profile calls, GetPrivateProfileStringW and
   WritePrivateProfileStringW, so that the program runs under Mono on Linux. Strings arrive as
   UTF-16; the file is UTF-8 text of [section] and key=value lines. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef unsigned short wchar;

/* UTF-16 to UTF-8; null stays null. */
static char *utf8(const wchar *s)
{
	size_t n = 0, i;
	char *o, *p;
	if (!s)
		return NULL;
	while (s[n])
		n++;
	o = p = malloc(n * 3 + 1);
	for (i = 0; i < n; i++)
	{
		unsigned c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80)
			*p++ = c;
		else if (c < 0x800)
			*p++ = 0xC0 | c >> 6, *p++ = 0x80 | (c & 63);
		else if (c < 0x10000)
			*p++ = 0xE0 | c >> 12, *p++ = 0x80 | (c >> 6 & 63), *p++ = 0x80 | (c & 63);
		else
			*p++ = 0xF0 | c >> 18, *p++ = 0x80 | (c >> 12 & 63), *p++ = 0x80 | (c >> 6 & 63), *p++ = 0x80 | (c & 63);
	}
	*p = 0;
	return o;
}

/* Copies len bytes of UTF-8 into buf as UTF-16, cut to size-1 characters and null-ended; returns the count copied. */
static int give(const char *s, size_t len, wchar *buf, int size)
{
	wchar *t = malloc((len + 1) * sizeof(wchar));
	size_t n = 0, i = 0;
	while (i < len)
	{
		unsigned char b = s[i++];
		int more = b < 0xC0 ? 0 : b < 0xE0 ? 1 : b < 0xF0 ? 2 : 3;
		unsigned c = more ? b & (0x3F >> more) : b;
		for (; more-- && i < len; i++)
			c = c << 6 | (s[i] & 63);
		if (c >= 0x10000)
			c -= 0x10000, t[n++] = 0xD800 | c >> 10, c = 0xDC00 | (c & 0x3FF);
		t[n++] = c;
	}
	if (n > (size_t)size - 1)
		n = size - 1;
	memcpy(buf, t, n * sizeof(wchar));
	buf[n] = 0;
	free(t);
	return n;
}

static char *load(const char *path)
{
	FILE *in = fopen(path, "rb");
	char *text;
	long n = 0;
	if (in)
		fseek(in, 0, SEEK_END), n = ftell(in), rewind(in);
	text = malloc(n + 1);
	text[in ? fread(text, 1, n, in) : 0] = 0;
	if (in)
		fclose(in);
	return text;
}

static char *trim(char *s)
{
	char *e = s + strlen(s);
	while (isspace((unsigned char)*s))
		s++;
	while (e > s && isspace((unsigned char)e[-1]))
		*--e = 0;
	return s;
}

/* Reads one line in place: 1 for [name], 2 for name=value, 0 for anything else. */
static int parse(char *line, char **name, char **value)
{
	char *t = trim(line), *e;
	if (*t == '[' && (e = strchr(t, ']')))
		return *e = 0, *name = trim(t + 1), 1;
	if ((e = strchr(t, '=')))
		return *e = 0, *name = trim(t), *value = trim(e + 1), 2;
	return 0;
}

int GetPrivateProfileStringW(const wchar *section, const wchar *key, const wchar *def, wchar *buf, int size, const wchar *file)
{
	char *s = utf8(section), *k = utf8(key), *d = utf8(def), *f = utf8(file), *text = load(f);
	char *out = malloc(strlen(text) + 1), *line, *next, *name, *value;
	const char *result = out;
	size_t n = 0;
	int in = 0, found = 0, kind, len;
	for (line = text; line; line = next)
	{
		if ((next = strchr(line, '\n')))
			*next++ = 0;
		kind = parse(line, &name, &value);
		if (kind == 1)
			in = s && !strcasecmp(name, s);
		if ((kind == 1 && !s) || (kind == 2 && in && !k))
			n += strlen(strcpy(out + n, name)) + 1;
		else if (kind == 2 && in && !found && !strcasecmp(name, k))
			n = strlen(strcpy(out, value)), found = 1;
	}
	if (s && k && !found)
		result = d ? d : "", n = strlen(result);
	len = give(result, n, buf, size);
	free(s), free(k), free(d), free(f), free(text), free(out);
	return len;
}

int WritePrivateProfileStringW(const wchar *section, const wchar *key, const wchar *value, const wchar *file)
{
	char *s = utf8(section), *k = utf8(key), *v = utf8(value), *f = utf8(file), *text = load(f);
	int in = 0, seen = 0, add = s && k && v, kind, ok = 0;
	char *out = malloc(strlen(text) + (add ? strlen(k) + strlen(v) : 0) + 3), *line, *next, *copy, *name, *old;
	size_t n = 0, end = 0;
	FILE *o;
	for (line = text; *line; line = next)
	{
		next = line + strcspn(line, "\n");
		next += *next != 0;
		copy = strndup(line, next - line);
		kind = parse(copy, &name, &old);
		if (kind == 1)
			in = s && !strcasecmp(name, s), seen |= in;
		if (add && in && kind == 2 && !strcasecmp(name, k))
			n += sprintf(out + n, "%s=%s\n", k, v), add = 0, end = n;
		else if (!in || (k && (kind != 2 || strcasecmp(name, k))))
		{
			memcpy(out + n, line, next - line), n += next - line;
			if (out[n - 1] != '\n')
				out[n++] = '\n';
			if (in && strspn(line, " \t\r\n") < (size_t)(next - line))
				end = n;
		}
		free(copy);
	}
	/* A new key goes after the last line of its section, a new section at the end of the file. */
	if (!seen)
		end = n;
	if ((o = fopen(f, "wb")))
	{
		fwrite(out, 1, end, o);
		if (add && !seen)
			fprintf(o, "[%s]\n", s);
		if (add)
			fprintf(o, "%s=%s\n", k, v);
		fwrite(out + end, 1, n - end, o);
		ok = fclose(o) == 0;
	}
	free(s), free(k), free(v), free(f), free(text), free(out);
	return ok;
}
