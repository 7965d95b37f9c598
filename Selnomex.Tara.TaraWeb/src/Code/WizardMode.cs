/*
 * Names the modes a page can run in and converts them to and from text. Parse reads a mode name in
 * any letter case, and ToString writes it back in lower case, so the two round-trip.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data.Sql;


namespace Selnomex.Tara.TaraWeb.Code
{
    public class WizardMode
    {
        public enum Mode
        {
            WIZARD,
            NEW,
            EDIT,
            NONWIZARD,
            PHASE,
            SUBREVIEWWIZARD,
            TEMPLATE
        }

        public const Mode WIZARD = Mode.WIZARD;
        public const Mode NEW = Mode.NEW;
        public const Mode EDIT = Mode.EDIT;
        public const Mode NON_WIZARD = Mode.NONWIZARD;
        public const Mode PHASE = Mode.PHASE;
        public const Mode SUB_REVIEW_WIZARD = Mode.SUBREVIEWWIZARD;
        public const Mode TEMPLATE = Mode.TEMPLATE;

        public static Mode Parse(string s, Mode defaultValue)
        {
            // Only null falls back to the default.
            if (s == null)
            {
                return defaultValue;
            }

            // An empty or unknown name throws ArgumentException from Enum.Parse, so "NonWizard"
            // parses but "non_wizard" fails.
            return (Mode)Enum.Parse(typeof(Mode), s, true);
        }

        public static String ToString(Mode mode)
        {
            // The invariant culture keeps the lower-casing culture-independent, so EDIT always
            // becomes "edit".
            return mode.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
