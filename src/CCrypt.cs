using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace BelmeNo
{
    public class CCrypt
    {
        // Clé et vecteur d'initialisation
        private static byte[] Key = Encoding.ASCII.GetBytes("CLE_A_REMPLACER!");
        /// <summary>
        /// Rijndael.Create() uses a 128-bit block, so the IV must be exactly 16 bytes. The key must
        /// be 16, 24 or 32 bytes, otherwise CreateEncryptor and CreateDecryptor throw
        /// CryptographicException.
        /// </summary>
        private static byte[] IV = Encoding.ASCII.GetBytes("IV__A_REMPLACER!");
        private static Encoding encFic = Encoding.Unicode;

        private CCrypt()
        { }

        /// <summary>
        /// Permet de changer les parametres de la clé (de chiffrage et de déchiffrage)
        /// </summary>
        /// <param name="_cle">nouvelle clé</param>
        /// <param name="_iv">IV</param>
        public static void ModifierCle(string _cle, string _iv)
        {
            // This replaces the shared key and IV for every later call in the process. Files
            // written before the change only decrypt after the previous values are set back. Each
            // character becomes one ASCII byte, so a 16-character string gives 16 bytes.
            Key = StringToBytes(_cle);
            IV = StringToBytes(_iv);
        }

        public static byte[] StringToBytes(string donnees)
        {
            return (Encoding.ASCII.GetBytes(donnees));
        }

        /// <summary>
        /// Permet de crypter une chaine de caractère dans un fichier
        /// </summary>
        /// <param name="donnees">donnée à crypter</param>
        /// <param name="chemin">chemin et nom du fichier où seront sauvegardées les données cryptées</param>
        public static void Crypter(string donnees, string chemin)
        {
            // Only CryptographicException and UnauthorizedAccessException are caught here. Other
            // I/O errors, such as a missing directory, reach the caller. FileMode.Create truncates
            // an existing file before anything is encrypted.
            try
            {
                // Crée le fichier pour y écrire ensuite ou écrase le fichier existant
                FileStream sauvegarde = File.Open(chemin, FileMode.Create);
                // Création des éléments de cryptage
                Rijndael rj = Rijndael.Create();
                // Crée le cryptage à partir du fichier et des paramètres de l'objet Rijndael (notre clé et notre initialisateur)
                CryptoStream write = new CryptoStream(sauvegarde, rj.CreateEncryptor(Key, IV), CryptoStreamMode.Write);
                // Création de l'objet d'écriture à partir du fichier crypté
                StreamWriter sw = new StreamWriter(write);

                // A write error is only printed to the console, and the caller gets no failure
                // signal. WriteLine appends a line break, which Decrypter returns as part of the
                // text.
                try
                {
                    // Écriture des données dans le fichier
                    sw.WriteLine(donnees);
                }
                catch (Exception leserreurs)
                {
                    Console.WriteLine("Erreur lors de l'écriture de données : {0}", leserreurs.Message);
                }
                finally
                {
                    // Fermeture de tous les éléments
                    sw.Close();
                    // sw.Close flushes the text into the CryptoStream and closes it, which emits
                    // the final block. The following Close calls then act on already closed
                    // streams.
                    write.Close();
                    sauvegarde.Close();
                }
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Erreur de cryptage : {0}", e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("Erreur d'accés au fichier : {0}", e.Message);
            }
        }

        /// <summary>
        /// Permet de récupérer le contenu d'un fichier déchiffré
        /// </summary>
        /// <param name="chemin">le chemin et nom du fichier où sont sauvegardées les données cryptées</param>
        /// <returns>la chaine de caractère</returns>
        public static string Decrypter(string chemin)
        {
            try
            {
                // Ouvre le fichier pour y lire son contenu
                FileStream sauvegarde = File.Open(chemin, FileMode.Open);
                // Création des élements de décryptage
                Rijndael rj = Rijndael.Create();
                // Crée le décryptage à partir du fichier et des paramètres de l'objet Rijndael (notre clé et notre initialisateur)
                CryptoStream read = new CryptoStream(sauvegarde, rj.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
                // Création de l'objet de lecture à partir du fichier crypté
                StreamReader sr = new StreamReader(read);
                // This stays null when ReadToEnd fails, so the caller gets null for read,
                // decryption and access errors alike.
                string donnees = null;

                try
                {
                    // Lecture des données
                    donnees = sr.ReadToEnd();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Erreur lors de la lecture : {0}", e.Message);
                }
                finally
                {
                    // Fermeture de tous les éléments
                    sr.Close();
                    read.Close();
                    sauvegarde.Close();
                }

                return donnees;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("Erreur de décryptage : {0}", e.Message);
                return null;
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("Erreur d'accés au fichier : {0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// This uses the shared Key and IV, so keysize must match their lengths. With a 16-byte IV
        /// only 128 works.
        /// </summary>
        public static bool CrypterFichier(string chemin_source, string chemin_dest, int keysize)
        {
            return CrypterFichier(chemin_source, chemin_dest, keysize, Key, IV);
        }

        /// <summary>
        /// Chiffre un fichier
        /// </summary>
        /// <param name="chemin_source">chemin du fichier à chiffrer</param>
        /// <param name="chemin_dest">chemin du fichier destination chiffré</param>
        /// <returns>TRUE si chiffrement correct FALSE sinon</returns>
        public static bool CrypterFichier(string chemin_source, string chemin_dest, int keysize, byte[] key, byte[] iv)
        {
            // Any failure returns false, including a bad size, a missing source or a locked file.
            // FileMode.Create has already truncated the destination by then, so it can be left
            // empty or partial.
            try
            {
                FileStream fsEncry = new FileStream(chemin_dest, FileMode.Create);
                RijndaelManaged aes = new RijndaelManaged();
                aes.KeySize = keysize;
                // The block size is set equal to the key size, so iv must be keysize/8 bytes. For
                // example, 128 needs a 16-byte IV and 256 needs a 32-byte IV. The key itself must
                // also be 16, 24 or 32 bytes, or CreateEncryptor throws.
                aes.BlockSize = keysize;
                CryptoStream ctEncry = new CryptoStream(fsEncry,
                    aes.CreateEncryptor(key, iv), CryptoStreamMode.Write);

                //Chiffrement
                FileStream fsInput = new FileStream(chemin_source, FileMode.Open);
                int data = 0;
                FileInfo fi = new FileInfo(chemin_source);

                // ReadByte returns -1 only at end of file. Every other value is 0 to 255, so the
                // byte cast loses nothing.
                while ((data = fsInput.ReadByte()) != -1)
                {
                    ctEncry.WriteByte((byte)data);
                }

                fsInput.Close();
                // Closing the CryptoStream writes the final padded block, so it must come before
                // the file stream is closed. With the default PKCS7 padding and 128-bit blocks, a
                // 20-byte input gives 32 bytes and a 32-byte input gives 48, because a full
                // padding block is added.
                ctEncry.Close();
                fsEncry.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool DecrypterFichier(string chemin_source, string chemin_dest, int keysize)
        {
            return DecrypterFichier(chemin_source, chemin_dest, keysize, Key, IV);
        }

        /// <summary>
        /// Déchiffre un fichier
        /// </summary>
        /// <param name="chemin_source">chemin du fichier à déchiffrer</param>
        /// <param name="chemin_dest">chemin du fichier destination déchiffré</param>
        /// <returns>TRUE si chiffrement correct FALSE sinon</returns>
        public static bool DecrypterFichier(string chemin_source, string chemin_dest, int keysize, byte[] key, byte[] iv)
        {
            // keysize, key and iv must be the ones used for encryption. A mismatch usually
            // surfaces as a CryptographicException when the padding is removed, which returns
            // false after some bytes may already be in the destination.
            try
            {
                FileStream fsRead = new FileStream(chemin_source, FileMode.Open);
                RijndaelManaged aes = new RijndaelManaged();
                aes.KeySize = keysize;
                aes.BlockSize = keysize;
                CryptoStream cryptostreamDecr = new CryptoStream(fsRead,
                    aes.CreateDecryptor(key, iv), CryptoStreamMode.Read);

                //creation du fchier de sortie propagé
                if (File.Exists(chemin_dest)) File.Delete(chemin_dest);

                if (!File.Exists(chemin_dest))
                {
                    FileStream fsDecrOut = new FileStream(chemin_dest, FileMode.Create);
                    int data = 0;

                    //Deschiffrement
                    while ((data = cryptostreamDecr.ReadByte()) != -1)
                    {
                        fsDecrOut.WriteByte((byte)data);
                    }
                    fsDecrOut.Close();
                }

                cryptostreamDecr.Close();
                fsRead.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
