using System;
using System.Text;
using System.Collections;
using System.Web.Mail;

namespace BelmeNo.CCom
{
    /// <summary>
    /// Controleur permettant d'envoyer un mail (via SMTP) au format texte ou HTML avec gestion des prioritées
    /// </summary>
    public class CMail
    {
        #region Enumeration de class
        /// <summary>
        /// Liste des priorité pour l'envoi d'un mail
        /// </summary>
        public enum PRIORITE
        {
            /// <summary>
            /// NORMALE is the first member, so it is the default of an unset PRIORITE field. An
            /// instance whose prioriteMessage is never set sends at Normal priority, and reordering
            /// the members would change that default.
            /// </summary>
            NORMALE,
            HAUTE,
            BASSE
        }

        /// <summary>
        /// Liste des différents format possible pour l'envoi d'un mail
        /// </summary>
        public enum FORMAT
        {
            /// <summary>
            /// TEXTE is the first member and so the default: an instance whose formatMessage is
            /// never set sends plain text.
            /// </summary>
            TEXTE,
            HTML
        }
        #endregion //Enumeration

        #region Attributs
        private string _emailExpediteur;
        private string _emailsDestinataires;
        private string _emailsDestinatairesCopie;
        private string _emailsDestinatairesCaches;
        private string _sujet;
        private string _corpsMessage;
        private string _serveurSMTP;
        private string _login;
        private string _password;
        /// <summary>
        /// Null unless set. A null or empty list sends the mail with no attachments.
        /// </summary>
        private ArrayList _listeFichierAttachement;
        private PRIORITE _prioriteMessage;
        private FORMAT _formatMessage;
        #endregion

        #region Properties Get et Set
        //Accesseurs en getter et setter sur les différents champs nécessaire pour l'envoi d'un mail
        public string emailExpediteur { get { return this._emailExpediteur; } set { this._emailExpediteur = value; } }
        public string emailsDestinataires { get { return this._emailsDestinataires; } set { this._emailsDestinataires = value; } }
        public string emailsDestinatairesCopie { get { return this._emailsDestinatairesCopie; } set { this._emailsDestinatairesCopie = value; } }
        public string emailsDestinatairesCaches { get { return this._emailsDestinatairesCaches; } set { this._emailsDestinatairesCaches = value; } }
        public string sujet { get { return this._sujet; } set { this._sujet = value; } }
        public string corpsMessage { get { return this._corpsMessage; } set { this._corpsMessage = value; } }
        public PRIORITE prioriteMessage { get { return this._prioriteMessage; } set { this._prioriteMessage = value; } }
        public FORMAT formatMessage { get { return this._formatMessage; } set { this._formatMessage = value; } }
        public string serveurSMTP { get { return this._serveurSMTP; } set { this._serveurSMTP = value; } }
        public string login { get { return this._login; } set { this._login = value; } }
        public string password { get { return this._password; } set { this._password = value; } }
        public ArrayList listeFichierAttachement { get { return this._listeFichierAttachement; } set { this._listeFichierAttachement = value; } }
        #endregion //Properties

        #region Constructeur
        /// <summary>
        /// Constructeur qui initialise les principaux composants nécessaire à l'envoi d'un mail
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expediteur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Le sujet du mail</param>
        /// <param name="corpsMessage">Le contenu du message</param>
        public CMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage)
        {
            this._emailExpediteur = emailExpediteur;
            this._emailsDestinataires = emailsDestinataires;
            this._serveurSMTP = serveurSMTP;
            this._sujet = sujet;
            this._corpsMessage = corpsMessage;
        }
        #endregion //Constructeur

        #region Méthodes privées

        /// <summary>
        /// Initialise la priorité pour l'envoi d'un email
        /// </summary>
        /// <param name="choixPriorite">Choix de la priorité utilisée</param>
        /// <returns></returns>
        private static MailPriority InitialisePriorite(PRIORITE choixPriorite)
        {

            // Maps this enum onto the System.Web.Mail one. Any value outside the three members,
            // such as a cast integer, falls back to Normal.
            if (choixPriorite == PRIORITE.NORMALE)
            {
                return MailPriority.Normal;
            }
            else if (choixPriorite == PRIORITE.BASSE)
            {
                return MailPriority.Low;
            }
            else if (choixPriorite == PRIORITE.HAUTE)
            {
                return MailPriority.High;
            }
            else
            {
                return MailPriority.Normal;
            }
        }

        /// <summary>
        /// Initialisation du fomrat du mail pour son envoi
        /// </summary>
        /// <param name="choixFormat">Choix du format utilisé</param>
        /// <returns></returns>
        private static MailFormat InitialiseFormat(FORMAT choixFormat)
        {
            // Any value other than HTML, including a cast integer, yields plain text.
            if (choixFormat == FORMAT.HTML)
            {
                return MailFormat.Html;
            }
            else if (choixFormat == FORMAT.TEXTE)
            {
                return MailFormat.Text;
            }
            else
            {
                return MailFormat.Text;
            }
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Envoi d'un mail en utilisant les propriétés présentes pour l'envoi
        /// </summary>
        /// <returns>bool</returns>
        public bool EnvoyerMail()
        {
            // Passes the current property values as they are. A login or attachment list left null
            // is treated as absent by the static method.
            return EnvoyerMail(this._emailExpediteur, this._emailsDestinataires, this._serveurSMTP, this._sujet, this._corpsMessage, this._emailsDestinatairesCopie, this._emailsDestinatairesCaches, this._prioriteMessage, this._formatMessage, this._login, this._password, this._listeFichierAttachement);
        }

        /// <summary>
        /// Méthode statique permettant l'envoi d'un mail d'une application
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expediteur</param>
        /// <param name="emailsDestinataires">Ensemble des emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail envoyé</param>
        /// <param name="corpsMessage">Message à envoyer</param>
        /// <param name="emailsDestinatairesCopie">Ensemble des adresses email des personnes recevant une copie du mail</param>
        /// <param name="emailsDestinatairesCaches">Ensemble des emails des destinataires recevant le mail sans apparaitre dans les destinataires du mail</param>
        /// <param name="choixPriorite">Priorité du mail</param>
        /// <param name="choixFormat">Format du mail</param>
        /// <returns></returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string emailsDestinatairesCopie, string emailsDestinatairesCaches, PRIORITE choixPriorite, FORMAT choixFormat, string login, string password, ArrayList cheminPieceJointe)
        {
            // Returns false without sending when the sender, recipients or server is null or
            // empty, or when the send throws. Returns true only after SmtpMail.Send returns. The
            // caller never receives the exception details.
            MailMessage unEmail = new MailMessage();


            //Initialisation de l'émetteur du mail
            if (CUtil.IsStringVideOuNull(emailExpediteur))
            {
                return false;
            }
            else
            {
                unEmail.From = emailExpediteur;
            }


            //Initialisation des destinataires du mail
            if (CUtil.IsStringVideOuNull(emailsDestinataires))
            {
                return false;
            }
            else
            {
                unEmail.To = emailsDestinataires;
            }


            //Initialisation du SMTP pour l'envoi d'un mail
            if (CUtil.IsStringVideOuNull(serveurSMTP))
            {
                return false;
            }
            // SmtpServer is a static property of SmtpMail, so this value applies to every later
            // send in the process until it is assigned again.
            SmtpMail.SmtpServer = serveurSMTP;

            //Login + password
            if ((!CUtil.IsStringVideOuNull(login)))
            {
                // These CDO configuration fields request basic SMTP authentication with the given
                // credentials. They are added only when login is non-empty, and password is passed
                // as given even if it is null or empty.
                unEmail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
                unEmail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", login);
                unEmail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", password);
            }

            //Ajout des pièces jointe au mail
            if (cheminPieceJointe != null && cheminPieceJointe.Count > 0)
            {
                for (int i = 0; i < cheminPieceJointe.Count; i++)
                {
                    // Each entry is converted with ToString and trimmed, so paths with surrounding
                    // spaces still resolve.
                    string piece = cheminPieceJointe[i].ToString().Trim();

                    // Empty paths and files that do not exist are skipped silently. The mail is
                    // still sent without them, and the return value does not show that anything
                    // was dropped.
                    if ((!CUtil.IsStringVideOuNull(piece)) && (CIO.IsFichierExistant(piece)))
                    {
                        //Vérification de l'existence du fichier pièce jointe testé
                        MailAttachment oPiece = new MailAttachment(piece);
                        unEmail.Attachments.Add(oPiece);
                    }
                }
            }

            //Initialisation des destinataires en copie du mail
            unEmail.Cc = emailsDestinatairesCopie;

            //Initialisation des destinataires en copie chachée du mail
            unEmail.Bcc = emailsDestinatairesCaches;

            //Initialisation de la priorité du mail envoyé
            unEmail.Priority = InitialisePriorite(choixPriorite);


            // A null or empty subject is replaced, so the message always carries a subject line.
            if (CUtil.IsStringVideOuNull(sujet))
            {
                sujet = "Pas de sujet";
            }

            //Initialisation du sujet du mail envoyé
            unEmail.Subject = sujet;

            //Initialisation du format pour le mail envoyé
            unEmail.BodyFormat = InitialiseFormat(choixFormat);

            //Initialisation du corps du mail
            unEmail.Body = corpsMessage.Trim();

            //E-mail déclaré en UTF-8
            unEmail.BodyEncoding = Encoding.UTF8;

            // Everything above runs outside the try, so only the send itself is caught. A null
            // corpsMessage makes Trim throw to the caller instead of returning false.
            try
            {
                SmtpMail.Send(unEmail);
            }
            catch (Exception)
            {
                // Any server or transport failure ends here, and the caller only sees false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Envoi d'un mail avec les paramètres principaux
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage)
        {
            // Short form: no copies, no hidden copies, normal priority, plain text, no login and
            // no attachments.
            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, null, null, null);
        }

        /// <summary>
        /// Envoi d'un mail avec les paramètres principaux
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string login, string password)
        {
            // Same as the short form, but authenticates when login is non-empty.
            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, login, password, null);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <param name="login">Login/mdp du compte mail</param>
        /// <param name="cheminPieceJointe">Les Noms complets des fichiers attachés</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string login, string password, ArrayList cheminPieceJointe)
        {
            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, login, password, cheminPieceJointe);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <param name="login">Login/mdp du compte mail</param>
        /// <param name="cheminPieceJointe">Les Noms complets du seul fichier attaché</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string login, string password, string cheminPieceJointe)
        {
            ArrayList path = new ArrayList();
            // The single path is wrapped in a one-element list. An empty path or a missing file is
            // then skipped by the attachment loop.
            path.Add(cheminPieceJointe);

            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, login, password, path);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <param name="login">Login/mdp du compte mail</param>
        /// <param name="cheminPieceJointe">Les Noms complets des fichiers attachés</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string login, string password, string[] cheminPieceJointe)
        {
            ArrayList path = CFormat.ConvertirListeStringsToArrayList(cheminPieceJointe);

            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, login, password, path);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <param name="cheminPieceJointe">Les Noms complets des fichiers attachés</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string[] cheminPieceJointe)
        {
            ArrayList path = CFormat.ConvertirListeStringsToArrayList(cheminPieceJointe);

            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, null, null, path);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <param name="cheminPieceJointe">Les Noms complets du seul fichier attaché</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, string corpsMessage, string cheminPieceJointe)
        {
            ArrayList path = new ArrayList();
            // The single path is wrapped in a one-element list. An empty path or a missing file is
            // skipped by the attachment loop.
            path.Add(cheminPieceJointe);

            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, corpsMessage, null, null, PRIORITE.NORMALE, FORMAT.TEXTE, null, null, path);
        }

        /// <summary>
        /// Envoi d'un email infomrel, TEXTE
        /// </summary>
        /// <param name="emailExpediteur">Adresse email de l'expéditeur</param>
        /// <param name="emailsDestinataires">Ensemble des adresses emails destinataires</param>
        /// <param name="serveurSMTP">Nom du serveur SMTP</param>
        /// <param name="sujet">Sujet du mail</param>
        /// <param name="corpsMessage">Contenu du message</param>
        /// <returns>bool</returns>
        public static bool EnvoyerMail(string emailExpediteur, string emailsDestinataires, string serveurSMTP, string sujet, ArrayList corpsMessage)
        {
            // The body lines are joined into one string by CFormat before the general overload
            // runs.
            return EnvoyerMail(emailExpediteur, emailsDestinataires, serveurSMTP, sujet, CFormat.ConvertirArrayListToString(corpsMessage, "\r\n"), null, null, PRIORITE.NORMALE, FORMAT.TEXTE, null, null, null);
        }
        #endregion //Méthodes publiques
    }
}
