/*
 * Tests the static web helpers of CWeb against a local HTTP server that xUnit starts once for the
 * whole test class as a class fixture. ServeurHttp takes a free loopback port and answers requests
 * on a background thread. It serves two fixed bodies and returns 404 for every other path, and
 * each test builds its URLs from the server's Hote. Tests that read CWeb.Messages look only at
 * what the latest call left there, so they depend on the assembly-wide setting that runs tests one
 * at a time. Files written by the tests go into the per-test folder provided by the
 * DossierTemporaire base class.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelmeNo.CCom;
using Xunit;

namespace BelmeNo.Tests
{
    /// <summary>
    /// Un serveur HTTP sur 127.0.0.1, lancé pour les tests de CWeb et arrêté après eux :
    /// /page.html et /fichier.txt existent, tout autre chemin rend 404.
    /// </summary>
    public class ServeurHttp : IDisposable
    {
        public const string Page = "<html><body>Bonjour</body></html>";
        public const string Fichier = "contenu du fichier distant";
        public readonly string Hote;
        private readonly HttpListener ecoute = new HttpListener();

        public ServeurHttp()
        {
            // Binding a TcpListener to port 0 lets the system choose a free port; the listener is
            // stopped right away so that HttpListener can take the same port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Hote = "127.0.0.1:" + port;
            ecoute.Prefixes.Add("http://" + Hote + "/");
            ecoute.Start();
            // The thread is a background thread, so its loop does not keep the test process alive
            // after the fixture is disposed.
            new Thread(Servir) { IsBackground = true }.Start();
        }

        private void Servir()
        {
            while (ecoute.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext blocks until a request arrives; once Dispose closes the listener the
                // call throws, and the catch ends the thread.
                try { ctx = ecoute.GetContext(); } catch { return; }
                string chemin = ctx.Request.Url.AbsolutePath;
                // Only exact paths match: for example "/absente.html" gives null, which leads to
                // status 404 with the body "absent".
                string corps = chemin == "/page.html" ? Page : chemin == "/fichier.txt" ? Fichier : null;
                ctx.Response.StatusCode = corps == null ? 404 : 200;
                byte[] octets = Encoding.UTF8.GetBytes(corps ?? "absent");
                // The length is set before writing so the body goes out with a fixed size, and
                // Close completes the response for the client.
                ctx.Response.ContentLength64 = octets.Length;
                ctx.Response.OutputStream.Write(octets, 0, octets.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            ecoute.Close();
        }
    }

    public class CWebTests : DossierTemporaire, IClassFixture<ServeurHttp>
    {
        /// <summary>
        /// Port 1 on loopback is expected to have no listener, so every call to this address should
        /// fail.
        /// </summary>
        private const string Mort = "127.0.0.1:1";
        private readonly ServeurHttp serveur;

        public CWebTests(ServeurHttp serveur)
        {
            this.serveur = serveur;
        }

        private string Url(string chemin)
        {
            return "http://" + serveur.Hote + chemin;
        }

        [Fact]
        public void RecupererLeSourceDUnePage()
        {
            // The three passes check that repeated calls for the same URL keep returning the page.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(ServeurHttp.Page, CWeb.recupererSourcePage(Url("/page.html")));
            }
            Assert.Equal(ServeurHttp.Page, CWeb.GetSourcePage(Url("/page.html")));
            Assert.Equal(ServeurHttp.Page, CWeb.GetSourcePage(Url("/page.html"), 5));
        }

        [Fact]
        public void PageInjoignableRendNull()
        {
            Assert.Null(CWeb.GetSourcePage("http://" + Mort + "/", 5));
            Assert.Null(CWeb.GetSourcePage(Url("/absente.html")));
            Assert.Null(CWeb.recupererSourcePage("http://" + Mort + "/"));
        }

        [Fact]
        public void TelechargerUnFichier()
        {
            string destination = Chemin("copie.txt");

            Assert.Equal(1, CWeb.telechargerFichier(Url("/fichier.txt"), destination, false, false));
            Assert.Equal(ServeurHttp.Fichier, File.ReadAllText(destination));
            // The test expects 0 and an unchanged file when the destination already exists and the
            // last argument is false; with true the page replaces the file.
            Assert.Equal(0, CWeb.telechargerFichier(Url("/page.html"), destination, false, false));
            Assert.Equal(ServeurHttp.Fichier, File.ReadAllText(destination));
            Assert.Equal(1, CWeb.telechargerFichier(Url("/page.html"), destination, false, true));
            Assert.Equal(ServeurHttp.Page, File.ReadAllText(destination));
        }

        [Fact]
        public void TelechargerUnFichierEnAsynchrone()
        {
            string destination = Chemin("asynchrone.txt");

            Assert.Equal(1, CWeb.telechargerFichier(Url("/fichier.txt"), destination, true, false));
            // The asynchronous call may return before the file is written, so this polls up to 100
            // times every 100 ms, about 10 s, until the file length matches the ASCII text.
            for (int i = 0; i < 100 && !(File.Exists(destination) && new FileInfo(destination).Length == ServeurHttp.Fichier.Length); i++) Thread.Sleep(100);
            Assert.Equal(ServeurHttp.Fichier, File.ReadAllText(destination));
        }

        [Fact]
        public void TelechargementEnEchec()
        {
            Assert.Equal(-1, CWeb.telechargerFichier(Url("/absent.txt"), Chemin("absent.txt"), false, false));
            // The test expects -1 from the call itself for an unparsable URL, even in asynchronous
            // mode.
            Assert.Equal(-1, CWeb.telechargerFichier("pas une url", Chemin("x.txt"), true, false));
        }

        [Fact]
        public void VerifierQueDesUrlsRepondent()
        {
            for (int i = 0; i < 3; i++)
            {
                Assert.True(CWeb.IsUrlFileExist(Url("/fichier.txt")));
            }
            Assert.False(CWeb.IsUrlFileExist(Url("/absent.txt")));

            Assert.Equal("http://" + serveur.Hote, CWeb.BuildUrl(serveur.Hote));
            Assert.Equal(Url("/"), CWeb.BuildUrl(Url("/")));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("OK", CWeb.IsExistUrl(serveur.Hote + "/page.html"));
            }
            Assert.NotEqual("OK", CWeb.IsExistUrl(Mort));
        }

        [Fact]
        public void CheckUrlDonneLeResultatDeChaqueUrl()
        {
            // Each result has the form "url : status", and the dead address must get some status
            // other than OK.
            string[] resultats = CWeb.CheckUrl(new[] { serveur.Hote + "/page.html", Mort });

            Assert.Equal(serveur.Hote + "/page.html : OK", resultats[0]);
            Assert.StartsWith(Mort + " : ", resultats[1]);
            Assert.NotEqual(Mort + " : OK", resultats[1]);
            // CheckUrl also fills the static Messages.
            Assert.NotEmpty(CWeb.Messages);
            Assert.Equal(new[] { "Error empty list." }, CWeb.CheckUrl((string[])null));
        }

        [Fact]
        public void AuMoinsUneUrlOk()
        {
            string absente = serveur.Hote + "/absente.html";

            // Messages holds one line per failing URL, in input order, each with a non-empty
            // reason after " : ".
            Assert.False(CWeb.IsAuMoinsUneUrlOk(new[] { Mort, absente }));
            string[] lignes = CWeb.Messages.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lignes.Length);
            Assert.StartsWith(Mort + " : ", lignes[0]);
            Assert.StartsWith(absente + " : ", lignes[1]);
            Assert.DoesNotContain(" : OK", CWeb.Messages);
            Assert.True(lignes[1].Length > (absente + " : ").Length);

            // When a later URL succeeds, Messages still lists the earlier failure, but the
            // successful URL does not appear in it.
            Assert.True(CWeb.IsAuMoinsUneUrlOk(new[] { Mort, serveur.Hote + "/page.html" }));
            Assert.StartsWith(Mort + " : ", CWeb.Messages);
            Assert.DoesNotContain("page.html", CWeb.Messages);
            // An empty array and null both give false.
            Assert.False(CWeb.IsAuMoinsUneUrlOk(new string[0]));
            Assert.False(CWeb.IsAuMoinsUneUrlOk(null));
        }
    }
}
