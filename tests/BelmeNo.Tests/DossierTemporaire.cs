using System;
using System.IO;
using Xunit;

// Les tests partagent des membres statiques de la bibliothèque (clé de CCrypt, CWeb.Messages, SmtpMail) : ils passent un par un.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelmeNo.Tests
{
    /// <summary>
    /// Un dossier propre à chaque test, supprimé après lui.
    /// </summary>
    public abstract class DossierTemporaire : IDisposable
    {
        protected readonly string Dossier = Path.Combine(Path.GetTempPath(), "belmeno_" + Guid.NewGuid().ToString("N"));

        protected DossierTemporaire()
        {
            Directory.CreateDirectory(Dossier);
        }

        protected string Chemin(string nom)
        {
            return Path.Combine(Dossier, nom);
        }

        public virtual void Dispose()
        {
            Directory.Delete(Dossier, true);
        }
    }
}
