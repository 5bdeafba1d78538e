using System;
using System.IO;
using System.Collections;
using System.Text;

namespace BelmeNo
{
	/// <summary>
	/// Gère les paramètres du fichier INI
	/// </summary>
	public class CIni
	{	

		#region -------- GESTION DES MEMBRES DE LA CLASSE CIni ---------

		private string _nomFichier;	// Nom du fichier INI
		public bool IsErreurRecupIni = false;

		// membres spécifiques aux fichiers INI
		private string _stringDebutSection = "[";
		private string _stringFinSection = "]";
		private string _stringSeparateur = "=";

		/// <summary>
		/// Each key is the uppercased section header, delimiters included, followed by the
		/// uppercased parameter name. For example, "[Main]" then "port = 80" stores "[MAIN]PORT"
		/// with the value "80". Lines before any section get no prefix.
		/// </summary>
		private Hashtable contenuFichierIni = new Hashtable();	// stocke tous les paramètres extrait du fichiers INI		

		private CFormat outilsFormat = new CFormat();	// outils de formattage

		/// <summary>
		/// constructeur partiel
		/// </summary>
		/// <param name="nomFichier">le nom du fichier complet (se traduit en démarrage) - string</param>
		public CIni(string nomFichier)
		{
			this._nomFichier = nomFichier;
		}

        /// <summary>
        /// Constructeur complet
        /// </summary>
        /// <param name="nomFichier">le nom du fichier complet (se traduit en démarrage) - string</param>
        /// <param name="strDebutSection">comment est définit le début de section ? ([ section ])</param>
        /// <param name="strFinSection">comment est définit la fin de la section ? ([ section ])</param>
        /// <param name="strSeparateur">comment est définit le séparateur ? (param = valeur)</param>
        public CIni(string nomFichier, string strDebutSection, string strFinSection, string strSeparateur)
		{
			this._nomFichier = nomFichier;
			this._stringDebutSection= strDebutSection;
			this._stringFinSection = strFinSection;
			this._stringSeparateur = strSeparateur;
        }

        /// <summary>
        /// Constructeur partiel
        /// </summary>
        /// <param name="nomFichier">le nom du fichier complet (se traduit en démarrage) - string</param>
        /// <param name="strSeparateur">comment est définit le séparateur ? (param = valeur)</param>
        public CIni(string nomFichier, string strSeparateur)
        {
			this._nomFichier = nomFichier;
			this._stringSeparateur = strSeparateur;
        }
		#endregion // FIN REGION GESTION DES MEMBRES DE LA CLASSE CIni

		#region -------- GESTION DES PROPRIETES ---------

		/// <summary>
		/// Récupère le contenu de tout le fichier INI -> sous forme de Hashtable
		/// </summary>
		public Hashtable contenuFichierCharge
		{
			get	{ return contenuFichierIni;	}
			set { contenuFichierIni = value; }
		}

		/// <summary>
		/// Méthode pour spécifier le caractère qui délimite le début des sections par exemple '{' 'BEGIN'...
		/// Par défaut : "["
		/// </summary>
		public string stringDebutSection
		{
			get{ return _stringDebutSection; }
			set{ _stringDebutSection = value; }
		}

		

		/// <summary>
		/// Méthode pour spécifier le caractère qui délimite le début des sections par exemple '}' 'END'...
		/// Par défaut : "]"
		/// </summary>
		public string stringFinSection
		{
			get{ return _stringFinSection; }
			set{ _stringFinSection = value; }
		}

		

		/// <summary>
		/// Méthode pour spécifier le caractère qui délimite le séparateur entre les variables de chaque sections
		/// Par défaut : "="
		/// </summary>
		public string stringSeparateur
		{
			get{ return _stringSeparateur; }
			set{ _stringSeparateur = value; }
		}

		

		#endregion // fin REGION GESTION DES PROPRIETES

		#region -------- GESTION DES METHODES ---------

		/// <summary>
		/// Cette méthode importe des parametres d'un fichier INI
		/// dans une hashtable. Chaque ligne contenue dans le fichier INI est parcourue puis, si cette ligne 
		/// n'est pas vide, elle est séparée en deux parties autour du séparateur. 
		/// En effet, les paramètres du  fichier INI sont contenus dans une même ligne de la forme suivante:
		/// 
		/// [* Nom de la section *]	section
		/// nom paramètre = valeur	paramètre
		/// 
		/// Par la même occasion chaque clé est mises en majuscule, pour ne pas avoir de problème lors d'éventuel appel
		/// à cette Hashtable pour la récupération d'un paramètre (car les sections sont toujours en majuscule)
		/// </summary>

		// ouverture du fichier INI paramétré

		public short RecupererFichierProperties(string nomFichier)
		{
			// verifie si fichier existe
			if(!File.Exists(nomFichier))
			{
				// The return values are -1 for a missing file or a read error, 0 when no parameter
				// was found, and 1 on success. IsErreurRecupIni is true for -1 and 0.
				IsErreurRecupIni = true;
				return -1;
			}
			// vide contenuIni
			contenuFichierIni.Clear();

			// The name is recorded only once the file is known to exist, so a failed call on a
			// missing file keeps the previous name.
			_nomFichier = nomFichier;
			StreamReader srReader = null;
			string ligne = null;
			string nomSection = null;

			try
			{
                // The file is read as UTF-8.
                srReader = new StreamReader(nomFichier, System.Text.Encoding.UTF8);
				// lecture de la première ligne du fichier ini
				ligne = srReader.ReadLine();

                int numLigne = 0;
				// on continue à lire tant qu'il y a des caractères
				while(ligne != null)
				{
					// la ligne n'est pas vide
					if (ligne.Trim() != "")	
					{
						// A header must start in the first column, so an indented header is read
						// as a parameter line. When the end delimiter is absent, IndexOf gives -1
						// and -1+1 = 0, so the section name becomes "" and the following keys get
						// no prefix.
						if (ligne.StartsWith(_stringDebutSection)) 
						{	// si cette ligne commence par le debut de section, c'est une nouvelle section
							// nouvelle section
							nomSection = ligne.Substring(0, ligne.IndexOf(_stringFinSection)+_stringFinSection.Length).ToUpper();
						}
						else
						{		// sinon on va récupérer la partie gauche du séparateur (equivaut au nom de la variable)
							//et la partie droite du séparateur (equivaut à la valeur de la variable)	

                            string keyParam = "inconnu_" + numLigne;
							// A line without any separator still gets a key unique to its
							// zero-based line number, so Add cannot collide on it.
							string valeurParam = "valeur_" + numLigne;
							if(ligne.IndexOf(_stringSeparateur) >= 0)
							{
								keyParam = ligne.Substring(0, ligne.IndexOf(_stringSeparateur));
								valeurParam = ligne.Substring(ligne.IndexOf(_stringSeparateur)+_stringSeparateur.Length);
							}
							else // autre separateur pour cette ligne seulement
							{
								// The fallback is ":" when the separator is "=", and "="
								// otherwise. The +1 below assumes this one-character fallback.
								string autreSeparateur = (_stringSeparateur == "=") ? ":" : "=";

								if(ligne.IndexOf(autreSeparateur) >= 0)
								{
									keyParam = ligne.Substring(0, ligne.IndexOf(autreSeparateur));
									valeurParam = ligne.Substring(ligne.IndexOf(autreSeparateur)+1);
								}
							}

							// Hashtable.Add throws on a repeated key, such as a name repeated in
							// one section. That ends the read with -1 and leaves the table partly
							// filled.
							contenuFichierIni.Add(nomSection+keyParam.Trim().ToUpper(), valeurParam.Trim());
						}
					}

					// on lit la ligne sur la quelle pointe le curseur du lecteur
					ligne = srReader.ReadLine();
                    numLigne++;
				}
			}
			catch(Exception e)
			{
				IsErreurRecupIni = true;
				Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
				return -1;
			}
			finally
			{
				// ferme le fichier
				try { srReader.Close(); } catch { IsErreurRecupIni = true; }
			}

			if(contenuFichierIni.Count == 0) 
			{
				IsErreurRecupIni = true;
				return 0;  // fichier vide
			}

			IsErreurRecupIni = false;
			return 1;
		}


        /// <summary>
        /// Cette méthode importe des parametres d'un fichier INI
        /// dans une hashtable. 
        /// 
        /// Par la même occasion chaque clé est mises en majuscule, pour ne pas avoir de problème lors d'éventuel appel
        /// à cette Hashtable pour la récupération d'un paramètre (car les sections sont toujours en majuscule)
        /// </summary>
        public short RecupererFichierProperties()
        {
            return RecupererFichierProperties(_nomFichier);
        }
		
		/// <summary>
		/// Methode qui retourne la valeur d'un paramètre d'un fichier Ini par le biai de sa clé.
        /// Le nom de la section est passé séparément du nom du paramètre.
		/// </summary>
		public string RecupererValeurParametre(string section, string key)
		{
            // The caller passes the section without delimiters. The configured delimiters are
            // added and the result uppercased to match the stored keys. A null section looks up
            // parameters placed before the first section.
            if (section != null) section = (_stringDebutSection + section + _stringFinSection).ToUpper();
			string valeur = null;
			key = section + key.ToUpper();

            valeur = (string)CUtil.RecupererValeurHashtable(contenuFichierIni, key);
			
			// A missing key and an empty value both give null.
			if (valeur == null || valeur == "")
			{
				return null;
			}
			return valeur;
		}

        /// <summary>
        /// Methode qui retourne la valeur d'un paramètre d'un fichier Ini par le biai de sa clé.
        /// Le paramètre est recherché sans nom de section.
        /// </summary>
        public string RecupererValeurParametre(string key)
        {
            return RecupererValeurParametre(null, key);
        }
		/// <summary>
		/// Méthode permettant de récupérer le contenu d'un fichier INI de façon à construire un tableau 
		/// contenant les clés et valeurs du fichier INI
		/// </summary>
		/// <returns>les clés et valeurs du fichier chargé sous forme de tableau à deux dimensions</returns>
		public string[][] RecupererContenuFichier()
		{
			System.Collections.IDictionaryEnumerator myEnumerator = contenuFichierCharge.GetEnumerator();
			// The order follows the Hashtable enumeration, not the order of the file.
			string[][] retour = new string[contenuFichierCharge.Count][];

			for (int i=0 ; myEnumerator.MoveNext() && i < contenuFichierCharge.Count; i++)
			{
				retour[i] = new string[2];
				retour[i][0] = myEnumerator.Key.ToString();
				retour [i][1] = myEnumerator.Value.ToString();
			}
			
			return retour;
		}

		#endregion // fin REGION GESTION DES METHODES
		
		#region MANAGEMENT DU FICHIER C++
		
		/// <summary>
		/// These helpers always use "[", "]" and "=", whatever delimiters an instance was
		/// configured with.
		/// </summary>
		public static string GetEnteteCategorie(string nomCategorie)
		{
			return "["+nomCategorie+"]";
		}
		
		public static string GetLigneParametre(string nomParam, string valeurParam)
		{
			if (nomParam == null) return "";
			if (valeurParam == null) valeurParam = "";
			return nomParam + "=" + valeurParam;
		}
		public static string GetLigneParametre()
		{
		    return GetLigneParametre(null, null);	
		}

	    #endregion
	}
}
