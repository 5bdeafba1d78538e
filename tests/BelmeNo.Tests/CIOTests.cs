/*
 * Drives CIO through a file's whole life in a temporary folder: creation along with its missing
 * folders, line appends, size queries, renaming and extension change, a move, listing and
 * deletion. Renaming and extension change go through both the instance and the static helpers.
 * Other cases cover overwriting an existing file, folder creation and removal, path splitting, and
 * a name relative to the current directory. Missing inputs give false, 0 or null instead of
 * throwing, and the disk list from GetInfoDisqueDur must add up.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

namespace BelmeNo.Tests
{
    public class CIOTests : DossierTemporaire
    {
        [Fact]
        public void CreerEcrireRenommerDeplacerSupprimer()
        {
            // The two parent folders do not exist yet, so CreerFichier has to create them.
            string fichier = Chemin("sous/dossier/notes.txt");
            CIO io = new CIO(fichier);

            Assert.True(io.CreerFichier());
            // Creating a file that already exists returns false.
            Assert.False(io.CreerFichier());
            Assert.True(io.EcrireLigne("un"));
            Assert.True(io.EcrireEnsembleLigne(new[] { "deux", "trois" }));
            Assert.True(io.EcrireArrayList(new ArrayList { "quatre" }));
            // The three write calls append their lines in order to the same file.
            Assert.Equal(new[] { "un", "deux", "trois", "quatre" }, File.ReadAllLines(fichier));
            Assert.Equal(new FileInfo(fichier).Length, CIO.TailleFichier(fichier));
            // A file of a few bytes counts as 0 whole megabytes.
            Assert.Equal(0, io.TailleMoFichier());
            // Setting the extension the file already has still succeeds and keeps its four lines.
            Assert.True(CIO.ChangerExtensionFichier(fichier, "txt"));
            Assert.Equal(4, File.ReadAllLines(fichier).Length);

            Assert.True(io.RenommerFichier("notes2.txt"));
            // After renaming, the instance follows the new name, which is why the later extension
            // change on the instance finds notes2.txt.
            Assert.True(io.IsExistant());
            Assert.False(File.Exists(fichier));
            Assert.True(io.ChangerExtensionFichier("log"));
            Assert.True(File.Exists(Chemin("sous/dossier/notes2.log")));

            Assert.True(CIO.DeplacerFichier(Chemin("sous/dossier/notes2.log"), Chemin("notes.log")));
            // Only files are listed, as full paths; the emptied sous/dossier folder does not
            // appear.
            Assert.Equal(new[] { Chemin("notes.log") }, CIO.RecupererListeFichiersRepertoire(Dossier));
            Assert.Single(CIO.RecupererArrayListFichiersRepertoire(Dossier));
            Assert.True(CIO.SupprimerFichier(Chemin("notes.log")));
            Assert.Empty(CIO.RecupererListeFichiersRepertoire(Dossier));
        }

        [Fact]
        public void CreerEcraserFichierVideUnFichierExistant()
        {
            // This constructor takes a folder ending in a separator and a file name separately;
            // nomFichier holds the joined path.
            CIO io = new CIO(Dossier + "/", "plein.txt");
            File.WriteAllText(io.nomFichier, "ancien contenu");

            Assert.True(io.CreerEcraserFichier());
            Assert.Equal(0, new FileInfo(io.nomFichier).Length);
            Assert.True(io.SupprimerFichier());
        }

        [Fact]
        public void RepertoiresEtChemins()
        {
            string rep = Chemin("rep");

            Assert.True(CIO.CreerRepertoire(rep));
            Assert.False(CIO.CreerRepertoire(rep));
            Assert.True(CIO.SupprimerRepertoire(rep));
            Assert.False(CIO.SupprimerRepertoire(rep));
            // Both separators are accepted, and doubled or trailing ones are skipped.
            Assert.Equal("c", CIO.GetNameDernierRep("a\\b//c"));
            Assert.Equal("c", CIO.GetNameDernierRep("a/b/c/"));
            Assert.Equal(new[] { "/x/y", "f.txt" }, CIO.SplitNomRepertoireChemin("/x/y/f.txt"));
            Assert.Equal("/x/f.log", CIO.FormaterExtensionNomFichier("/x/f.txt", "log"));
            // 1572864 / 1048576 = 1.5.
            Assert.Equal(1.5, CIO.OctectsToMo(1572864));

            string courant = Directory.GetCurrentDirectory();
            // CreerFichier with a bare name works in the current directory. The whole process
            // shares that directory, so it is switched to the temporary folder here and restored
            // in finally.
            Directory.SetCurrentDirectory(Dossier);
            try { Assert.Equal("nu.txt", CIO.CreerFichier("nu.txt")); }
            finally { Directory.SetCurrentDirectory(courant); }
            Assert.True(File.Exists(Chemin("nu.txt")));
        }

        [Fact]
        public void FichierOuRepertoireAbsent()
        {
            string absent = Chemin("absent.txt");

            Assert.False(CIO.SupprimerFichier(absent));
            Assert.False(CIO.DeplacerFichier(absent, Chemin("autre.txt")));
            Assert.False(CIO.RenommerFichier(absent, "autre.txt"));
            Assert.False(CIO.ChangerExtensionFichier(absent, "log"));
            Assert.Equal(0, CIO.TailleFichier(absent));
            Assert.False(CIO.IsFichierExistant(null));
            Assert.Null(CIO.RecupererListeFichiersRepertoire(Chemin("absent")));
            Assert.Null(CIO.RecupererArrayListFichiersRepertoire(Chemin("absent")));
        }

        [Fact]
        public void InformationsDisques()
        {
            CIO.InfoDD[] disques = CIO.GetInfoDisqueDur();

            Assert.NotEmpty(disques);
            foreach (CIO.InfoDD dd in disques)
            {
                Assert.True(dd.EspaceTotal > 0);
                // Used plus free space makes up the total, and the two percentages add to 100
                // within six decimal places.
                Assert.Equal(dd.EspaceTotal, dd.EspaceLibre + dd.EspaceOccupe);
                Assert.Equal(100, dd.PourcentageEspaceLibre + dd.PourcentageEspaceOccupe, 6);
            }

            // Un lecteur que son nom seul désigne parmi tous.
            CIO.InfoDD seul = disques.First(dd => DriveInfo.GetDrives().Count(d => d.RootDirectory.ToString().ToUpper().Contains(dd.LettreLecteur.ToUpper())) == 1);
            // seul is a drive whose name, compared without case, is contained in exactly one root
            // directory. Asking for it by name must therefore return just that entry, while an
            // unknown name gives an empty array.
            Assert.Equal(seul.LettreLecteur, Assert.Single(CIO.GetInfoDisqueDur(seul.LettreLecteur)).LettreLecteur);
            Assert.Empty(CIO.GetInfoDisqueDur("lecteur_inexistant"));
        }
    }
}
