using System;
using System.IO;

namespace Dravidor.Business.Tests
{
    /// <summary>
    /// A new temporary folder, optionally set as an XDG folder variable, which is how .NET on
    /// Linux finds the user's application data folders; both are undone on Dispose.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        private readonly string m_variable;
        private readonly string m_oldValue;

        public string Path { get; private set; }

        public TempFolder(string variable = null)
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Dravidor.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            m_variable = variable;
            if (variable == null) return;
            m_oldValue = Environment.GetEnvironmentVariable(variable);
            Environment.SetEnvironmentVariable(variable, Path);
        }

        public void Dispose()
        {
            if (m_variable != null) Environment.SetEnvironmentVariable(m_variable, m_oldValue);
            Directory.Delete(Path, true);
        }
    }
}
