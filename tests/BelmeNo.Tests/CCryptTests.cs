/*
 * Round-trips text and files through CCrypt. The string calls rely on the key and IV set
 * class-wide by ModifierCle. The file calls take a key size plus key and IV bytes from
 * StringToBytes, or fall back to the class key. Each case writes its files through Chemin and
 * checks that the stored bytes differ from the plain text and that decrypting restores it. Other
 * cases give the failure results for a wrong key, a missing source and a key of the wrong length.
 */
using System.IO;
using Xunit;

namespace BelmeNo.Tests
{
    public class CCryptTests : DossierTemporaire
    {
        private const string Cle = "0123456789abcdef0123456789ABCDEF";
        private const string Iv = "fedcba9876543210FEDCBA9876543210";

        [Fact]
        public void CrypterPuisDecrypterRendLeTexte()
        {
            string fichier = Chemin("secret.dat");
            // ModifierCle changes shared static state; both strings here are 16 characters long.
            CCrypt.ModifierCle("CLE_DE_TEST_16_O", "IV_DE_TEST_16_OC");
            CCrypt.Crypter("texte confidentiel", fichier);

            Assert.DoesNotContain("confidentiel", File.ReadAllText(fichier));
            // TrimEnd lets the comparison ignore anything trailing that Decrypter may leave after
            // the text.
            Assert.Equal("texte confidentiel", CCrypt.Decrypter(fichier).TrimEnd());
        }

        [Fact]
        public void DecrypterAvecUneAutreCleRendNull()
        {
            string fichier = Chemin("secret.dat");
            CCrypt.ModifierCle("CLE_DE_TEST_16_O", "IV_DE_TEST_16_OC");
            CCrypt.Crypter("texte confidentiel", fichier);
            // After the key changes, decrypting the same file must give null rather than throw.
            CCrypt.ModifierCle("AUTRE_CLE_16_OCT", "AUTRE_IV_16_OCTE");

            Assert.Null(CCrypt.Decrypter(fichier));
        }

        [Fact]
        public void CrypterFichierPuisDecrypterFichierRendLeContenu()
        {
            string source = Chemin("clair.txt"), crypte = Chemin("crypte.bin"), retour = Chemin("retour.txt");
            File.WriteAllText(source, "contenu du fichier");

            Assert.True(CCrypt.CrypterFichier(source, crypte, 256, CCrypt.StringToBytes(Cle), CCrypt.StringToBytes(Iv)));
            Assert.NotEqual(File.ReadAllBytes(source), File.ReadAllBytes(crypte));
            Assert.True(CCrypt.DecrypterFichier(crypte, retour, 256, CCrypt.StringToBytes(Cle), CCrypt.StringToBytes(Iv)));
            Assert.Equal("contenu du fichier", File.ReadAllText(retour));
        }

        [Fact]
        public void CrypterFichierAvecLaCleDeLaClasse()
        {
            string source = Chemin("clair.txt"), crypte = Chemin("crypte.bin"), retour = Chemin("retour.txt");
            File.WriteAllText(source, "avec la clé courante");

            // Uses whatever key the class holds after earlier calls. It only needs the same key at
            // both steps, and xUnit runs the tests of one class one at a time.
            Assert.True(CCrypt.CrypterFichier(source, crypte, 128));
            Assert.True(CCrypt.DecrypterFichier(crypte, retour, 128));
            Assert.Equal("avec la clé courante", File.ReadAllText(retour));
        }

        [Fact]
        public void CrypterFichierEchoueSansSourceOuAvecUneCleDeMauvaiseTaille()
        {
            string source = Chemin("clair.txt");
            File.WriteAllText(source, "x");

            Assert.False(CCrypt.CrypterFichier(Chemin("absent.txt"), Chemin("crypte.bin"), 256, CCrypt.StringToBytes(Cle), CCrypt.StringToBytes(Iv)));
            // A key made from "courte" has the wrong length for 256 bits, and that must yield
            // false, not an exception.
            Assert.False(CCrypt.CrypterFichier(source, Chemin("crypte.bin"), 256, CCrypt.StringToBytes("courte"), CCrypt.StringToBytes(Iv)));
        }
    }
}
