/*
 * Checks the example program's scene navigation by running it through Jogo: each test starts one
 * scene, sends input lines such as "call object.method", "type", "click", "key" or "frames", and
 * then reads the active scene, a named object's text or sprite, or the run's output lines. Each
 * test builds its own Jogo, whose constructor sends engine output to that run's list, so output
 * from one test is never counted in another.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Theory] // J1
    [InlineData("reconhecer", "treino1")] [InlineData("expressar", "seleciona")]
    [InlineData("talegria", "alegria3")] [InlineData("ttristeza", "tristeza3")] [InlineData("traiva", "raiva3")]
    [InlineData("tmedo", "medo3")] [InlineData("tdesgosto", "desgosto3")] [InlineData("tsurpresa", "surpresa3")]
    [InlineData("alegria", "alegria")] [InlineData("inicio", "inicio")] [InlineData("premio", "fases")]
    [InlineData("treino", "tseleciona")] [InlineData("ajuda", "ajuda")] [InlineData("sobre", "sobre")]
    [InlineData("equipe", "equipe")] [InlineData("estatistica", "stats")] [InlineData("ilha", "mapa1")]
    [InlineData("mundo", "alegria_deserto")] [InlineData("lake", "surpresa_lake")]
    [InlineData("pescaria", "jogo2-alegria")] [InlineData("baloes", "jogo2-raiva")] [InlineData("ratos", "jogo3-desgosto")]
    [InlineData("moedas", "jogo5-tristeza")] [InlineData("fantasma", "jogo6-medo")] [InlineData("vagalumes", "jogo4-surpresa")]
    [InlineData("adivinhar", "adivinhar")]
    public void A_menu_button_loads_its_scene(string botao, string cena)
    {
        // The controles object in the seleciona scene has one method per menu button, and the test
        // passes only if calling that method leaves the expected scene active.
        Assert.Equal(cena, new Jogo("seleciona").Passos("call controles." + botao).Cena);
    }

    [Theory] // J2
    [InlineData("PES123", "jogo2-alegria")] [InlineData("pes123", "jogo2-alegria")] [InlineData("BOL123", "jogo2-raiva")]
    [InlineData("PET123", "jogo3-desgosto")] [InlineData("VAG123", "jogo4-surpresa")] [InlineData("MOY123", "jogo5-tristeza")]
    [InlineData("FAN123", "jogo6-medo")]
    [InlineData("PES124", "fases")]
    public void A_password_typed_in_codigo_unlocks_its_game(string senha, string cena)
    {
        // PES123 and pes123 both open jogo2-alegria, so codes match in either case. PES124 differs
        // only in its last digit and must leave fases active, so a wrong code goes nowhere.
        Assert.Equal(cena, new Jogo("fases").Passos("type codigo " + senha, "call controles.open").Cena);
    }

    [Theory] // J3
    [InlineData("final", "PES123")] [InlineData("final2", "BOL123")] [InlineData("final3", "PET123")]
    [InlineData("final4", "VAG123")] [InlineData("final5", "MOY123")] [InlineData("final6", "FAN123")]
    public void A_games_end_shows_its_password(string cena, string senha)
    {
        // The match is exact: "SENHA", a newline, then the password, so any change to the label's
        // spacing or case fails.
        Assert.Equal("SENHA\n" + senha, new Jogo(cena).Texto("textosenha"));
    }

    [Theory] // J4
    [InlineData("fase1", "mapa-alegria")] [InlineData("fase2", "mapa-raiva")] [InlineData("fase3", "mapa-surpresa")]
    [InlineData("fase4", "mapa-desgosto")] [InlineData("fase5", "mapa-tristeza")] [InlineData("fase6", "mapa-medo")]
    [InlineData("fase7", "alegria_deserto")]
    public void The_island_map_loads_each_phase(string fase, string cena)
    {
        // fase1 to fase6 open mapa- scenes, but fase7 opens alegria_deserto.
        Assert.Equal(cena, new Jogo("mapa1").Passos("call mapa." + fase).Cena);
    }

    [Theory] // J5
    [InlineData("alegriadica", "treino4")] [InlineData("raivadica", "treino5")] [InlineData("surpresadica", "treino6")]
    [InlineData("desgostodica", "treino7")] [InlineData("tristezadica", "treino8")] [InlineData("medodica", "treino9")]
    [InlineData("backalegria", "alegria")] [InlineData("backraiva", "raiva")] [InlineData("backsurpresa", "surpresa")]
    [InlineData("backdesgosto", "desgosto")] [InlineData("backtristeza", "tristeza")] [InlineData("backmedo", "medo")]
    public void A_tip_button_loads_its_scene(string botao, string cena)
    {
        // All twelve buttons are called from treino4, so the dicasv object there needs both the
        // dica methods and the back methods.
        Assert.Equal(cena, new Jogo("treino4").Passos("call dicasv." + botao).Cena);
    }

    [Fact] // J6
    public void Recognition_training_goes_on_to_the_end_and_shows_each_emotion()
    {
        // Each fproximo call moves one training scene on: treino1, then treino2, then treino3, and
        // a third call reaches finalt.
        var jogo = new Jogo("treino1").Passos("call next.fproximo");
        Assert.Equal("treino2", jogo.Cena);
        jogo.Passos("call next.fproximo");
        Assert.Equal("treino3", jogo.Cena);
        foreach (var emocao in new[] { "alegria", "tristeza", "raiva", "medo", "desgosto", "surpresa" })
        {
            jogo.Passos("click " + emocao);
            Assert.Equal("imagem_" + emocao, jogo.Imagem("expressao"));
        }
        // Linhas holds every output line of the run, so six clicks must give exactly six "sound:
        // sound" lines, one per click, with none from the scene changes.
        Assert.Equal(6, jogo.Linhas.FindAll(l => l == "sound: sound").Count);
        Assert.Equal("finalt", jogo.Passos("call next.fproximo").Cena);
    }

    [Fact] // J7
    public void The_patients_session_lives_across_scenes_and_is_emptied_at_the_start()
    {
        var jogo = new Jogo("seleciona");
        // The session data sits on the game component of the GameManager object.
        var sessao = GameObject.Find("GameManager").GetComponent<game>();
        sessao.nome = "Ana";
        jogo.Passos("call controles.ajuda");
        // Assert.Same checks that the very same component survives the scene load, not a fresh
        // copy with the same values.
        Assert.Same(sessao, GameObject.Find("GameManager").GetComponent<game>());
        Assert.Equal("Ana", sessao.nome);
        jogo.Passos("call controles.inicio");
        // Loading inicio from the menu clears nome to an empty string rather than null.
        Assert.Equal(string.Empty, sessao.nome);
        Assert.Equal("alegria", jogo.Passos("call game.LoadGame").Cena);
    }

    [Theory] // the platform checks behind Escape
    [InlineData("seleciona", "OSXEditor", "inicio")] [InlineData("seleciona", "Android", "seleciona")]
    [InlineData("mapa1", "Android", "inicio")] [InlineData("mapa1", "OSXEditor", "mapa1")]
    [InlineData("treino1", "Android", "inicio")] [InlineData("treino1", "WindowsPlayer", "treino1")]
    [InlineData("alegria", "Android", "inicio")] [InlineData("mapa-alegria", "OSXEditor", "inicio")]
    public void Escape_goes_back_to_the_start_only_on_its_platform(string cena, string plataforma, string depois)
    {
        // Com sets UNITY_PLATFORM only while the body runs and restores it even if the assertion
        // throws. For example, Escape leaves seleciona on OSXEditor but does nothing there on
        // Android.
        Jogo.Com("UNITY_PLATFORM", plataforma, () => Assert.Equal(depois, new Jogo(cena).Passos("key Escape").Cena));
    }

    [Fact] // J18
    public void The_animated_picture_shows_the_frame_of_the_time()
    {
        var jogo = new Jogo("treino4");
        var gif = Object.FindObjectOfType<Gif>();
        for (int i = 0; i < 12; i++)
        {
            // Time.time is read before the frame advances, because the frame shown is picked from
            // that time. With fps 10 and time 1.25, the index is 12; with 5 frames, 12 % 5 gives
            // frame 2, so the animation loops.
            float agora = Time.time;
            jogo.Passos("frames 1");
            Assert.Same(gif.frames[(int)(agora * gif.fps) % gif.frames.Length], gif.GetComponent<RawImage>().texture);
        }
    }
}
