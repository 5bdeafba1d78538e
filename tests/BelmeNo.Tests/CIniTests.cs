/*
 * Reads INI text with CIni and looks values up by section and key. The read must come first:
 * RecupererFichierProperties loads the file, returns 1, 0 or -1 and sets IsErreurRecupIni. Only
 * after that do the lookups and RecupererContenuFichier see the pairs. Other cases cover custom
 * section markers and separators, lines with no separator, and the static helpers that build lines
 * to write.
 */
using System.IO;
using Xunit;

namespace BelmeNo.Tests
{
    public class CIniTests : DossierTemporaire
    {
        [Fact]
        public void LireUnFichierIniEtChercherSesValeurs()
        {
            string fichier = Chemin("config.ini");
            // By default both "=" and ":" separate key and value, and spaces around them are
            // trimmed. The version key sits before any section.
            File.WriteAllText(fichier, "version=3\n[General]\nnom = Dupont\nage:42\n\n[Autre]\nnom=Martin\n");
            CIni ini = new CIni(fichier);

            Assert.Equal(1, ini.RecupererFichierProperties());
            Assert.False(ini.IsErreurRecupIni);
            // Section and key names match without regard to case, and the same key may appear in
            // two sections.
            Assert.Equal("Dupont", ini.RecupererValeurParametre("general", "NOM"));
            Assert.Equal("42", ini.RecupererValeurParametre("General", "age"));
            Assert.Equal("Martin", ini.RecupererValeurParametre("AUTRE", "nom"));
            // The one-argument lookup finds a key that belongs to no section.
            Assert.Equal("3", ini.RecupererValeurParametre("version"));
            Assert.Null(ini.RecupererValeurParametre("general", "absent"));
            // There are four pairs in all: version, two keys of General and one of Autre. Blank
            // lines add nothing.
            Assert.Equal(4, ini.RecupererContenuFichier().Length);
        }

        [Fact]
        public void MarqueursDeSectionEtSeparateurDonnes()
        {
            string fichier = Chemin("accolades.ini");
            File.WriteAllText(fichier, "{General}\nnom=Dupont\n");
            CIni accolades = new CIni(fichier, "{", "}", "=");

            Assert.Equal(1, accolades.RecupererFichierProperties());
            Assert.Equal("Dupont", accolades.RecupererValeurParametre("general", "nom"));

            File.WriteAllText(Chemin("deux-points.ini"), "[S]\ncle:valeur\n");
            // With ":" as the only separator. The path can also be given again to
            // RecupererFichierProperties.
            CIni deuxPoints = new CIni(Chemin("deux-points.ini"), ":");
            Assert.Equal(1, deuxPoints.RecupererFichierProperties(Chemin("deux-points.ini")));
            Assert.Equal("valeur", deuxPoints.RecupererValeurParametre("s", "cle"));
        }

        [Fact]
        public void FichierAbsentOuVide()
        {
            CIni absent = new CIni(Chemin("absent.ini"));
            Assert.Equal(-1, absent.RecupererFichierProperties());
            Assert.True(absent.IsErreurRecupIni);

            File.WriteAllText(Chemin("vide.ini"), "\n  \n");
            CIni vide = new CIni(Chemin("vide.ini"));
            // A file of blank lines returns 0, while a missing file or a key repeated in one
            // section returns -1. All three cases set IsErreurRecupIni.
            Assert.Equal(0, vide.RecupererFichierProperties());
            Assert.True(vide.IsErreurRecupIni);

            File.WriteAllText(Chemin("double.ini"), "[S]\na=1\na=2\n");
            CIni cleEnDouble = new CIni(Chemin("double.ini"));
            Assert.Equal(-1, cleEnDouble.RecupererFichierProperties());
            Assert.True(cleEnDouble.IsErreurRecupIni);
        }

        [Fact]
        public void LigneSansSeparateurRangeeSousUneCleInconnue()
        {
            File.WriteAllText(Chemin("bancal.ini"), "[S]\ntexte seul\nurl=http://h:80\n");
            CIni ini = new CIni(Chemin("bancal.ini"));

            Assert.Equal(1, ini.RecupererFichierProperties());
            // The line with no separator is kept under a generated key, inconnu_1, with the value
            // valeur_1.
            Assert.Equal("valeur_1", ini.RecupererValeurParametre("s", "inconnu_1"));
            // Only the first separator splits the line, so the colons after "=" stay in the value.
            Assert.Equal("http://h:80", ini.RecupererValeurParametre("s", "url"));
        }

        [Fact]
        public void LignesAEcrire()
        {
            Assert.Equal("[General]", CIni.GetEnteteCategorie("General"));
            Assert.Equal("nom=Dupont", CIni.GetLigneParametre("nom", "Dupont"));
            // A null value leaves the line ending in "=", and with no arguments the line is empty.
            Assert.Equal("nom=", CIni.GetLigneParametre("nom", null));
            Assert.Equal("", CIni.GetLigneParametre());
        }
    }
}
