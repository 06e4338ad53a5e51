using System;
using System.Net.NetworkInformation;
using System.Text;
using UnityEngine;
using UnityEngine.XR;
using DriveInfo = System.IO.DriveInfo;
using Velletra.EngineConnector;

public class DeviceInformation
{
    /// <summary>
    /// Shared by all calls; each report clears it first, so a report returns only the text it
    /// gathered itself.
    /// </summary>
    public static StringBuilder sb = new StringBuilder();

    private static void SystemInfo()
    {
        //method retrieves all available unity SystemInfo properties and values
        foreach (System.Reflection.PropertyInfo p in typeof(UnityEngine.SystemInfo).GetProperties())
        {
            // Every public static property is read by reflection; one throwing getter aborts the
            // rest of the report through the caller's catch.
            object value = p.GetValue(null);

            sb.AppendLine(string.Format("{0} : {1}", p.Name, value));
        }
    }

    private static void VRInfo()
    {
        //method retrieves all available unity VR properties and values
        foreach (System.Reflection.PropertyInfo p in typeof(XRSettings).GetProperties())
        {
            object value = p.GetValue(null);

            sb.AppendLine(string.Format("{0} : {1}", p.Name, value));
        }
    }

    public static void LogNetworkDeviceInformation()
    {
        //Retrieves information about the device's network connection(s)
        NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface networkInterface in networkInterfaces)
        {
            sb.AppendLine(networkInterface.Description + " status: " + networkInterface.OperationalStatus.ToString());
        }
    }


    public static void LogStorageDriveInformation()
    {
        //Retrieves information about device's storage capacity/drive(s) currently in use
        DriveInfo[] allDrives = DriveInfo.GetDrives();

        foreach (DriveInfo d in allDrives)
        {
            // Free space is shown in whole decimal gigabytes, truncated; 2,500,000,000 bytes
            // prints as 2 GB.
            sb.AppendLine(string.Format("{0} free space: {1} GB", d.Name, d.AvailableFreeSpace / 1000 / 1000 / 1000));
        }
    }

    /// <summary>
    /// Gathers everything; a failure stops the remaining sections but still returns what was
    /// collected, plus the error text.
    /// </summary>
    public static string DeviceInfoVerbose()
    {
        //Retrieves all device information and returns stringbuilder as a string type
        sb.Clear();
        try
        {
            SystemInfo();
            VRInfo();
            LogNetworkDeviceInformation();
            LogStorageDriveInformation();
        }
        catch (Exception e)
        {
            sb.AppendLine("Failure while accessing device information: " + e.Message + ".");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Reduced report for users; on failure the text gathered before the exception is kept and the
    /// error appended.
    /// </summary>
    public static string DeviceInfoImportant()
    {
        //Limits/eliminates retrieval of non-imperative device information 
        sb.Clear();
        try
        {
            //Device Info
            sb.AppendLine("\nDevice Information");
            sb.AppendLine("Device Model: " + UnityEngine.SystemInfo.deviceModel);
            sb.AppendLine("XR Device: " + HelperFunctions.GetXrSubsystem()?.SubsystemDescriptor?.id);
            sb.AppendLine("Operating System: " + UnityEngine.SystemInfo.operatingSystem);
            sb.AppendLine("Processor: " + UnityEngine.SystemInfo.processorType);
            sb.AppendLine("RAM: " + UnityEngine.SystemInfo.systemMemorySize);

            //Graphics Info
            sb.AppendLine("\nGraphics Information: ");
            sb.AppendLine("Graphics Device Name: " + UnityEngine.SystemInfo.graphicsDeviceName);
            sb.AppendLine("Graphics Memory: " + UnityEngine.SystemInfo.graphicsMemorySize);
            sb.AppendLine("Graphics Type: " + UnityEngine.SystemInfo.graphicsDeviceType);

            //Vr Device Info
            sb.AppendLine("\nVR Information: ");
            sb.AppendLine("Connected VR Device: " + (string.IsNullOrEmpty(XRSettings.loadedDeviceName) ? "None" : XRSettings.loadedDeviceName));

            //Drive Info
            sb.AppendLine("\nStorage Device Information: ");
            LogStorageDriveInformation();

            //Network Info
            sb.AppendLine("\nNetwork Device Information: ");
            sb.AppendLine("Network Reachable: " + Application.internetReachability);
            LogNetworkDeviceInformation();
        }
        catch (Exception e)
        {
            sb.AppendLine("Unable to access device information: " + e.Message);
        }

        return sb.ToString();
    }
}
