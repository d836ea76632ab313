/*
 * Runs stubs/pga309/pga309.py as a child process over an image written to a temp file, opens a
 * PgaReader on the port name the script prints and installs it as BaseMemory's reader. Word reads
 * the file back, so tests see what reached the image. Parallel tests are turned off for the
 * assembly because every test replaces BaseMemory's reader through the same static call.
 */
using System;
using System.Diagnostics;
using System.IO;
using BaseSensor_ns;
using Oblador.PGASensor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CorrectZeroPGAI.Tests
{
    /// <summary>
    /// The PGA309 stand-in (stubs/pga309) on an image the test writes, with a PgaReader opened on it
    /// and handed to BaseMemory as Program does.
    /// </summary>
    sealed class Pga309 : IDisposable
    {
        private static readonly string Root = FindRoot();
        private readonly Process stub;
        public readonly string ImagePath = Path.GetTempFileName();
        public readonly PgaReader Reader;

        public Pga309(byte[] image, int tempAdc = 0)
        {
            File.WriteAllBytes(ImagePath, image);
            stub = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\" --temp {2}", Path.Combine(Root, "stubs/pga309/pga309.py"), ImagePath, tempAdc))
                { UseShellExecute = false, RedirectStandardOutput = true });
            // The script's first output line is the port name; this blocks until it is printed.
            Reader = new PgaReader(stub.StandardOutput.ReadLine());
            Reader.Open();
            BaseMemory.setReader(Reader);
        }

        /// <summary>
        /// The sample image of stubs/pga309, changed through EepromData and built anew.
        /// </summary>
        public static byte[] Sample(Action<EepromData> change = null)
        {
            var bytes = File.ReadAllBytes(Path.Combine(Root, "stubs/pga309/oblador15.bin"));
            if (change == null)
                return bytes;
            // Parse and getBinaryData go through BaseMemory, so a reader made without a port is
            // installed first; it replaces any reader a live Pga309 had set.
            BaseMemory.setReader(new PgaReader());
            var data = EepromData.Parse(new MemoryStream(bytes));
            change(data);
            ((MemoryStream)data.getBinaryData()).ToArray().CopyTo(bytes, 0);
            return bytes;
        }

        public ushort Word(int address)
        {
            var image = File.ReadAllBytes(ImagePath);
            // Two bytes at a byte offset in the machine's byte order, so Word(18) is bytes 18 and
            // 19.
            return BitConverter.ToUInt16(image, address);
        }

        /// <summary>
        /// The reader closes before the script is killed, and WaitForExit lets the process release
        /// the image before the file is deleted.
        /// </summary>
        public void Dispose()
        {
            Reader.Dispose();
            stub.Kill();
            stub.WaitForExit();
            File.Delete(ImagePath);
        }

        private static string FindRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until the stubs folder is found;
            // TrimEnd('/') makes GetDirectoryName drop a whole folder rather than only a trailing
            // slash.
            while (!File.Exists(Path.Combine(dir, "stubs/pga309/pga309.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }
}
