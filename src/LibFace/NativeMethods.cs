/*
 * Declares P/Invoke bindings to the native "face" library, all using the cdecl calling convention,
 * plus the option flags and pose struct they exchange. The IntPtr returned by FaceTracker_Create
 * is the handle passed to every other call.
 */
using System;
using System.Runtime.InteropServices;

namespace LibFace
{
    /// <summary>
    /// Values are distinct single bits, so options combine with bitwise OR.
    /// </summary>
    public enum FitterOption
    {
        FITTER_HAAR_CHECK = 0x01,
        FITTER_LK_CHECK = 0x02,
        FITTER_LK_SMOOTH = 0x04,
        FITTER_EYES = 0x08,
        FITTER_LK_TRACK = 0x10
    }

    /// <summary>
    /// Sequential layout keeps these six doubles in declared order to match the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FacePos
    {
        public double x;
        public double y;
        public double z;
        public double Roll;
        public double Yaw;
        public double Pitch;
    } // FacePos

    public class NativeMethods
    {
        [DllImport("face", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr FaceTracker_Create();

        [DllImport("face", CallingConvention = CallingConvention.Cdecl)]
        public static extern void FaceTracker_Delete(IntPtr ft);

        /// <summary>
        /// Strings marshal as null-terminated ANSI; bool marshals by default as a 4-byte BOOL.
        /// </summary>
        [DllImport("face", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 FaceTracker_Init(IntPtr ft, Int32 type, [MarshalAs(UnmanagedType.LPStr)]string database, [MarshalAs(UnmanagedType.LPStr)] string haar_file,
            Int32 flags, 
            bool draw, Int32 cam, Int32 cam_w, Int32 cam_h, Int32 cam_rate);

        [DllImport("face", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 FaceTracker_GetFacesCount(IntPtr ft);

        /// <summary>
        /// Passed by ref, so native code fills the caller's struct in place.
        /// </summary>
        [DllImport("face", CallingConvention = CallingConvention.Cdecl)]
        public static extern void FaceTracker_GetFace(IntPtr ft, Int32 idx, ref FacePos pos);
    }
}
