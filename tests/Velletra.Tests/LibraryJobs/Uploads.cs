using System;
using System.IO;
using Velletra.Example;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LibraryJobs
{
    /// <summary>
    /// A user's uploads to a library: its Add File picks the file through the system proxy (the
    /// stand-in answers with the file named last). Made before the program, which connects to the
    /// proxy as it starts.
    /// </summary>
    public sealed class Uploads : IDisposable
    {
        private readonly SystemProxyHost proxy;
        private readonly string dir = Directory.CreateTempSubdirectory("velletra-upload").FullName;

        public Uploads()
        {
            proxy = new SystemProxyHost(0, new FilePicker(null, Path.Combine(dir, "picks.txt")));
            proxy.Start();
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, proxy.Port.ToString());
        }

        /// <summary>
        /// Clicks the open library's Add File, picks the file and waits until the library shows the
        /// uploaded object's tile (by its name) where its upload's tile (by the file's name) was.
        /// </summary>
        public void AddFile(RunningProgram program, string file, byte[] content)
        {
            Pick(file, content);
            Assert.True(ScreenReader.Click("Add File"), program.Screen);
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button " + Path.GetFileNameWithoutExtension(file) + "]") && !program.Screen.Contains("[button " + file + "]")), program.Screen);
        }

        /// <summary>Writes the file and makes it what the proxy answers the next pick with.</summary>
        public void Pick(string file, byte[] content)
        {
            var path = Path.Combine(dir, file);
            File.WriteAllBytes(path, content);
            File.WriteAllText(Path.Combine(dir, "picks.txt"), path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, null);
            proxy.Dispose();
        }
    }
}
