/*
 * Creates the parent folder of a file path when it is missing, and swallows any error, such as a
 * path that has no parent.
 */
using System;
using System.IO;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class FileUtils
    {
        public static void CheckPathDir(string path)
        {
            try
            {
                if (!Directory.Exists(Directory.GetParent(path).FullName))
                {
                    Directory.CreateDirectory(Directory.GetParent(path).FullName);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
