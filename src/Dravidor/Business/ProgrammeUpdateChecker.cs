/*
 * Compares an assembly's file version with a published version and returns a ProgrammeUpdateInfo
 * only when the published version is greater; otherwise it returns null. For Internet, the
 * response's first line is the version, and the second and third lines are download addresses
 * chosen by AssemblyExtensions.IsX64. For SetupExePath, the version comes from the setup file
 * itself, and its path becomes the address. Any other update type reads no new version and returns
 * null.
 */
using System;
using System.Reflection;

namespace Dravidor.Business
{
    public class ProgrammeUpdateInfo
    {
        public String ProductName { get; private set; }
        public String CurrentVersion { get; private set; }
        public String NewVersion { get; private set; }
        public ProgrammeUpdateType UpdateType { get; private set; }
        public String Uri { get; private set; }

        public ProgrammeUpdateInfo(
            String productName, 
            String currentVersion, 
            String newVersion, 
            ProgrammeUpdateType updateType,
            String uri)
        {
            ProductName = productName;
            CurrentVersion = currentVersion;
            NewVersion = newVersion;
            UpdateType = updateType;
            Uri = uri;
        }
    }

    public class ProgrammeUpdateChecker
    {
        // This checks for 
        // updateType == ProgrammeUpdateType.Internet
        // updateType == ProgrammeUpdateType.SetupExePath

        public ProgrammeUpdateInfo CheckForProgrammeUpdates(
            String productName,
            String assemblyPath, 
            ProgrammeUpdateType updateType, 
            String updateInfoUri,
            String setupExePath,
            Int32 timeoutInMilliseconds)
        {
            if (updateType == ProgrammeUpdateType.None) return null;

            // Get the file version number

            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyPath);
            Version currentVersion = new Version(fileVersionInfo.FileVersion);

            Version newVersion = null;
            String uri = null;
            if (updateType == ProgrammeUpdateType.Internet)
            {
                if (!String.IsNullOrEmpty(updateInfoUri))
                {
                    // Get file version from the specified URL "updateInfoUri"

                    System.Net.WebRequest wr = System.Net.WebRequest.Create(updateInfoUri);
                    // Set the timeout
                    wr.Timeout = timeoutInMilliseconds;
                    wr.UseDefaultCredentials = true;
                    // The proxy is given the same default credentials as the request.
                    wr.Proxy.Credentials = wr.Credentials;
                    // Timeouts and HTTP failures surface as exceptions from GetResponse and are
                    // not caught here.
                    System.Net.WebResponse responseToGetStream = wr.GetResponse();
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(responseToGetStream.GetResponseStream()))
                    {
                        String line1 = sr.ReadLine();
                        newVersion = new Version(line1);

                        // Get the download path

                        String line2 = sr.ReadLine();
                        String line3 = sr.ReadLine();
                        // With no third line, both architectures use the second line's address.
                        if (String.IsNullOrEmpty(line3)) line3 = line2;
                        // Get the appropriate URI
                        uri = AssemblyExtensions.IsX64 ? line2 : line3;
                    }
                }
            }
            else if (updateType == ProgrammeUpdateType.SetupExePath)
            {
                if (!String.IsNullOrEmpty(setupExePath))
                {
                    // Note that the setup.exe might not exist (file might not be there even)

                    if (!System.IO.File.Exists(setupExePath)) return null;

                    // Reached only when the setup file exists; otherwise the method has already
                    // returned null.
                    System.Diagnostics.FileVersionInfo setupExeFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(setupExePath);
                    newVersion =  new Version(setupExeFileVersionInfo.FileVersion);
                    uri = setupExePath;
                }
            }

            // Versions compare component by component, so 1.2.10 beats 1.2.9. Missing components
            // count as lower, so 1.2 < 1.2.0. An equal version returns null.
            if (newVersion != null && newVersion > currentVersion)
            {
                ProgrammeUpdateInfo pui = new ProgrammeUpdateInfo(
                    productName,
                    currentVersion.ToString(),
                    newVersion.ToString(),
                    updateType,
                    uri);
                return pui;
            }
            else return null;
        }
    }
}
