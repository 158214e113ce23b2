using System;
using System.Drawing;
using System.Runtime.InteropServices;

// Set Screen brightness above 100%

//DynamicDialog Monitor Brightness
//  Brightness ≤ 100% affects the contrast rather than the brightness.
//  Brightness > 100% sets the brightness.  In this case the contrast
//      is returned to default.


namespace ScreenBrightness
{
    /*
     *  GDIDLL32 dll
     *  BOOL GetDeviceGammaRamp(
     *     HDC hdc, - handle to the DC
     *     LPVOID lpRamp   //pointer to a table to receive the color values
     *  ); 
     *
     *  RAMP
     *  An array of three arrays of WORD elements. Each array contains 256 elements,
     *   with each element containing a value between 0 and 65,535. 
     *  The three arrays specify , relative intensity for the linear-to-nonlinear
     *   mappings of the colors red, green, and blue respectively in your system. *  
     */


    //  Control the brightness of the project monitor if
    //  needed to make the image easier to see in a dark room.
    public static class ScreenBrightness
    {

        // Declarations
        [StructLayout(LayoutKind.Sequential)]
        public struct RAMP
        {
            // Declare an array of 768 unsigned (positive only) 16-bit
            // (unsigned short).  256 for Red, 256 for Green and 256 for Blue
            // The "MarshalAs" attribute allows specification of how the the
            // type is marshalled to unmanaged code.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Red;

            /// <summary>
            /// Each channel must hold exactly 256 entries; an array of another length does not
            /// match SizeConst when the struct is marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Green;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Blue;
        } ;

        /// <summary>
        /// The device context handle is held as a 32-bit int, and InitializeClass replaces it on
        /// every get or set call.
        /// </summary>
        private static int hdc;


        /// <summary>
        /// The ramp pointer must reach 768 contiguous 16-bit values, red then green then blue, 256
        /// each.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = false)]
        private static extern unsafe Boolean SetDeviceGammaRamp(Int32 hdc, 
            void* ramp);

        [DllImport("gdi32.dll", SetLastError = false)]
        public static extern Int32 GetDeviceGammaRamp(Int32 hdc, ref RAMP lpRamp);


        // Get the device context for the desktop on which the 
        // application is running.
        private static void InitializeClass()
        {
            // The Graphics object and its HDC are taken for the whole desktop (null window) and
            // never released here.
            hdc = Graphics.FromHwnd(IntPtr.Zero).GetHdc().ToInt32();
        }


        // Return current gamma value,128 is default
        public static int GetBrightness()
        {
            // Set up stuff
            InitializeClass();

            // Retrieve current setting
            Int32 i = 128;                 // default gamma value 
            RAMP gammaArray = new RAMP();
            // The gamma level is read back from the ramp step (step = gamma level + 128); the
            // 128 default is kept if the call fails.
            if (GetDeviceGammaRamp(hdc, ref gammaArray) != 0)
                i = gammaArray.Red[1] - 128;

            return i;
        }


        // Returns true or false indicating success or failure
        //   brightnessPercent between 0 and 400.  Set to 100 for normal
        //         operation.  Set higher to brighten the screen if this
        //         feature is supported.   100 is normal.
        //   IMPORTANT:  Set this value to normal before releasing control of
        //               the computer.  That would set the behavior of
        //               the screen WAY out of whack.
        public static unsafe bool SetScreenBrightness(float brightnessPercent)
        {
            // Set up stuff
            InitializeClass();

            // Calculate proper gamma value.
            int gammaLevel = (int)((brightnessPercent / 100) * 256);

            // Hardware clipping - don't set gamma ramp out of
            // various devices' range 
            if (gammaLevel > 255) gammaLevel = 255;
            // After clamping, gammaLevel is in 0..255, so each step j of the ramp is multiplied by
            // 128..383.
            if (gammaLevel < 0) gammaLevel = 0;

            // Retrieve a pointer to our 1 dimensional array that 
            // has 768 16-bit unsigned shorts

            // Math to generate a ramp.

            // We are generating ramps for our red, green and blue
            // ramp structs.

            // Ramps normally increment by 128 (used in the calc below)
            // depending on monitor and display device.


            // declare a pointer (unpinned pointer) to a short
            short* gammaArrayPtr = stackalloc short[768];


            // Temporary pointer to the pointer above...just to
            // avoid using indexing instead of pointer arithmetic.
            short* gammaArrayPtrUnpinned = gammaArrayPtr;

            // Loop through all 768 entries and make up 
            // some values.  0-255 for our red ramp, 256-511 for 
            // our green ramp on up to our blue ramp.
            int i, j;
            // Three passes fill red, green and blue with identical ramps, so the colour balance
            // stays neutral.
            for (i = 0; i < 3; i++)
            {
                // For brightnessPercent 100, gammaLevel is 255, giving j * 383; from about j = 172
                // the product passes 65535 and is held at 65535.
                for (j = 0; j < 256; j++)
                {
                    // Alter current gamma value
                    int arrayVal = j * (gammaLevel + 128);

                    // Hardware clipping - don't set array values higher than maximum value
                    // allowed by UI16 type, ushort
                    if (arrayVal > (Math.Pow(2, 16) - 1))
                    {
                        // 65535 cast to short becomes -1, whose bit pattern is the 0xFFFF word the
                        // driver reads as unsigned.
                        arrayVal = (int)Math.Pow(2, 16) - 1;
                    }

                    // (Short)typecast because we cant implicitly convert from an
                    // int to a short.  Values are only in the range -32,768 
                    // to 32,767 so the values may turn out to be negative. Thus we
                    // low cut them and high cut them.
                    *gammaArrayPtrUnpinned = (short)arrayVal;
                    // The pointer advances one short per entry, so after the loops it sits just
                    // past the 768th value.
                    gammaArrayPtrUnpinned++;
                }
            }

            // Set device gamma ramp colors with method from dll with
            // our unpinned pointer/reference.
            bool done = SetDeviceGammaRamp(hdc, gammaArrayPtr);

            // When the call fails, the earlier gamma ramp stays in effect.
            return done;
        }

    }
}
