/*
 * Stand-in for the licence library SerialKeyInfo. It holds no keys and accepts none: every
 * check refuses and leaves its outputs untouched. Only generateHardwareKey does its work: it
 * writes an 8-character code derived from this machine's id.
 */
#include <stdio.h>
#include <string.h>

#define REFUSED 1

int generateHardwareKey(char *key)
{
	static const char digits[] = "0123456789ABCDEFGHJKLMNPQRSTUVWXYZ";
	unsigned long hash = 5381;
	char id[256] = "";
	FILE *f = fopen("/etc/machine-id", "r");
	int c, i;

	if (f == NULL)
		f = fopen("/proc/sys/kernel/hostname", "r");
	if (f != NULL) {
		if (fgets(id, sizeof(id), f) == NULL)
			id[0] = '\0';
		fclose(f);
	}
	for (i = 0; (c = (unsigned char)id[i]) != '\0' && c != '\n'; i++)
		hash = hash * 33 + c;
	for (i = 0; i < 8; i++) {
		key[i] = digits[hash % (sizeof(digits) - 1)];
		hash /= sizeof(digits) - 1;
		hash = hash * 2654435761UL + i;
	}
	return 0;
}

int isValidHardwareKey(const char *serialKey, const char *hardwareKey)
{
	return REFUSED;
}

int isValidSerialKey(const char *serialKey)
{
	return REFUSED;
}

int getProductType(const char *key, int *type)
{
	return REFUSED;
}

int getTypeOfInstallation(const char *key, int *type)
{
	return REFUSED;
}

int getProductVersion(const char *key, int *version)
{
	return REFUSED;
}

int getExpiryDate(const char *key, char *date)
{
	return REFUSED;
}
