using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the example program: a scene loaded from its scene table and driven by input lines.
public sealed class Jogo
{
    public readonly List<string> Linhas = new List<string>();

    // Requests stay on this machine: by default they go to a local port where nothing listens.
    static Jogo() { Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + PortaLivre()); }

    public Jogo(string cena)
    {
        // Each run gathers the output lines in its own list.
        Engine.Output = Linhas.Add;
        Exemplo.Start(cena);
    }

    public Jogo Passos(params string[] linhas)
    {
        foreach (var linha in linhas) Exemplo.Step(linha);
        return this;
    }

    public Jogo Fim()
    {
        Exemplo.Finish();
        return this;
    }

    public string Cena { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// A null sprite gives null, which the tests read as nothing shown.
    /// </summary>
    public string Imagem(string nome) { return GameObject.Find(nome).GetComponent<Image>().sprite?.name; }
    public string Texto(string nome) { return GameObject.Find(nome).GetComponent<Text>().text; }
    public bool Tocou(string som) { return Linhas.Contains("sound: " + som); }

    public static int PortaLivre()
    {
        // Port 0 lets the system pick a free port.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int porta = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return porta;
    }

    // Runs the body with a setting set, and puts it back after.
    public static void Com(string variavel, string valor, Action corpo)
    {
        // If the setting was unset, antes is null, and setting null removes it again.
        string antes = Environment.GetEnvironmentVariable(variavel);
        Environment.SetEnvironmentVariable(variavel, valor);
        try { corpo(); }
        finally { Environment.SetEnvironmentVariable(variavel, antes); }
    }
}
