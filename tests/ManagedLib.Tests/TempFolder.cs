/*
 * Gives each test a uniquely named directory under the system temp path, deleted with all its
 * contents on Dispose. It also finds a free loopback port for the test servers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// SCLineInit is static and the stand-in servers listen on ports: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ManagedLib.Tests
{
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens, so the name is valid as a single path
        /// segment.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public static int FreePort()
        {
            // Port 0 asks the system for a free port, which is read and released before it is
            // returned.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The recursive delete also removes the files the test wrote.
            Directory.Delete(Path, true);
        }
    }
}
