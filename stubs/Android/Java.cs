// Stands in for the Java.* types of Mono.Android: threads, classes, files, and URL connections
// (handed on to HttpClient).
using System;
using System.IO;
using System.Net.Http;

namespace Java.Lang
{
    public class Thread
    {
        readonly System.Threading.Thread thread;

        Thread(System.Threading.Thread thread) => this.thread = thread;

        public static Thread CurrentThread() => new Thread(System.Threading.Thread.CurrentThread);

        /// <summary>An interrupted thread's next Sleep throws InterruptedException.</summary>
        public void Interrupt() => thread.Interrupt();

        public static void Sleep(long millis)
        {
            try { System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis)); }
            catch (System.Threading.ThreadInterruptedException) { throw new InterruptedException(); }
        }
    }

    public class InterruptedException : Exception { }

    public class Class
    {
        Class(Type type) => Type = type;

        internal Type Type { get; }

        public static Class FromType(Type type) => new Class(type);
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) => Path = path;

        public string Path { get; }

        public override string ToString() => Path;
    }
}

namespace Java.Net
{
    public class URL
    {
        readonly string spec;

        public URL(string spec) => this.spec = spec;

        public HttpURLConnection OpenConnection() => new HttpURLConnection(spec);
    }

    public class HttpURLConnection
    {
        static readonly HttpClient Http = new HttpClient();
        readonly string url;
        HttpResponseMessage response;

        internal HttpURLConnection(string url) => this.url = url;

        /// <summary>Sends the GET and reads the headers; the body is read through InputStream.</summary>
        public void Connect() =>
            response = Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();

        public int ContentLength => (int)(response.Content.Headers.ContentLength ?? -1);

        public void Disconnect() => response?.Dispose();

        /// <summary>
        /// Connect must be called first here, as InputStream reads the response it stored; Java's
        /// getInputStream connects on its own.
        /// </summary>
        public Stream InputStream =>
            response.IsSuccessStatusCode
                ? response.Content.ReadAsStreamAsync().GetAwaiter().GetResult()
                : throw new IOException($"{url}: {(int)response.StatusCode}");
    }
}
