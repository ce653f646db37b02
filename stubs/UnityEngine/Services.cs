// Stand-in for the Unity engine (not Unity itself): the simulated clock, waits, input set by the
// host, the application's services, logging and a blank screenshot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>A simulated clock that the host's frames advance; never the wall clock.</summary>
    public static class Time
    {
        static float scale = 1;

        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            realtimeSinceStartup += step;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = unscaledDeltaTime = 0;
            time = realtimeSinceStartup = 0;
        }
    }

    /// <summary>Waits in scaled time, so it never ends while timeScale is 0.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SystemLanguage { English, Japanese, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Every address given to OpenURL, in order; there is no browser here.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>From the current culture, which LANG sets.</summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>The mouse as the host sets it: a press lasts for the next frame only.</summary>
    public static class Input
    {
        static int downFrame = -1;

        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && downFrame == Engine.Frame;
        }

        public static void Press(Vector3 position)
        {
            mousePosition = position;
            downFrame = Engine.Frame + 1;
        }

        internal static void Reset()
        {
            downFrame = -1;
            mousePosition = new Vector3();
        }
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded here, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: writes a black PNG of the screen's size under
        /// persistentDataPath, as Unity does on mobile.</summary>
        public static void CaptureScreenshot(string filename)
        {
            int width = Screen.width, height = Screen.height;
            using (MemoryStream pixels = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                {
                    byte[] row = new byte[1 + width * 3];
                    for (int y = 0; y < height; y++)
                        z.Write(row, 0, row.Length);
                }
                using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, filename)))
                {
                    file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                    byte[] header = new byte[13];
                    WriteInt(header, 0, width);
                    WriteInt(header, 4, height);
                    header[8] = 8;
                    header[9] = 2;
                    Chunk(file, "IHDR", header);
                    Chunk(file, "IDAT", pixels.ToArray());
                    Chunk(file, "IEND", new byte[0]);
                }
            }
        }

        static void Chunk(Stream output, string type, byte[] data)
        {
            byte[] block = new byte[data.Length + 12];
            WriteInt(block, 0, data.Length);
            for (int i = 0; i < 4; i++)
                block[4 + i] = (byte)type[i];
            Array.Copy(data, 0, block, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < block.Length - 4; i++)
            {
                crc ^= block[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(block, block.Length - 4, (int)~crc);
            output.Write(block, 0, block.Length);
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
