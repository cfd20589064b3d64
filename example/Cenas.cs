/*
 * Builds the game's scenes without the Unity editor. A static table maps each scene name to an
 * action that creates that scene's GameObjects, and Build runs the action for the name it is
 * given. Camera scenes are registered through Fase, which adds a Detector object, a Quad whose
 * ViewCam is wired to the CameraInput, the scene's script, and Image objects by name. Script and
 * Button put a component on a new GameObject and pass it to Fill, which sets the empty inspector
 * fields to placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Affdex;
using UnityEngine;
using UnityEngine.UI;

// The scene table of ../shared/JOBS.md: each scene's scripts and the objects they look up by name,
// with blank placeholders for what Unity's inspector fills. No art, no layout.
public static class Cenas
{
    /// <summary>
    /// The same six names serve as Button object names in treino3 and the final-* scenes, and, with
    /// a "b" in front, as the bar image names of the *3 scenes.
    /// </summary>
    static readonly string[] emocoes = { "alegria", "tristeza", "raiva", "medo", "desgosto", "surpresa" };

    /// <summary>
    /// Each value creates its scene's objects anew whenever it runs, so returning to a scene gives
    /// it fresh objects.
    /// </summary>
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();

    static Cenas()
    {
        foreach (var cena in new[] { "inicio", "seleciona", "tseleciona", "fases", "ajuda", "sobre", "equipe", "finalt", "louse", "final_egito", "final_tailandia", "mapa-final" })
            table[cena] = () => Script<controles>();
        foreach (var cena in new[] { "final", "final2", "final3", "final4", "final5", "final6" })
            table[cena] = () => { Script<senha>(); Script<controles>(); };
        for (int i = 1; i <= 6; i++) table["mapa" + i] = () => Script<mapa>();
        // The chained assignment makes both keys hold one and the same delegate.
        table["treino1"] = table["treino2"] = () => Script<next>();
        table["treino3"] = () =>
        {
            Script<next>();
            Objects<Image>("expressao");
            foreach (var emocao in emocoes) Button<treino3>(emocao);
        };
        for (int i = 4; i <= 9; i++)
            table["treino" + i] = () => { Script<dicasv>(); Script<Gif>().gameObject.AddComponent<RawImage>(); };
        table["stats"] = () => { Script<stats2>(); Script<status>(); };

        Fase<Listener>("alegria", "personagem", "barra");
        Fase<surpresa>("surpresa", "personagem", "barra");
        Fase<raiva>("raiva", "personagem", "barra");
        Fase<tristeza>("tristeza", "personagem", "barra");
        Fase<desgosto>("desgosto", "personagem", "barra");
        Fase<medo>("medo", "personagem", "barra");

        // For example, this gives balegria, btristeza, braiva, bmedo, bdesgosto and bsurpresa.
        var barras = emocoes.Select(e => "b" + e).ToArray();
        Fase<alegria3>("alegria3", barras);
        Fase<tristeza3>("tristeza3", barras);
        Fase<raiva3>("raiva3", barras);
        Fase<medo3>("medo3", barras);
        Fase<desgosto3>("desgosto3", barras);
        Fase<surpresa3>("surpresa3", barras);

        // Worked example: personagem, banana1 to banana6, then macaco1 to macaco6, which makes 13
        // images in all.
        var mapa = Nomes("personagem", "banana", 6).Concat(Nomes(null, "macaco", 6)).ToArray();
        Fase<alegriamapa>("mapa-alegria", mapa);
        Fase<raivamapa>("mapa-raiva", mapa);
        Fase<surpresamapa>("mapa-surpresa", mapa);
        Fase<desgostomapa>("mapa-desgosto", mapa);
        Fase<tristezamapa>("mapa-tristeza", mapa);
        Fase<medomapa>("mapa-medo", mapa);

        Fase<jogo7_alegria>("jogo7_alegria", Nomes("personagem", "banana", 5));
        Fase<pescaria>("jogo2-alegria", Nomes("personagem", "peixe", 6));
        Fase<baloes>("jogo2-raiva", Nomes("personagem", "balao", 6));
        Fase<ratos>("jogo3-desgosto", Nomes("personagem", "rato", 6));
        Fase<vagalume>("jogo4-surpresa", Nomes("personagem", "vagalume", 6).Concat(Nomes(null, "v", 6)).ToArray());
        Fase<moedas>("jogo5-tristeza", Nomes("personagem", "moeda", 6).Concat(Nomes(null, "v", 6)).ToArray());
        Fase<fantasmas>("jogo6-medo", Nomes("personagem", "fantasma", 6).Concat(Nomes(null, "v", 6)).ToArray());

        var mundo = Nomes(null, "banana", 6).Concat(Nomes(null, "michel", 6)).ToArray();
        Fase<alegria_deserto>("alegria_deserto", mundo);
        Fase<surpresa_lake>("surpresa_lake", mundo);
        Fase<adivinha>("adivinhar", "personagem", "barra", "emocao");

        foreach (var cena in new[] { "final-a", "final-s", "final-m", "final-r", "final-d", "final-t" })
            table[cena] = () => { foreach (var emocao in emocoes) Button<resposta>(emocao); };
    }

    // Builds the scene of that name; SceneManager.LoadScene calls it through the engine stand-in.
    public static void Build(string cena)
    {
        // SwitchScene has already dropped the old objects and set the active scene before calling
        // this, so an unknown name leaves an empty scene under that name.
        if (table.TryGetValue(cena, out var build)) build();
        else Engine.Output("no such scene: " + cena);
    }

    // A camera scene: the Detector with its CameraInput, a quad that shows it, the script and its images.
    static void Fase<T>(string cena, params string[] imagens) where T : ImageResultsListener, new()
    {
        // Nothing is created when Fase is called; the objects exist only once Build runs this
        // action.
        table[cena] = () =>
        {
            var camera = new GameObject("Detector");
            var input = camera.AddComponent<CameraInput>();
            camera.AddComponent<Detector>();
            var quad = new GameObject("Quad");
            quad.AddComponent<MeshRenderer>();
            quad.AddComponent<ViewCam>().cameraInput = input;
            // Detector is the first object of the scene, so FindObjectOfType<CameraInput> finds
            // its input before any the script may add.
            Script<T>();
            Objects<Image>(imagens);
        };
    }

    /// <summary>
    /// Returns nome1 to nome{quantos}, preceded by primeiro unless it is null. For example,
    /// ("personagem", "peixe", 6) gives personagem, peixe1 to peixe6, and a quantos of 0 gives at
    /// most primeiro.
    /// </summary>
    static string[] Nomes(string primeiro, string nome, int quantos)
    {
        var nomes = Enumerable.Range(1, quantos).Select(i => nome + i);
        return (primeiro == null ? nomes : nomes.Prepend(primeiro)).ToArray();
    }

    static T Script<T>() where T : MonoBehaviour, new()
    {
        var script = new GameObject(typeof(T).Name).AddComponent<T>();
        Fill(script);
        return script;
    }

    static void Objects<T>(params string[] nomes) where T : Component, new()
    {
        // An empty list adds nothing; each name gets its own GameObject holding a Transform and T.
        foreach (var nome in nomes) new GameObject(nome).AddComponent<T>();
    }

    static void Button<T>(string nome) where T : MonoBehaviour, new()
    {
        var button = new GameObject(nome);
        button.AddComponent<Button>();
        // The Button and the script T share one GameObject named nome, which is the name a click
        // step looks up with GameObject.Find.
        Fill(button.AddComponent<T>());
    }

    // Fills the empty inspector fields of a script (Text, Sprite, AudioClip, Texture2D[]) with blank
    // placeholders named after the field.
    public static void Fill(MonoBehaviour script)
    {
        // GetFields on the runtime type does not return private fields declared in base classes,
        // so those are never filled.
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Fields already set, for instance by a field initializer during AddComponent, keep
            // their values, and private fields without SerializeField are skipped.
            if (field.GetValue(script) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
            // A Text gets its own GameObject, so it is part of the scene and its changes are
            // reported each frame; Sprites and AudioClips are bare objects outside the scene.
            if (field.FieldType == typeof(Text)) field.SetValue(script, new GameObject(field.Name).AddComponent<Text>());
            else if (field.FieldType == typeof(Sprite)) field.SetValue(script, new Sprite { name = field.Name });
            else if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(Texture2D[]))
                field.SetValue(script, Enumerable.Range(0, 4).Select(i => new Texture2D(1, 1) { name = field.Name + i }).ToArray());
        }
    }
}
