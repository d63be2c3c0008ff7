using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ElroLio
{
    /// <summary>
    /// Loads native libraries and their exports: kernel32 on Windows, libdl under Mono elsewhere.
    /// </summary>
    public static class Win32Functions
    {
        private const int RTLD_NOW = 2;

        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("kernel32", EntryPoint = "LoadLibrary", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryWindows(string dllName);

        [DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddressWindows(IntPtr hModule, string procName);

        [DllImport("kernel32", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibraryWindows(IntPtr hModule);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);

        /// <summary>
        /// Loads the library and hands its handle back in methodPointer, for FreeLibrary; returns
        /// the export as a delegate of type T, or null when the library or the export is missing.
        /// </summary>
        public static T GetMethodeDelegateFromDll<T>(string dllName, string methodName, out IntPtr methodPointer) where T : class
        {
            methodPointer = IsWindows
                ? LoadLibraryWindows(dllName)
                : dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName), RTLD_NOW);

            if (methodPointer == IntPtr.Zero)
            {
                return null;
            }

            IntPtr procAddress = IsWindows ? GetProcAddressWindows(methodPointer, methodName) : dlsym(methodPointer, methodName);
            if (procAddress == IntPtr.Zero)
            {
                return null;
            }

            return Marshal.GetDelegateForFunctionPointer(procAddress, typeof(T)) as T;
        }

        public static void FreeLibrary(IntPtr hModule)
        {
            if (IsWindows)
            {
                FreeLibraryWindows(hModule);
            }
            else
            {
                dlclose(hModule);
            }
        }
    }
}
