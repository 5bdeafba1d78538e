/*
 * Static helpers for hashtable lookups, blank-string tests, appending to arrays, starting a
 * process, a trial-period check and a serial-number check. IsDemoPerimee stores the first-run date
 * in an encrypted file under the common application-data folder, using CCrypt and a short-lived
 * plaintext .tmp file. It also sets the static nbJourDemoRestant, which NbJoursRestantDansLaDemo
 * reads, so that value stays 0 until IsDemoPerimee has run. IsSerialOK rebuilds the expected
 * serial from the identifier with convertEntierToStringSer and compares the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BelmeNo
{
    public class CUtil
    {


        public CUtil(){}

        /// <summary>
        /// Returns null when the key is null, absent or mapped to null, so callers cannot tell a
        /// missing key from a stored null. A null hashtable throws.
        /// </summary>
        public static object RecupererValeurHashtable(Hashtable phastable, string key) {
            if (key == null) {
                return null;
            }
            object objTmp = null;
            if (phastable.ContainsKey(key))
            {
                objTmp = phastable[key];
                if (objTmp == null)
                {
                    return null;
                }
                else {
                    return objTmp;
                }
            }
            return null;
        }


        /// <summary>
        /// A string of only spaces counts as empty, so " " returns true.
        /// </summary>
        public static bool IsStringVideOuNull(string stringATester)
        {
            if (stringATester == null || stringATester.Trim() == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ajoute un element à la fin d'un tableau de chaines
        /// </summary>
        public static string[] AddToArray(string[] oldListe, string newElt)
        {
            // A null list counts as empty, so the result has one element. A new array is always
            // returned and the old one is left as it was, so callers must keep the return value.
            if (oldListe == null)
            {
                oldListe = new string[0];
            }
            int lg = oldListe.Length;
            string[] newTab = new string[lg + 1];


            oldListe.CopyTo(newTab, 0);
            newTab[lg] = newElt;
            return newTab;
        }


        /// <summary>
        /// Ajoute un element à la fin d'un tableau d'objets
        /// </summary>
        public static object[] AddToArray(object[] oldListe, object newElt)
        {
            if (oldListe == null)
            {
                oldListe = new object[0];
            }
            int lg = oldListe.Length;
            object[] newTab = new object[lg + 1];


            oldListe.CopyTo(newTab, 0);
            newTab[lg] = newElt;
            return newTab;
        }
        /// <summary>
        /// Ajoute un element à la fin d'un tableau d'entier
        /// </summary>
        public static int[] AddToArray(int[] oldListe, int newElt)
        {
            if (oldListe == null)
            {
                oldListe = new int[0];
            }
            int lg = oldListe.Length;
            int[] newTab = new int[lg + 1];


            oldListe.CopyTo(newTab, 0);
            newTab[lg] = newElt;
            return newTab;
        } 
        /// <summary>
        /// The process is started without waiting for it, and the Process object is not kept.
        /// </summary>
        public static void ExecuterProcess(string cheminAppli)
        {
            ProcessStartInfo pi = new ProcessStartInfo(cheminAppli);

            Process.Start(pi);

        }

        /// <summary>
        /// This is shared by all callers and set only by IsDemoPerimee. It can go below zero there.
        /// </summary>
        private static double nbJourDemoRestant = 0;
        public static double NbJoursRestantDansLaDemo()
        {
            // Negative values are reported as 0. For example, with a 30-day trial and 45 days
            // elapsed, the field holds -15 and this returns 0.
            if (nbJourDemoRestant < 0)
            {
                nbJourDemoRestant = 0;
            }
            return nbJourDemoRestant;
        }


        /// <summary>
        /// Demo actif ?
        /// true : demo perimee
        /// false : demo ok
        /// </summary>
       public static bool IsDemoPerimee(double nbJourEssai, string nomAppli, string cle, string iv)
       {
            string dossierApp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The file name comes from the hash code of nomAppli, so each application name has its
            // own .dat and .tmp pair. The .tmp file holds the plaintext only between the encrypt
            // or decrypt step and its deletion.
            string cheminFichier = dossierApp+"\\fic" + nomAppli.GetHashCode() + ".dat";
            string cheminFichierTmp = dossierApp+ "\\fic" + nomAppli.GetHashCode() + ".tmp";

            DateTime dateCourante = DateTime.Today;
            // This resets to the full trial first, so a first run leaves the whole trial
            // remaining.
            nbJourDemoRestant = nbJourEssai;
            string[] arr;
       
            // On a first run, today's date is written to the .tmp file as dd/MM/yyyy. It is
            // encrypted into the .dat file with key and IV bytes made from cle and iv, the .tmp
            // file is deleted, and the method returns false.
            if (!File.Exists(cheminFichier))
            {
                // Le fichier n'existe pas encore on le crée 
                // avec la date d'aujourd'hui
                string ligne = dateCourante.ToString("dd/MM/yyyy");
                File.WriteAllText(cheminFichierTmp, ligne);

                CCrypt.CrypterFichier(cheminFichierTmp, cheminFichier, 256, CCrypt.StringToBytes(cle), CCrypt.StringToBytes(iv));
                File.Delete(cheminFichierTmp);
               
            }
            else
            {
                // Le fichier existe on le décrypte et on calcule
                // le nombre de jours écoulés depuis la date inscrite
                CCrypt.DecrypterFichier(cheminFichier,cheminFichierTmp, 256, CCrypt.StringToBytes(cle), CCrypt.StringToBytes(iv));
                string dataFichier = File.ReadAllText(cheminFichierTmp);
                File.Delete(cheminFichierTmp);

                // The decrypted text is expected as day/month/year, so arr[0] is the day and
                // arr[2] the year. Any other content throws from int.Parse or the array index.
                arr=CFormat.splitLigne(dataFichier, "/");
                DateTime dtFichier=new DateTime(int.Parse(arr[2]),int.Parse(arr[1]), int.Parse(arr[0]));
                double nbJour=0;
                // A stored date later than today counts as the whole trial used up, so the
                // remaining days become 0 and the method returns true.
                if(dtFichier.CompareTo(dateCourante)>0)
                {
                    nbJour = nbJourEssai;
                }
                else 
                {
                    // This counts whole days since the stored date. With a 30-day trial, a date 10
                    // days back leaves 20 days and returns false; a date 30 days back leaves 0 and
                    // returns true.
                    nbJour = CDate.DateDiff("jour", dtFichier, dateCourante);
                }
                nbJourDemoRestant = nbJourEssai - nbJour;
                if (nbJourDemoRestant <= 0)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Fonction pour la vérification des logiciels partenaires
        /// </summary>
        public static bool IsSerialOK(string identifiant, string serial)
        {
            // The expected serial is five 5-character blocks and one 2-character block joined by
            // four dashes, which makes 32 characters. Shorter input is rejected here, as is an
            // identifier under 6 characters after trimming.
            if (identifiant == null || identifiant.Trim().Length < 6 || serial == null || serial.Trim().Length < 32)
            {
                return false;
            }

            string serialText = "";
            int lg = identifiant.Length;
            int hashC = identifiant.GetHashCode();

            // Récupère la position du premier caractère 
            int pPos = identifiant.ToLower().IndexOfAny(new char[] { 't', 'p', 'y', 'r', 'c', 'd', 'a', 'b', 'c', 'd','e' });
            // pPos is the index of the first character from the set above, or the identifier's
            // length if none is found.
            if (pPos == -1)
            {
                pPos = lg;
            }

            int pPosIndex = identifiant.IndexOf('@');
            // With no '@' in the identifier, its position falls back to pPos.
            if (pPosIndex == -1)
            {
                pPosIndex = pPos;
            }

            string sDHash, sNDHash, sPDHash;
            string sTmp;

            // Indicateur définissant le sens de l'algo 
            bool sensNormal;
            int lg2;
            string elt;

            // The numeric values become the source strings for the blocks. sDHash and sPDHash use
            // the digit table and sNDHash uses the letter table, each with the values in a
            // different order.
            sDHash = convertEntierToStringSer(new int[] {  pPos, lg, pPosIndex,hashC }, false);
            sNDHash = convertEntierToStringSer(new int[] {  lg, pPos,  hashC,pPosIndex }, true);

            sPDHash = convertEntierToStringSer(new int[] {  hashC, pPos }, false);

            // Boucle sur les 6 blocs du serial
            for (int k = 0; k < 6; k++)
            {
                sTmp = "";
                sensNormal = true;
                lg2 = 5;
                // Each block chooses a source string and a reading direction. Block 4 depends on
                // whether the identifier is 8 to 13 characters long, and block 5 takes 2
                // characters from the uppercased identifier, read backwards.
                switch (k)
                {
                    case 0:
                        sTmp = sDHash;
                        sensNormal = true;
                        break;
                    case 1:
                        sTmp = sPDHash;
                        sensNormal = false;
                        break;
                    case 2:
                        sTmp = sNDHash;
                        sensNormal = true;
                        break;
                    case 3:
                        sTmp = sDHash;
                        sensNormal = false;
                        break;
                    case 4:
                        if (lg < 8 || lg > 13)
                        {
                            sTmp = sPDHash;
                            sensNormal = true;
                        }
                        else
                        {
                            sTmp = sNDHash;
                            sensNormal = false;
                        }
                        break;
                    case 5:
                        sTmp = identifiant.ToUpper();
                        sensNormal = false;
                        lg2 = 2;
                        break;
                }

                // traitment des separateurs
                if (k > 0)
                {
                    // A dash goes before every block except the first.
                    serialText += "-";
                }

                int i = 0;
                if (!sensNormal)
                {
                    // Reading backwards starts at the last character of the source.
                    i = sTmp.Length - 1;
                }

                // The index wraps when it passes either end, so a source shorter than lg2 still
                // gives lg2 characters.
                for (int j = 0; j < lg2; j++)
                {
                    elt = "";

                    elt = sTmp[i].ToString();
                    if (sensNormal)
                    {
                        i++;
                        if (i >= sTmp.Length)
                        {
                            i = 0;
                        }
                    }
                    else
                    {
                        i--;
                        if (i <= 0)
                        {
                            i = sTmp.Length - 1;
                        }
                    }
                    serialText += elt;
                }
            }

            // on compare la chaine crée avec le serial passé en parametre
            if (serial.Trim() == serialText)
            {
                // A match needs exact, case-sensitive equality between the trimmed serial and the
                // rebuilt string.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each integer is made non-negative and written in decimal. Each digit d is then replaced
        /// by abc[d + plus], where plus runs 0, 10, 16, 10, 16 and so on across the digits of one
        /// integer. For example, 345 uses indexes 3, 14 and 21. The largest index is 25, which fits
        /// inside both tables.
        /// </summary>
        private static string convertEntierToStringSer(int[] entier, bool isAbc)
        {
            string sentier = "";

            string abc = "ABCDEFGHIJKLMNOPQRSTUVWXYZH";
            if (!isAbc)
                abc = "9163054789016549605798183429";

            string sAbc = "";

            for (int j = 0; j < entier.Length; j++)
            {
                try
                {
                    // Negation writes back into the caller's array; every caller here passes a new
                    // array literal.
                    if (entier[j] < 0)
                        entier[j] = entier[j] * -1;
                    sentier = entier[j].ToString();
                }
                catch
                {
                    return "";
                }

                // cpt restarts for each integer, so the first digit of every value always uses
                // offset 0.
                int cpt = 0;
                int plus;
                for (int i = 0; i < sentier.Length; i++)
                {
                    plus = 0;
                    if (cpt == 1)
                    {
                        plus = 10;
                    }
                    else if (cpt == 2)
                    {
                        plus = 16;
                        cpt = 0;
                    }


                    cpt++;
                    sAbc += abc[int.Parse(sentier[i].ToString()) + plus];
                }
            }
            return sAbc;
        }





    }
}
