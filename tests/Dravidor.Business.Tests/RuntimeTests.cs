/*
 * Pins down the library's runtime services: debug dumps and nested stopwatches, exception handlers
 * registered per product, file-based error logs, loading an assembly found beside the library,
 * checking for a newer version, and reading assembly attributes and localised display names. Debug
 * text is collected through a temporary trace listener, error logs go to a temporary folder, and
 * update checks are served by a one-request local HTTP listener. The extern alias and its using
 * alias let the tests name the library's System.Reflection.AssemblyExtensions separately from any
 * other type with that name in the referenced assemblies. The update checks compare against the
 * library assembly, and the test assembly acts as the newer version.
 */
extern alias Lib;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using LibAssemblyExtensions = Lib::System.Reflection.AssemblyExtensions;

namespace Dravidor.Business.Tests
{
    public class RuntimeTests
    {
        /// <summary>
        /// Location of the library assembly on disk, which the update checks use for the current
        /// version and the loading test copies.
        /// </summary>
        private static readonly string s_libraryPath = typeof(ExceptionHandler).Assembly.Location;

        /// <summary>
        /// Collects everything written to the trace listeners so that the text can be asserted.
        /// </summary>
        private class CaptureListener : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();
            public override void Write(string message) { Text.Append(message); }
            public override void WriteLine(string message) { Text.AppendLine(message); }
        }

        /// <summary>
        /// The listener is removed in finally so that it does not stay registered when the action
        /// throws. The text is read only after removal, when nothing more can be written to it.
        /// </summary>
        private static string CaptureDebug(Action action)
        {
            CaptureListener listener = new CaptureListener();
            Trace.Listeners.Add(listener);
            try { action(); }
            finally { Trace.Listeners.Remove(listener); }
            return listener.Text.ToString();
        }

        [Fact]
        public void DumpsAndTimesToDebug()
        {
            object returned = null;
            string text = CaptureDebug(() =>
            {
                // Dump returns its value, so it can sit inside an expression, and writes the label
                // before the value.
                returned = 42.Dump("Answer");
                using (new EasyStopwatch("outer"))
                using (new EasyStopwatch("inner"))
                {
                }
            });

            Assert.Equal(42, returned);
            Assert.Contains("Answer: 42", text);
            // The nesting shows in the markers: the outer stopwatch opens with + and closes with
            // -, the inner with ++ and --, and each close reports its time in ms.
            Assert.Matches(@"\+ outer\s+\+\+ inner\s+-- inner \d+ms\s+- outer \d+ms", text);
        }

        private class RecordingHandler : IExceptionHandler
        {
            public Exception Handled;
            public void HandleException(Exception ex) { Handled = ex; }
        }

        [Fact]
        public void RegistersExceptionHandlersByProduct()
        {
            RecordingHandler first = new RecordingHandler();
            RecordingHandler second = new RecordingHandler();
            ExceptionHandler.RegisterInstance("Proofs", first);
            // A second registration for the same product replaces the first, so GetInstance
            // returns the second handler.
            ExceptionHandler.RegisterInstance("Proofs", second);

            Assert.True(ExceptionHandler.HasInstance("Proofs"));
            Assert.Same(second, ExceptionHandler.GetInstance("Proofs"));
            Assert.False(ExceptionHandler.HasInstance("Unregistered"));
            // An unknown product gives null rather than throwing.
            Assert.Null(ExceptionHandler.GetInstance("Unregistered"));
        }

        [Fact]
        public void LogsExceptionsToFilesAndPurgesThem()
        {
            using (TempFolder data = new TempFolder("XDG_DATA_HOME"))
            {
                ErrorLogger logger = new ErrorLogger(Path.Combine("Dravidor", "Proofs"));
                logger.LogException(new InvalidOperationException("disk full"));

                string folder = Path.Combine(data.Path, "Dravidor", "Proofs");
                // Exactly one log file is expected beneath the temporary folder, in the relative
                // folder passed to the logger, and its name ends with a space and the extension.
                string file = Directory.GetFiles(folder).Single();
                Assert.EndsWith(" " + ErrorLogger.EXTENSION, file);
                Assert.Contains("InvalidOperationException: disk full", File.ReadAllText(file));

                logger.PurgeBefore(DateTime.Now.AddDays(-1));
                Assert.True(File.Exists(file));
                logger.PurgeBefore(DateTime.Now.AddMinutes(1));
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void LoadsAnAssemblyLyingBesideTheLibrary()
        {
            const string name = "Dravidor.Business.Probe";
            using (TempFolder folder = new TempFolder())
            {
                // The runtime and the test host look in the test's own folder, so a copy of the
                // library in another folder is the one whose workaround is tried.
                string library = Path.Combine(folder.Path, Path.GetFileName(s_libraryPath));
                string probe = Path.Combine(folder.Path, name + ".dll");
                File.Copy(s_libraryPath, library);
                PersistedAssemblyBuilder builder = new PersistedAssemblyBuilder(new AssemblyName(name), typeof(object).Assembly);
                builder.DefineDynamicModule(name).DefineType("Probe", TypeAttributes.Public).CreateType();
                builder.Save(probe);
                Assert.Throws<FileNotFoundException>(() => Assembly.Load(name));

                // The copy is loaded in its own context, and Init is reached through reflection on
                // that copy, so it is the copy's type that runs rather than the one already loaded
                // with the test.
                Assembly copy = new AssemblyLoadContext("Workaround").LoadFromAssemblyPath(library);
                copy.GetType(typeof(SerializationWorkaround).FullName).GetMethod("Init").Invoke(null, null);

                Assembly loaded = Assembly.Load(name);
                Assert.Equal(probe, loaded.Location);
                Assert.NotNull(loaded.GetType("Probe"));
                Assert.Throws<FileNotFoundException>(() => Assembly.Load("Dravidor.Business.Nowhere"));

                string other = Path.Combine(folder.Path, "other", "Dravidor.Business.Elsewhere.dll");
                Directory.CreateDirectory(Path.GetDirectoryName(other));
                builder = new PersistedAssemblyBuilder(new AssemblyName("Dravidor.Business.Elsewhere"), typeof(object).Assembly);
                builder.DefineDynamicModule("Elsewhere").DefineType("Probe", TypeAttributes.Public).CreateType();
                builder.Save(other);
                // An assembly already loaded in another context is returned by its full name, and
                // repeat loads give the same instance each time.
                Assembly elsewhere = new AssemblyLoadContext("Elsewhere").LoadFromAssemblyPath(other);
                Assert.Same(elsewhere, Assembly.Load(elsewhere.FullName));
                Assert.Same(elsewhere, Assembly.Load(elsewhere.FullName));
            }
        }

        private static string ServeOnce(string body, out Task served)
        {
            // Binding to port 0 makes the system pick a free port, and the port is read before the
            // socket is released so that the HTTP listener can claim it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Exactly one request is answered with the body, after which the listener stops. The
            // returned task lets the caller wait for that reply.
            served = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                listener.Stop();
            });
            // Any path under the registered prefix is served, so the file name only makes the
            // address look like an update file.
            return url + "update.txt";
        }

        [Fact]
        public async Task ChecksForAnUpdateOnTheInternet()
        {
            Task served;
            // The body gives the new version, then the 64-bit setup address, then the 32-bit one.
            string url = ServeOnce("9.1.0.0\nhttp://127.0.0.1/setup64.exe\nhttp://127.0.0.1/setup32.exe\n", out served);

            ProgrammeUpdateInfo info = new ProgrammeUpdateChecker().CheckForProgrammeUpdates(
                "Proofs", s_libraryPath, ProgrammeUpdateType.Internet, url, null, 5000);
            await served;

            // The current version is read from the library assembly, and the setup address is
            // chosen by the process bitness.
            Assert.Equal("1.0.0.0", info.CurrentVersion);
            Assert.Equal("9.1.0.0", info.NewVersion);
            Assert.Equal(LibAssemblyExtensions.IsX64 ? "http://127.0.0.1/setup64.exe" : "http://127.0.0.1/setup32.exe", info.Uri);
        }

        [Fact]
        public void ChecksForAnUpdateBySetupFileVersion()
        {
            string newer = typeof(RuntimeTests).Assembly.Location;
            ProgrammeUpdateChecker checker = new ProgrammeUpdateChecker();

            // The test assembly acts as the setup file, and its version is newer than the
            // library's.
            ProgrammeUpdateInfo info = checker.CheckForProgrammeUpdates("Proofs", s_libraryPath, ProgrammeUpdateType.SetupExePath, null, newer, 0);
            Assert.Equal("2.0.0.0", info.NewVersion);
            Assert.Equal(newer, info.Uri);
            Assert.Equal(ProgrammeUpdateType.SetupExePath, info.UpdateType);

            // No update is reported when the setup is the same version, when the file does not
            // exist, or when the update type is None.
            Assert.Null(checker.CheckForProgrammeUpdates("Proofs", s_libraryPath, ProgrammeUpdateType.SetupExePath, null, s_libraryPath, 0));
            Assert.Null(checker.CheckForProgrammeUpdates("Proofs", s_libraryPath, ProgrammeUpdateType.SetupExePath, null, newer + ".missing", 0));
            Assert.Null(checker.CheckForProgrammeUpdates("Proofs", s_libraryPath, ProgrammeUpdateType.None, null, newer, 0));
        }

        [Fact]
        public void ReadsAssemblyFacts()
        {
            Assembly assembly = typeof(RuntimeTests).Assembly;

            Assert.Equal(new Version(2, 0, 0, 0), assembly.GetVersion());
            Assert.Equal("Dravidor", assembly.GetCompany());
            Assert.Equal("Proofs", assembly.GetProduct());
            Assert.Equal("Dravidor.Proofs", assembly.GetCompanyDotProduct());
            Assert.Equal("Copyright Dravidor", assembly.GetCopyright());
            // The modified date is the assembly file's last write time in local time.
            Assert.Equal(File.GetLastWriteTime(assembly.Location), assembly.GetDateModified());
            Assert.Equal(IntPtr.Size == 8, LibAssemblyExtensions.IsX64);
            Assert.Equal(IntPtr.Size == 8 ? "64-bit" : "32-bit", LibAssemblyExtensions.Get32bitOr64bit());
            // XP is reported only on Windows with major version 5.
            Assert.Equal(OperatingSystem.IsWindows() && Environment.OSVersion.Version.Major == 5, LibAssemblyExtensions.IsWinXP);
        }

        [Fact]
        public void MissingAssemblyFactsAreEmptyAndTheDotIsLeftOut()
        {
            AssemblyBuilder builder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Dravidor.Business.NoFacts"), AssemblyBuilderAccess.Run);
            // Without company and product attributes both results are empty.
            Assert.Equal(string.Empty, builder.GetCompanyDotProduct());
            Assert.Equal(string.Empty, builder.GetCopyright());

            builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyProductAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "Proofs" }));
            // With only a product, the dot before it is left out.
            Assert.Equal("Proofs", builder.GetCompanyDotProduct());
        }

        private class BizDisplayNameAttribute : LocalisedDisplayNameAttribute
        {
            /// <summary>
            /// Display names come from the StringsBiz resources, looked up by the given resource
            /// name.
            /// </summary>
            public BizDisplayNameAttribute(string resourceName) : base(StringsBiz.ResourceManager, resourceName) { }
        }

        private class Answer
        {
            [BizDisplayName("Yes")]
            public bool Agreed { get; set; }
        }

        [Fact]
        public void LocalisesDisplayNames()
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Answer));
            // TypeDescriptor picks up the attribute, so the property shows the localised text.
            Assert.Equal("Yes", properties["Agreed"].DisplayName);
            // A resource name that is not present gives a null display name.
            Assert.Null(new BizDisplayNameAttribute("NoSuchText").DisplayName);
        }
    }
}
