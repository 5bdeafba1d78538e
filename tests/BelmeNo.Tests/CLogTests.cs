/*
 * Writes a log with CLog at every level and reads the file back. The second constructor argument
 * chooses debug mode; when it is false, both Debug overloads write nothing. Each new CLog on an
 * existing path first moves the old log to the same name plus ".bak", replacing any earlier
 * backup.
 */
using System;
using System.IO;
using Xunit;

namespace BelmeNo.Tests
{
    public class CLogTests : DossierTemporaire
    {
        [Fact]
        public void EcrireUnJournalParNiveau()
        {
            // The logs folder does not exist beforehand.
            string fichier = Chemin("logs/appli.log");
            CLog log = new CLog(fichier, true);
            log.Info("demarrage");
            log.Warning("attention");
            log.Debug("detail");
            log.Debug(new[] { "ligne a", "ligne b" });
            Exception erreur;
            try { throw new InvalidOperationException("panne"); } catch (Exception e) { erreur = e; }
            // Error returns the lines it wrote, here the caller's text and the exception message.
            string[] lignes = log.Error("echec", erreur);
            log.Critical("grave", erreur);

            string texte = File.ReadAllText(fichier);
            Assert.Contains("DATE CREATION", texte);
            Assert.Contains("> INFO - ", texte);
            Assert.Contains(": demarrage", texte);
            Assert.Contains("> WARNING - ", texte);
            Assert.Contains(": detail", texte);
            // The lines of a Debug array are joined with CR LF.
            Assert.Contains("ligne a\r\nligne b", texte);
            Assert.Contains("Message : panne", texte);
            Assert.Contains("> CRITIQUE - ", texte);
            Assert.Contains("Message : panne", lignes);
            Assert.Contains("echec", lignes);
            // Critical puts its text on a line of its own.
            Assert.Contains("\r\ngrave\r\n", texte);
        }

        [Fact]
        public void LeJournalPrecedentDevientBakEtLeDebugSeTaitHorsModeDebug()
        {
            string fichier = Chemin("appli.log");
            new CLog(fichier, true).Info("premier");
            new CLog(fichier, true).Info("deuxieme");

            CLog log = new CLog(fichier, false);
            log.Info("troisieme");
            log.Debug("cache");
            log.Debug(new[] { "cache aussi" });

            // The third CLog moved the second log to .bak, overwriting the backup that held the
            // first, so only "deuxieme" remains there.
            Assert.Contains("deuxieme", File.ReadAllText(fichier + ".bak"));
            Assert.DoesNotContain("premier", File.ReadAllText(fichier + ".bak"));
            string texte = File.ReadAllText(fichier);
            Assert.Contains("troisieme", texte);
            Assert.DoesNotContain("cache", texte);
            Assert.DoesNotContain("DEBUG", texte);
        }
    }
}
