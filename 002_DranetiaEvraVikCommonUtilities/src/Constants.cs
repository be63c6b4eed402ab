/*
 * Shares the integration data folder, which sits under common application data and ends with a
 * backslash, together with the service name.
 */
using System;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class Constants
    {
        public static string DataFolder = string.Format("{0}\\Dranetia\\Integration\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        public const String SERVICE_NAME = "Dranetia.EvraVik.Server.DriverService";
    }
}
