using System;
using System.IO;
using System.Collections;

namespace BelmeNo
{
	/// <summary>
	/// Opérations sur les fichiers, les répertoires et les disques.
	/// </summary>
	public class CIO
	{
		private string _nomFichier;

		/// <summary>
		/// Constructeur
		/// </summary>
		public CIO()
		{
			
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="chemin">chemin du nom de fichier</param>
		/// <param name="nomFichier">nom du fichier</param>
		public CIO(string chemin, string nomFichier)
		{
			// The two parts are joined without a separator, so chemin must end with one. For
			// example, "C:\data" with "a.txt" gives "C:\dataa.txt".
			_nomFichier = chemin + nomFichier;
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="nomFichier">nom du fichier avec le chemin complet</param>
		public CIO(string nomFichier)
		{
			_nomFichier = nomFichier;
		}

		#region --------- PROPRIETES ---------

		/// <summary>
		/// Permet de spécifier le nom du fichier et son chemin pour les opérations sur le fichier
		/// </summary>
		public string nomFichier
		{
			get{ return _nomFichier; }
			set{ _nomFichier = value; }
		}
		#endregion	// fin region PROPRIETES
		
		#region --------- METHODES PUBLIQUES NON STATIQUES ---------

		/// <summary>
		/// Créer un fichier dont le nom a été passé en paramètre du constructeur
		/// </summary>
		/// <returns>true si fichier correctement crée</returns>
		public bool CreerFichier()
		{
            if (CreerFichier(_nomFichier) == null) return false;
            return true;
        }

        /// <summary>
        /// Créer un fichier dont le nom a été passé en paramètre du constructeur et l'écrase s'il existe dèjà
        /// </summary>
        /// <returns>true si fichier correctement crée</returns>
        public bool CreerEcraserFichier()
        {
            // This needs a directory part in the name. A bare file name makes the directory step
            // fail, and the method returns false.
            try
            {

                // splitter le chemin & nom de fichier
                string[] ensembleCheminNomFichierSplitte = SplitNomRepertoireChemin(_nomFichier);
                // vérifier si répertoire existe sinon créer
                if ((!IsRepertoireExistant(ensembleCheminNomFichierSplitte[0])) && (!CreerRepertoire(ensembleCheminNomFichierSplitte[0]))) return false; // impossible de créer le répertoire

                FileStream createFile = File.Create(_nomFichier);
                createFile.Close();
            }
            catch (IOException e)
            {
                Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Créer un répertoire à partir de la chaine de caractère reçue en paramètre (il peut être composé
		/// d'un chemin absolu ou relatif)
		/// </summary>
		/// <param name="chemin">Le chemin du répertoire à créer</param>
		/// <returns>true si le répertoire a été créé</returns>
		public static bool CreerRepertoire(string chemin)
		{
			// An existing directory also returns false, so callers test existence first.
			if(!IsRepertoireExistant(chemin))
			{
				try
				{
					Directory.CreateDirectory(chemin);
				}
				catch
				{
					return false;
				}
				return true;
			}
            return false;
        }

        /// <summary>
        /// Directory.Delete without the recursive flag only removes an empty directory. A non-empty
        /// one returns false.
        /// </summary>
        public static bool SupprimerRepertoire(string chemin)
        {
            if (IsRepertoireExistant(chemin))
            {
                try
                {
                    Directory.Delete(chemin);
                }
                catch
                {
                    return false;
                }
                return true;
            }
            return false;
        }

		public bool EcrireLigne(string ligneTexte)
		{
			// On ouvre le fichier
			try
			{
				using (StreamWriter fichier = File.AppendText(_nomFichier))
					fichier.WriteLine(ligneTexte);
			}
			catch(IOException e)
			{
				Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
				return false;
			}
			return true;
		}

		public bool EcrireEnsembleLigne(string[] ensembleLigne)
		{
            // The file is opened outside the try, so a failure to open it throws instead of
            // returning false.
            StreamWriter fichier = File.AppendText(_nomFichier); 
            for(int i=0 ; i < ensembleLigne.GetLength(0) ; i++)
			{
				try
				{
                    fichier.WriteLine(ensembleLigne[i]);
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);

                    fichier.Close();

                    return false;
				}
			}

            fichier.Close();

			return true;
		}

		public bool EcrireArrayList(ArrayList ensembleLigne)
		{
            StreamWriter fichier = File.AppendText(_nomFichier);
            for (int i = 0; i < ensembleLigne.Count; i++)
			{
				try
				{
                    fichier.WriteLine(ensembleLigne[i].ToString());
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);

                    fichier.Close();

					return false;
				}
			}

            fichier.Close();

			return true;
		}

		public bool ChangerExtensionFichier(string nouvelleExtension)
		{
			return ChangerExtensionFichier(_nomFichier, nouvelleExtension);
		}

		public static bool SupprimerFichier(string nomFichier)
		{
			if (IsFichierExistant(nomFichier))
			{
				try
				{
					System.IO.File.Delete(nomFichier);
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
					return false;
				}
				return true;
			}
            return false;
        }

		public bool SupprimerFichier()
		{
			return SupprimerFichier(_nomFichier);
		}

		public string FormaterExtensionNomFichier(string nouvelleExtension)
		{
			return(FormaterExtensionNomFichier(_nomFichier, nouvelleExtension));
		}

		public bool IsExistant()
		{
			return IsFichierExistant(_nomFichier);
		}

		public double TailleMoFichier()
		{
			return TailleMoFichier(_nomFichier);
		}

		public bool DeplacerFichier(string nouveauChemin)
		{
			return DeplacerFichier(_nomFichier, nouveauChemin);
		}	

		public bool RenommerFichier(string nouveauNomFichier)
		{
			bool retour = RenommerFichier(_nomFichier, nouveauNomFichier);
			// The directory is kept and only the file name is replaced, the same way
			// RenommerFichier builds the new path.
			if (retour)
				_nomFichier = Path.Combine(Path.GetDirectoryName(_nomFichier), Path.GetFileName(nouveauNomFichier));
			return retour;
		}

		#endregion	// fin region METHODES PUBLIQUES NON STATIQUES

		#region -------- METHODES STATIQUES ---------

		/// <summary>
		/// Fait un split entre le nom d'un fichier et son répertoire
		/// </summary>
		/// <param name="cheminComplet">le chemin complet du fichier</param>
		/// <returns>un tableau de string avec en item 0 le chemin du répertoire et en item 1 le nom du fichier</returns>
		public static string[] SplitNomRepertoireChemin(string cheminComplet)
		{
			string[] retour = new string[2];
			retour[0] = Path.GetDirectoryName(cheminComplet);
            retour[1] = Path.GetFileName(cheminComplet);
			return retour;
		}

		/// <summary>
		/// Créer un fichier dont le nom a été passé en paramètre (NomFichier : chemin+nom)
		/// </summary>
		/// <param name="nomFichier">Chemin & nom du fichier à créer</param>
		/// <returns>string null si fichier non crée</returns>
		public static string CreerFichier(string nomFichier)
		{
			// An existing file is left untouched and gives null; it is never truncated.
			if (IsFichierExistant(nomFichier)) return null;

			// A name with no directory part skips directory creation, so the file is created
			// relative to the current directory.
			try
			{
				// splitter le chemin & nom de fichier
				string[] ensembleCheminNomFichierSplitte = SplitNomRepertoireChemin(nomFichier);
				// vérifier si répertoire existe sinon créer
				if (!CUtil.IsStringVideOuNull(ensembleCheminNomFichierSplitte[0]) && !IsRepertoireExistant(ensembleCheminNomFichierSplitte[0]) && !CreerRepertoire(ensembleCheminNomFichierSplitte[0])) return null; // impossible de créer le répertoire
				
				FileStream createFile = File.Create(nomFichier);
				createFile.Close();
			}
			catch(IOException e)
			{
				Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
				return null;
			}

            return nomFichier;
        }

        public static ArrayList RecupererArrayListFichiersRepertoire(string repertoire)
        {
            string[] listeFichiers = RecupererListeFichiersRepertoire(repertoire);

            if (listeFichiers == null) return null;

            ArrayList retour = new ArrayList();
            for (int i = 0; i < listeFichiers.GetLength(0); i++)
                retour.Add(listeFichiers[i]);

            return retour;
        }

		public static string[] RecupererListeFichiersRepertoire(string repertoire)
		{
			// This returns null when the directory is missing or cannot be listed. The full paths
			// of top-level files only are returned.
			if (!IsRepertoireExistant(repertoire)) return null;
			
			string[] listeFichiers;
			try
			{
				listeFichiers = Directory.GetFiles(repertoire);
			}
			catch
			{
				return null;
			}		 

			return listeFichiers;
		}

		public static double TailleMoFichier(string nomFichier)
		{
			// A missing file gives 0, the same result as an empty file.
			if (!IsFichierExistant(nomFichier)) return 0;

			FileInfo myFileInfo = new System.IO.FileInfo(nomFichier);
			double nbO = myFileInfo.Length;

			return OctectsToMo(nbO);
		}

		public static double OctectsToMo(double nbOctets)
		{
			double retour = nbOctets / (1024 * 1000);
			retour = (retour * 1000) / 1024;
			return Math.Round(retour,2);
		}

		public static double TailleFichier(string nomFichier)
		{
			if (!IsFichierExistant(nomFichier)) return 0;

			FileInfo myFileInfo = new System.IO.FileInfo(nomFichier);
			double nbO = myFileInfo.Length;

			return nbO;
		}

        /// <summary>
        /// Permet de savoir si un fichier existe ou non
        /// </summary>
        /// <param name="cheminFichier">chemin + nom du fichier</param>
        /// <returns>true si le fichier existe, false sinon</returns>
		public static bool IsFichierExistant(string cheminFichier)
		{
            // null or "" returns false without calling File.Exists.
            if (cheminFichier == null || cheminFichier == "") return false;
            return File.Exists(cheminFichier);
		}

		public static bool IsRepertoireExistant(string cheminRepertoire)
		{
            if (cheminRepertoire == null || cheminRepertoire == "") return false;
            return Directory.Exists(cheminRepertoire);
		}

		public static string FormaterExtensionNomFichier(string nomFichier, string nouvelleExtension)
		{
			// A leading dot is optional, so "txt" and ".txt" give the same name. A null extension
			// removes it.
			return(Path.ChangeExtension(nomFichier, nouvelleExtension));
		}

		public static bool ChangerExtensionFichier(string nomFichier, string nouvelleExtension)
		{
			string nomFichierFormate = null;

			if (IsFichierExistant(nomFichier))
			{
				// formater le nom du fichier avec la nouvelle extension
				try
				{
					nomFichierFormate = FormaterExtensionNomFichier(nomFichier, nouvelleExtension);
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
					return false;
				}
				
				// Renommer le fichier correctement
				if (RenommerFichier(nomFichier, nomFichierFormate))
					return true;
			}
			return false;
		}

		// fonction statique qui déplace le fichier
		public static bool DeplacerFichier(string cheminFichierADeplacer, string nouveauChemin)
		{
			if (IsFichierExistant(cheminFichierADeplacer))
			{
				try
				{
					// An identical full path counts as success. This check stops the next step
					// from deleting the very file being moved.
					if (Path.GetFullPath(nouveauChemin) == Path.GetFullPath(cheminFichierADeplacer))
						return true; // le fichier est déjà à cet endroit
					// File.Move fails when the target exists, so an existing destination is
					// deleted first.
					if (System.IO.File.Exists(nouveauChemin))
						System.IO.File.Delete(nouveauChemin);
					System.IO.File.Move(cheminFichierADeplacer, nouveauChemin);
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
					return false;
				}
				return true;
			}
			
			return false;
		}

		// fonction statique qui renomme le fichier
		public static bool RenommerFichier(string ancienNomFichier, string nouveauNomFichier)
		{
			if (IsFichierExistant(ancienNomFichier))
			{				
				string repertoire = null;

				try
				{
				// Only the file name part of the new name is kept, so a rename never changes
				// directory.
				nouveauNomFichier = System.IO.Path.GetFileName(nouveauNomFichier);
				repertoire = System.IO.Path.GetDirectoryName(ancienNomFichier);
				}
				catch(IOException e)
				{
					Console.Error.WriteLine("L'erreur suivante s'est produite : " + e);
					return false;
				}
			
				// en utilisant la fonction DeplacerFichier	
				return(DeplacerFichier(ancienNomFichier, System.IO.Path.Combine(repertoire, nouveauNomFichier)));

			}
						
			return false;
		}

        public static string GetNameDernierRep(string rep)
        {
            // Separators are normalised, the trailing ones removed and doubled ones collapsed. For
            // example, "C:\a\\b\" becomes "C:/a/b", which yields "b".
            rep = rep.Replace("\\", "/").TrimEnd('/');

            while (rep.Contains("//"))
                rep = rep.Replace("//", "/");

            string[] split = BelmeNo.CFormat.splitLigne(rep, "/");
            if (split != null && (split.Length > 0)) return split[split.Length - 1];
            return Path.GetDirectoryName(rep);
        }

        public class InfoDD
        {
            public string LettreLecteur;
            public string NomLecteur;
            public string TypeSystemFichier;
            public double EspaceLibre;
            public double EspaceOccupe;
            public double EspaceTotal;

            public double PourcentageEspaceLibre;
            public double PourcentageEspaceOccupe;
        }

        public static InfoDD[] GetInfoDisqueDur()
        {
            return GetInfoDisqueDur(null);
        }

        public static InfoDD[] GetInfoDisqueDur(string lettreLecteur)
        {
            // A single letter is matched as a case-insensitive substring of the drive root. For
            // example, "c" or "C:" matches "C:\".
            InfoDD[] retour = new InfoDD[1];
            bool tousLesLecteurs = CUtil.IsStringVideOuNull(lettreLecteur);
            if (tousLesLecteurs) retour = new InfoDD[System.IO.DriveInfo.GetDrives().Length];

            int i = 0;
            int nbRetourNonNull = 0;
            foreach (DriveInfo CurrentDrive in System.IO.DriveInfo.GetDrives())
            {
                if (tousLesLecteurs || CurrentDrive.RootDirectory.ToString().ToUpper().IndexOf(lettreLecteur.ToUpper()) > -1)
                {
                    retour[i] = GetInfoFromDriveInfo(CurrentDrive);
                    if (retour[i] != null) nbRetourNonNull++;
                    i++;
                }
            }

            // When no fixed drive matched, the result is an empty array rather than null.
            if (nbRetourNonNull == 0) return new InfoDD[] { };
            // The nulls left by non-fixed drives are compacted away below. When every matched
            // drive is fixed, the array is returned as is.
            if (nbRetourNonNull == i) return retour;

            InfoDD[] retour2 = new InfoDD[nbRetourNonNull];
            int j = 0;
            for(int k = 0; k < retour.Length; k++)
                if (retour[k] != null)
                {
                    retour2[j] = retour[k];
                    j++;
                }

            return retour2;
        }

        private static InfoDD GetInfoFromDriveInfo(DriveInfo CurrentDrive)
        {
            if (CurrentDrive != null)
            {
                // Only fixed drives produce an entry. Removable, network and optical drives yield
                // null.
                if (CurrentDrive.DriveType == System.IO.DriveType.Fixed)
                {
                    InfoDD retour = new InfoDD();
                    retour.LettreLecteur = CurrentDrive.Name;
                    retour.NomLecteur = CurrentDrive.VolumeLabel;
                    retour.TypeSystemFichier = CurrentDrive.DriveFormat;
                    retour.EspaceLibre = CurrentDrive.AvailableFreeSpace;
                    retour.EspaceOccupe = CurrentDrive.TotalSize - CurrentDrive.AvailableFreeSpace;
                    retour.EspaceTotal = CurrentDrive.TotalSize;

                    // Percentages are on a 0 to 100 scale. For example, 25 GB free out of 100 GB
                    // gives 25 free and 75 used.
                    retour.PourcentageEspaceLibre = (retour.EspaceLibre / retour.EspaceTotal) * 100;
                    retour.PourcentageEspaceOccupe = (retour.EspaceOccupe / retour.EspaceTotal) * 100;
                    return retour;
                }
            }
            return null;
        }
        #endregion // FIN METHODES STATIQUES
    }
}
