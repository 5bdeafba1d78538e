/*
 * Writes a timestamped text log. The constructor moves any existing log to a .bak copy and writes
 * a header. Each level method then formats its message and appends it through EcrireDesLignes,
 * which reopens the file in UTF-8 on every call. Debug entries are written only when modeDebug was
 * true at construction. Error and Critical write a framed block and return the lines they wrote.
 */
using System;
using System.IO;
using System.Text;

namespace BelmeNo
{
	/// <summary>
	/// Classe de gestion des fichiers LOG
	/// </summary>
	
	public class CLog
	{
		private string nomFichier;
		private Encoding encod = Encoding.UTF8;
	    private bool modeDebug = true;

		public CLog(string nomFichier, bool modeDebug)
		{
			this.nomFichier = nomFichier;	
            this.modeDebug = modeDebug; 
			this.PreparerFichier();
		}
				
		#region METHODES PRIVEES

        private void PreparerFichier()
        {
            if (File.Exists(this.nomFichier)) // si fichier existe on écrase l'ancien et on fait une sauvegarde .bak à la place
            {
                // Only one previous run is kept: an older .bak is deleted before the current log
                // takes its place.
                if (File.Exists(this.nomFichier + ".bak"))
                    File.Delete(this.nomFichier + ".bak");

                File.Move(this.nomFichier, this.nomFichier + ".bak");
                File.Delete(this.nomFichier);
            }
            else
            {
                // The directory is created only when the log file is missing; GetFullPath first
                // resolves a relative name against the current directory.
                string path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(nomFichier));
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }

            this.EcrireUneLigne("LOG DP CRYTPO - DATE CREATION : " + DateTime.Now + "  Nom Fichier : " + this.nomFichier);
        }
        
        private void EcrireUneLigne(string texte)
        {
            // The empty strings pad each entry with a blank line before and after, since the
            // formatter ends every item with CRLF: "x" becomes "\r\nx\r\n\r\n".
            string[] ligne = { "", texte, "" };
            this.EcrireDesLignes(ligne);
        }

		private void EcrireDesLignes(string[] ligne)
		{
			string texte = CFormat.ConvertirListeStringsToString(ligne);
            File.AppendAllText(this.nomFichier, texte, this.encod);
		}

		#endregion // FIN METHODES PRIVEES

		#region METHODES PUBLIQUES

		public void Info(string texte)
		{
			this.EcrireUneLigne("> INFO - " + DateTime.Now + " : " + texte);	
		}

		public void Debug(string texte)
		{
            if (this.modeDebug)
			    this.EcrireUneLigne("> DEBUG - " + DateTime.Now + " : " + texte);	
		}

        public void Debug(string[] texte)
        {
            if (this.modeDebug)
            {
                this.EcrireUneLigne("> DEBUG - " + DateTime.Now + " : ");
                // The caller's lines follow the header with no blank padding, one per line.
                this.EcrireDesLignes(texte);	
            }
        }

        public void Warning(string texte)
		{
			this.EcrireUneLigne("> WARNING - " + DateTime.Now + " : " + texte);	
		}
		
		public string[] Error(string texte, Exception e)
		{
            // The first line names the method from e.TargetSite and e.Source, and the caller's
            // text comes after the stack trace; the same array is returned, so the caller gets
            // exactly the lines written.
            string[] lignes = { "> ERREUR - " + DateTime.Now + " - dans : " + e.TargetSite.Name + " - " + e.Source
                             , " "
                             , "=================== DEBUT DETAIL ERREUR ====================================================================" 
                             , "Message : " + e.Message
                             , "Stack Trace : " + e.StackTrace
                             , texte
                             , "=================== FIN DETAIL ERREUR ======================================================================"
                             , " "};
			this.EcrireDesLignes(lignes);	
            return lignes;
		}
		
		public string[] Critical(string texte, Exception e)
		{
            string[] lignes = { "> CRITIQUE - " + DateTime.Now + " - dans : " + e.TargetSite.Name + " - " + e.Source
                             , " "
                             , "=================== DEBUT DETAIL ERREUR CRITIQUE ============================================================"
                             , "Message : " + e.Message
                             , "Stack Trace : " + e.StackTrace
                             , texte
                             , "=================== FIN DETAIL ERREUR CRITIQUE ==============================================================="
                             , " "};
			this.EcrireDesLignes(lignes);	
            return lignes;
		}

		#endregion // FIN METHODES PUBLIQUES
	}
}
