/*
 * Sends real mail through CMail to a local SMTP server and reads what arrives. ServeurSmtp is an
 * xUnit class fixture: one server serves every test of CMailTests and is disposed after the last
 * one. Each test instance empties the inbox in its constructor, so SeulRecu can insist on exactly
 * one message. Mails are read as raw bytes seen through ISO-8859-1, so headers and UTF-8 bodies
 * can be searched byte for byte. The cases cover headers, priority, format, attachments, the
 * instance API, every EnvoyerMail overload, a list body and the refusal of empty addresses or
 * server.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelmeNo.CCom;
using Xunit;

namespace BelmeNo.Tests
{
    /// <summary>
    /// Le serveur SMTP de Debian (python3-aiosmtpd) sur 127.0.0.1:25, le port où SmtpMail envoie toujours :
    /// lancé pour les tests de CMail, arrêté après eux. Chaque mail reçu est un fichier de Boite/new.
    /// </summary>
    public class ServeurSmtp : IDisposable
    {
        /// <summary>
        /// A fresh GUID per fixture keeps the mailbox folder apart from any other run.
        /// </summary>
        public readonly string Boite = Path.Combine(Path.GetTempPath(), "belmeno_smtp_" + Guid.NewGuid().ToString("N"));
        private readonly Process serveur;

        public ServeurSmtp()
        {
            // Boite ne doit pas exister : le serveur la crée.
            serveur = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox " + Boite) { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                // The connection only proves the port is open, and using closes it at once.
                try { using (new TcpClient("127.0.0.1", 25)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // Reached only if all 100 attempts failed.
            throw new InvalidOperationException("le serveur SMTP ne répond pas sur 127.0.0.1:25");
        }

        public string[] Recus()
        {
            // The Mailbox handler stores each delivered message as a file in the new subfolder of
            // Boite.
            return Directory.GetFiles(Path.Combine(Boite, "new"));
        }

        public void Dispose()
        {
            // Kill followed by WaitForExit ensures the process has ended before Boite is deleted
            // recursively.
            serveur.Kill();
            serveur.WaitForExit();
            Directory.Delete(Boite, true);
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test but hands all of them the same ServeurSmtp.
    /// </summary>
    public class CMailTests : DossierTemporaire, IClassFixture<ServeurSmtp>
    {
        private const string Serveur = "127.0.0.1";
        private readonly ServeurSmtp smtp;

        public CMailTests(ServeurSmtp smtp)
        {
            this.smtp = smtp;
            // Clearing earlier messages here keeps each test's count independent of the others.
            foreach (string recu in smtp.Recus()) File.Delete(recu);
        }

        /// <summary>
        /// Le seul mail reçu, octet pour octet : les en-têtes sont en ASCII, le corps en UTF-8.
        /// </summary>
        private string SeulRecu()
        {
            // Assert.Single fails unless exactly one mail was received.
            return Octets(File.ReadAllBytes(Assert.Single(smtp.Recus())));
        }

        private static string Octets(byte[] octets)
        {
            // ISO-8859-1 maps each byte to one character, so the resulting string keeps every byte
            // of the file.
            return Encoding.GetEncoding("iso-8859-1").GetString(octets);
        }

        private static string Utf8(string texte)
        {
            // Turns expected text into its UTF-8 bytes seen the same way, so it can be found
            // inside a received mail.
            return Octets(Encoding.UTF8.GetBytes(texte));
        }

        [Fact]
        public void EnvoyerUnMailCompletEnHtml()
        {
            string piece = Chemin("piece.txt");
            File.WriteAllText(piece, "piece jointe");

            // Uses HAUTE priority and HTML format, with a Cc, a Bcc, two null arguments and one
            // attachment whose path is padded with spaces that must be trimmed.
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "Rapport", "<b>Corps</b>", "copie@exemple.org", "cache@exemple.org", CMail.PRIORITE.HAUTE, CMail.FORMAT.HTML, null, null, new ArrayList { " " + piece + " " }));

            string mail = SeulRecu();
            Assert.Contains("From: <moi@exemple.org>", mail);
            Assert.Contains("To: <toi@exemple.org>", mail);
            Assert.Contains("Cc: <copie@exemple.org>", mail);
            // X-RcptTo is written by the Mailbox handler from the envelope recipients, which is
            // where the Bcc address shows up.
            Assert.Contains("X-RcptTo: toi@exemple.org, copie@exemple.org, cache@exemple.org", mail);
            Assert.Contains("Subject: Rapport", mail);
            Assert.Contains("Importance: high", mail);
            Assert.Contains("Content-Type: text/html", mail);
            Assert.Contains(Utf8("<b>Corps</b>"), mail);
            Assert.Contains("filename=\"piece.txt\"", mail);
            // The attachment's content arrives Base64 encoded.
            Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("piece jointe")), mail);
        }

        [Fact]
        public void EnvoyerLesProprietesDeLInstanceSansSujet()
        {
            // The subject is empty and the body is padded with spaces.
            CMail mail = new CMail("moi@exemple.org", "toi@exemple.org", Serveur, "", "  texte  ");
            mail.prioriteMessage = CMail.PRIORITE.BASSE;

            Assert.True(mail.EnvoyerMail());

            string recu = SeulRecu();
            // The empty subject is replaced and the body is trimmed. BASSE gives low importance,
            // and plain text is the default format.
            Assert.Contains("Subject: Pas de sujet", recu);
            Assert.Contains("Importance: low", recu);
            Assert.Contains("Content-Type: text/plain", recu);
            Assert.Contains(Utf8("texte"), recu);
            Assert.DoesNotContain(Utf8(" texte"), recu);
        }

        [Fact]
        public void PieceJointeAbsenteIgnoree()
        {
            string piece = Chemin("presente.txt");
            File.WriteAllText(piece, "presente");

            // The missing attachment is skipped, and the mail still goes out with the one that
            // exists.
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "Pieces", "corps", new[] { Chemin("absente.txt"), piece }));

            string mail = SeulRecu();
            Assert.Contains("filename=\"presente.txt\"", mail);
            Assert.DoesNotContain("absente.txt", mail);
        }

        [Fact]
        public void LesAutresFormesEnvoientAussi()
        {
            string piece = Chemin("seule.txt");
            File.WriteAllText(piece, "seule");

            // Six overloads, with and without credentials, are all expected to send. The last four
            // each carry seule.txt, as an ArrayList, a single path, an array or a path alone,
            // which the count of 4 checks.
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "a", "corps"));
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "b", "corps", "login", "mdp"));
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "c", "corps", "login", "mdp", new ArrayList { piece }));
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "d", "corps", "login", "mdp", piece));
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "e", "corps", "login", "mdp", new[] { piece }));
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "f", "corps", piece));

            string[] recus = smtp.Recus().Select(f => Octets(File.ReadAllBytes(f))).ToArray();
            Assert.Equal(6, recus.Length);
            Assert.Equal(4, recus.Count(m => m.Contains("filename=\"seule.txt\"")));
        }

        [Fact]
        public void CorpsEnListeDeLignesArriveSurDeuxLignes()
        {
            Assert.True(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", Serveur, "Lignes", new ArrayList { "ligne1", "ligne2" }));

            string mail = SeulRecu();
            // Each list item becomes its own line, joined by a real line break rather than an
            // escaped "\r\n" text.
            Assert.Contains(Utf8("ligne1\n"), mail);
            Assert.Contains(Utf8("\nligne2"), mail);
            Assert.DoesNotContain(Utf8("\\r\\n"), mail);
        }

        [Fact]
        public void ExpediteurDestinataireOuServeurVideNEnvoieRien()
        {
            // An empty sender, a blank recipient or a null server returns false, and nothing
            // reaches the server.
            Assert.False(CMail.EnvoyerMail("", "toi@exemple.org", Serveur, "s", "corps"));
            Assert.False(CMail.EnvoyerMail("moi@exemple.org", " ", Serveur, "s", "corps"));
            Assert.False(CMail.EnvoyerMail("moi@exemple.org", "toi@exemple.org", null, "s", "corps"));

            Assert.Empty(smtp.Recus());
        }
    }
}
