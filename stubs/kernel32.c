/* Stand-in for Windows' kernel32 console calls, for Mono off Windows only.
 * ConsoleText attaches to and frees the console; here the process already
 * writes to its terminal, so both calls report success. */
int AttachConsole(int processId)
{
    (void)processId;
    return 1;
}

int FreeConsole(void)
{
    return 1;
}
