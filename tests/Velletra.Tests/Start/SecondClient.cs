using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Velletra.Tests.Start
{
    /// <summary>
    /// Bob, another member of the demo space, on a full client of his own: the example program in a
    /// second process (the engine stand-in is process-wide) against the running program's server
    /// stand-in and the system proxy this process points at, driven through the example's commands
    /// on its standard input. While it waits for an answer the running program keeps running frames.
    /// </summary>
    public sealed class SecondClient : IDisposable
    {
        public const string Email = "bob@example.com";
        public const string Password = "bob-pass";

        /// <summary>What Bob's program logged as exceptions (its error output).</summary>
        public readonly ConcurrentQueue<string> Exceptions = new ConcurrentQueue<string>();
        private readonly RunningProgram program;
        private readonly Process process;
        private readonly ConcurrentQueue<string> answers = new ConcurrentQueue<string>();

        /// <summary>Starts Bob's program (he is a seeded member of the demo space), signs him in and joins him.</summary>
        public SecondClient(RunningProgram program)
        {
            this.program = program;
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "Velletra.Example.dll"), $"priravik://127.0.0.1:{program.Port}/open",
                "--profile", Directory.CreateTempSubdirectory("velletra-bob").FullName })
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) answers.Enqueue(e.Data); };
            // An exception it logs, thrown or caught and logged with an error (its type's line, as "System.NullReferenceException: ...").
            process.ErrorDataReceived += (s, e) => { if (e.Data != null && (e.Data.StartsWith("[Exception]") || System.Text.RegularExpressions.Regex.IsMatch(e.Data, @"^[\w.]+Exception: "))) Exceptions.Enqueue(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            try
            {
                Do("type Email " + Email);
                Do("type Password " + Password);
                Do("click Sign In");
                Do("click Close");
                Do("click Demo Space");
                Do("wait Exit Space");
                Do("wait Controls");
                Do("click Close");
            }
            catch
            {
                // No using statement holds it yet.
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Sends one of the example's commands and waits for its answer (a click, typing or wait
        /// itself waits up to a minute for its control or text); fails when the answer is a "no".
        /// </summary>
        public string Do(string command)
        {
            var verb = command.Split(' ')[0];
            // The answer's first word for each command; anything else on the output is the program's log.
            var replies = verb == "click" ? new[] { "clicked ", "no button " } : verb == "type" ? new[] { "typed into ", "no field " }
                : verb == "wait" ? new[] { "shown ", "no text " } : verb == "highlighted" ? new[] { "highlighted ", "no highlight" } : new[] { verb + " " };
            answers.Clear();
            process.StandardInput.WriteLine(command);
            string answer = null;
            bool Answered()
            {
                while (answer == null && answers.TryDequeue(out var line))
                {
                    if (replies.Any(line.StartsWith))
                        answer = line;
                }
                return answer != null;
            }
            Assert.True(program.RunUntil(Answered, 90), $"{command}: no answer from Bob's program{(process.HasExited ? " (it ended)" : "")}");
            Assert.False(answer.StartsWith("no "), command + ": " + answer);
            return answer;
        }

        /// <summary>Quits Bob's program as he does and checks that it logged no exception.</summary>
        public void Quit()
        {
            process.StandardInput.WriteLine("quit");
            Assert.True(program.RunUntil(() => process.HasExited, 60), "Bob's program did not quit");
            process.WaitForExit();
            Assert.True(Exceptions.IsEmpty, string.Join("\n", Exceptions));
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill(true);
            process.Dispose();
        }
    }
}
