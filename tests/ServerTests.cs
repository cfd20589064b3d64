/*
 * Checks what the program sends to the research server (the child's answers, sampled face frames
 * and form posts) and how the statistics screens read those back. ComServidor opens a server on a
 * free port and points WWW_SERVER at it only while the body runs. Outside ComServidor, Jogo's
 * static constructor leaves WWW_SERVER on a port where nothing listens, which the offline test
 * depends on. Face input arrives as "face N Name=value" lines.
 */
using System;
using System.Globalization;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

// The research server's jobs, against its stand-in started on a free port.
public class ServerTests
{
    static void ComServidor(Action<EmotionsServer> corpo)
    {
        int porta = Jogo.PortaLivre();
        // Com restores the previous WWW_SERVER in its finally block before using disposes the
        // server.
        using (var servidor = new EmotionsServer(porta))
            Jogo.Com("WWW_SERVER", "http://127.0.0.1:" + porta, () => corpo(servidor));
    }

    [Fact] // J14
    public void The_childs_answer_is_stored_with_the_patient()
    {
        ComServidor(servidor =>
        {
            var jogo = new Jogo("adivinhar");
            // The patient name is set before any face input, so the stored answer can carry it.
            GameObject.Find("GameManager").GetComponent<game>().nome = "Ana";
            jogo.Passos("face 106 Surprise=90");
            Assert.Equal("final-s", jogo.Cena);
            // Clicking raiva answers the question and Fim ends the run at inicio. The server must
            // then hold exactly one answer, holding both the choice and the name set above.
            Assert.Equal("inicio", jogo.Passos("click raiva").Fim().Cena);
            var resposta = Assert.Single(servidor.Respostas);
            Assert.Equal("raiva", resposta["resposta"]);
            Assert.Equal("Ana", resposta["paciente"]);
        });
    }

    [Fact] // J15, J16
    public void Every_20th_face_frame_is_stored_and_counted_in_the_statistics()
    {
        ComServidor(servidor =>
        {
            // Nineteen frames store nothing and twenty store one record, tagged with the scene
            // name as its emocao.
            new Jogo("mapa-raiva").Passos("face 19 Anger=80 BrowFurrow=50").Fim();
            Assert.Empty(servidor.Registros);
            new Jogo("mapa-raiva").Passos("face 20 Anger=80 Smile=12.5").Fim();
            var registro = Assert.Single(servidor.Registros);
            Assert.Equal("mapa-raiva", registro["emocao"]);
            // Scores are stored with two decimals: 80 becomes "80.00" and 12.5 becomes "12.50".
            Assert.Equal("80.00", registro["raiva"]);
            Assert.Equal("12.50", registro["smile"]);
            var formulario = Assert.Single(servidor.Formularios);
            Assert.Equal("80.00", formulario["entry.449416885"]);

            // Forty frames give two records (at 20 and 40), so the stats show alegria: 2 and a
            // total of 3, counting the one mapa-raiva record.
            new Jogo("alegria").Passos("face 40 Joy=90").Fim();
            var jogo = new Jogo("stats").Fim();
            Assert.Equal("TOTAL DE EXPRESSõES: ", jogo.Texto("frasef"));
            Assert.Equal("3", Object.FindObjectOfType<status>().totalf.text);
            Assert.Equal("mapa-raiva: 1\nalegria: 2", Object.FindObjectOfType<stats2>().totalf.text);
        });
    }

    [Theory] // J15: each camera scene posts its 20th face frame, over https, with dots for decimals
    [MemberData(nameof(CameraTests.CenasDaCamera), MemberType = typeof(CameraTests))]
    public void A_camera_scene_posts_its_20th_face_frame_over_https(string cena)
    {
        var cultura = CultureInfo.CurrentCulture;
        // Cloning the invariant culture and switching its decimal separator to a comma makes a
        // culture-bound format print "80,50". The expected "80.50" therefore shows that the value
        // is formatted independently of the device culture.
        var virgula = (CultureInfo)CultureInfo.InvariantCulture.Clone(); // a device whose decimal separator is a comma
        virgula.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = virgula;
        try
        {
            ComServidor(servidor =>
            {
                var jogo = new Jogo(cena).Passos("face 20 Anger=80.5").Fim();
                var registro = Assert.Single(servidor.Registros);
                Assert.Equal(cena, registro["emocao"]);
                Assert.Equal("80.50", registro["raiva"]);
                Assert.Single(servidor.Formularios);
                // Every web output line must be a POST to an https address.
                Assert.All(jogo.Linhas.Where(linha => linha.StartsWith("web: ")), linha => Assert.StartsWith("web: POST https://", linha));
            });
        }
        finally { CultureInfo.CurrentCulture = cultura; }
    }

    [Fact] // J16
    public void With_no_server_the_statistics_say_offline()
    {
        // No ComServidor is used here, so the requests go to the unused port, and both the status
        // and stats2 screens show the offline phrase.
        var jogo = new Jogo("stats").Fim();
        Assert.Equal("VOCê ESTá OFFLINE: ", jogo.Texto("frasef"));
        Assert.Equal("VOCê ESTá OFFLINE: ", Object.FindObjectOfType<stats2>().totalf.text);
    }
}
