/*
 * Stand-in for the licence library Install.dll (loaded by RegistryEntry through the kernel32
 * stand-in). It reads and writes no licence file or expiry date: every call refuses, and what
 * it hands back is empty (as for a missing licence file).
 */
#define REFUSED 1

int ReadSystemFileInfo(const char *path, unsigned int *users, long *reduced, long *lite, char *expiry,
	char *serialNo, char *company, char *site, char *department)
{
	*users = 0;
	*reduced = *lite = 0;
	expiry[0] = serialNo[0] = company[0] = site[0] = department[0] = '\0';
	return REFUSED;
}

int SetExpiryDateReg(unsigned int handle, const char *name, unsigned int days)
{
	return REFUSED;
}

int GetExpiryDateReg(unsigned int handle, const char *name, char *date)
{
	date[0] = '\0';
	return REFUSED;
}

int SetExpiryDate(const char *path, unsigned int days)
{
	return REFUSED;
}

int olpFree(unsigned int handle, void *mem)
{
	return REFUSED;
}
