/*
 * Static accessors describing the running hardware: a semicolon-separated processor, graphics
 * device and memory string, and the device model.
 */
using UnityEngine;

public class DeviceInfo
{
    public static string Info
    {
        get
        {
			return SystemInfo.processorType + ";" + SystemInfo.graphicsDeviceName + ";" + SystemInfo.systemMemorySize;
        }
    }

    public static string Model
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }
}
