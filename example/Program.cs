using System;
using System.Globalization;
using System.Linq;
using Affdex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: makes the GameManager, loads a scene, and runs frames, feeding the camera, clicks,
// typed text and keys from its input, one step a line (see README.md).
public static class Exemplo
{
    public static void Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCENE < input");
            Environment.Exit(2);
        }
        Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null) Step(line);
        Finish();
    }

    // Makes the GameManager with `game`, as the game's first scene does, and loads the scene.
    public static void Start(string cena)
    {
        Engine.Reset();
        Engine.SceneBuilder = Cenas.Build;
        var gameManager = new GameObject("GameManager");
        var jogo = gameManager.AddComponent<game>();
        Cenas.Fill(jogo);
        jogo.gameManager = gameManager;
        SceneManager.LoadScene(cena);
        Frame();
    }

    // Runs frames until no coroutine or web request waits, within a bound.
    public static void Finish() { Engine.RunUntilIdle(3000); }

    public static void Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        int n = 0;
        bool contado = words.Length > 1 && int.TryParse(words[1], out n);
        int vezes = contado ? n : 1;
        switch (words[0])
        {
            case "face":
                var face = Face(words.Skip(contado ? 2 : 1));
                for (int i = 0; i < vezes; i++) { Camera()?.Hand(face); Frame(); }
                break;
            case "noface":
                for (int i = 0; i < vezes; i++) { Camera()?.Hand(null); Frame(); }
                break;
            case "click":
                var button = GameObject.Find(words[1]);
                EventSystem.current.SetSelectedGameObject(button);
                button.GetComponent<Button>().onClick.Invoke();
                Frame();
                break;
            case "call":
                var parts = words[1].Split('.');
                var type = typeof(game).Assembly.GetType(parts[0]);
                var script = UnityEngine.Object.FindObjectsOfType(type).First();
                type.GetMethod(parts[1]).Invoke(script, null);
                Frame();
                break;
            case "type":
                GameObject.Find(words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2));
                Frame();
                break;
            case "key":
                Engine.Hold(Enum.Parse<KeyCode>(words[1]));
                Frame();
                break;
            case "frames":
                for (int i = 0; i < vezes; i++) Frame();
                break;
            case "seconds":
                float segundos = float.Parse(words[1], CultureInfo.InvariantCulture);
                for (float t = 0; t < segundos; t += Engine.FrameStep) Frame();
                break;
            default:
                Console.Error.WriteLine("unknown step: " + line);
                break;
        }
    }

    // One frame; where it loaded a scene, one more, so that the new scene's scripts have started.
    static void Frame()
    {
        string cena = SceneManager.GetActiveScene().name;
        Engine.Frame();
        if (SceneManager.GetActiveScene().name != cena) Engine.Frame();
    }

    static CameraInput Camera() { return UnityEngine.Object.FindObjectOfType<CameraInput>(); }

    // A face whose emotions and expressions are given as Name=score (Affdex names), the others 0.
    static FaceData Face(System.Collections.Generic.IEnumerable<string> scores)
    {
        var valores = scores.Select(s => s.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));
        float Valor(string nome) => valores.TryGetValue(nome, out float v) ? v : 0f;
        return new FaceData
        {
            emotions = Enum.GetValues<Emotions>().Select(e => new EmotionPoint { emotion = e, value = Valor(e.ToString()) }).ToArray(),
            expressions = Enum.GetValues<Expressions>().Select(e => new ExpressionPoint { expression = e, value = Valor(e.ToString()) }).ToArray(),
            featurePoints = new FeaturePoint[0],
        };
    }
}
