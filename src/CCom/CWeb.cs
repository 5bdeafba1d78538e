/*
 * Static helpers for reading a page's source over HTTP, downloading a file to disk, opening a URL
 * in the default browser and testing whether URLs answer. Errors are reported by return values:
 * null for page reads, -1 or 0 for downloads, false or the exception text for checks. CheckUrl
 * passes through BuildUrl and IsExistUrl, then leaves its answer in Messages. IsAuMoinsUneUrlOk
 * reads Messages right after each CheckUrl call, so that call order must be kept.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Diagnostics;

namespace BelmeNo.CCom
{
    public class CWeb
    {
        /// <summary>
        /// Static, so it is shared by all callers. CheckUrl writes each URL's answer here, then
        /// IsAuMoinsUneUrlOk overwrites it with the failed URLs, and concurrent calls see each
        /// other's text.
        /// </summary>
        public static string Messages;

        #region GET

        /// <summary>
        /// Reads the whole response through WebClient using the reader's default encoding; any
        /// exception, including a malformed URL, yields null.
        /// </summary>
        public static string recupererSourcePage(string url)
        {
            string traceSourcePageInternet = null;
            try
            {
                WebClient webClient = new WebClient();
                StreamReader sr = new StreamReader(webClient.OpenRead(url));
                traceSourcePageInternet = sr.ReadToEnd();
                sr.Close();
            }
            catch (Exception)
            {
                return null;
            }
            return traceSourcePageInternet;
        }


        //en statique
        public static string GetSourcePage(string url)
        {
            // Delegates with a timeout of 30 seconds.
            return GetSourcePage(url, 30);
        }

        //en statique
        public static string GetSourcePage(string url, int timeOut)
        {
            string html = "";

            //Timeout par défaut de 3 min = 180 sec
            if (timeOut <= 0) { timeOut = 180; }

            try
            {
				WebRequest request = WebRequest.Create(url);
                // The timeout is given in seconds and WebRequest expects milliseconds: 30 becomes
                // 30000, and zero or a negative value becomes 180, which gives 180000.
                request.Timeout = timeOut * 1000;
                WebResponse response = request.GetResponse();
                Stream resStream = response.GetResponseStream();
                // The body is decoded as UTF-8 whatever charset the server declares.
                StreamReader sr = new StreamReader(resStream, Encoding.UTF8);
                html = sr.ReadToEnd();

                if (response != null)
                {
                    response.Close();
                }

                // A successful read can return an empty string, while a failure returns null, so
                // callers can tell the two apart.
                return html;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion //GET

        #region Nouvelles méthodes - A Utiliser en expli !
        /// <summary>
        /// Pour avec une URL http qui se télécharge correctement dans un fichier (via navigateur internet classique)
        /// </summary>
        /// <param name="url">URL http du fichier à télécharger</param>
        /// <param name="destination">Nom complet du fichier de destination</param>
        /// <param name="asynchrone"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        public static short telechargerFichier(string url, string destination, bool asynchrone, bool overwrite)
        {
            // Returns 0 when the destination exists and overwrite is false, -1 on any exception,
            // and 1 otherwise.
            try
            {
                if (File.Exists(destination))
                {
                    if (overwrite)
                    {
                        if (File.Exists(destination))
                        {
                            CIO.SupprimerFichier(destination);
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }

                WebClient client = new WebClient();

                if (asynchrone)
                {
                    // Returns as soon as the download starts, so 1 does not mean the file is
                    // complete, and later download errors never reach this catch.
                    client.DownloadFileAsync(new Uri(url), destination);
                }
                else
                {
                    client.DownloadFile(url, destination);
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return 1;
        }
        #endregion


        /// <summary>
        /// Il faut que l accès au navigateur ne soit pas interdit
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        public static void OuvrirURLAvecNavigateurDefaut(string URL)
        {
            // Any exception from starting the process goes to the caller.
            Process.Start(URL);
        }


        public static bool IsUrlFileExist(string urlFile)
        {
            HttpWebRequest req = null;

            try
            {
				req = (HttpWebRequest)WebRequest.Create(urlFile);
                // Timeout is in milliseconds, so a server slower than 0.3 s counts as absent;
                // error status codes also throw from GetResponse and give false.
                req.Timeout = 300;
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                resp.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }


        public static string CheckUrl(string myUrlOuIP)
        {
            // Stores the answer before returning it so that IsAuMoinsUneUrlOk can read Messages
            // after each check.
            Messages = IsExistUrl(myUrlOuIP);
            return Messages;
        }


        public static string IsExistUrl(string Host)
        {
            try
            {
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(BuildUrl(Host));
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                resp.Close();
                return "OK";
            }
            catch (Exception)
            {
                try
                {
					// On any failure it retries once with a backslash appended; only the second
					// attempt's error text is returned.
					HttpWebRequest req = (HttpWebRequest)WebRequest.Create(BuildUrl(Host) + "\\");
                    HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                    resp.Close();
                    return "OK";
                }
                catch (Exception e1)
                {
                    return e1.Message;
                }
            }
        }

        public static string BuildUrl(string Url)
        {
            if (Url.StartsWith("http://") || Url.StartsWith("https://"))
            {
                return Url;
            }
            else
            {
                return Url.Insert(0, "http://");
            }
        }


        /// <summary>
        /// A null list gives a single error entry. Otherwise each result reads "url : OK" or "url :
        /// error text", in input order.
        /// </summary>
        public static string[] CheckUrl(string[] listeUrl)
        {
            if (listeUrl == null)
            {
                return new string[] { "Error empty list." };
            }

            string[] urlResult = new string[listeUrl.Length];

            for (int i = 0; i < listeUrl.Length; i++)
            {
                urlResult[i] = listeUrl[i] + " : " + CheckUrl(listeUrl[i]);
            }

            return urlResult;
        }


        public static bool IsAuMoinsUneUrlOk(string[] listeUrl)
        {
            if (listeUrl == null)
            {
                return false;
            }

            int i = 0;
            string result = "";
            // The loop stops at the first URL that answers "OK". For a, b, c where only b answers,
            // result is "a : error text\n", i ends at 1, and c is never checked.
            for (; (i < listeUrl.Length && (CheckUrl(listeUrl[i]) != "OK")); i++)
            {
                // Messages holds the error text just written by CheckUrl in the loop condition.
                result += listeUrl[i] + " : " + Messages + "\n";
            }
            Messages = result;

            // i reaches the length only when no URL answered; an empty array also returns false,
            // with Messages set to "".
            if (i == listeUrl.Length) //Si aucune URL n'a répondu
            {
                return false;
            }
            return true;
        }
    }
}
