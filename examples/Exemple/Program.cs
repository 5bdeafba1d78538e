using System;
using BelmeNo;

namespace Exemple
{
    /// <summary>
    /// Lit le fichier INI donné, affiche chaque clé et sa valeur et les écrit dans un journal (fichier INI + ".log").
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage : mono Exemple.exe fichier.ini");
                return 2;
            }

            CIni ini = new CIni(args[0]);
            if (ini.RecupererFichierProperties() != 1)
            {
                Console.Error.WriteLine("Fichier INI absent ou vide : " + args[0]);
                return 1;
            }

            CLog log = new CLog(args[0] + ".log", false);
            foreach (string[] parametre in ini.RecupererContenuFichier())
            {
                Console.WriteLine(parametre[0] + " = " + parametre[1]);
                log.Info(parametre[0] + " = " + parametre[1]);
            }
            return 0;
        }
    }
}
