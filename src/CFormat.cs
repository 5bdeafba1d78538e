/*
 * Static conversion helpers with no shared state: encoding round trips, regex splitting, byte and
 * megabyte sizes, and flattening of arrays and ArrayLists into text; CLog formats every entry
 * through ConvertirListeStringsToString.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;

namespace BelmeNo
{
	/// <summary>
	/// classe s'occupant des conversions de données
	/// </summary>
	public class CFormat
	{
		public CFormat()
		{
		}

		#region methode

		public static byte[] stringToBytes(string source, Encoding enc)
		{
			return enc.GetBytes(source);
		}

		public static string bytesToString(byte[] source, Encoding enc)
		{
			return enc.GetString(source);
		}

		public static string ConvertStringToEncoding(string source, Encoding eDest)
		{
			return bytesToString(stringToBytes(source, eDest), eDest);
		}

		#endregion

        public static string[] splitLigne(string ligne, string separateur)
        {
            // The separator goes into the pattern unescaped, so characters such as "." or "|" keep
            // their regex meaning, and whitespace touching it is swallowed: "a ; b" with ";" gives
            // {"a","b"}.
            Regex monReg = new Regex(@"\s*" + separateur + @"\s*");             
            return monReg.Split(ligne);
        }

        public static bool IsNumeric(string valeur)
        {
            valeur = valeur.Trim();
            Regex monReg = new Regex(@"^\d+$");             
            Match m = monReg.Match(valeur);
            return m.Success;
        }

		public static double ConvertirOctetEnMo(double valeur)
		{
			// Both steps together divide by 1024*1024: 1048576 bytes gives 1.024, then 1024/1024 =
			// 1, rounded to two decimals.
			valeur = valeur / (1024 * 1000);
			valeur = (valeur * 1000) / 1024;

			return(Math.Round(valeur,2));
		}

		public static double ConvertirMoEnOctet(double valeur)
		{
			valeur = (valeur * 1024) / 1000;
			valeur = valeur * (1024 * 1000);
			return valeur;
		}

		public static string[] ConvertirArrayListToListeStrings(ArrayList liste)
		{
			// Null or empty input returns null rather than an empty array, as in the two
			// converters below.
			if (liste == null || liste.Count == 0) return null;
			string[] retour = new string[liste.Count];
			for(int i = 0; i < liste.Count; i++)
				retour[i] = liste[i].ToString();
			return retour;
		}

		public static ArrayList ConvertirListeStringsToArrayList(string[] liste)
		{
			if (liste == null || liste.GetLength(0) == 0) return null;
			ArrayList retour = new ArrayList();
			for(int i = 0; i < liste.GetLength(0); i++)
				retour.Add(liste[i].ToString());
			return retour;
		}

		public static string ConvertirListeStringsToString(string[] liste)
		{
			if (liste == null || liste.GetLength(0) == 0) return null;
			string retour = "";
			for(int i = 0; i < liste.GetLength(0); i++)
				retour = retour + liste[i] + "\r\n";
			return retour;
		}

		public static int ConvertirBoolToInt(bool boolAConvertir)
		{
			if (boolAConvertir) return 1;
			return 0;
		}

		public static string ConvertirArrayListToString(ArrayList arrayListeAConvertir, string separateur)
		{
			// Starting from null means an empty list returns null; the separator goes only between
			// items, so {1,2,3} with "," gives "1,2,3".
			string retour = null;
			for(int i = 0; i < arrayListeAConvertir.Count; i++)
			{
				retour = retour + arrayListeAConvertir[i].ToString();
				if (i < arrayListeAConvertir.Count - 1) retour = retour + separateur;
			}
			return retour;
		}

        public static bool StringToBool(string texte)
        {
            if (texte == null) return false;
            // Only "1" or "true" in any case, after trimming, is true, which makes this the
            // inverse of BoolToString.
            if (texte.Trim() == "1" || texte.Trim().ToLower() == "true") return true;
            return false;
        }

        public static string BoolToString(bool bo)
        {
            if (bo) return "1";
            return "0";
        }
		
	}
}
