/*
 * Bit flags marking a camera control as automatic or manual.
 */
using System;

namespace MNCCamera.MFController
{
    [Flags]
    public enum CameraControlFlags
    {
        None = 0,
        Auto = 1,
        Manual = 2
    }
}
