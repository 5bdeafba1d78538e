/*
 * Wraps one DateTime and adds static date helpers. The helpers turn a French or English month name
 * into a two-digit month number, format dates with DateTime.ToString, find the Monday of a
 * numbered ISO-style week, compute a week number and measure the gap between two dates in a chosen
 * unit. Instance members only read or replace the wrapped _date. The static helpers share no
 * state, and CUtil.IsDemoPerimee calls DateDiff with the unit "jour".
 */
using System;

namespace BelmeNo
{
    public class CDate
    {
        /// <summary>
        /// A static initializer runs once, when the class is first initialized, so this holds that
        /// day and does not move on afterwards; it is public and writable.
        /// </summary>
        public static DateTime Aujourdhui = DateTime.Today;

        private System.DateTime _date;

        public CDate() {
            // A parameterless DateTime is DateTime.MinValue, midnight on the first day of year 1.
            _date = new DateTime();
        }

        public DateTime date
        {
            get { return _date; }
            set { _date = value; }
        }



        /// <summary>
        /// The input is uppercased and trimmed first, so " janvier " gives "01". Only the
        /// unaccented spellings listed match; anything else, including accented names, returns "?".
        /// A null argument throws from ToUpper. "JUI" is grouped with June here.
        /// </summary>
        public static string ConvertMoisLettreToNb(string mois)
        {
            mois = mois.ToUpper().Trim();
            switch (mois)
            {
                case "JAN":
                case "JANUARY":
                case "JANVIER":
                    return "01";
                case "FEB":
                case "FEV":
                case "FEBRUARY":
                case "FEVRIER":
                    return "02";
                case "MAR":
                case "MARCH":
                case "MARS":
                    return "03";
                case "APR":
                case "AVR":
                case "APRIL":
                case "AVRIL":
                    return "04";
                case "MAY":
                case "MAI":
                    return "05";
                case "JUN":
                case "JUI":
                case "JUNE":
                case "JUIN":
                    return "06";
                case "JUL":
                case "JULY":
                case "JUILLET":
                    return "07";
                case "AUG":
                case "AOU":
                case "AUGUST":
                case "AOUT":
                    return "08";
                case "SEP":
                case "SEPTEMBER":
                case "SEPTEMBRE":
                    return "09";
                case "OCT":
                case "OCTOBER":
                case "OCTOBRE":
                    return "10";
                case "NOV":
                case "NOVEMBRE":
                case "NOVEMBER":
                    return "11";
                case "DEC":
                case "DECEMBER":
                case "DECEMBRE":
                    return "12";
                default:
                    return "?";
            }
        }

        public string GetDate(string format) {
            return _date.ToString(format);
        }

        public static string GetDate(DateTime dt, string format)
        {
            return dt.ToString(format);
        }
        public CDate(DateTime dt) {
            this.date = dt;
        }

        /// <summary>
        /// This reads the clock on every call. A null format returns null instead of any default
        /// text.
        /// </summary>
        public static string DateJour(string format)
        {
            DateTime dt = DateTime.Now;

            if (format != null)
            {
                return dt.ToString(format);
            }
            return null;
        }

        public void InitialiseDateJour()
        {
            this._date = DateTime.Now;
        }

        /// <summary>
        /// The first week is the one holding the year's first Thursday. The code walks from 1
        /// January to that Thursday, steps back to its Monday, then adds 7 days for each week after
        /// week 1. Example: if 1 January is a Saturday, the Thursday is the 6th, its Monday the
        /// 3rd, and week 3 starts on the 17th. A week number of 1 or less returns week 1's Monday,
        /// and the week number has no upper check.
        /// </summary>
        public static DateTime getPremierJourSemaine(int numeroSemaine, int annee)
        {

            //Recupere le 1er Janvier de l'annee demandee
            DateTime Premier = new DateTime(annee, 1, 1);

            // The count starts at 1 because Premier is already the Monday of week 1 when the loop
            // begins.
            int numeroSemainePremierJanvier = 1;

            //Avance jusqu'au premier Jeudi de l'annee (comme http://fr.wikipedia.org/wiki/ISO_8601)
            while (Premier.DayOfWeek != System.DayOfWeek.Thursday)
                Premier = Premier.AddDays(1);


            //Recule jusqu'au Lundi de cette 1ere semaine
            while (Premier.DayOfWeek != System.DayOfWeek.Monday)
                Premier = Premier.AddDays(-1);

            //On ajoute une semaine jusqu'a la semaine demandee
            for (; numeroSemainePremierJanvier < numeroSemaine; numeroSemainePremierJanvier++)
                Premier = Premier.AddDays(7);

            return Premier;
        }



        public static int NumeroSemaine(System.DateTime maDate)
        {
            int semaine;

            int jourJulien = 0;

            int A = (14 - maDate.Month) / 12;
            int y = maDate.Year + 4800 - A;
            int m = maDate.Month + 12 * A - 3;

            jourJulien = maDate.Day + (153 * m + 2) / 5 + 365 * y + y / 4 - y / 100 + y / 400 - 32045;
            // 146097, 36524 and 1461 are the day counts of the 400-year, 100-year and 4-year
            // Gregorian cycles. L picks out the last day of a 4-year cycle, and d2 is the day
            // offset from which the week is taken as d2/7+1.
            int d1 = ((jourJulien + 31741 - (jourJulien % 7)) % 146097) % 36524 % 1461;
            int L = d1 / 1460;
            int d2 = (d1 - L) % 365 + L;
            semaine = d2 / 7 + 1;

            // A January date that falls in week 53 belongs to the previous year's last week. It is
            // reported as 0, so callers get 0 for those days.
            if (maDate.Month == 1 && semaine == 53)
            {
                return 0;
            }

            return semaine;
        }

        /// <summary>
        /// The span is dateFin minus dateDeb, so it is negative when dateFin is earlier. The unit
        /// is lowercased, so "Jour" matches. An unknown unit returns 0, and a null unit throws.
        /// </summary>
        public static double DateDiff(string uniteDifference, DateTime dateDeb, DateTime dateFin) {
            double valReturn = 0;
            TimeSpan deltaTime = new TimeSpan(dateFin.Ticks - dateDeb.Ticks);

                switch (uniteDifference.ToLower()) {
                    case "annee":
                        // Years use 365 days and months use 365/12 days, with leap days and month
                        // lengths ignored. For example, 730 days gives 2.0 years and 24.0 months.
                        valReturn = deltaTime.TotalDays / 365;
                        break;
                    case "mois":
                        valReturn = deltaTime.TotalDays / 365 * 12;
                        break;
                    case "jour":
                        valReturn = deltaTime.TotalDays;
                        break;
                    case "heure":
                        valReturn = deltaTime.TotalHours;
                        break;
                    case "minute":
                        valReturn = deltaTime.TotalMinutes;
                        break;
                    case "seconde":
                        valReturn = deltaTime.TotalSeconds;
                        break;
                    case "milliseconde":
                        valReturn = deltaTime.TotalMilliseconds;
                        break;              
                }
            return valReturn;
        }

    }
}
