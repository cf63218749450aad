using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace QuaveNo
{
    /// <summary>
    /// Holds the Shell32 and user32 imports for pulling icons out of library files and freeing
    /// their handles.
    /// </summary>
    public static class IconHandler
    {
        /// <summary>
        /// Reads the Icon from the file given and stores it to
        /// the IntPtr arrays for the large and small Icons
        /// </summary>
        /// <param name="lpszFile">the library file to extract the Icon from</param>
        /// <param name="nIconIndex">the number/index of the Icon to be extracted</param>
        /// <param name="phIconLarge">an array for the Icon in large size</param>
        /// <param name="phIconSmall">an array for the Icon in small size</param>
        /// <param name="nIcons">an integer for the number of the icons</param>
        [DllImport("Shell32", CharSet = CharSet.Auto)]
        private static extern int ExtractIconEx
            (
                [MarshalAs(UnmanagedType.LPTStr)] 
                    string lpszFile, int nIconIndex,
                IntPtr[] phIconLarge,
                IntPtr[] phIconSmall,
                int nIcons
            );

        /// <summary>   
        /// This function destroys the unmanaged Icon object
        /// </summary>
        /// <param name="handle">the pointer to the Icon</param>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Returns the application's Icon from the resources
        /// </summary>
        /// <param name="file">not used</param>
        public static Icon ExtractSmallIconFromLibrary(string file)
        { 
            // Always returns the embedded resource; the file argument is ignored and ExtractIconEx
            // is never called here.
            return Properties.Resources.hlblue; 
        }
    }
}
