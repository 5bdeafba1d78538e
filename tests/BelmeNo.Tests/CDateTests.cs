/*
 * Pins CDate's month-name lookup, date formatting, ISO 8601 week numbers, week start dates and
 * DateDiff by unit. It includes the edge weeks around the new year and what happens on an unknown
 * or null unit.
 */
using System;
using Xunit;

namespace BelmeNo.Tests
{
    public class CDateTests
    {
        [Fact]
        public void NomsDeMoisEtFormats()
        {
            // The lookup trims the name and returns a two-digit number; an unknown name gives "?".
            Assert.Equal("08", CDate.ConvertMoisLettreToNb("  aout "));
            Assert.Equal("?", CDate.ConvertMoisLettreToNb("brumaire"));

            DateTime dt = new DateTime(2024, 3, 7);
            Assert.Equal("07/03/2024", new CDate(dt).GetDate("dd/MM/yyyy"));
            Assert.Equal("2024-03-07", CDate.GetDate(dt, "yyyy-MM-dd"));
            Assert.Null(CDate.DateJour(null));
            Assert.Equal(DateTime.Now.ToString("yyyy"), CDate.DateJour("yyyy"));
        }

        [Fact]
        public void NumeroSemaineIso()
        {
            // 7 March 2024 is a Thursday in ISO week 10. 31 December 2015 falls in week 53. Monday
            // 30 December 2019 already belongs to week 1 of 2020.
            Assert.Equal(10, CDate.NumeroSemaine(new DateTime(2024, 3, 7)));
            Assert.Equal(53, CDate.NumeroSemaine(new DateTime(2015, 12, 31)));
            Assert.Equal(1, CDate.NumeroSemaine(new DateTime(2019, 12, 30)));
        }

        [Fact]
        public void NumeroSemaineDebutJanvierDeLaDerniereSemainePrecedente()
        {
            // Le 1er janvier 2021 est dans la semaine 53 de 2020 : la méthode rend 0.
            Assert.Equal(0, CDate.NumeroSemaine(new DateTime(2021, 1, 1)));
            // Monday 4 January 2021 starts week 1 of that year.
            Assert.Equal(1, CDate.NumeroSemaine(new DateTime(2021, 1, 4)));
        }

        [Fact]
        public void PremierJourSemaine()
        {
            // 1 January 2015 is a Thursday, so week 1 begins on Monday 29 December 2014, and week
            // 0 gives the same day. In 2024 week 1 starts on 1 January, and nine weeks later is 4
            // March.
            Assert.Equal(new DateTime(2014, 12, 29), CDate.getPremierJourSemaine(1, 2015));
            Assert.Equal(new DateTime(2014, 12, 29), CDate.getPremierJourSemaine(0, 2015));
            Assert.Equal(new DateTime(2024, 3, 4), CDate.getPremierJourSemaine(10, 2024));
        }

        [Fact]
        public void DateDiffSelonLUnite()
        {
            DateTime debut = new DateTime(2024, 1, 1), fin = new DateTime(2024, 1, 11);

            // The unit is matched without regard to case. Ten days are 240 hours, and swapping the
            // dates flips the sign.
            Assert.Equal(10, CDate.DateDiff("JOUR", debut, fin));
            Assert.Equal(240, CDate.DateDiff("heure", debut, fin));
            Assert.Equal(-10, CDate.DateDiff("jour", fin, debut));
        }

        [Fact]
        public void DateDiffUniteInconnueRendZeroEtNullLeve()
        {
            DateTime debut = new DateTime(2024, 1, 1);

            // An unknown unit gives 0, while a null unit throws NullReferenceException.
            Assert.Equal(0, CDate.DateDiff("siecle", debut, debut.AddDays(3)));
            Assert.Throws<NullReferenceException>(() => CDate.DateDiff(null, debut, debut));
        }
    }
}
