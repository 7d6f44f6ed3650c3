/*
 * Runs the solnebex entry point in-process with a space-split argument string and checks the
 * returned exit code. Each test instance writes its job file into its own temporary directory,
 * which Dispose deletes. The queuing tests start a StubServer on a free loopback port and inspect
 * what it received.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using TranscodeServerStub;
using Xunit;

namespace Solnebex.Tests
{
    public class SolnebexTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "solnebex-" + Guid.NewGuid().ToString("N"));

        public SolnebexTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        static int Run(string args)
        {
            var main = Assembly.Load("solnebex").EntryPoint;
            return (int)main.Invoke(null, new object[] { args.Split(' ') });
        }

        string JobFile(string content)
        {
            var path = Path.Combine(_dir, "job.xml");
            File.WriteAllText(path, content);
            return path;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Binding to port 0 makes the OS pick a free port; stopping the listener releases it
            // for the stub or a refused connection.
            listener.Stop();
            return port;
        }

        [Theory]
        [InlineData("-queue {file}")]
        [InlineData("-queue {file}.missing -ipaddress 127.0.0.1")]
        [InlineData("-queue {file} -ipaddress 127.0.0.300")]
        [InlineData("-queue {file} -ipaddress 127.0.0.1 -port 1301x")]
        public void BadArgumentsExitWith6(string args)
        {
            // Every case gets the same job file, so code 6 comes from the arguments: a missing
            // -ipaddress, a missing file, octet 300, or a non-numeric port.
            Assert.Equal(6, Run(args.Replace("{file}", JobFile("<cnpsXML />"))));
        }

        // The form without -port ends in the address with the joined string's trailing space.
        [Theory]
        [InlineData("not xml", "", 1)]
        [InlineData("<job />", " -port {port}", 2)]
        [InlineData("<cnpsXML />", " -port {port}", 3)]
        public void FailuresAfterParsingExitWithTheirCode(string content, string port, int expected)
        {
            // With "<job />", this gives "-queue path -ipaddress localhost -port N", with nothing
            // listening on N, and the expected code is 2.
            var args = "-queue " + JobFile(content) + " -ipaddress localhost" + port.Replace("{port}", FreePort().ToString());
            Assert.Equal(expected, Run(args));
        }

        [Theory]
        [InlineData("<cnpsXML TaskType=\"JobCommand\"><Sources /></cnpsXML>", "localhost", "job.xml")]
        [InlineData("<cnpsXML JobName=\"Nightly\" />", "127.0.0.1", "Nightly")]
        public void QueuesTheJobFileToTheController(string content, string address, string jobName)
        {
            var port = FreePort();
            using (var server = new StubServer(0, port))
            {
                server.Start();
                Assert.Equal(0, Run("-queue " + JobFile(content) + " -ipaddress " + address + " -port " + port));
                // The expected JobName is the file's JobName attribute if present, otherwise
                // "job.xml". TaskType must read JobQueue even when the file said JobCommand.
                var job = Assert.Single(server.GetJobs());
                Assert.Equal(jobName, job.JobName);
                Assert.Equal("JobQueue", job.Document.DocumentElement.GetAttribute("TaskType"));
            }
        }
    }
}
