/*
 * Covers CUtil helpers: growing arrays, reading a Hashtable, blank-string checks, launching a
 * program and rejecting serials. CUtilDemoTests exercises the trial period, where IsDemoPerimee
 * keeps the start date encrypted in a file under the common application data folder.
 * NbJoursRestantDansLaDemo reports on the last check, so it is always called after IsDemoPerimee.
 * Each test gets its own application name and deletes both files in Dispose.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace BelmeNo.Tests
{
    public class CUtilTests : DossierTemporaire
    {
        [Fact]
        public void TableauxTablesEtChainesVides()
        {
            // A null array yields a new one-element array, and object and int arrays grow the same
            // way.
            Assert.Equal(new[] { "a" }, CUtil.AddToArray((string[])null, "a"));
            Assert.Equal(new[] { "a", "b" }, CUtil.AddToArray(new[] { "a" }, "b"));
            Assert.Equal(new object[] { 1, "x" }, CUtil.AddToArray(new object[] { 1 }, "x"));
            Assert.Equal(new[] { 1, 2 }, CUtil.AddToArray(new[] { 1 }, 2));

            Hashtable table = new Hashtable { { "cle", "valeur" }, { "nulle", null } };
            Assert.Equal("valeur", CUtil.RecupererValeurHashtable(table, "cle"));
            Assert.Null(CUtil.RecupererValeurHashtable(table, "nulle"));
            Assert.Null(CUtil.RecupererValeurHashtable(table, "absente"));
            // A null value, a missing key and a null key all give null.
            Assert.Null(CUtil.RecupererValeurHashtable(table, null));

            Assert.True(CUtil.IsStringVideOuNull(" \t"));
            Assert.True(CUtil.IsStringVideOuNull(null));
            Assert.False(CUtil.IsStringVideOuNull(" a "));
        }

        [Fact]
        public void ExecuterUnProgramme()
        {
            string script = Chemin("lancer.sh"), marque = Chemin("lance.txt");
            File.WriteAllText(script, "#!/bin/sh\necho lance > '" + marque + "'\n");
            // The script needs execute permission before it can be launched.
            Process.Start("chmod", "+x " + script).WaitForExit();

            CUtil.ExecuterProcess(script);

            // ExecuterProcess does not wait for the program, so the test polls up to 100 times,
            // 100 ms apart, for the marker file.
            for (int i = 0; i < 100 && !File.Exists(marque); i++) Thread.Sleep(100);
            Assert.Equal("lance", File.ReadAllText(marque).Trim());
        }

        [Fact]
        public void SerialRefuse()
        {
            string faux = "ZZZZZ-ZZZZZ-ZZZZZ-ZZZZZ-ZZZZZ-ZZ";

            // Each pair is refused: a short name, a padded name, a shorter serial, a fixed wrong
            // serial and nulls.
            Assert.False(CUtil.IsSerialOK("court", faux));
            Assert.False(CUtil.IsSerialOK("  abc   ", faux));
            Assert.False(CUtil.IsSerialOK("jean.dupont@exemple.fr", "12345-67890"));
            Assert.False(CUtil.IsSerialOK("jean.dupont@exemple.fr", faux));
            Assert.False(CUtil.IsSerialOK(null, null));
        }
    }

    /// <summary>
    /// La période d'essai : les fichiers qu'elle crée dans le dossier commun sont supprimés après chaque test.
    /// </summary>
    public class CUtilDemoTests : IDisposable
    {
        private const string Cle = "0123456789abcdef0123456789ABCDEF";
        private const string Iv = "fedcba9876543210FEDCBA9876543210";
        /// <summary>
        /// xUnit creates an instance per test, so each test gets a fresh name and thus its own
        /// trial files.
        /// </summary>
        private readonly string nomAppli = "BelmeNoTest_" + Guid.NewGuid().ToString("N");
        private readonly string fichierDemo, fichierClair;

        public CUtilDemoTests()
        {
            // Le même chemin que celui de CUtil.IsDemoPerimee.
            string dossierApp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The .dat file holds the encrypted start date and the .tmp file its clear form, which
            // must not be left behind.
            fichierDemo = dossierApp + "\\fic" + nomAppli.GetHashCode() + ".dat";
            fichierClair = dossierApp + "\\fic" + nomAppli.GetHashCode() + ".tmp";
        }

        public void Dispose()
        {
            // File.Delete does nothing for a missing file, so cleanup works whichever files a test
            // created.
            File.Delete(fichierDemo);
            File.Delete(fichierClair);
        }

        [Fact]
        public void LePremierAppelOuvreLEssaiAvecTousSesJours()
        {
            // With no file yet, the first check starts the trial and writes only the encrypted
            // file, leaving all 30 days. A second check changes nothing.
            Assert.False(CUtil.IsDemoPerimee(30, nomAppli, Cle, Iv));
            Assert.Equal(30, CUtil.NbJoursRestantDansLaDemo());
            Assert.True(File.Exists(fichierDemo));
            Assert.False(File.Exists(fichierClair));

            Assert.False(CUtil.IsDemoPerimee(30, nomAppli, Cle, Iv));
            Assert.Equal(30, CUtil.NbJoursRestantDansLaDemo());
        }

        [Fact]
        public void UnEssaiCommenceIlYATropLongtempsEstPerime()
        {
            EcrireDateDebut(DateTime.Today.AddDays(-40));

            // Started 40 days ago with 30 allowed, so the trial has expired and 0 days are left.
            Assert.True(CUtil.IsDemoPerimee(30, nomAppli, Cle, Iv));
            Assert.Equal(0, CUtil.NbJoursRestantDansLaDemo());
        }

        [Fact]
        public void UnEssaiEnCoursCompteLesJoursRestants()
        {
            EcrireDateDebut(DateTime.Today.AddDays(-10));

            Assert.False(CUtil.IsDemoPerimee(30, nomAppli, Cle, Iv));
            // Started 10 days ago, so 30 − 10 = 20 days remain.
            Assert.Equal(20, CUtil.NbJoursRestantDansLaDemo());
        }

        [Fact]
        public void UneDateDeDebutFutureEpuiseLEssai()
        {
            EcrireDateDebut(DateTime.Today.AddDays(5));

            // A start date 5 days ahead counts as expired rather than extending the trial.
            Assert.True(CUtil.IsDemoPerimee(30, nomAppli, Cle, Iv));
            Assert.Equal(0, CUtil.NbJoursRestantDansLaDemo());
        }

        private void EcrireDateDebut(DateTime debut)
        {
            // Stores the date as dd/MM/yyyy, encrypts it with the same key and IV the checks use,
            // then removes the clear copy.
            File.WriteAllText(fichierClair, debut.ToString("dd/MM/yyyy"));
            Assert.True(CCrypt.CrypterFichier(fichierClair, fichierDemo, 256, CCrypt.StringToBytes(Cle), CCrypt.StringToBytes(Iv)));
            File.Delete(fichierClair);
        }
    }
}
