using System;

namespace BelmeNo
{
    public class CTraitementCar
    {

        /// <summary>
        /// The constructor is private because the class only offers static methods.
        /// </summary>
        private CTraitementCar() { 
        }

        /// <summary>
        /// Retourne le texte situé entre 2 separateurs.
        /// Si le sepDebut est null on renvoie le texte avant le séparateur de fin
        /// Si le sepFin est null on renvoie le texte après le séparateur de début
        /// Pour récupérer la chaine en debut et fin mettre le paramètre sepDansRetour à true !
        /// </summary>
        public static string GetTexteEntreSeparateur(string texteSource, string sepDebut, string sepFin, bool sepDansRetour)
        {
            // Text that is only whitespace counts as empty. At least one separator must be given.
            if (CUtil.IsStringVideOuNull(texteSource) || (CUtil.IsStringVideOuNull(sepDebut) && CUtil.IsStringVideOuNull(sepFin)))
            {
                return null;
            }

            string texteTrouve = null;
            int posDebutTexte = -1, posFinTexte = -1;


            // Si le séparateur de début n'est pas présent on sort
            if (sepDebut != null && !texteSource.Contains(sepDebut))
            {
                return null;
            }

            // Si le séparateur de fin n'est pas présent on sort
            if (sepFin != null && !texteSource.Contains(sepFin))
            {
                return null;
            }

            if (sepDebut == null)
            {
                posDebutTexte = 0;
            }
            else
            {
                // Only the first occurrence of the start separator is used.
                posDebutTexte = texteSource.IndexOf(sepDebut);
            }

            string texteTmp = "";
            // On prend la substring en fonction du début que l'on a crée
            if (sepDebut != null)
            {
                // The end separator is searched only after the start separator. Example: "a[b]c"
                // with "[" and "]" gives "b", or "[b]" when sepDansRetour is true.
                texteTmp = texteSource.Substring(posDebutTexte + sepDebut.Length);
            }
            else
            {
                texteTmp = texteSource.Substring(posDebutTexte);
            }

            if (sepFin == null)
            {
                posFinTexte = texteTmp.Length;
            }
            else
            {
                posFinTexte = texteTmp.IndexOf(sepFin);
            }

            // On teste encore le -1 au cas où le séparateur ne serait pas trouvé
            if (posFinTexte == -1)
            {
                return null;
            }

            // On crée le texte trouvé
            texteTrouve = texteTmp.Substring(0, posFinTexte);

            if (sepDansRetour)
            {

                // On recalcule le resultat en rajoutant les séparateurs avant et après les chaines
                if (sepDebut != null)
                {
                    texteTrouve = sepDebut + texteTrouve;
                }
                if (sepFin != null)
                {
                    texteTrouve += sepFin;
                }
            }
            return texteTrouve;
        }

        /// <summary>
        /// Renvoi la liste des premiers sous-phaintes trouvés entre les séparateurs
        /// </summary>
        public static string[] GetListeBlocsTexte(string texteSource, string sepDebut, string sepFin, bool sepDansRetour)
        {
            // The source copy shrinks as blocks are found, which lets the loop end.
            string texteSourceTmp = texteSource;
            string[] arrayBlocs = new string[] { };
            string resultTmp = "";
            try
            {
                // This asks for the block with its separators so the exact text can be removed
                // from the source.
                resultTmp = GetTexteEntreSeparateur(texteSourceTmp, sepDebut, sepFin, true);
                while (!CUtil.IsStringVideOuNull(resultTmp))
                {
                    if (arrayBlocs.Length >= 49)
                    {
                        System.Console.WriteLine("ici");
                    }
                    // Every occurrence of the block is removed at once, so repeated identical
                    // blocks are recorded only once.
                    texteSourceTmp = texteSourceTmp.Replace(resultTmp, "");

                    // The inner text is taken from the block itself, with separators kept or
                    // dropped as the caller asked.
                    resultTmp = GetTexteEntreSeparateur(resultTmp, sepDebut, sepFin, sepDansRetour);
                    if (!CUtil.IsStringVideOuNull(resultTmp))
                    {
                        arrayBlocs = CUtil.AddToArray(arrayBlocs, resultTmp);
                    }
                    resultTmp = GetTexteEntreSeparateur(texteSourceTmp, sepDebut, sepFin, true);
                }
            }
            catch (Exception e)
            {
                // An error is only written to the console, and the blocks collected so far are
                // returned.
                System.Console.WriteLine("Erreur : " + e.Message);
            }
            return arrayBlocs;


        }




        /// <summary>
        /// Retourne vrai si la séquence recherché si trouve dans la source
        /// </summary>
        public static bool SubStringIsPresent(string source, string[] substring)
        {
            // A null source or list returns false, and so does an empty list. An empty string in
            // the list matches any source.
            if (source == null || substring == null)
            {
                return false;
            }
            int pos;
            for (int i = 0; i < substring.Length; i++)
            {
                pos = source.IndexOf(substring[i]);
                if (pos > -1)
                {
                    return true;
                }
            }
            return false;
        }




    }
}
