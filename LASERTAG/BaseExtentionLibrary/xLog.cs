/*
 * Appends each exception with a timestamp to LASERTAG.log in the program's base directory, locking
 * around the append so concurrent callers write one at a time.
 */
using System;
using System.IO;

namespace BaseExtentionLibrary
{
    public static class xLog
    {
        /// <summary>
        /// Файл журнала рядом с программой
        /// </summary>
        public static string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LASERTAG.log");

        public static void LogException(Exception exception)
        {
            lock (FileName)
                File.AppendAllText(FileName, string.Format("{0:u} {1}{2}", DateTime.Now, exception, Environment.NewLine));
        }
    }
}
