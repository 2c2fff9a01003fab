/*
 * Reads the machine's system UUID on Linux by running dmidecode and returning its trimmed standard
 * output. On any other platform it throws a UserFriendlyException logged at warning level. Any
 * exception while starting the process or reading its output is swallowed, and an empty string is
 * returned instead.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace IxvoLio.Abp.Common
{
    /// <summary>
    /// 硬件信息
    /// </summary>
    public static class HardwareInfoHelper
    {
        /// <summary>
        /// get linux uuid
        /// </summary>
        /// <returns></returns>
        public static string GetLinuxUuid()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new UserFriendlyException($"OSPlatform is not Linux",logLevel: LogLevel.Warning);

            return ReadProcessOutput("dmidecode", "-s system-uuid");
        }

        static string ReadProcessOutput(string cmd, string args)
        {
            try
            {
                using (var process = StartProcess(cmd, args))
                using (var reader = process.StandardOutput)
                {
                    process.WaitForExit();
                    // The output is read in full after the process exits, and Trim drops the
                    // trailing newline.
                    return reader.ReadToEnd().Trim();
                }
            }
            catch { }
            return string.Empty;
        }
        static Process StartProcess(string cmd, string args)
        {
            // UseShellExecute must be false for the streams to be redirected, and the redirection
            // is what lets StandardOutput be read.
            return Process.Start(new System.Diagnostics.ProcessStartInfo(cmd, args)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
        }
    }
}
