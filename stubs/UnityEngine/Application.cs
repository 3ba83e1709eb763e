// Stand-in of the Unity engine: Application (scene loading through EngineHost, quitting, paths),
// the coroutine waits (WaitForSeconds, AsyncOperation), WWW for local files only, and Debug.Log
// writing to standard output.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isMobilePlatform
        {
            get { return false; }
        }

        // $HOME/.local/share/Chess, made on first use.
        public static string persistentDataPath
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Directory.CreateDirectory(Path.Combine(home, ".local", "share", "Chess")).FullName;
            }
        }

        // Ends the host's frame loop.
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        // The scene the host registered under that name replaces this one at the end of the frame.
        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestLoad(name, operation);
            return operation;
        }
    }

    // A coroutine yielding it resumes once it is done.
    public class AsyncOperation
    {
        internal bool isDone;
    }

    // A coroutine yielding it resumes in the first frame where Time.time has advanced that much.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Reads file URLs (and plain paths) from disk at once; there is no network.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            bytes = new byte[0];
            bool isUri = Uri.TryCreate(url, UriKind.Absolute, out Uri uri);
            if (isUri && !uri.IsFile)
            {
                error = "no network";
                return;
            }
            string path = isUri ? uri.LocalPath : url;
            try
            {
                bytes = File.ReadAllBytes(path);
                name = Path.GetFileNameWithoutExtension(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        readonly string name;

        public bool isDone
        {
            get { return true; }
        }

        public string error { get; }

        public byte[] bytes { get; }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8) { name = name };
                t.LoadImage(bytes);
                return t;
            }
        }

        // The bytes are read at once and held by no native handle, so there is nothing to free.
        public void Dispose()
        {
        }
    }

    public static class Debug
    {
        // One line of message.ToString(); an exception prints with its stack trace.
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
