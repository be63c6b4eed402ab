using Dranetia.EvraVik.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Dranetia.EvraVik.Common.Utilities.ServerSettings;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    public class Utilities
    {
        /// <summary>
        /// Generate situations since they cannot currently be made by the admin UI
        /// </summary>
        /// <param name="settings"></param>
        public static void GenerateSituations(ref ServerSettings settings, Dictionary<string, string> alarmClasses)
        {
            var existingSituations = settings.SituationsEnabled.ToList();
            foreach (var alarmType in alarmClasses)
            {
                var key = alarmType.Value;
                if (!existingSituations.Any(x => x.ID == alarmType.Key))
                {
                    var newSituation = (new ServerSettings.Situations(alarmType.Key, key, "EvraVik External Device", key, 3, true, true));
                    existingSituations.Add(newSituation); 
                }
                else if (existingSituations.Where(x => x.ID == alarmType.Key).FirstOrDefault().Name != key)
                {
                    existingSituations.Where(x => x.ID == alarmType.Key).FirstOrDefault().Name = key;
                }
            }
            // Reassigning the array is what makes additions visible in the caller's settings.
            settings.SituationsEnabled = existingSituations.ToArray();

        }
        /// <summary>
        ///     Convert a byte array to a human readable string.
        /// </summary>
        /// <param name="bytes">Byte array to be converted to a string format</param>
        /// <param name="length">Length of the byte array</param>
        /// <param name="includeStringValue">Include the string decode for ASCII characters in the output</param>
        /// <returns></returns>
        public static string BytesToStringReport(byte[] bytes, int length, bool includeStringValue = true)
        {
            if (bytes == null)
            {
                // Null input gives an empty string rather than "[]".
                return "";
            }
            System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
            string bytesString = "";
            string stringValue = "";


            if (bytes != null)
            {
                bytesString = bytesString + "[";
                // At most 1024 bytes are shown, so large buffers do not produce huge log lines.
                int max = length > 1024 ? 1024 : length;
                for (int ii = 0; ii < max; ii++)
                {
                    bytesString = bytesString + bytes[ii].ToString("x");  //Hex
                    if (ii < max - 1)
                    {
                        bytesString = bytesString + ":";      //Splitter between characters
                    }
                    //If we are to include a string output
                    if (includeStringValue)
                    {
                        //Exclude characters that cause issues with display
                        if (bytes[ii] == 0 || bytes[ii] == 0x0a || bytes[ii] == 0x0d)
                        {
                            // Null, line feed and carriage return show as "?" so the report stays
                            // on one line.
                            stringValue = stringValue + "?";
                        }
                        else
                        {
                            //Append to sting version
                            stringValue = stringValue + encoder.GetString(bytes, ii, 1);
                        }
                    }
                }
                bytesString = bytesString + "]";
                //If string Value requested, add to output.
                if (includeStringValue)
                {
                    // A zero length gives "[]" with no text part appended.
                    if (stringValue != "")
                    {
                        bytesString += "  [" + stringValue + "]";
                    }
                }
            }
            return bytesString;
        }
    }
}
