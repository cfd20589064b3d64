using Affdex;
using UnityEngine;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// With quadros 50, 49 frames of the emotion at 90 fill the bar to p100 and keep the scene, and
    /// the 50th frame loads the next scene; medo needs only 14, so its bar is full after 13.
    /// </summary>
    [Theory] // J8
    [InlineData("alegria", "Joy", 50, "imagem_alegria", "surpresa")]
    [InlineData("surpresa", "Surprise", 50, "imagem_surpresa", "raiva")]
    [InlineData("raiva", "Anger", 50, "imagem_raiva", "tristeza")]
    [InlineData("tristeza", "Sadness", 50, "imagem_tristeza", "desgosto")]
    [InlineData("desgosto", "Disgust", 50, "imagem_desgosto", "medo")]
    [InlineData("medo", "Fear", 14, "imagem_medo", "jogo7_alegria")]
    public void An_expression_phase_fills_the_bar_and_loads_the_next(string cena, string emocao, int quadros, string imagem, string proxima)
    {
        var jogo = new Jogo(cena).Passos("face " + (quadros - 1) + " " + emocao + "=90");
        Assert.Equal(imagem, jogo.Imagem("personagem"));
        Assert.Equal("p100", jogo.Imagem("barra"));
        Assert.Equal(proxima, jogo.Passos("face " + emocao + "=90").Fim().Cena);
    }

    /// <summary>
    /// Joy, the alegria target, scores 40 under a rival at 60, so the rival's image shows; the
    /// single frame leaves the bar unset, and textArea lists each score with two decimals, as
    /// Face.ToString formats them.
    /// </summary>
    [Theory] // the strongest emotion is shown
    [InlineData("Surprise", "imagem_surpresa")] [InlineData("Fear", "imagem_medo")] [InlineData("Anger", "imagem_raiva")]
    [InlineData("Disgust", "imagem_desgosto")] [InlineData("Sadness", "imagem_tristeza")]
    public void The_face_strongest_emotion_shows_on_personagem(string emocao, string imagem)
    {
        var jogo = new Jogo("alegria").Passos("face Joy=40 " + emocao + "=60 Smile=30");
        Assert.Equal(imagem, jogo.Imagem("personagem"));
        Assert.Contains("Smile: 30.00", jogo.Texto("textArea"));
        Assert.Null(jogo.Imagem("barra"));
    }

    [Fact]
    public void A_face_lost_four_times_plays_the_sound()
    {
        var jogo = new Jogo("alegria");
        // Three found-and-lost cycles stay silent; the fourth loss is the one that plays the clip
        // named sound.
        for (int i = 0; i < 3; i++) jogo.Passos("face Joy=90", "noface");
        Assert.False(jogo.Tocou("sound"));
        jogo.Passos("face Joy=90", "noface");
        Assert.True(jogo.Tocou("sound"));
    }

    // Every scene whose script reads the camera.
    public static TheoryData<string> CenasDaCamera = new TheoryData<string>(
        "alegria", "surpresa", "raiva", "tristeza", "desgosto", "medo",
        "alegria3", "tristeza3", "raiva3", "medo3", "desgosto3", "surpresa3",
        "mapa-alegria", "mapa-raiva", "mapa-surpresa", "mapa-desgosto", "mapa-tristeza", "mapa-medo",
        "jogo7_alegria", "jogo2-alegria", "jogo2-raiva", "jogo3-desgosto", "jogo4-surpresa", "jogo5-tristeza", "jogo6-medo",
        "alegria_deserto", "surpresa_lake", "adivinhar");

    [Theory] // a face lost and found again comes with a new id
    [MemberData(nameof(CenasDaCamera))]
    public void A_face_found_again_is_read(string cena)
    {
        var jogo = new Jogo(cena).Passos("face Joy=90", "noface", "face Anger=90 Smile=30");
        Assert.Contains("Smile: 30.00", jogo.Texto("textArea"));
    }

    [Theory] // the hint after 50 frames of another emotion, played once
    [InlineData("alegria", "Joy", "dica-alegria")] [InlineData("surpresa", "Surprise", "dica-surpresa")]
    [InlineData("raiva", "Anger", "dica-raiva")] [InlineData("tristeza", "Sadness", "dica-tristeza")]
    [InlineData("desgosto", "Disgust", "dica-desgosto")] [InlineData("medo", "Fear", "dica-medo")]
    [InlineData("alegria3", "Joy", "dica-alegria")] [InlineData("tristeza3", "Sadness", "dica-tristeza")]
    [InlineData("raiva3", "Anger", "dica-raiva")] [InlineData("medo3", "Fear", "dica-medo")]
    [InlineData("desgosto3", "Disgust", "dica-desgosto")] [InlineData("surpresa3", "Surprise", "dica-surpresa")]
    [InlineData("mapa-alegria", "Joy", "dica-alegria")] [InlineData("mapa-raiva", "Anger", "dica-raiva")]
    [InlineData("mapa-surpresa", "Surprise", "dica-surpresa")] [InlineData("mapa-desgosto", "Disgust", "dica-desgosto")]
    [InlineData("mapa-tristeza", "Sadness", "dica-tristeza")] [InlineData("mapa-medo", "Fear", "dica-medo")]
    [InlineData("jogo7_alegria", "Joy", "dica-alegria")] [InlineData("jogo2-alegria", "Joy", "dica-alegria")]
    [InlineData("jogo2-raiva", "Anger", "dica-raiva")] [InlineData("jogo3-desgosto", "Disgust", "dica-desgosto")]
    [InlineData("jogo4-surpresa", "Surprise", "dica-surpresa")] [InlineData("jogo5-tristeza", "Sadness", "dica-tristeza")]
    [InlineData("jogo6-medo", "Fear", "dica-medo")]
    [InlineData("alegria_deserto", "Joy", "dica-alegria")] [InlineData("surpresa_lake", "Surprise", "dica-surpresa")]
    public void Holding_another_emotion_plays_the_hint(string cena, string emocao, string dica)
    {
        // The held emotion is Anger, or Joy where the target is Anger, so it never matches the
        // target.
        string outra = emocao == "Anger" ? "Joy" : "Anger";
        // These 45 frames and the 5 below make up the 50 frames of another emotion; the hint must
        // not have played yet at 45.
        var jogo = new Jogo(cena).Passos("face 45 Surprise=5 " + outra + "=90");
        Assert.False(jogo.Tocou(dica));
        jogo.Passos("face 5 " + outra + "=90", "face 5 " + emocao + "=90");
        // The 5 frames of the target that follow must not play the hint again, so its line appears
        // exactly once.
        Assert.Single(jogo.Linhas, linha => linha == "sound: " + dica);
    }

    [Theory] // J9
    [InlineData("alegria3", "Joy", "balegria")] [InlineData("tristeza3", "Sadness", "btristeza")]
    [InlineData("raiva3", "Anger", "braiva")] [InlineData("medo3", "Fear", "bmedo")]
    [InlineData("desgosto3", "Disgust", "bdesgosto")] [InlineData("surpresa3", "Surprise", "bsurpresa")]
    public void Training_steps_the_bar_and_ends_at_80_frames(string cena, string emocao, string barra)
    {
        // Counting frames of the target, the bar is still unset after 24, ends in 1, 2 and 3 after
        // 49, 74 and 99, and six more, 105 in all, lead to finalt.
        var jogo = new Jogo(cena).Passos("face 24 " + emocao + "=90");
        Assert.Null(jogo.Imagem(barra));
        foreach (var passo in new[] { "1", "2", "3" })
        {
            jogo.Passos("face 25 " + emocao + "=90");
            Assert.EndsWith(passo, jogo.Imagem(barra));
        }
        Assert.Equal("finalt", jogo.Passos("face 6 " + emocao + "=90").Fim().Cena);
    }

    [Theory] // J9's lose path
    [InlineData("alegria3", "Anger", "braiva")] [InlineData("tristeza3", "Joy", "balegria")]
    [InlineData("raiva3", "Fear", "bmedo")] [InlineData("medo3", "Surprise", "bsurpresa")]
    [InlineData("desgosto3", "Sadness", "btristeza")] [InlineData("surpresa3", "Disgust", "bdesgosto")]
    public void Training_another_emotion_for_80_frames_loses(string cena, string emocao, string barra)
    {
        // Eighty frames of a wrong emotion show step 3 on the bar named for that emotion, e.g.
        // braiva for Anger in alegria3, and the run then ends in louse.
        var jogo = new Jogo(cena).Passos("face 80 " + emocao + "=90");
        Assert.EndsWith("3", jogo.Imagem(barra));
        Assert.Equal("louse", jogo.Fim().Cena);
    }

    [Theory] // J10
    [InlineData("mapa-alegria", "Joy", "mapa2")] [InlineData("mapa-raiva", "Anger", "mapa3")]
    [InlineData("mapa-surpresa", "Surprise", "mapa4")] [InlineData("mapa-desgosto", "Disgust", "mapa5")]
    [InlineData("mapa-tristeza", "Sadness", "mapa6")] [InlineData("mapa-medo", "Fear", "mapa-final")]
    public void A_map_phase_trades_bananas_for_monkeys(string cena, string emocao, string proxima)
    {
        // After 50 frames the count stands at 5, with the first banana cleared to transparencia
        // and the first monkey shown while banana2 is unchanged; 260 more, 310 in all, bring the
        // count to 0 with the sixth monkey shown.
        var jogo = new Jogo(cena).Passos("face 50 " + emocao + "=90");
        Assert.Equal("5", jogo.Texto("pontos"));
        Assert.Equal("transparencia", jogo.Imagem("banana1"));
        Assert.Equal("macaco", jogo.Imagem("macaco1"));
        Assert.Null(jogo.Imagem("banana2"));
        jogo.Passos("face 260 " + emocao + "=90");
        Assert.Equal("0", jogo.Texto("pontos"));
        Assert.Equal("macaco", jogo.Imagem("macaco6"));
        ACenaMudaUmaVez(jogo);
        Assert.Equal(proxima, jogo.Fim().Cena);
    }

    [Theory] // the map phases show the emotion found
    [InlineData("mapa-tristeza", "Anger", "imagem_raiva")] [InlineData("mapa-tristeza", "Surprise", "imagem_surpresa")]
    [InlineData("mapa-alegria", "Anger", "imagem_raiva")] [InlineData("mapa-medo", "Joy", "imagem_alegria")]
    public void A_map_phase_shows_the_emotion_found(string cena, string emocao, string imagem)
    {
        // A single frame whose strongest emotion is not the phase's own already sets personagem to
        // that emotion's image.
        Assert.Equal(imagem, new Jogo(cena).Passos("face " + emocao + "=90").Imagem("personagem"));
    }

    [Theory] // J11, J12
    [InlineData("jogo7_alegria", "Joy", 250, "banana1", "final")] [InlineData("jogo2-alegria", "Joy", 300, "peixe1", "final2")]
    [InlineData("jogo2-raiva", "Anger", 300, "balao1", "final3")] [InlineData("jogo3-desgosto", "Disgust", 300, "rato1", "final4")]
    [InlineData("jogo4-surpresa", "Surprise", 300, "vagalume1", "final5")] [InlineData("jogo5-tristeza", "Sadness", 300, "moeda1", "final6")]
    [InlineData("jogo6-medo", "Fear", 300, "fantasma1", "inicio")]
    [InlineData("alegria_deserto", "Joy", 300, "banana1", "final_egito")] [InlineData("surpresa_lake", "Surprise", 250, "banana1", "final_tailandia")]
    public void A_game_removes_its_items_and_ends(string cena, string emocao, int quadros, string item, string fim)
    {
        // After quadros - 1 frames the count is 1 and the last item is still shown; the next frame
        // brings the count to 0, and 10 more frames keep the face held while the scene waits to
        // change.
        var jogo = new Jogo(cena).Passos("face " + (quadros - 1) + " " + emocao + "=90");
        Assert.Equal("1", jogo.Texto("pontos"));
        Assert.NotNull(jogo.Imagem(item));
        jogo.Passos("face " + emocao + "=90", "face 10 " + emocao + "=90");
        Assert.Equal("0", jogo.Texto("pontos"));
        ACenaMudaUmaVez(jogo);
        Assert.Equal(fim, jogo.Fim().Cena);
    }

    // Frames held after the count start one scene change: its Fase2 logs the time as it starts to wait.
    static void ACenaMudaUmaVez(Jogo jogo)
    {
        // Index 5 is the first character after the "log: " prefix, so a digit there marks a logged
        // number rather than a text message.
        Assert.Single(jogo.Linhas, linha => linha.StartsWith("log: ") && char.IsDigit(linha[5]));
    }

    [Theory] // J13
    [InlineData("Joy", "im_alegria", "final-a")] [InlineData("Surprise", "im_surpresa", "final-s")]
    [InlineData("Fear", "imm_medo", "final-m")] [InlineData("Anger", "im_raiva", "final-r")]
    [InlineData("Disgust", "im_desgosto", "final-d")] [InlineData("Sadness", "im_tristeza", "final-t")]
    public void Guessing_ends_with_the_first_emotion_held_over_105_frames(string emocao, string imagem, string fim)
    {
        // 105 frames of one emotion fill the bar to pp50 and set both images without leaving the
        // scene; the 106th frame loads that emotion's ending.
        var jogo = new Jogo("adivinhar").Passos("face 105 " + emocao + "=90");
        Assert.Equal("adivinhar", jogo.Cena);
        Assert.Equal("pp50", jogo.Imagem("barra"));
        Assert.Equal(imagem, jogo.Imagem("emocao"));
        // The emocao sprite name maps to the personagem one, e.g. imm_medo to imagem_medo and
        // im_alegria to imagem_alegria; after the first Replace, the name no longer contains im_,
        // so the second leaves it unchanged.
        Assert.Equal(imagem.Replace("imm_", "imagem_").Replace("im_", "imagem_"), jogo.Imagem("personagem"));
        Assert.Equal(fim, jogo.Passos("face " + emocao + "=90").Cena);
    }

    [Fact]
    public void The_guessing_bar_fills_with_the_frames_of_any_emotion()
    {
        var jogo = new Jogo("adivinhar").Passos("face 10 Joy=90");
        Assert.Null(jogo.Imagem("barra"));
        // Ten Joy frames leave the bar unset, and one Anger frame after them shows pp1.
        jogo.Passos("face 1 Anger=90");
        Assert.Equal("pp1", jogo.Imagem("barra"));
        // 101 Anger frames and 9 Joy frames reach pp100, yet the scene stays, because no single
        // emotion reached the 106 frames that end the previous test.
        jogo.Passos("face 100 Anger=90", "face 9 Joy=90");
        Assert.Equal("pp100", jogo.Imagem("barra"));
        Assert.Equal("adivinhar", jogo.Cena);
    }

    [Fact] // J17
    public void The_quad_shows_the_camera_turned_and_scaled()
    {
        var jogo = new Jogo("inicio");
        // The builder is swapped only after inicio is built, so only the scene that
        // controles.alegria loads gets a camera turned 90 degrees, set before that scene's Start
        // runs on the next frame.
        Engine.SceneBuilder = cena => { Cenas.Build(cena); Object.FindObjectOfType<CameraInput>().videoRotationAngle = 90; };
        jogo.Passos("call controles.alegria");
        var quad = GameObject.Find("Quad");
        var camera = Object.FindObjectOfType<CameraInput>();
        Assert.Same(camera.Texture, quad.GetComponent<MeshRenderer>().material.mainTexture);
        // A turn of -90 degrees about forward gives z = sin(-45°) ≈ -0.70711 and w = cos(-45°) ≈
        // 0.70711, with x and y at 0, so the test compares only z and w, to five places.
        var esperada = Quaternion.AngleAxis(-90, Vector3.forward);
        Assert.Equal(esperada.z, quad.transform.rotation.z, 5);
        Assert.Equal(esperada.w, quad.transform.rotation.w, 5);
        Assert.Equal(640f / 480f, quad.transform.localScale.x, 5);
    }

    [Fact]
    public void On_an_unsupported_platform_the_quad_is_left_alone()
    {
        Jogo.Com("UNITY_PLATFORM", "LinuxPlayer", () =>
        {
            var jogo = new Jogo("alegria");
            Assert.Null(GameObject.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture);
            Assert.Contains("log: LinuxPlayer is not currently supported by Affectiva's Unity Asset!", jogo.Linhas);
        });
    }
}
