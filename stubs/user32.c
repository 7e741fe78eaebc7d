/*
 * Stand-in for user32.dll's DestroyIcon, which these machines lack (see README.md).
 * Under Mono the icon handle belongs to its Icon object, which frees it, so this frees
 * nothing and reports success.
 */
int DestroyIcon(void *icon)
{
    (void)icon;
    return 1;
}
