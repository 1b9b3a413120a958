/*
 * Mirrors the Win32 DEVMODE printer settings field by field, so the structure can be marshalled to
 * and from the printer driver. Sequential layout keeps the native field order. Unicode with
 * ByValTStr makes the device and form names inline buffers of 32 characters each, as the native
 * structure has them.
 */
using System;
using System.Runtime.InteropServices;

namespace DRADETO.UI.Documenting.Print
{
    /// <summary>
    /// The printer settings handed to the printer driver (the Win32 DEVMODE layout).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DEVMODE
    {
        /// <summary>
        /// Held inline as 32 characters, so a longer name does not fit whole.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public Int16 dmSpecVersion;
        public Int16 dmDriverVersion;
        /// <summary>
        /// Byte size of this structure, which the driver reads to know which fields are present.
        /// </summary>
        public Int16 dmSize;
        /// <summary>
        /// Number of driver-specific bytes following the structure.
        /// </summary>
        public Int16 dmDriverExtra;
        /// <summary>
        /// Bit flags that mark which of the following members hold valid values.
        /// </summary>
        public Int32 dmFields;
        public Int16 dmOrientation;
        public Int16 dmPaperSize;
        public Int16 dmPaperLength;
        public Int16 dmPaperWidth;
        public Int16 dmScale;
        public Int16 dmCopies;
        public Int16 dmDefaultSource;
        public Int16 dmPrintQuality;
        public Int16 dmColor;
        public Int16 dmDuplex;
        public Int16 dmYResolution;
        public Int16 dmTTOption;
        public Int16 dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public Int16 dmLogPixels;
        public Int32 dmBitsPerPel;
        public Int32 dmPelsWidth;
        public Int32 dmPelsHeight;
        public Int32 dmDisplayFlags;
        public Int32 dmDisplayFrequency;
    }
}
