// Stand-in for the research web server (api/face_emotion3.php, api/face_adivinha.php and the dashboard's
// unity.php and unity2.php) and for the online form service (…/formResponse). It keeps what it takes in
// memory and prints each request it stores.
//   dotnet run --project stubs/EmotionsServer -- PORT
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public sealed class EmotionsServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly object guard = new object();

    // What was stored: the form's responses, the face_emotion3 records and the face_adivinha answers.
    public readonly List<NameValueCollection> Formularios = new List<NameValueCollection>();
    public readonly List<NameValueCollection> Registros = new List<NameValueCollection>();
    public readonly List<NameValueCollection> Respostas = new List<NameValueCollection>();

    public EmotionsServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        using (new EmotionsServer(port))
        {
            Console.WriteLine("research server stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            int status = 200;
            string body;
            lock (guard) body = Answer(context.Request, ref status);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(HttpListenerRequest request, ref int status)
    {
        string path = request.Url.AbsolutePath;
        if (request.HttpMethod == "POST")
        {
            NameValueCollection form;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            if (path.EndsWith("/formResponse")) return Store(Formularios, Only(form, k => k.StartsWith("entry.")), path);
            if (path == "/api/face_emotion3.php") return Store(Registros, form, path);
            if (path == "/api/face_adivinha.php") return Store(Respostas, Only(form, k => k == "resposta" || k == "paciente"), path);
        }
        else if (path == "/web/dash/controller/unity.php") return Registros.Count.ToString();
        else if (path == "/web/dash/controller/unity2.php")
            return string.Join("\n", Registros.GroupBy(r => r["emocao"]).Select(g => g.Key + ": " + g.Count()));
        status = 404;
        return "not found";
    }

    static NameValueCollection Only(NameValueCollection form, Func<string, bool> keep)
    {
        var kept = new NameValueCollection();
        foreach (string key in form.AllKeys.Where(k => k != null && keep(k))) kept.Add(key, form[key]);
        return kept;
    }

    static string Store(List<NameValueCollection> store, NameValueCollection record, string path)
    {
        store.Add(record);
        Console.WriteLine("stored " + path + ": " + string.Join("&", record.AllKeys.Select(k => k + "=" + record[k])));
        return "ok";
    }

    public void Dispose() { listener.Close(); }
}
