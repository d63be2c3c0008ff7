/* Stand-in for the native IBAN tool IBANKernel.DLL: an expired tool that converts nothing. */
#include <string.h>

#define IT_EXPIRED 31

static const char valid_until[] = "20191231";

int IT_IBANVersion(int *major, int *minor, char *valid, int valid_len)
{
    *major = 1;
    *minor = 0;
    if (valid_len > 0)
    {
        strncpy(valid, valid_until, valid_len - 1);
        valid[valid_len - 1] = '\0';
    }
    return 1;
}

int IK_TransformToAccount(const char *bcpc, const char *reference, char *result, int result_len)
{
    return IT_EXPIRED;
}

int IT_IBANConvert(const char *account, const char *bcpc, char *iban, int iban_len, char *bc, int bc_len,
                   char *pc, int pc_len, char *reserved, int reserved_len)
{
    return IT_EXPIRED;
}
